namespace Fenrevo.Prisarix.MobileApps.Utils
{
    using Android.Widget;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Helpers for Android form rows tagged "Input", turning option groups and toggles into the
    /// status words the checklist stores.
    /// </summary>
    public static class TableLayoutHelper
    {
        private const string STATE_IS_CORRECT = "Ok";

        private const string STATE_IS_FAILED = "Falla";

        /// <summary>
        /// Returns a fresh empty RadioGroup when tagName is null or empty, but null when a tag is
        /// given and no group's Tag matches it.
        /// </summary>
        public static RadioGroup GetValueByTagForRadioButton(
               Android.Content.Context context,
               string tagName,
               List<RadioGroup> radioGroups)
        {
            RadioGroup radioGroupResult = new RadioGroup(context);

            if (!string.IsNullOrEmpty(tagName))
            {
                // Tags are compared as invariant-culture strings, so a null Tag becomes an empty
                // string and never matches a non-empty tagName; the first match wins on
                // duplicates.
                radioGroupResult = radioGroups.Where(item => Convert.ToString(item.Tag, CultureInfo.InvariantCulture) == tagName).FirstOrDefault();
            }

            return radioGroupResult;
        }

        /// <summary>
        /// Gets all the rows in a <see cref="TableLayout"/> that contain <see cref="RadioGroup"/> controls.
        /// </summary>
        /// <param name="tlContent">
        /// TabLayout with rows
        /// </param>
        /// <returns>
        /// A list od RadioGroup
        /// </returns>
        public static List<RadioGroup> GetRadioGroups(TableLayout tlContent)
        {
            List<RadioGroup> radioGroupContent = new List<RadioGroup>();

            // Get the rows with RadioGroup
            List<TableRow> tableRows = new List<TableRow>();
            // GetTableInputRows yields null for a null layout, so the AddRange here fails in that
            // case.
            var rows = TableLayoutHelper.GetTableInputRows(tlContent);
            tableRows.AddRange(rows);

            foreach (var tableRow in tableRows)
            {                
                // Each row contributes at most one group; rows holding no RadioGroup are skipped.
                var radioGrupRow = GetRadioGroupCell(tableRow);
                if (radioGrupRow != null)
                {                    
                    radioGroupContent.Add(radioGrupRow);
                }
            }

            return radioGroupContent;
        }

        /// <summary>
        /// Get the radiogroup cell
        /// </summary>
        /// <param name="tableRow">
        /// Table row with cell
        /// </param>
        /// <returns>
        /// A radiogroup 
        /// <see cref="RadioGroup"/>
        /// </returns>
        private static RadioGroup GetRadioGroupCell(TableRow tableRow)
        {
            // Despite its name, GetFirstCell returns the last matching child, so a row with two
            // groups yields the second.
            RadioGroup radioGroup = GetFirstCell(tableRow, rg => rg is RadioGroup) as RadioGroup;
            return radioGroup;
        }

        /// <summary>
        /// Gets the last cell in a table row that meets a filter condition
        /// </summary>
        /// <param name="tableRow">
        /// Table row with cells
        /// </param>
        /// <param name="filterCondition">
        /// The filter condition.
        /// </param>
        /// <returns>
        /// Cell object
        /// </returns>
        private static Android.Views.View GetFirstCell(
            TableRow tableRow,
            Func<Android.Views.View, bool> filterCondition)
        {
            Android.Views.View firstCell = null;

            if (tableRow != null && tableRow.ChildCount != 0)
            {
                // The loop keeps overwriting on every match instead of stopping, so the last
                // matching child is the one returned.
                for (int j = 0; j < tableRow.ChildCount; j++)
                {
                    var viewChild = tableRow.GetChildAt(j);
                    if (filterCondition(viewChild))
                    {
                        firstCell = viewChild;
                    }
                }
            }

            return firstCell;
        }

        /// <summary>
        /// Gets the value correct or wrong
        /// </summary>
        /// <param name="radioGroup">
        /// Radio Group object
        /// </param>
        /// <returns>
        /// A string value "Ok", "Falla", empty
        /// </returns>
        public static string RadioButtonIsChecked(RadioGroup radioGroup)
        {
            string valueResult = string.Empty;

            // If group is not null and have childs    
            if (radioGroup != null && radioGroup.ChildCount > 0)
            {
                // Get the position
                int position = radioGroup.CheckedRadioButtonId;

                // Android reports no selection as -1, so only a positive id means a button is
                // checked.
                if (position > 0)
                {
                    RadioButton checkedButton = radioGroup.FindViewById<RadioButton>(position);

                    // Update state
                    if (checkedButton != null)
                    {
                        // The mapping is by child position, not by id or label: the first child
                        // means "Ok", any other child means "Falla". Reordering the buttons in the
                        // layout changes the result.
                        valueResult = radioGroup.IndexOfChild(checkedButton) == 0 ? TableLayoutHelper.STATE_IS_CORRECT : TableLayoutHelper.STATE_IS_FAILED;
                    }
                }
            }

            return valueResult;
        }

