/*
 * Ties an Android view to the text entered in it, the error message to show and a predicate over
 * that text that reports an invalid value.
 */
using Android.Views;
using System;

namespace Fenrevo.Prisarix.MobileApps.Dto.FormDataModel
{
    public class FieldValidationSetting
    {
        public View FieldControl { get; set; }

        public string FieldValue { get; set; }

        public string ValidationError { get; set; }

        /// <summary>
        /// A public field rather than a property, and null until a caller assigns it.
        /// </summary>
        public Func<string, bool> InvalidValueCondition;

        public FieldValidationSetting()
        {
        }
    }
}
