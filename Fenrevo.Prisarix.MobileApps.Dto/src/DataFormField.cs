/*
 * Describes one input field of a data form: its names, whether it is required or editable, its
 * default and bounds, its data type and the form it belongs to.
 */
using System.ComponentModel.DataAnnotations;

namespace Fenrevo.Prisarix.MobileApps.Dto
{
    public class DataFormField
    {
        [Key]
        public int FieldId { get; set; }
        public string FieldName { get; set; }
        public string FieldDisplayName { get; set; }
        public string Description { get; set; }
        public bool IsQueryFilter { get; set; }
        public string QueryProcedureName { get; set; }
        public bool InputEnabled { get; set; }
        public string DefaultValue { get; set; }
        /// <summary>
        /// MinValue and MaxValue are strings, not numbers, so any comparison must parse them first.
        /// </summary>
        public string MinValue { get; set; }
        public string MaxValue { get; set; }
        public bool IsRequired { get; set; }
        public int DataTypeId { get; set; }
        public int FormId { get; set; }
    }
}