        /// <summary>
        /// Maps by child position: 0 is "Bueno", 1 is "Regular", and every later index is
        /// "Cambiar". Returns an empty string when nothing is checked.
        /// </summary>
        public static string RadioButtonIsSelected(RadioGroup radioGroup)
        {
            string valueResult = string.Empty;

            // If group is not null and have childs    
            if (radioGroup != null && radioGroup.ChildCount > 0)
            {
                // Get the position
                int position = radioGroup.CheckedRadioButtonId;

                if (position > 0)
                {
                    RadioButton checkedButton = radioGroup.FindViewById<RadioButton>(position);

                    // Update state
                    if (checkedButton != null)
                    {
                        // IndexOfChild counts every direct child, so a non-button view placed
                        // before the buttons shifts every index by one.
                        int val = radioGroup.IndexOfChild(checkedButton);
                        if (val == 0)
                        {
                            valueResult = "Bueno";
                        }
                        else if (val == 1)
                        {
                            valueResult = "Regular";
                        }
                        else
                        {
                            valueResult = "Cambiar";
                        }
                    }
                }
            }

            return valueResult;
        }

        /// <summary>
        /// Maps by child position: the first child is "Nueva" and any other is "Reencauchada".
        /// Returns an empty string when nothing is checked.
        /// </summary>
        public static string RadioButtonIsSelectedWheel(RadioGroup radioGroup)
        {
            string valueResult = string.Empty;

            // If group is not null and have childs    
            if (radioGroup != null && radioGroup.ChildCount > 0)
            {
                // Get the position
                int position = radioGroup.CheckedRadioButtonId;

                if (position > 0)
                {
                    RadioButton checkedButton = radioGroup.FindViewById<RadioButton>(position);

                    // Update state
                    if (checkedButton != null)
                    {
                        if (radioGroup.IndexOfChild(checkedButton) == 0)
                        {
                            valueResult = "Nueva";
                        }
                        else
                        {
                            valueResult = "Reencauchada";
                        }
                    }
                }
            }

            return valueResult;
        }

        /// <summary>
        /// Maps by child position: the first child is "Si" and any other is "No". Returns an empty
        /// string when nothing is checked.
        /// </summary>
        public static string RadioButtonIsCheck(RadioGroup radioGroup)
        {
            string valueResult = string.Empty;

            // If group is not null and have childs    
            if (radioGroup != null && radioGroup.ChildCount > 0)
            {
                // Get the position
                int position = radioGroup.CheckedRadioButtonId;

                if (position > 0)
                {
                    RadioButton checkedButton = radioGroup.FindViewById<RadioButton>(position);

                    // Update state
                    if (checkedButton != null)
                    {
                        if (radioGroup.IndexOfChild(checkedButton) == 0)
                        {
                            valueResult = "Si";
                        }
                        else
                        {
                            valueResult = "No";
                        }
                    }
                }
            }

            return valueResult;
        }

        /// <summary>
        /// Returns false both when no switch's Tag matches and when the matched switch is off, so
        /// the caller cannot tell those two cases apart.
        /// </summary>
        public static bool GetValueByTagForSwitchs(
               string tagName,
               List<Switch> switchs)
        {
            bool valueResult = false;
            if (!string.IsNullOrEmpty(tagName))
            {
                // For duplicate tags only the first switch's state is read.
                valueResult = switchs.Where(item => Convert.ToString(item.Tag, CultureInfo.InvariantCulture) == tagName)
                        .Select(item => item.Checked)
                        .FirstOrDefault();
            }

            return valueResult;
        }

        /// <summary>
        /// Maps the switch state to the same words the radio groups use: on is "Ok", off is
        /// "Falla".
        /// </summary>
        public static string SwitchIsChecked(bool sw)
        {
            if (!sw)
            {
                return TableLayoutHelper.STATE_IS_FAILED;
            }

            return TableLayoutHelper.STATE_IS_CORRECT;
        }

