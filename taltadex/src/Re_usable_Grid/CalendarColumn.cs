using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace taltadex.Re_usable_Grid
{
    /// <summary>
    /// Grid column whose cells hold a DateTime and are edited with a date picker.
    /// </summary>
    public class CalendarColumn : DataGridViewColumn
    {
        public CalendarColumn() : base(new CalendarCell())
        {
        }

        public override DataGridViewCell CellTemplate
        {
            get { return base.CellTemplate; }
            set
            {
                if (value != null && !(value is CalendarCell))
                {
                    throw new InvalidCastException("Must be a CalendarCell");
                }
                base.CellTemplate = value;
            }
        }
    }

    /// <summary>
    /// Date cell of a CalendarColumn, shown as a short date.
    /// </summary>
    public class CalendarCell : DataGridViewTextBoxCell
    {
        public CalendarCell()
        {
            Style.Format = "d";
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            if (!cCommonFunctions.LogAndCheck("InitializeEditingControl", "taltadex.Re_usable_Grid.CalendarCell", "", "")) return;
            try
            {
                // Mono's text box cell puts its own text box in place of the picker, so its base
                // step is left out there; on .NET the base step hosts the picker in the grid.
                if (Type.GetType("Mono.Runtime") == null)
                {
                    base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
                }
                // The picker starts at the cell's date, or now for an empty cell.
                CalendarEditingControl ctlPicker = (CalendarEditingControl)DataGridView.EditingControl;
                object objValue = GetValue(rowIndex);
                ctlPicker.Value = objValue is DateTime ? (DateTime)objValue : DateTime.Now;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        public override Type EditType
        {
            get { return typeof(CalendarEditingControl); }
        }

        public override Type ValueType
        {
            get { return typeof(DateTime); }
        }

        public override object DefaultNewRowValue
        {
            get { return DateTime.Now; }
        }
    }

    /// <summary>
    /// Date picker hosted in a CalendarCell while it is edited.
    /// </summary>
    public class CalendarEditingControl : DateTimePicker, IDataGridViewEditingControl
    {
        private bool blnValueChanged = false;

        public CalendarEditingControl()
        {
            Format = DateTimePickerFormat.Short;
        }

        public object EditingControlFormattedValue
        {
            get { return Value.ToShortDateString(); }
            set
            {
                if (value is string)
                {
                    DateTime dteValue;
                    if (DateTime.TryParse((string)value, out dteValue))
                    {
                        Value = dteValue;
                    }
                }
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
            CalendarForeColor = dataGridViewCellStyle.ForeColor;
            CalendarMonthBackground = dataGridViewCellStyle.BackColor;
        }

        public int EditingControlRowIndex { get; set; }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            // The picker keeps the keys it moves between date parts with.
            switch (key & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Down:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.PageDown:
                case Keys.PageUp:
                case Keys.F4:
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public DataGridView EditingControlDataGridView { get; set; }

        public bool EditingControlValueChanged
        {
            get { return blnValueChanged; }
            set { blnValueChanged = value; }
        }

        public Cursor EditingPanelCursor
        {
            get { return base.Cursor; }
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            if (!cCommonFunctions.LogAndCheck("OnValueChanged", "taltadex.Re_usable_Grid.CalendarEditingControl", "", "")) return;
            try
            {
                // Tells the grid that the cell holds a new date.
                blnValueChanged = true;
                if (EditingControlDataGridView != null)
                {
                    EditingControlDataGridView.NotifyCurrentCellDirty(true);
                }
                base.OnValueChanged(eventargs);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
