using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace taltadex.Re_usable_Grid
{
    /// <summary>
    /// Column header cell that shows a check box. Each click on the header flips CheckAll; the
    /// grid's own ColumnHeaderMouseClick handler, subscribed after this cell joined the grid, then
    /// copies CheckAll into the column's cells.
    /// </summary>
    public class DGVColumnHeader : DataGridViewColumnHeaderCell
    {
        /// <summary>
        /// State of the header check box.
        /// </summary>
        public bool CheckAll = false;

        private DataGridView objGrid;

        protected override void OnDataGridViewChanged()
        {
            base.OnDataGridViewChanged();
            if (!cCommonFunctions.LogAndCheck("OnDataGridViewChanged", "taltadex.Re_usable_Grid.DGVColumnHeader", "", "")) return;
            try
            {
                // The grid's header click event is used rather than the cell's own mouse events,
                // which not every WinForms implementation passes on to header cells.
                if (objGrid != null)
                {
                    objGrid.ColumnHeaderMouseClick -= objGrid_ColumnHeaderMouseClick;
                }
                objGrid = DataGridView;
                if (objGrid != null)
                {
                    objGrid.ColumnHeaderMouseClick += objGrid_ColumnHeaderMouseClick;
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        private void objGrid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("objGrid_ColumnHeaderMouseClick", "taltadex.Re_usable_Grid.DGVColumnHeader", "", "")) return;
            try
            {
                if (e.ColumnIndex == ColumnIndex)
                {
                    CheckAll = !CheckAll;
                    objGrid.InvalidateCell(this);
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            if (!cCommonFunctions.LogAndCheck("Paint", "taltadex.Re_usable_Grid.DGVColumnHeader", "", "")) return;
            try
            {
                // A 13 x 13 box in the middle of the header.
                Rectangle rctBox = new Rectangle(cellBounds.X + (cellBounds.Width - 13) / 2, cellBounds.Y + (cellBounds.Height - 13) / 2, 13, 13);
                ControlPaint.DrawCheckBox(graphics, rctBox, CheckAll ? ButtonState.Checked : ButtonState.Normal);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