        public static List<Switch> GetSwitches(TableLayout tlSwitchs)
        {
            List<Switch> switchsContent = new List<Switch>();

            // A null layout yields null rows here, which makes the foreach throw.
            var switchRows = TableLayoutHelper.GetTableInputRows(tlSwitchs);
            foreach (var tableRow in switchRows)
            {
                var switchsRow = GetSwitchsForRows(tableRow);
                foreach (var viewSwitch in switchsRow)
                {
                    // GetSwitchsForRows already filters to Switch, so this check only narrows the
                    // type for the cast.
                    if (viewSwitch is Switch)
                    {
                        switchsContent.Add(viewSwitch as Switch);
                    }
                }
            }

            return switchsContent;
        }

        /// <summary>
        /// Gets all the rows in a <see cref="TableLayout"/> that contain the tag Input.
        /// </summary>
        /// <param name="tableLayout">
        /// The table layout that contains the tablerows.
        /// </param>
        /// <returns>
        /// Enumerable list of <see cref="TableRow"/> with tag Input
        /// </returns>
        public static IEnumerable<TableRow> GetTableInputRows(TableLayout tableLayout)
        {
            IEnumerable<TableRow> result = null;

            if (tableLayout != null)
            {
                // Matching is exact and case-sensitive; a row whose Tag is null converts to an
                // empty string and is excluded.
                result = GetTableRows(tableLayout, r => Convert.ToString(r.Tag, CultureInfo.InvariantCulture).Equals("Input"));
            }

            return result;
        }

        private static IEnumerable<TableRow> GetTableRows(TableLayout tableLayout, Func<TableRow, bool> filterCondition)
        {
            // Starts empty, so a layout with no children yields an empty sequence.
            IList<TableRow> tableRows = new List<TableRow>();

            if (tableLayout != null)
            {
                var countRows = tableLayout.ChildCount;
                if (countRows != 0)
                {
                    tableRows = new List<TableRow>();

                    for (int i = 0; i < countRows; i++)
                    {
                        Android.Views.View view = tableLayout.GetChildAt(i);
                        // Only direct TableRow children are examined; rows nested inside other
                        // views are never reached.
                        if (view is TableRow)
                        {
                            TableRow tableRow = view as TableRow;
                            if (filterCondition(tableRow))
                            {
                                tableRows.Add(tableRow);
                            }
                        }
                    }
                }
            }

            return tableRows.AsEnumerable();
        }

        /// <summary>
        /// Gets the switch for specific <see cref="TableRow"/>
        /// </summary>
        /// <param name="tableRow">
        /// Table row object
        /// </param>
        /// <returns>
        /// List of cell where <see cref="Switch"/> control is located
        /// </returns>
        private static List<Android.Views.View> GetSwitchsForRows(TableRow tableRow)
        {
            // Result
            List<Android.Views.View> switchCell = TableLayoutHelper.GetAllCell(tableRow, sw => sw is Switch);
            // Every Switch in the row is returned, in child order, so a single row can contribute
            // several switches.
            return switchCell;
        }

        /// <summary>
        /// Gets all the cells in a <see cref="TableRow"/> that meets the provided filter condition
        /// </summary>
        /// <param name="tableRow">
        /// Table row.
        /// </param>
        /// <param name="filterCondition">
        /// The filter condition.
        /// </param>
        /// <returns>
        /// The list of cells
        /// </returns>
        private static List<Android.Views.View> GetAllCell(
           TableRow tableRow,
           Func<Android.Views.View, bool> filterCondition)
        {
            // Result
            List<Android.Views.View> switchsInCell = new List<Android.Views.View>();

            // Filter the cells in the table row
            if (tableRow != null && tableRow.ChildCount != 0)
            {
                for (int j = 0; j < tableRow.ChildCount; j++)
                {
                    var viewChild = tableRow.GetChildAt(j);
                    if (filterCondition(viewChild))
                    {
                        switchsInCell.Add(viewChild);
                    }
                }
            }

            return switchsInCell;
        }
        /// <summary>
        /// Same mapping as SwitchIsChecked: true gives "Ok", false gives "Falla".
        /// </summary>
        public static string ButtonWasPushed(bool btn)
        {
            if (!btn)
            {
                return TableLayoutHelper.STATE_IS_FAILED;
            }

            return TableLayoutHelper.STATE_IS_CORRECT;
        }
    }
}
