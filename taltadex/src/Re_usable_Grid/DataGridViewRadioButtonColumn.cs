/*
 * Draws a grid column of radio buttons whose cells keep their checked state as a bool in Value. A
 * click sets that state to true through CHECKED, which also asks the grid to repaint the cell.
 * Paint then reads the value the grid passes in and draws the button checked or unchecked.
 * Anything other than a bool true, such as null, shows and formats as unchecked. A click only ever
 * sets true; nothing here clears a cell.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace taltadex.Re_usable_Grid
{
    /// <summary>
    /// Grid column of radio buttons; clsAddGridToForm keeps one checked cell per column.
    /// </summary>
    public class DataGridViewRadioButtonColumn : DataGridViewColumn
    {
        public DataGridViewRadioButtonColumn() : base(new DataGridViewRadioButtonCell())
        {
        }
    }

    /// <summary>
    /// Radio button cell. Its Value is the checked state (bool); a click checks it.
    /// </summary>
    public class DataGridViewRadioButtonCell : DataGridViewCell
    {
        /// <summary>
        /// Checked state, kept in the cell's Value.
        /// </summary>
        public bool CHECKED
        {
            get { return Value is bool && (bool)Value; }
            set
            {
                Value = value;
                // RowIndex is -1 for a shared or template cell, which has no drawn place, so only
                // a cell in a real row is repainted.
                if (DataGridView != null && RowIndex >= 0)
                {
                    DataGridView.InvalidateCell(this);
                }
            }
        }

        public override Type ValueType
        {
            get { return typeof(bool); }
        }

        public override object DefaultNewRowValue
        {
            get { return false; }
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, System.ComponentModel.TypeConverter valueTypeConverter, System.ComponentModel.TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            // Maps null or any non-bool value to false, so the result is always a bool, matching
            // FormattedValueType.
            return value is bool && (bool)value;
        }

        public override Type FormattedValueType
        {
            get { return typeof(bool); }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // When LogAndCheck returns false the cell is not painted at all, not even its
            // background.
            if (!cCommonFunctions.LogAndCheck("Paint", "taltadex.Re_usable_Grid.DataGridViewRadioButtonCell", "", "")) return;
            try
            {
                bool blnSelected = (cellState & DataGridViewElementStates.Selected) != 0;
                // A selected cell takes the style's selection back color, so the button stays
                // visible against the highlight.
                using (SolidBrush objBrush = new SolidBrush(blnSelected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
                {
                    graphics.FillRectangle(objBrush, cellBounds);
                }
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
                // A 13 x 13 radio button in the middle of the cell.
                Rectangle rctButton = new Rectangle(cellBounds.X + (cellBounds.Width - 13) / 2, cellBounds.Y + (cellBounds.Height - 13) / 2, 13, 13);
                // Integer division centres the box: a 100 x 22 cell at (0, 0) puts it at (43, 4).
                ControlPaint.DrawRadioButton(graphics, rctButton, value is bool && (bool)value ? ButtonState.Checked : ButtonState.Normal);
            }
            catch (Exception ex)
            {
                // The error goes to cErrorHandling and is not rethrown, so a failed paint can
                // leave the cell partly drawn.
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        protected override void OnClick(DataGridViewCellEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("OnClick", "taltadex.Re_usable_Grid.DataGridViewRadioButtonCell", "", "")) return;
            try
            {
                // A click on a cell that is already checked leaves it checked.
                CHECKED = true;
                base.OnClick(e);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
