/*
 * Models one selectable option of a form's list field, built from a key/value dropdown item whose
 * text may carry extra values after dashes.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto.FormDataModel
{
    public class DataFormFieldListItem
    {
        /// <summary>
        /// Separator between the visible text and up to two auxiliary values inside the dropdown
        /// item's text.
        /// </summary>
        private const char SPLIT_CHAR = '-';

        /// <summary>
        /// FieldId and ListItemId are both marked as key, so together they identify an option.
        /// </summary>
        [XmlElement]
        [DataMember(Name = "FieldId")]
        [Key]
        public int FieldId { get; set; }

        [XmlElement]
        [DataMember(Name = "ListItemId")]
        [Key]
        public int ListItemId { get; set; }

        public string ListItemText { get; set; }

        public string AuxValue1 { get; set; }

        public string AuxValue2 { get; set; }

        /// <summary>
        /// Parameterless constructor for serializers and callers that fill the properties
        /// themselves.
        /// </summary>
        public DataFormFieldListItem()
        {
        }

        public DataFormFieldListItem(int fieldId, DropDownListItem listItem)
        {
            FieldId = fieldId;
            ListItemId = listItem.Key;
            // For example "Cold-A-B" splits into "Cold", "A" and "B". Text without a dash gives
            // one piece, and only ListItemText is set.
            string[] splittedTextValue = listItem.Value.Split(SPLIT_CHAR);
            ListItemText = splittedTextValue[0];
            // Each of the two checks needs an exact count, so four or more pieces set neither
            // auxiliary value and keep only the first piece as text.
            if (splittedTextValue.Count() == 2)
            {
                AuxValue1 = splittedTextValue[1];
            }
            if (splittedTextValue.Count() == 3)
            {
                AuxValue1 = splittedTextValue[1];
                AuxValue2 = splittedTextValue[2];
            }
        }
    }
}
