using System.Collections.Generic;

namespace taltadex
{
    /// <summary>
    /// Settings of one clsAddGridToForm column. A column is visible, editable and allows duplicate
    /// values unless the caller says otherwise; it is a plain text column without validation.
    /// </summary>
    public class cGridColumnsProperties
    {
        /// <summary>
        /// Kind of column to build. Names that callers use for the same kind share one value.
        /// </summary>
        public enum ColumnType
        {
            DataGridViewTextBoxColumn = 0,
            CalendarColumn = 1,
            Calendar = 1,
            DataGridViewComboBoxColumn = 2,
            DataGridViewColorPicker = 3,
            ColorColumn = 3,
            MoreOptions = 4,
            DataGridViewCheckBoxColumn = 5,
            CheckboxColumn = 5,
            RadioButtonColumn = 6,
            DateTimeColumn = 7
        }

        /// <summary>
        /// Input check of a column. Names that callers use for the same check share one value.
        /// </summary>
        public enum ColumnValidation
        {
            None = 0,
            NumericValidation = 1,
            Number = 1,
            NumericWithNoneAutomation = 2,
            EmailValidation = 3,
            EmailAdress = 3,
            DoubleValidation = 4
        }

        /// <summary>
        /// Called with the cell text when a more-options cell is clicked.
        /// </summary>
        public delegate string MoreOptionsCallBack(string strInput);

        public string ColumnCaption { get; set; } = "";
        public string ColumnFieldName { get; set; } = "";
        /// <summary>
        /// 0 = width taken from the data.
        /// </summary>
        public int ColumnWidth { get; set; }
        /// <summary>
        /// 0 = no limit.
        /// </summary>
        public int CharacterLimit { get; set; }
        public bool ColumnVisibility { get; set; } = true;
        public bool IsAllowEditing { get; set; } = true;
        public bool AllowDuplicate { get; set; } = true;
        public bool AllowMultiline { get; set; }
        public bool DeleteCriteria { get; set; }
        public bool CheckBoxInColumnHeader { get; set; }
        public ColumnType GridColumnType { get; set; } = ColumnType.DataGridViewTextBoxColumn;
        public ColumnValidation GridColumnValidation { get; set; } = ColumnValidation.None;
        public List<string> ComboBoxValues { get; set; }
        public MoreOptionsCallBack callbackCol { get; set; }
    }
}
