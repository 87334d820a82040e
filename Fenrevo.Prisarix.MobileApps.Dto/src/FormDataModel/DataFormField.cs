/*
 * Carries one form field's name, display name, description and an untyped value that may hold any
 * object.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto.FormDataModel
{
    public class DataFormField
    {
        public string FieldName { get; set; }

        public string FieldsDisplayName { get; set; }

        public string Description { get; set; }

        public object FieldValue { get; set; }
    }
}
