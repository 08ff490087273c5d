/*
 * Builds an editable DataGridView from a dictionary of column settings, fills it from JSON and
 * reports what the user changed. CreateGrid runs its steps in a fixed order: context menu, grid
 * options, columns, rows, widths, then event wiring. AddColumnsToGrid records each column's
 * position in per-kind index lists. Every handler, and the paste, delete and new-row routines,
 * decides how to treat a column by finding its index in those lists. PopulateGrid keeps the loaded
 * rows in GridData, and GetChangedDataJSON snapshots the current rows and compares the two by
 * position. Failures are logged through cErrorHandling and never rethrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.CSharp;
using System.Linq;
using System.Drawing;
using System.Web.Script.Serialization;
using System.Text.RegularExpressions;
using System.Globalization;
using taltadex.Re_usable_Grid;

namespace taltadex
{
    /// <summary>
    /// One instance serves one grid. Set the public option fields before CreateGrid. The sizing,
    /// resize, header and background options are copied only in SetGridDefaultProperties, and
    /// AllowPopulateGrid and enmPopulateMethod are read only by CreateGrid. AllowUserToAddRows and
    /// DefaultCheckBoxValue are read again each time AddNewRow runs, so changing them later affects
    /// only rows added afterwards.
    /// </summary>
    public class clsAddGridToForm
    {
        /// <summary>
        /// Each of these lists holds zero-based grid column positions of one kind, in the order
        /// AddColumnsToGrid met the keys. They stay null until ReinitializeAllList gives them empty
        /// lists, which is why every handler tests for null before scanning. One column can appear
        /// in several lists; for example, a text column with NumericValidation and AllowDuplicate
        /// false sits in both lstNumColumnIndex and lstAllowDuplicateColumnIndex.
        /// </summary>
        List<int> lstRadioColumnIndex;
        List<int> lstNumColumnIndex;
        List<int> lstDateTimeIndex;
        /// <summary>
        /// Positions of more-options columns; objDicMoreoptions maps the same positions back to
        /// their keys in the column-properties dictionary.
        /// </summary>
        List<int> lstMoreOptions;
        List<int> lstColorColumnIndex;
        /// <summary>
        /// Positions of columns whose validation is NumericWithNoneAutomation. They accept digits
        /// only and AddNewRow sets them to 0, but unlike lstNumColumnIndex they take no part in
        /// order renumbering or GetMaxOrder.
        /// </summary>
        List<int> lstFixedNumColumnIndex;
        List<int> lstComboBoxColumns;
        /// <summary>
        /// Despite its name, this holds the columns whose AllowDuplicate setting is false.
        /// RemoveDuplicateValue clears a value typed or pasted into one of them when another row
        /// already holds the same text.
        /// </summary>
        List<int> lstAllowDuplicateColumnIndex;
        /// <summary>
        /// Columns whose DeleteCriteria setting is true. RowChangeType uses that flag to tell
        /// Delete and New rows from plain edits. The Enter-key and end-of-edit handlers read only
        /// the first entry, as the cell that shows whether a row holds data.
        /// </summary>
        List<int> lstDeleteCriteriaColumnIndex;
        List<int> lstEmailColumnIndex;
        List<int> lstDoubleColumnIndex;
        /// <summary>
        /// Type of the column currently being built. AddColumnsToGrid sets it per key and reads it
        /// again after SetGridColumnsProperties to decide whether the checkbox-header branch
        /// applies.
        /// </summary>
        cGridColumnsProperties.ColumnType _ColumnType;
        cGridColumnsProperties.ColumnValidation _ColumnValidation;
        public DataGridView objGrid;
        /// <summary>
        /// Maps a more-options column position to its key in objDicColumnsProperties, so a click on
        /// that column can find its settings. AddColumnsToGrid recreates it on every run.
        /// </summary>
        Dictionary<int, string> objDicMoreoptions;
        dynamic objForm;
        /// <summary>
        /// One random source for the instance. AddNewRow draws a colour from it only when the
        /// colour-code dictionary holds no entries.
        /// </summary>
        Random r;
        /// <summary>
        /// Column settings, in the grid's column order as the dictionary enumerates them. The
        /// populate, export and comparison methods all walk this dictionary in that same order and
        /// use a running counter as the grid column index. Reordering or removing entries between
        /// CreateGrid and a later export would therefore pair values with the wrong columns.
        /// </summary>
        Dictionary<string, cGridColumnsProperties> objDicColumnsProperties;
        ContextMenuStrip menustripGrid;
        ToolStripMenuItem toolstripCut;
        ToolStripMenuItem toolstripCopy;
        ToolStripMenuItem toolstripPaste;
        ToolStripMenuItem toolstripDelete;
        /// <summary>
        /// The column under construction. A Create* method or the default text branch assigns it,
        /// then SetGridColumnsProperties sets caption, width, read-only state and limits on it, and
        /// only after that is it added to the grid. The three steps must stay in that order within
        /// one loop pass, because each reads what the previous one stored here.
        /// </summary>
        Object NewColumn;
        /// <summary>
        /// Rows exactly as PopulateGrid deserialized them, each a Dictionary&lt;string, object&gt;,
        /// or an empty array when the JSON was null. GetChangedDataObject compares against it by
        /// row position. It is the baseline for change detection and is never updated after edits.
        /// </summary>
        Object[] GridData;
        /// <summary>
        /// Snapshot of every grid row, rebuilt by SetNewGridObject just before each comparison.
        /// Each entry is a dictionary keyed by ColumnFieldName with string values.
        /// </summary>
        Object[] NewGridData;
        /// <summary>
        /// Captions for the context-menu items, passed in by the caller and applied when the menu
        /// items are created.
        /// </summary>
        string lngCopy;
        string lngCut;
        string lngPaste;
        string lngDelete;
        /// <summary>
        /// Order value and row position captured when editing of a numeric column begins.
        /// AutoChangeOrder compares the new value with OldOrder and skips the row at OldRowIndex
        /// while shifting the others. Both are reset to 0 at every CellBeginEdit, so they hold 0
        /// after editing any non-numeric column starts.
        /// </summary>
        int OldOrder;
        int OldRowIndex;
        /// <summary>
        /// Last order value handed to AutoChangeOrder; it is overwritten on every call.
        /// </summary>
        int NewOrder;
        cColorCode objColorCode;
        /// <summary>
        /// Per-row record of the old and new key and value for the key/value populate path, keyed
        /// by row position. PopulateGridFromStringKeyValues creates it and
        /// GetChangedGridDataFromStringKeyValue updates it.
        /// </summary>
        public Dictionary<int, cStringKeyValuesProperties> objDicStringKeyValueChangedData;
        /// <summary>
        /// Copied from CreateGrid's _AllowEditing argument. When false, the grid selects whole
        /// rows, every column is read-only, cell clicks do nothing and AddNewRow appends no rows.
        /// </summary>
        private bool AllowEditting = true;
        /// <summary>
        /// Unlike the other index lists, this one starts as an empty list, so it is usable before
        /// ReinitializeAllList runs.
        /// </summary>
        private List<int> lstCheckBoxColumnIndex = new List<int>();
        /// <summary>
        /// Width to apply per column position. AddMaxWidth collects it during population for
        /// columns configured with width 0, and SetDefaultColumnWidth applies it.
        /// </summary>
        private Dictionary<int, int> objDicColWidth = new Dictionary<int, int>();
        private ColorDialog objColorDialog = new ColorDialog();
        private PictureBox objPicBox = new PictureBox();
        /// <summary>
        /// Header cell placed on the inserted checkbox column when a checkbox column asks for a
        /// header checkbox. objGrid_ColumnHeaderMouseClick reads its CheckAll value. It stays null
        /// when no such column was configured.
        /// </summary>
        Re_usable_Grid.DGVColumnHeader dgvColumnHeader;

        /// <summary>
        /// If user want to resize column with mouse then set this property to true else false
        /// </summary>
        public bool AllowUserToResizeColumn = true;

        /// <summary>
        /// Enum to specify default populating method of Grid
        /// </summary>
        public enum GridPopulateMethod
        {
            /// <summary>
            /// ByObjectValue makes CreateGrid call PopulateGrid with a JSON array of objects.
            /// ByStringValue makes it call PopulateGridFromStringKeyValues with one JSON object
            /// whose pairs become rows.
            /// </summary>
            ByObjectValue = 0,
            ByStringValue = 1
        }

        /// <summary>
        /// Default populating method of Grid by object
        /// </summary>
        public GridPopulateMethod enmPopulateMethod = GridPopulateMethod.ByObjectValue;
        
        /// <summary>
        /// Default Grid autosize rows mode
        /// </summary>
        public DataGridViewAutoSizeRowsMode enmGridAutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

        /// <summary>
        /// Default Grid header height
        /// </summary>
        public DataGridViewColumnHeadersHeightSizeMode enmGridColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        
        /// <summary>
        /// Default row header width
        /// </summary>
        public DataGridViewRowHeadersWidthSizeMode enmRowHeaderWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        
        /// <summary>
        /// Default Grid background color
        /// </summary>
        public Color GridBackgroundColor = Color.White;

        /// <summary>
        /// Flag to allow used to add row-by user
        /// </summary>
        public bool AllowUserToAddRows = true;

        /// <summary>
        /// If user want to resize row with mouse then set this property to true else false
        /// </summary>
        public bool AllowUserToResizeRows = false;

        /// <summary>
        /// Visibility of row header (by default false)
        /// </summary>
        public bool RowHeadersVisible = false;
        
        public bool AllowEditInGrid = false;
        
        /// <summary>
        /// Enum to specify when/on which event grid must be open in edit mode by default
        /// </summary>
        public enum GridEditEvent
        {
            OnSingleClick = 0,
            OnDoubleClick = 1,
            CellValueChanged = 2
        }

        /// <summary>
        /// Default edit mode on-single click of Grid cell
        /// </summary>
        public GridEditEvent GridEditOnEvent = GridEditEvent.OnSingleClick;

        /// <summary>
        /// Copied from CreateGrid's IsManuStripRequiered argument. When false, no context menu or
        /// menu items are created, so menustripGrid and the toolstrip item fields remain null.
        /// </summary>
        private bool IsMenustripRequired = false;

        /// <summary>
        /// Flag to control loader visibility
        /// </summary>
        public bool ShowHideLoder = true;

        /// <summary>
        /// Default value of check box cells in a new row
        /// </summary>
        public bool DefaultCheckBoxValue = true;

        /// <summary>
        /// If grid must be populated with data then set it to true else false
        /// </summary>
        public bool AllowPopulateGrid = true;
        
        /// <summary>
        /// Object-add-grid-to-form constructor
        /// </summary>
        /// <param name="_objForm">As object the form in which grid will be added</param>
        /// <param name="_objGrid">Grid object to add on form</param>
        /// <param name="_Copy">Copy label</param>
        /// <param name="_Cut">Cut label</param>
        /// <param name="_Paste">Paste label</param>
        /// <param name="_Delete">Delete label</param>
        public clsAddGridToForm(Object _objForm, DataGridView _objGrid, string _Copy, string _Cut, string _Paste, string _Delete)
        {
            // Only stores references and captions; the grid gets no columns, rows or handlers
            // until CreateGrid runs.
            objGrid = _objGrid;
            objForm = _objForm;
            
            lngCopy = _Copy;
            lngCut = _Cut;
            lngPaste = _Paste;
            lngDelete = _Delete;
            r = new Random();
            objColorCode = new cColorCode();
        }

        /// <summary>
        /// A method to create grid and add on form with specifed configuration
        /// </summary>
        /// <param name="ctrl">Control object - form or tabpage</param>
        /// <param name="GridWidth">Width of grid</param>
        /// <param name="GridHeight">Height of grid</param>
        /// <param name="HorizontalLoc">AS location to set Grid location</param>
        /// <param name="VerticleLoc">Vertically location to set grid location</param>
        /// <param name="_objDicColumnProperties">Columns properties of grid</param>
        /// <param name="JSONGridData">JSON data to populate grid</param>
        /// <param name="_AllowEditing">If grid save data in database then set it true else false</param>
        /// <param name="IsManuStripRequiered">IF grid copy paste operation required then set it true else false</param>
        public void CreateGrid(Control ctrl, int GridWidth, int GridHeight, int HorizontalLoc, int VerticleLoc, 
                               Dictionary<string, cGridColumnsProperties> _objDicColumnProperties, string JSONGridData, 
                               Boolean _AllowEditing, Boolean IsManuStripRequiered)
        {
            // When LogAndCheck returns false, nothing is built and the grid is not even added to
            // ctrl.
            if (!cCommonFunctions.LogAndCheck("CreateGrid", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                //CHECK IF COLUMN PROPERTIES ARE NOT NULL
                if (_objDicColumnProperties != null)
                {
                    // The loader is optional. objLoader stays null when ShowHideLoder is false,
                    // and both loader calls below are guarded on that.
                    cAddLoader objLoader = null;
                    //CREATE LOADER
                    if (ShowHideLoder)
                    {
                        objLoader = new cAddLoader(objForm, 12f);
                    }

                    //CREATE COLUMN PROPERTIES DICTIONARY FOR GRID COLUMN VALIDATION
                    objDicColumnsProperties = _objDicColumnProperties;

                    //ADD CONTROL ON FORM

                    ctrl.Controls.Add(objGrid);
                    // The host control and the grid are hidden while columns and rows are created,
                    // and shown again only at the end. This keeps intermediate states from being
                    // painted, which matters because population pumps window messages with
                    // Application.DoEvents.
                    ctrl.Visible = false;

                    // Must be set before SetGridDefaultProperties, AddColumnsToGrid and
                    // population, since all three read AllowEditting. It decides the selection
                    // mode, each column's ReadOnly state and whether AddNewRow appends the
                    // trailing blank row.
                    AllowEditting = _AllowEditing;
                    objGrid.Visible = false;

                    //CREATE GRID DOCK PROPERTY
                    objGrid.Dock = DockStyle.Top;

                    //SHOW LOADER
                    if (objLoader != null)
                    {
                        objLoader.ShowLoader("", cCommonFunctions.ApplicationName);
                    }

                    //CREATE AND ADD MENU STRIP TO GRID
                    IsMenustripRequired = IsManuStripRequiered;
                    // The cut, copy, paste and delete actions and their shortcut keys exist only
                    // on the menu items, so when this flag is false this class wires none of them
                    // to the grid.
                    if (IsMenustripRequired)
                    {
                        menustripGrid = new ContextMenuStrip();
                        objGrid.ContextMenuStrip = menustripGrid;
                        menustripGrid.ResumeLayout(false);
                        AddMenuStripItems();

                        //CALL REQUIRED METHOD
                        menustripGrid.SuspendLayout();
                    }

                    //CREATE GRID LOCATION AND SIZE
                    objGrid.Location = new Point(HorizontalLoc, VerticleLoc);
                    // Because Dock was set to Top, the container positions the grid and stretches
                    // it to its own width; of these values only the height survives layout.
                    objGrid.Size = new Size(GridWidth, GridHeight);

                    //CREATE AND SET GRID PROPERTIES
                    SetGridDefaultProperties();

                    //CREATE AND ADD GRID COLUMN HEADER
                    AddColumnsToGrid();

                    //SET VALUE TO VALUE
                    if (AllowPopulateGrid)
                    {
                        // Chooses the parser that matches the JSON shape: one object of key/value
                        // pairs, or an array of row objects. Both finish by appending a blank row
                        // through AddNewRow when editing and adding are allowed.
                        if (enmPopulateMethod == GridPopulateMethod.ByStringValue)
                        {
                            PopulateGridFromStringKeyValues(JSONGridData);
                        }
                        else
                        {
                            PopulateGrid(JSONGridData);
                        }
                    }
                    else
                    {
                        // Without population, one empty row is added directly rather than through
                        // AddNewRow, so it gets no generated colours, dates, checkbox defaults or
                        // fixed-number zeros.
                        objGrid.Rows.Add(1);
                    }

                    //SET MAX WIDTH FOR COLUMNS DYNAMICALY
                    SetDefaultColumnWidth();

                    //CLEAR GRID SELECTION
                    objGrid.ClearSelection();

                    //SET ALL REQUIRED GRID PROPERTIES
                    MyGridInitializationMethod();

                    if(objLoader!=null)
                    {
                        objLoader.HideLoader();
                    }

                    //SHOW GRID
                    objGrid.Visible = true;
                    ctrl.Visible = true;
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        public void SetGridDefaultProperties()
        {
            if (!cCommonFunctions.LogAndCheck("SetGridDefaultProperties", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                //SET GRID PROPERTIES
                objGrid.AutoSizeRowsMode = enmGridAutoSizeRowsMode;
                objGrid.ColumnHeadersHeightSizeMode = enmGridColumnHeadersHeightSizeMode;
                objGrid.RowHeadersWidthSizeMode = enmRowHeaderWidthSizeMode;
                objGrid.BackgroundColor = GridBackgroundColor;
                // The grid's own new-row line is always turned off. Rows are appended by AddNewRow
                // instead, which applies per-column defaults and honours this class's
                // AllowUserToAddRows field.
                objGrid.AllowUserToAddRows = false;
                objGrid.AllowUserToResizeColumns = AllowUserToResizeColumn;
                objGrid.AllowUserToResizeRows = AllowUserToResizeRows;
                objGrid.RowHeadersVisible = RowHeadersVisible;

                // A non-editing grid behaves as a single-row picker: whole-row selection, one row
                // at a time, and no row deletion by the user.
                if (!AllowEditting)
                {
                    objGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                    objGrid.AllowUserToDeleteRows = false;
                    objGrid.MultiSelect = false;
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Overlays an animated picture in the middle of objForm. Because objForm is dynamic,
        /// Controls, Width and Height are bound at run time; an object lacking them throws a binder
        /// exception, which the catch logs.
        /// </summary>
        public void ShowLoader()
        {
            if (!cCommonFunctions.LogAndCheck("ShowLoader", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                objForm.Controls.Add(objPicBox);
                objPicBox.BackColor = Color.Transparent;
                objPicBox.Size = new System.Drawing.Size(70, 70);
                objPicBox.Image = global::taltadex.Properties.Resources.loader;
                // Centres the 70 by 70 picture by subtracting half its size from the form's
                // middle. For an 800 by 600 form the top-left corner lands at (365, 265).
                objPicBox.Location = new System.Drawing.Point(Convert.ToInt32(objForm.Width / 2) - 35, Convert.ToInt32(objForm.Height / 2) - 35); //MID OF PAGE
                objPicBox.Show();
                objPicBox.BringToFront();
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Only hides the picture. It stays in objForm's controls, and a later ShowLoader shows it
        /// again.
        /// </summary>
        public void HideLoader()
        {
            if (!cCommonFunctions.LogAndCheck("HideLoader", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                objPicBox.Visible = false;
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// A method to rinitialize all required list
        /// </summary>
        private void ReinitializeAllList()
        {
            // Gives every list a fresh empty instance on each column rebuild, so positions from a
            // previous column set cannot leak into handlers. objDicMoreoptions is reset separately
            // in AddColumnsToGrid.
            if (!cCommonFunctions.LogAndCheck("ReinitializeAllList", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                //REINITIALIZE DATE TIME INDEX LIST
                lstDateTimeIndex = new List<int>();

                //REINITIALIZE NUMBERCOLUMN INDEX LIST
                lstNumColumnIndex = new List<int>();

                //REINITIALIZE COLORCOLUMN INDEX LIST
                lstColorColumnIndex = new List<int>();

                //REINITIALIZE FORCEDELETE CRITERIA COLUMN INDEX LIST
                lstDeleteCriteriaColumnIndex = new List<int>();

                //REINITIALIZE MORE OPTIONS COLUMN INDEX LIST
                lstMoreOptions = new List<int>();

                //REINITIALIZE DISALLOWED DUPLICATE COLUMN INDEX LIST
                lstAllowDuplicateColumnIndex = new List<int>();

                //REINITIALIZE EMAIL COLUMN INDEX LIST
                lstEmailColumnIndex = new List<int>();

                //REINITIALIZE CHECKBOX COLUMN INDEX LIST
                lstCheckBoxColumnIndex = new List<int>();

                //REINITIALIZE DOUBLE COLUMN INDEX LIST
                lstDoubleColumnIndex = new List<int>();

                //REINITIALIZE FIXED NUMBER COLUMN INDEX LIST
                lstFixedNumColumnIndex = new List<int>();

                //REINITIALIZE COMBOBOX COLUMN INDEX LIST
                lstComboBoxColumns = new List<int>();
                //REINITIALIZE RADIOBUTTON COLUMN INDEX LIST
                lstRadioColumnIndex = new List<int>();
            }
            catch(Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Method to add columns on grid dynamically
        /// </summary>
        public void AddColumnsToGrid()
        {
            // Rebuilds all columns from objDicColumnsProperties. The index lists and the
            // more-options map are emptied first and existing columns are removed. Then, for each
            // key, a column is made by type, its validation and delete flags are recorded under
            // the running position, its settings are applied and it is added. When
            // objDicColumnsProperties is null the grid is left with no columns.
            if (!cCommonFunctions.LogAndCheck("AddColumnsToGrid", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                //REINITIALIZE ALL COLUMN INDEX LISTS
                ReinitializeAllList();

                //INITIALIZE MORE OPTIONS DICTIONARY
                objDicMoreoptions = new Dictionary<int, string>();

                //CLEAR GRID
                objGrid.Columns.Clear();

                // Running position of the column being built. It is recorded in the index lists
                // and has to match the grid column index that the populate methods later compute
                // with their own counters.
                int intColIndex = 0;
                if (objDicColumnsProperties != null)
                {
                    foreach (string FieldName in objDicColumnsProperties.Keys)
                    {
                        //SET COLUMN TYPE - USER CHOICE
                        _ColumnType = objDicColumnsProperties[FieldName].GridColumnType;

                        // Only the six listed types get special columns. Every other type,
                        // including DateTimeColumn, becomes a plain text column, which
                        // PopulateGrid then fills with a converted date or with empty text.
                        if (_ColumnType == cGridColumnsProperties.ColumnType.CalendarColumn)
                        {
                            CreateCalendarColumn(intColIndex);
                        }
                        else if (_ColumnType == cGridColumnsProperties.ColumnType.DataGridViewComboBoxColumn)
                        {
                            CreateComboboxColumn(FieldName, intColIndex);
                        }
                        else if (_ColumnType == cGridColumnsProperties.ColumnType.DataGridViewColorPicker)
                        {
                            CreateColorPickerColumn(intColIndex);
                        }
                        else if (_ColumnType == cGridColumnsProperties.ColumnType.MoreOptions)
                        {
                            CreateMoreOptionsColumn(FieldName, intColIndex);
                        }
                        else if (_ColumnType == cGridColumnsProperties.ColumnType.DataGridViewCheckBoxColumn)
                        {
                            CreateCheckBoxColumn(intColIndex);
                        }
                        else if (_ColumnType == cGridColumnsProperties.ColumnType.RadioButtonColumn)
                        {
                            CreateRadioButtonColumn(intColIndex);
                        }
                        else
                        {//DEFAULT TEXTBOX
                            NewColumn = new DataGridViewTextBoxColumn();
                            // Multiline columns wrap text in their default cell style. With the
                            // default AutoSizeRowsMode of AllCells, rows then grow taller to fit
                            // the wrapped text.
                            if (objDicColumnsProperties[FieldName].AllowMultiline)
                            {
                                ((DataGridViewColumn)NewColumn).DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                            }
                        }

                        //ADD DISALLOWED DUPLICATE CELL INDEX
                        AddDisAllowedDuplicateColumnIndex(FieldName, intColIndex);

                        //ADD EMAIL VALIDATION COLUMN INDEX
                        AddEmailColumnIndex(FieldName, intColIndex);

                        //ADD DOUBLE VALIDATION COLUMN INDEX
                        AddDoubleColumnIndex(FieldName, intColIndex);

                        //ADD COLUMN DELETE CRITERIA
                        AddDeleteCriteriaColumnIndex(FieldName, intColIndex);

                        //SET COLUMN PROPERTIES
                        SetGridColumnsProperties(FieldName, intColIndex);

                        // For a checkbox column flagged CheckBoxInColumnHeader, the configured
                        // column object is not added. A new checkbox column is inserted at its
                        // position instead: 25 pixels wide, not resizable, with the
                        // DGVColumnHeader cell as its header. Other checkbox columns are appended
                        // like any other column.
                        if (_ColumnType == cGridColumnsProperties.ColumnType.DataGridViewCheckBoxColumn)
                        {
                            if (objDicColumnsProperties[FieldName].CheckBoxInColumnHeader)
                            {
                                //CREATE INSTANCE OF COLUMN CHECKBOX HEADER
                                dgvColumnHeader = new DGVColumnHeader();

                                //ADD NEW CHECKBOX COLUMN ON GRID
                                objGrid.Columns.Insert(intColIndex, new DataGridViewCheckBoxColumn());

                                //SET COLUMN CHECKBOX HEADER TO COLUMN
                                objGrid.Columns[intColIndex].HeaderCell = dgvColumnHeader;

                                //ADJUST SIZE AND PROPERTIES FOR COLUMN AS PER REQUIREMENT
                                objGrid.Columns[intColIndex].Width = 25;
                                objGrid.Columns[intColIndex].Resizable = DataGridViewTriState.False;
                            }
                            else
                            {
                                objGrid.Columns.Add((DataGridViewColumn)NewColumn);
                            }
                        }
                        //ADD COLUMNS
                        else
                        {
                            objGrid.Columns.Add((DataGridViewColumn)NewColumn);
                        }

                        // Advances for every key, including the header-checkbox case.
                        intColIndex++;
                    }
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void chkGridHeader_CheckedChanged(object sender, EventArgs e)
        {
            objGrid.EndEdit();
        }

        /// <summary>
        /// Add column index that does not allow duplicate data to add in a grid
        /// </summary>
        /// <param name="ColumnKey">column key</param>
        /// <param name="ColumnIndex">column index</param>
        private void AddDisAllowedDuplicateColumnIndex(string ColumnKey, int ColumnIndex)
        {
            if (!cCommonFunctions.LogAndCheck("AddDisAllowedDuplicateColumnIndex", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                // A column is listed when its AllowDuplicate setting is false, i.e. when a
                // repeated value in it must be cleared.
                if (!objDicColumnsProperties[ColumnKey].AllowDuplicate)
                {
                    lstAllowDuplicateColumnIndex.Add(ColumnIndex);
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Add Column Index where Cell value affect delete opration
        /// </summary>
        /// <param name="ColumnKey">column key</param>
        /// <param name="ColumnIndex">column index</param>
        private void AddDeleteCriteriaColumnIndex(string ColumnKey, int ColumnIndex)
        {
            if (!cCommonFunctions.LogAndCheck("AddDeleteCriteriaColumnIndex", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                // Listed columns drive the Delete and New decisions in RowChangeType and the
                // row-has-data checks in the key and end-of-edit handlers.
                if (objDicColumnsProperties[ColumnKey].DeleteCriteria)
                {
                    lstDeleteCriteriaColumnIndex.Add(ColumnIndex);
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Add email validation index in list
        /// </summary>
        /// <param name="ColumnKey">column key</param>
        /// <param name="ColumnIndex">column index</param>
        private void AddEmailColumnIndex(string ColumnKey, int ColumnIndex)
        {
            if (!cCommonFunctions.LogAndCheck("AddEmailColumnIndex", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                // Listed columns are checked by EmailValidation after each edit and each pasted
                // value.
                if (objDicColumnsProperties[ColumnKey].GridColumnValidation == cGridColumnsProperties.ColumnValidation.EmailValidation)
                {
                    lstEmailColumnIndex.Add(ColumnIndex);
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Funtion to add doubl eValidation column to list
        /// </summary>
        /// <param name="ColumnKey">column key</param>
        /// <param name="ColumnIndex">column index</param>
        private void AddDoubleColumnIndex(string ColumnKey, int ColumnIndex)
        {
            if (!cCommonFunctions.LogAndCheck("AddDoubleColumnIndex", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                // DoubleValidation columns accept digits, backspace and the decimal separator,
                // through the filter that objGrid_EditingControlShowing attaches.
                if (objDicColumnsProperties[ColumnKey].GridColumnValidation == cGridColumnsProperties.ColumnValidation.DoubleValidation)
                {
                    lstDoubleColumnIndex.Add(ColumnIndex);
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Attchs CheckBox Column to Grid
        /// </summary>
        /// <param name="ColumnIndex">Index an Order of New column</param>
        private void CreateCheckBoxColumn(int ColumnIndex)
        {
            NewColumn = new DataGridViewCheckBoxColumn();
            // Recording the position makes Delete skip these cells, CellEndEdit and CellClick stop
            // early for them, and AddNewRow tick them when DefaultCheckBoxValue is true.
            lstCheckBoxColumnIndex.Add(ColumnIndex);
        }

        /// <summary>
        /// Attchs RadioButton Column to Grid
        /// </summary>
        /// <param name="ColumnIndex">Index an Order of New column</param>
        private void CreateRadioButtonColumn(int ColumnIndex)
        {
            NewColumn = new DataGridViewRadioButtonColumn();
            // The recorded positions let CellClick uncheck the other rows' radio cells in the same
            // column, keeping one checked cell per column.
            lstRadioColumnIndex.Add(ColumnIndex);
        }

        /// <summary>
        /// Attchs ComboBox Column to Grid
        /// </summary>
        /// <param name="ColumnKey">Key of New Column to add</param>
        /// <param name="ColumnIndex">Index an Order of New column</param>
        private void CreateComboboxColumn(string ColumnKey, int ColumnIndex)
        {
            if (!cCommonFunctions.LogAndCheck("CreateComboboxColumn", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                NewColumn = new DataGridViewComboBoxColumn();
                lstComboBoxColumns.Add(ColumnIndex);
                // With no ComboBoxValues, the column has an empty item list. Items are stored as
                // strings, and CheckValueInCombo accepts only exact matches against the same list,
                // so loaded values outside it leave the cell empty.
                if (objDicColumnsProperties[ColumnKey].ComboBoxValues != null)
                {
                    for (int intComboboxvavlus = 0; intComboboxvavlus < objDicColumnsProperties[ColumnKey].ComboBoxValues.Count<string>(); intComboboxvavlus++)
                    {
                        ((DataGridViewComboBoxColumn)NewColumn).Items.Add(objDicColumnsProperties[ColumnKey].ComboBoxValues[intComboboxvavlus].ToString());
                    }
                }
                ((DataGridViewComboBoxColumn)NewColumn).DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Attchs More options Column to Grid
        /// </summary>
        /// <param name="ColumnKey">Key of New Column to add</param>
        /// <param name="ColumnIndex">Index an Order of New column</param>
        private void CreateMoreOptionsColumn(string ColumnKey, int ColumnIndex)
        {
            if (!cCommonFunctions.LogAndCheck("CreateMoreOptionsColumn", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                // A read-only text column. Its position goes into lstMoreOptions and, with its
                // key, into objDicMoreoptions, which CellClick uses to route clicks on this
                // column.
                NewColumn = new DataGridViewTextBoxColumn();
                lstMoreOptions.Add(ColumnIndex);
                // Add cannot meet a duplicate position here, since the map is recreated on each
                // AddColumnsToGrid and the position only grows.
                objDicMoreoptions.Add(ColumnIndex, ColumnKey);
                ((DataGridViewTextBoxColumn)NewColumn).ReadOnly = true;
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Attchs Calendar Column to Grid
        /// </summary>
        /// <param name="ColumnIndex">Index an Order of New column</param>
        private void CreateCalendarColumn(int ColumnIndex)
        {
            if (!cCommonFunctions.LogAndCheck("CreateCalendarColumn", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                // Recording the position makes AddNewRow stamp new rows with the current time,
                // Delete leave these cells alone and CellClick open the editor's drop-down.
                NewColumn = new CalendarColumn();
                //SET CALENDER COLUMN INDEX
                lstDateTimeIndex.Add(ColumnIndex);
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Attchs Color Column to Grid
        /// </summary>
        /// <param name="ColumnIndex">Index an Order of New column</param>
        private void CreateColorPickerColumn(int ColumnIndex)
        {
            if (!cCommonFunctions.LogAndCheck("CreateColorPickerColumn", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                // The colour lives in each cell's Style.BackColor, not in Value. The column is
                // read-only so typing cannot change it; CellClick opens a ColorDialog instead.
                NewColumn = new DataGridViewTextBoxColumn();
                lstColorColumnIndex.Add(ColumnIndex);
                ((DataGridViewTextBoxColumn)NewColumn).ReadOnly = true;
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Add column header properties
        /// </summary>
        private void SetGridColumnsProperties(string Key, int ColumnIndex)
        {
            if (!cCommonFunctions.LogAndCheck("SetGridColumnsProperties", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                ((DataGridViewColumn)NewColumn).HeaderText = objDicColumnsProperties[Key].ColumnCaption;
                // A width of 0 means automatic. The column keeps its default width here, and the
                // populate methods record it through AddMaxWidth for SetDefaultColumnWidth.
                if (objDicColumnsProperties[Key].ColumnWidth > 0)
                {
                    ((DataGridViewColumn)NewColumn).Width = objDicColumnsProperties[Key].ColumnWidth;
                }
                // Hidden columns still exist and keep their position, so the index lists, populate
                // counters and row snapshots all still count them.
                if (!objDicColumnsProperties[Key].ColumnVisibility)
                {
                    ((DataGridViewColumn)NewColumn).Visible = false;
                    ((DataGridViewColumn)NewColumn).Width = 0;
                }
                // This runs after the Create* methods, so in an editable grid it replaces the
                // ReadOnly they set with the column's IsAllowEditing value. In a non-editable grid
                // every column ends up read-only.
                if (!AllowEditting)
                {
                    ((DataGridViewColumn)NewColumn).ReadOnly = true;
                }
                else
                {
                    if (!objDicColumnsProperties[Key].IsAllowEditing)
                    {
                        ((DataGridViewColumn)NewColumn).ReadOnly = true;
                    }
                    else
                    {
                        ((DataGridViewColumn)NewColumn).ReadOnly = false;
                    }
                }
                ((DataGridViewColumn)NewColumn).SortMode = DataGridViewColumnSortMode.NotSortable;

                // NumericValidation columns join order renumbering through lstNumColumnIndex.
                // NumericWithNoneAutomation columns only get the digit filter and a zero default.
                // Email and double validations were recorded earlier by AddEmailColumnIndex and
                // AddDoubleColumnIndex.
                _ColumnValidation = objDicColumnsProperties[Key].GridColumnValidation;
                if (_ColumnValidation == cGridColumnsProperties.ColumnValidation.NumericValidation)
                {
                    lstNumColumnIndex.Add(ColumnIndex);
                }
                //ADD FIXED NUMERIC COLUMNS
                else if (_ColumnValidation == cGridColumnsProperties.ColumnValidation.NumericWithNoneAutomation)
                {
                    lstFixedNumColumnIndex.Add(ColumnIndex);
                }

                // CharacterLimit is read inside its own try, so a failure there falls back to 0,
                // which means no limit.
                int intTempInTValue;
                try
                {
                    intTempInTValue = objDicColumnsProperties[Key].CharacterLimit;
                }
                catch
                {
                    intTempInTValue = 0;
                }

                // Only text columns have MaxInputLength. For another column type with a positive
                // limit the cast throws and the outer catch logs it; as this is the last step,
                // nothing else is skipped.
                if (intTempInTValue > 0)
                {
                    ((DataGridViewTextBoxColumn)NewColumn).MaxInputLength = intTempInTValue;
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// A method to get grid string value changes
        /// </summary>
        public void GetChangedGridDataFromStringKeyValue()
        {
            // Compares each grid row with the entry stored for its position at load time, using
            // column 0 as the key and column 1 as the value. PopulateGridFromStringKeyValues must
            // have run first; otherwise objDicStringKeyValueChangedData is null, the first lookup
            // throws and the catch logs it.
            try
            {
                //INITIALIZE INSTANCE OF CHANGED DATA PROPERTIES
                cStringKeyValuesProperties objKeyValue;

                //SET ROW NUMBER
                int intRowIndex = 0;

                // intRowIndex counts rows in grid order, matching the row positions used as
                // dictionary keys at load time.
                foreach (DataGridViewRow dr in objGrid.Rows)
                {
                    objKeyValue = new cStringKeyValuesProperties();

                    //EDITED DATA
                    if (objDicStringKeyValueChangedData.ContainsKey(intRowIndex))
                    {
                        // New key and value are trimmed, and a null cell becomes empty text,
                        // before they are compared with the stored old values.
                        if (dr.Cells[0].Value != null)
                        {
                            objDicStringKeyValueChangedData[intRowIndex].NewKey = dr.Cells[0].Value.ToString().Trim();
                        }
                        else
                        {
                            objDicStringKeyValueChangedData[intRowIndex].NewKey = "";
                        }

                        //ADD KEY VALUE PAIRS
                        if (dr.Cells[1].Value != null)
                        {
                            objDicStringKeyValueChangedData[intRowIndex].NewValue = dr.Cells[1].Value.ToString().Trim();
                        }
                        else
                        {
                            objDicStringKeyValueChangedData[intRowIndex].NewValue = "";
                        }

                        //CHECK IF KEY VALUE HAS CHANGE
                        if ((objDicStringKeyValueChangedData[intRowIndex].NewKey != objDicStringKeyValueChangedData[intRowIndex].OldKey
                            || objDicStringKeyValueChangedData[intRowIndex].NewValue != objDicStringKeyValueChangedData[intRowIndex].OldValue)
                            && objDicStringKeyValueChangedData[intRowIndex].NewKey != "")
                        {
                            objDicStringKeyValueChangedData[intRowIndex].Status = ChangedDataStatus.Edited;

                        }
                        //DELETED DATA

                        else if(objDicStringKeyValueChangedData[intRowIndex].NewKey != objDicStringKeyValueChangedData[intRowIndex].OldKey
                            && objDicStringKeyValueChangedData[intRowIndex].NewKey == "")
                        {
                            objDicStringKeyValueChangedData[intRowIndex].Status = ChangedDataStatus.Deleted;
                        }
                    }
                    else
                    {
                        //ADDED DATA
                        if (dr.Cells[0].Value != null)
                        {
                            //CREATE NEW KEY VALUE PAIRS
                            objKeyValue.RowIndex = intRowIndex;
                            objKeyValue.NewKey = dr.Cells[0].Value.ToString();
                            if (dr.Cells[1].Value != null)
                            {
                                objKeyValue.NewValue = dr.Cells[1].Value.ToString();
                            }

                            //GET ROW STATUS
                            objKeyValue.Status = ChangedDataStatus.Added;

                            //ADD VALUES TO DICTIONARY
                            objDicStringKeyValueChangedData.Add(intRowIndex, objKeyValue);
                        }
                    }

                    intRowIndex = intRowIndex + 1;
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Status of a key/value row as set by GetChangedGridDataFromStringKeyValue; None is never
        /// assigned in this class.
        /// </summary>
        public enum ChangedDataStatus
        {
            Edited = 0,
            Added = 1,
            Deleted = 2,
            None = 3
        }

        /// <summary>
        /// This method populates list of values
        /// </summary>
        /// <param name="strJSON">JSON formatted string to populate values</param>
        public void PopulateGridFromStringKeyValues(string strJSON)
        {
            // Each pair of the JSON object becomes one row: column 0 gets the key and every later
            // column gets the value. For {"red":"255,0,0"} over a text column and a colour column,
            // the first cell shows 'red'. The second cell's back colour is what
            // objColorCode.GetColorFromRGB returns for '255,0,0'. The status dictionary is
            // recreated, so earlier tracking is discarded.
            try
            {
                objDicStringKeyValueChangedData = new Dictionary<int, cStringKeyValuesProperties>();
                //INITIALIZE COLOR OBJECT
                Color objColor;
                string StrData = null;

                //DATA SERILAZER
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // Raised to the maximum because JavaScriptSerializer otherwise rejects input
                // longer than its default limit, and Deserialize throws.
                serializer.MaxJsonLength = System.Int32.MaxValue;
                // A JSON null yields a null dictionary, which skips the loop but still appends the
                // blank row.
                Dictionary<string, string> JSONData = serializer.Deserialize<Dictionary<string, string>>(strJSON);

                //LOAD INLINE GRID DATA
                DataGridViewRow objDataGridRow = null;
                int intRowIndex = 0;
                if (JSONData != null)
                {
                    foreach (KeyValuePair<string, string> myObject in JSONData)
                    {
                        cStringKeyValuesProperties objKeyValue = new cStringKeyValuesProperties();
                        // Processes pending window messages between rows, so the form keeps
                        // painting during long loads. When called from CreateGrid, none of this
                        // class's grid handlers react yet, since they are wired only after
                        // population.
                        Application.DoEvents();

                        //CREATE GRID CELL INDEX
                        int intColumnIndex = 0;

                        //INSTANTIATE NEW ROW
                        objDataGridRow = new DataGridViewRow();
                        // CreateCells gives the row one cell per existing grid column, typed by
                        // that column's cell template, so combo, checkbox and calendar cells get
                        // the matching cell classes.
                        objDataGridRow.CreateCells(objGrid);

                        //STORE_ROW NUMBER
                        objKeyValue.RowIndex = intRowIndex;

                        //POPULATE GRID COLUMNS
                        foreach (string FieldName in objDicColumnsProperties.Keys)
                        {
                            //KEY
                            if (intColumnIndex == 0)
                            {
                                StrData = myObject.Key;
                                objKeyValue.OldKey = myObject.Key;
                            }
                            //VALUE
                            else
                            {
                                StrData = myObject.Value;
                                objKeyValue.OldValue = myObject.Value;
                            }

                            //SET DATA ON A SELECTED CELL
                            if (objDicColumnsProperties[FieldName].GridColumnType == cGridColumnsProperties.ColumnType.DataGridViewColorPicker)
                            {
                                objColor = objColorCode.GetColorFromRGB(StrData);
                                objDataGridRow.Cells[intColumnIndex].Style.BackColor = objColor;
                            }
                            else if (objDicColumnsProperties[FieldName].GridColumnType == cGridColumnsProperties.ColumnType.CalendarColumn)
                            {
                                if (!string.IsNullOrEmpty(StrData))
                                {
                                    try
                                    {
                                        objDataGridRow.Cells[intColumnIndex].Value = Convert.ToDateTime(StrData).ToLocalTime();
                                    }
                                    catch
                                    {
                                        objDataGridRow.Cells[intColumnIndex].Value = DateTime.Now;
                                    }
                                }
                                else
                                {
                                    objDataGridRow.Cells[intColumnIndex].Value = DateTime.Now;
                                }
                            }
                            else if (objDicColumnsProperties[FieldName].GridColumnType == cGridColumnsProperties.ColumnType.DataGridViewCheckBoxColumn)
                            {
                                int intcheck = 0;
                                try
                                {
                                    intcheck = Convert.ToInt16(StrData);
                                }
                                catch
                                {
                                    intcheck = 0;
                                }
                                if (intcheck == 1)
                                {
                                    objDataGridRow.Cells[intColumnIndex].Value = true;
                                }
                                else
                                {
                                    objDataGridRow.Cells[intColumnIndex].Value = false;
                                }
                            }
                            else if (objDicColumnsProperties[FieldName].GridColumnType == cGridColumnsProperties.ColumnType.DateTimeColumn)
                            {
                                if (!string.IsNullOrEmpty(StrData))
                                {
                                    try
                                    {
                                        objDataGridRow.Cells[intColumnIndex].Value = Convert.ToDateTime(StrData).ToLocalTime();
                                    }
                                    catch
                                    {
                                        objDataGridRow.Cells[intColumnIndex].Value = "";
                                    }
                                }
                                else
                                {
                                    objDataGridRow.Cells[intColumnIndex].Value = "";
                                }
                            }
                            else if (objDicColumnsProperties[FieldName].GridColumnType == cGridColumnsProperties.ColumnType.DataGridViewComboBoxColumn)
                            {
                                //SET DATA IN COMBOBOX
                                if (StrData != null && CheckValueInCombo(FieldName, StrData.Trim()))
                                {
                                    objDataGridRow.Cells[intColumnIndex].Value = StrData.Trim();
                                }
                            }
                            else//TEXTBOX DATA TYPE
                            {
                                objDataGridRow.Cells[intColumnIndex].Value = (StrData ?? "").Trim();
                            }

                            //CALL MAX WIDTH BUILDER METHOD
                            if (objDicColumnsProperties[FieldName].ColumnWidth == 0)
                            {
                                AddMaxWidth(intColumnIndex);
                            }

                            intColumnIndex = intColumnIndex + 1;
                        }
                        objGrid.Rows.Add(objDataGridRow);

                        //ADD VALUES TO DICTIONARY
                        objDicStringKeyValueChangedData.Add(intRowIndex, objKeyValue);
                        intRowIndex = intRowIndex + 1;
                    }
                }

                //ADD NEW ROW
                AddNewRow(intRowIndex);
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        
        /// <summary>
        /// This method populates list of values
        /// </summary>
        /// <param name="strJSON">JSON formatted string to populate values</param>
        public void PopulateGrid(string strJSON)
        {
            // Each element of the JSON array becomes one row. For each column, the value is read
            // from the row object under that column's ColumnFieldName and converted according to
            // the column type.
            if (!cCommonFunctions.LogAndCheck("PopulateGrid", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                //INITIALIZE COLOR OBJECT
                Color objColor;
                string StrData = null;

                //DATA SERILAZER
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                serializer.MaxJsonLength = System.Int32.MaxValue;
                // The deserialized array is kept in GridData as the baseline for
                // GetChangedDataObject. Each element must be a JSON object, since the loop casts
                // it to Dictionary<string, object>.
                GridData = serializer.Deserialize<Object[]>(strJSON);
                //LOAD INLINE GRID DATA
                DataGridViewRow objDataGridRow = null;
                int intRowIndex = 0;
                if (GridData != null)
                {
                    foreach (Dictionary<string, object> myObject in GridData)
                    {
                        // Pumps window messages between rows so the form keeps painting while many
                        // rows load.
                        Application.DoEvents();

                        //CREATE GRID CELL INDEX
                        int intColumnIndex = 0;

                        //INSTANTIATE NEW ROW
                        objDataGridRow = new DataGridViewRow();
                        objDataGridRow.CreateCells(objGrid);

                        //POPULATE GRID COLUMNS
                        foreach (string FieldName in objDicColumnsProperties.Keys)
                        {
                            // A ColumnFieldName containing the separator token addresses a value
                            // inside a nested object. The part before the token is the outer key
                            // and the part after it is the inner key. A field written as Owner,
                            // token, Name therefore reads row["Owner"]["Name"].
                            string ColumnSubKey = objDicColumnsProperties[FieldName].ColumnFieldName;

                            //FOR INNER OBJECT
                            string[] SubKeys = null;
                            if (ColumnSubKey.Contains("@TALTADEXSEPERATOR@"))
                            {
                                SubKeys = Regex.Split(ColumnSubKey, "@TALTADEXSEPERATOR@");
                                ColumnSubKey = SubKeys[0];
                            }
                            // Every configured field name, or its outer key, must be present in
                            // every row object. A missing key throws KeyNotFoundException, which
                            // ends the whole population in the outer catch. A JSON null value
                            // gives null text.
                            if (myObject[ColumnSubKey] == null)
                            {
                                StrData = null;
                            }
                            else
                            {
                                //COMPLEX OBJECT
                                if (myObject[ColumnSubKey] is Dictionary<string, object>)
                                {
                                    Dictionary<string, object> itemDictionary = (Dictionary<string, object>)myObject[SubKeys[0]];

                                    //EXCEPTION HANDELING IF KEY NOT EXISTS
                                    try
                                    {
                                        // A missing inner key gives empty text rather than an
                                        // exception.
                                        StrData = itemDictionary[SubKeys[1]].ToString();
                                    }
                                    catch
                                    {
                                        StrData = "";
                                    }

                                }
                                //STRING OBJECT
                                else
                                {
                                    // Other values are turned into text. JSON booleans become
                                    // 'True' or 'False', which the checkbox and radio branches
                                    // below parse back.
                                    StrData = myObject[ColumnSubKey].ToString();
                                }
                            }

                            //SET DATA ON A SELECTED CELL
                            if (objDicColumnsProperties[FieldName].GridColumnType == cGridColumnsProperties.ColumnType.DataGridViewColorPicker)
                            {
                                objColor = objColorCode.GetColorFromRGB(StrData);
                                objDataGridRow.Cells[intColumnIndex].Style.BackColor = objColor;
                            }
                            else if (objDicColumnsProperties[FieldName].GridColumnType == cGridColumnsProperties.ColumnType.CalendarColumn)
                            {
                                if (!string.IsNullOrEmpty(StrData))
                                {
                                    try
                                    {
                                        objDataGridRow.Cells[intColumnIndex].Value = Convert.ToDateTime(StrData).ToLocalTime();
                                    }
                                    catch
                                    {
                                        objDataGridRow.Cells[intColumnIndex].Value = DateTime.Now;
                                    }
                                }
                                else
                                {
                                    objDataGridRow.Cells[intColumnIndex].Value = DateTime.Now;
                                }
                            }
                            else if (objDicColumnsProperties[FieldName].GridColumnType == cGridColumnsProperties.ColumnType.DataGridViewCheckBoxColumn)
                            {
                                bool blncheck = false;
                                try
                                {
                                    blncheck = Convert.ToBoolean(StrData);
                                }
                                catch
                                {
                                    blncheck = false;
                                }
                                if (blncheck)
                                {
                                    objDataGridRow.Cells[intColumnIndex].Value = true;
                                }
                                else
                                {
                                    objDataGridRow.Cells[intColumnIndex].Value = false;
                                }
                            }
                            else if (objDicColumnsProperties[FieldName].GridColumnType == cGridColumnsProperties.ColumnType.RadioButtonColumn)
                            {
                                bool blnCheck = false;
                                try
                                {
                                    blnCheck = Convert.ToBoolean(StrData);
                                }
                                catch
                                {
                                    blnCheck = false;
                                }

                                DataGridViewRadioButtonCell cellRadio = (DataGridViewRadioButtonCell)objDataGridRow.Cells[intColumnIndex];

                                if (blnCheck)
                                {
                                    cellRadio.CHECKED = true;
                                }
                                else
                                {
                                    cellRadio.CHECKED = false;
                                }
                            }
                            else if (objDicColumnsProperties[FieldName].GridColumnType == cGridColumnsProperties.ColumnType.DateTimeColumn)
                            {
                                if (!string.IsNullOrEmpty(StrData))
                                {
                                    try
                                    {
                                        objDataGridRow.Cells[intColumnIndex].Value = Convert.ToDateTime(StrData).ToLocalTime();
                                    }
                                    catch
                                    {
                                        objDataGridRow.Cells[intColumnIndex].Value = "";
                                    }
                                }
                                else
                                {
                                    objDataGridRow.Cells[intColumnIndex].Value = "";
                                }
                            }
                            else if (objDicColumnsProperties[FieldName].GridColumnType == cGridColumnsProperties.ColumnType.DataGridViewComboBoxColumn)
                            {
                                //SET DATA IN COMBOBOX
                                if (StrData != null && CheckValueInCombo(FieldName, StrData.Trim()))
                                {
                                    objDataGridRow.Cells[intColumnIndex].Value = StrData.Trim();
                                }
                            }
                            else//TEXTBOX DATA TYPE
                            {
                                // Null and empty text both become empty text, so text cells never
                                // hold null after loading.
                                if (string.IsNullOrEmpty(StrData))
                                {
                                    objDataGridRow.Cells[intColumnIndex].Value = "";
                                }
                                else
                                {
                                    objDataGridRow.Cells[intColumnIndex].Value = StrData.Trim();
                                }
                            }

                            //CALL MAX WIDTH BUILDER METHOD
                            if (objDicColumnsProperties[FieldName].ColumnWidth == 0)
                            {
                                AddMaxWidth(intColumnIndex);
                            }

                            intColumnIndex = intColumnIndex + 1;
                        }
                        objGrid.Rows.Add(objDataGridRow);
                        intRowIndex = intRowIndex + 1;
                    }
                }
                else
                {
                    // A null JSON result leaves an empty baseline, so GetChangedDataObject later
                    // reports every grid row as New.
                    GridData = new Object[0];
                }
                //STORE_ROW NUMBER
                AddNewRow(intRowIndex);
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Method to check date exists in combo box
        /// </summary>
        /// <param name="Key">Columns name</param>
        /// <param name="strValue">value </param>
        /// <returns></returns>
        private bool CheckValueInCombo(string Key, string strValue)
        {
            // Exact, case-sensitive match against the configured values: 'Open' matches only
            // 'Open', not 'open'. When ComboBoxValues is null, Count throws ArgumentNullException,
            // which is logged and gives false.
            try
            {
                for (int i = 0; i < objDicColumnsProperties[Key].ComboBoxValues.Count<string>(); i++)
                {
                    if (strValue == objDicColumnsProperties[Key].ComboBoxValues[i].ToString())
                    {
                        return true;
                    }
                }
                return false;

            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return false;
            }
        }

        private void AddMaxWidth(int ColumnIndex)
        {
            if (!cCommonFunctions.LogAndCheck("AddMaxWidth", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                // Keeps the largest width seen per column. With 100 recorded and a current width
                // of 120 the entry becomes 120, while 90 leaves 100. The value read is the
                // column's current width, not the text width of the cell just loaded.
                int intMaxWidth = 0;
                intMaxWidth = objGrid.Columns[ColumnIndex].Width;
                if (objDicColWidth.ContainsKey(ColumnIndex))
                {
                    if (objDicColWidth[ColumnIndex] < intMaxWidth)
                    {
                        // Remove followed by Add replaces the stored width for this column.
                        objDicColWidth.Remove(ColumnIndex);
                        objDicColWidth.Add(ColumnIndex, intMaxWidth);
                    }
                }
                else
                {

                    objDicColWidth.Add(ColumnIndex, intMaxWidth);
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void SetDefaultColumnWidth()
        {
            if (!cCommonFunctions.LogAndCheck("SetDefaultColumnWidth", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                if (objDicColWidth != null)
                {
                    foreach (int intColIn in objDicColWidth.Keys)
                    {
                        Application.DoEvents();
                        // Applies each recorded width plus 10 pixels of padding, so a recorded 100
                        // becomes 110. Columns never recorded keep their width.
                        objGrid.Columns[intColIn].Width = objDicColWidth[intColIn] + 10;
                    }
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void toolstripCopy_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("toolstripCopy_Click", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                Copy();
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void toolstripCut_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("toolstripCut_Click", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                // Cut copies first and then clears through Delete, so checkbox and date cells
                // reach the clipboard but keep their values in the grid.
                Copy();
                Delete();
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void toolstripPaste_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("toolstripPaste_Click", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                Paste();
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void toolstripDelete_Click(object sender, EventArgs e)
        {

            if (!cCommonFunctions.LogAndCheck("toolstripDelete_Click", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                Delete();
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void SetToolstripPropertiesForCopy()
        {
            if (!cCommonFunctions.LogAndCheck("SetToolstripPropertiesForCopy", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                toolstripCopy = new ToolStripMenuItem();
                toolstripCopy.BackColor = SystemColors.Control;
                toolstripCopy.Name = "toolstripCopy";
                toolstripCopy.ShortcutKeyDisplayString = "(Ctrl+C)";
                // ShortcutKeys combines Control with the letter as flags. ShortcutKeyDisplayString
                // only sets the text shown beside the caption and does not define the key.
                toolstripCopy.ShortcutKeys = Keys.C | Keys.Control;
                toolstripCopy.Size = new Size(144, 22);
                toolstripCopy.Text = lngCopy;
                toolstripCopy.Click += new System.EventHandler(toolstripCopy_Click);
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void SetToolstripPropertiesForDelete()
        {
            if (!cCommonFunctions.LogAndCheck("SetToolstripPropertiesForDelete", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                toolstripDelete = new ToolStripMenuItem();
                toolstripDelete.BackColor = SystemColors.Control;
                toolstripDelete.Name = "toolstripDelete";
                toolstripDelete.ShortcutKeyDisplayString = "(Del)";
                toolstripDelete.ShortcutKeys = Keys.Delete;
                toolstripDelete.Size = new Size(144, 22);
                toolstripDelete.Text = lngDelete;
                toolstripDelete.Click += new System.EventHandler(toolstripDelete_Click);
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void SetToolstripPropertiesForPaste()
        {
            if (!cCommonFunctions.LogAndCheck("SetToolstripPropertiesForPaste", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                toolstripPaste = new ToolStripMenuItem();
                toolstripPaste.BackColor = SystemColors.Control;
                toolstripPaste.Name = "toolstripPaste";
                toolstripPaste.ShortcutKeyDisplayString = "(Ctrl+V)";
                toolstripPaste.ShortcutKeys = Keys.V | Keys.Control;
                toolstripPaste.Size = new Size(144, 22);
                toolstripPaste.Text = lngPaste;
                toolstripPaste.Click += new System.EventHandler(toolstripPaste_Click);
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void SetToolstripPropertiesForCut()
        {
            if (!cCommonFunctions.LogAndCheck("SetToolstripPropertiesForCut", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                toolstripCut = new ToolStripMenuItem();
                toolstripCut.BackColor = SystemColors.Control;
                toolstripCut.Name = "toolstripCut";
                toolstripCut.ShortcutKeyDisplayString = "(Ctrl+X)";
                toolstripCut.ShortcutKeys = Keys.X | Keys.Control;
                toolstripCut.Size = new Size(144, 22);
                toolstripCut.Text = lngCut;
                toolstripCut.Click += new System.EventHandler(toolstripCut_Click);
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Add menu items in contextmenu strip and add contextmenu strip to Grid
        /// </summary>
        private void AddMenuStripItems()
        {
            if (!cCommonFunctions.LogAndCheck("AddMenuStripItems", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                //CREATE TOOLSTRIP - COPY, CUT, PASTE, DELETE
                SetToolstripPropertiesForCopy();
                SetToolstripPropertiesForCut();
                SetToolstripPropertiesForPaste();
                SetToolstripPropertiesForDelete();

                //ADD -COPY-,-CUT-, -PASTE-, -DELETE- OPTIONS IN MENUSTRIP
                menustripGrid.Items.AddRange(new ToolStripItem[] { toolstripCut, toolstripCopy, toolstripPaste, toolstripDelete });
                menustripGrid.Name = "menustripGrid";
                menustripGrid.Size = new Size(145, 110);
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Event handelers
        /// </summary>
        public void MyGridInitializationMethod()
        {
            if (!cCommonFunctions.LogAndCheck("MyGridInitializationMethod", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                // Subscriptions use +=, so running this twice makes every handler run twice per
                // event; calling CreateGrid again on the same instance does exactly that.
                objGrid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(objGrid_EditingControlShowing);
                objGrid.CellClick += new DataGridViewCellEventHandler(objGrid_CellClick);
                objGrid.CellEndEdit += new DataGridViewCellEventHandler(objGrid_CellEndEdit);
                objGrid.CellBeginEdit += new DataGridViewCellCancelEventHandler(objGrid_CellBeginEdit);
                objGrid.KeyPress += new KeyPressEventHandler(objGrid_KeyPress);
                objGrid.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(objGrid_ColumnHeaderMouseClick);
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void objGrid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                #region Checkbox Colum Header Click Check All Code

                //IF CHECKBOX COLUMN HEADER CLICKED SELECT ALL CHECKBOXES
                if (e.ColumnIndex == 0)
                {
                    //SET NON CHECKBOX COLUMN VALUES TO PROPER FORMAT
                    if (objGrid.Rows.Count > 0)
                    {
                        //SET GRID VALUES TO PROPER FROMAT
                        objGrid.Rows[0].Cells[1].Selected = true;
                    }
                    // Any click on the header of column 0 copies dgvColumnHeader.CheckAll into
                    // column 0 of every row, whether or not column 0 is the header-checkbox
                    // column. When dgvColumnHeader is null the exception is swallowed by the empty
                    // catch.
                    for (int i = 0; i < objGrid.Rows.Count; i++)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        objGrid.Rows[i].Cells[0].Value = dgvColumnHeader.CheckAll;
                    }
                }

                #endregion
            }

            catch
            {
            }
        }

        private void objGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("objGrid_KeyPress", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                //COMBOBOX DROPDOWN - NO NEED TO ADD NEW ROW
                if (lstComboBoxColumns != null)
                {
                    // While a combo column is current this handler returns at once, so Enter there
                    // never appends a row.
                    for (int intComboCounter = 0; intComboCounter < lstComboBoxColumns.Count<int>(); intComboCounter++)
                    {
                        try
                        {
                            if (objGrid.CurrentCell.ColumnIndex == lstComboBoxColumns[intComboCounter])
                            {
                                return;
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                //ADD NEW ROW
                if (e.KeyChar == (char)(Keys.Enter) && (objGrid.CurrentRow.Index) == objGrid.Rows.Count - 1 && objGrid.Rows[objGrid.CurrentRow.Index].Cells[lstDeleteCriteriaColumnIndex[0]].Value != null)
                {
                    try
                    {
                        // Reached only for Enter on the last grid row when that row's first
                        // delete-criteria cell is not null. With no delete-criteria column, the
                        // index lookup throws and the empty catch swallows it, so no row is added.
                        AddNewRow(objGrid.CurrentRow.Index + 1);
                    }
                    catch
                    {
                    }

                }
                
            }
            catch
            {
            }
        }

        private void objGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("objGrid_CellBeginEdit", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                //REINITIALIZE OLD ROW INDEX AND ORDER
                OldOrder = 0;
                OldRowIndex = 0;

                //CHECK NUMERIC COLUMN
                if (lstNumColumnIndex != null)
                {
                    for (int i = 0; i < lstNumColumnIndex.Count<int>(); i++)
                    {
                        if (objGrid.CurrentCell.ColumnIndex == lstNumColumnIndex[i])
                        {
                            // The value before editing becomes OldOrder: text '3' gives 3, and a
                            // null cell gives 0. The row position is kept so that AutoChangeOrder
                            // can skip this row while shifting the others.
                            OldOrder = OrderOf(objGrid.CurrentCell.Value);
                            OldRowIndex = objGrid.CurrentCell.RowIndex;
                        }
                    }
                }

                // Starting an edit in the last row appends a fresh row below it, so an editable
                // grid keeps a blank row under the one being edited.
                if (objGrid.CurrentRow.Index == objGrid.Rows.Count - 1 && AllowEditting)
                {
                    AddNewRow(objGrid.CurrentRow.Index + 1);
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void objGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {

            if (!cCommonFunctions.LogAndCheck("objGrid_EditingControlShowing", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;
            try
            { 
                //ALLOW INT ONLY
            if (lstNumColumnIndex != null)
            {
                for (int intCounter = 0; intCounter < lstNumColumnIndex.Count<int>(); intCounter++)
                {
                    if (objGrid.CurrentCell.ColumnIndex == lstNumColumnIndex[intCounter])
                    {
                        // e.Control is the grid's editing TextBox for a text column. The filter
                        // attached to it checks the current column itself on every key, so it
                        // blocks keys only while a numeric, fixed or double column is being
                        // edited.
                        TextBox tx = e.Control as TextBox;
                        tx.KeyPress += new KeyPressEventHandler(tx_KeyPress_int);
                        return;
                    }
                }
            }
            //ALLOW FIXED NUMBER ONLY
            if (lstFixedNumColumnIndex != null)
            {
                for (int intCounter = 0; intCounter < lstFixedNumColumnIndex.Count<int>(); intCounter++)
                {
                    if (objGrid.CurrentCell.ColumnIndex == lstFixedNumColumnIndex[intCounter])
                    {
                        TextBox tx = e.Control as TextBox;
                        tx.KeyPress += new KeyPressEventHandler(tx_KeyPress_int);
                        return;
                    }
                }
            }
            //ALLOW DOUBLE ONLY
            if (lstDoubleColumnIndex != null)
                {
                    for (int intCounter = 0; intCounter < lstDoubleColumnIndex.Count<int>(); intCounter++)
                    {
                        if (objGrid.CurrentCell.ColumnIndex == lstDoubleColumnIndex[intCounter])
                        {
                            TextBox tx = e.Control as TextBox;
                            tx.KeyPress += new KeyPressEventHandler(tx_KeyPress_int);
                            return;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void tx_KeyPress_int(object sender, KeyPressEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("tx_KeyPress_int", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                if (lstNumColumnIndex != null)
                {
                    for (int intCounter = 0; intCounter < lstNumColumnIndex.Count<int>(); intCounter++)
                    {
                        if (objGrid.CurrentCell.ColumnIndex == lstNumColumnIndex[intCounter])
                        {
                            CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;
                            // Only digits and backspace pass in numeric columns. A minus sign is
                            // blocked, so negative orders cannot be typed. char.IsNumber also
                            // admits other Unicode number characters such as '²'.
                            if (!char.IsNumber(e.KeyChar) && e.KeyChar != '\b')
                            {
                                e.Handled = true;
                            }
                        }
                    }
                }
                //FIXED NUMBER ONLY
                if (lstFixedNumColumnIndex != null)
                {
                    for (int intCounter = 0; intCounter < lstFixedNumColumnIndex.Count<int>(); intCounter++)
                    {
                        if (objGrid.CurrentCell.ColumnIndex == lstFixedNumColumnIndex[intCounter])
                        {

                            CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;
                            if (!char.IsNumber(e.KeyChar) && e.KeyChar != '\b')
                            {
                                e.Handled = true;
                            }
                        }
                    }
                }

                if (lstDoubleColumnIndex != null)
                {
                    for (int intCounter = 0; intCounter < lstDoubleColumnIndex.Count<int>(); intCounter++)
                    {
                        if (objGrid.CurrentCell.ColumnIndex == lstDoubleColumnIndex[intCounter])
                        {
                            CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;
                            // Double columns also allow the first character of the current UI
                            // culture's decimal separator: '.' under en-US, ',' under de-DE.
                            if (!char.IsNumber(e.KeyChar) && e.KeyChar != '\b' && e.KeyChar != culture.NumberFormat.NumberDecimalSeparator[0])
                            {
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        public void Copy()
        {
            if (!cCommonFunctions.LogAndCheck("Copy", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                DataObject dOject = new DataObject();
                // GetClipboardContent packs the selected cells, including tab-separated text that
                // Paste can read back. It returns null when nothing is selected, and the clipboard
                // is then left unchanged.
                dOject = objGrid.GetClipboardContent();
                if (dOject != null)
                {
                    Clipboard.SetDataObject(dOject);
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        public void Delete()
        {
            if (!cCommonFunctions.LogAndCheck("Delete", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                // Every selected cell is cleared to empty text, except checkbox and date cells,
                // which keep their values. Setting Value in code ignores ReadOnly, so read-only
                // text cells are cleared too. Colour cells keep their colour because it lives in
                // the cell style.
                foreach (DataGridViewCell cell in objGrid.SelectedCells)
                {
                    bool boolDeleteValue = false;

                    //CHECKBOX - NO NEED TO TOUCH CHECKBOX COLUMNS
                    if (lstCheckBoxColumnIndex != null)
                    {
                        for (int intCheckboxCounter = 0; intCheckboxCounter < lstCheckBoxColumnIndex.Count<int>(); intCheckboxCounter++)
                        {
                            try
                            {
                                if (cell.ColumnIndex == lstCheckBoxColumnIndex[intCheckboxCounter])
                                {
                                    boolDeleteValue = true;
                                    break;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    //DATETIME COLUMN - NO NEED TO TOUCH DATETIME COLUMSN
                    if (lstDateTimeIndex != null)
                    {
                        for (int intCalendCounter = 0; intCalendCounter < lstDateTimeIndex.Count<int>(); intCalendCounter++)
                        {
                            try
                            {
                                if (cell.ColumnIndex == lstDateTimeIndex[intCalendCounter])
                                {
                                    boolDeleteValue = true;
                                    break;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    if (!boolDeleteValue)
                    {
                        string strNull = "";
                        cell.Value = strNull;
                    }
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        public void Paste()
        {
            if (!cCommonFunctions.LogAndCheck("Paste", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                string text = Clipboard.GetText();
                // Lines are split on '\r' only, so the '\n' of each '\r\n' pair stays at the start
                // of the next line, and the later Trim removes it. 'a\tb\r\nc\td\r\n' pasted at
                // row 0, column 1 yields lines 'a\tb', '\nc\td' and '\n'. Then a and b fill
                // columns 1 and 2 of row 0, c and d fill those of row 1, and the last line writes
                // nothing but still advances the row.
                string[] lines = text.Split('\r');

                // Pasting starts at the current cell; with no current cell this throws, the catch
                // logs it and nothing is pasted.
                int iRow = objGrid.CurrentCell.RowIndex;
                int iCol = objGrid.CurrentCell.ColumnIndex;

                DataGridViewCell oCell;
                int iTotalLines = lines.Length;
                // The row count is taken once. After the paste runs past the original rows, every
                // further line appends one row through AddNewRow. When AddNewRow adds nothing
                // because editing or adding is off, the next line indexes a missing row, throws,
                // and the remaining lines are dropped.
                int iTotalRows = objGrid.Rows.Count;
                foreach (string dataLine in lines)
                {
                    if (dataLine.Length > 0)
                    {
                        string[] dataValues = dataLine.Split('\t');
                        for (int i = 0; i <= dataValues.GetLength(0) - 1; i++)
                        {
                            // Blank values are skipped, leaving the existing cell content in
                            // place.
                            if (dataValues[i].Trim().Length != 0)
                            {
                                //ONLY TEXT BOX WILL BE PASTED
                                if ((iCol + i) < objGrid.ColumnCount && objGrid.Columns[iCol + i].ReadOnly == false)
                                {
                                    // Before writing into a row whose first numeric column is
                                    // empty, that row gets the next order number: with a current
                                    // maximum of 4 it receives '5'.
                                    if (lstNumColumnIndex.Count > 0)
                                    {
                                        if (objGrid.Rows[iRow].Cells[lstNumColumnIndex[0]].Value == null)
                                        {
                                            int intOrder = GetMaxOrder();
                                            objGrid.Rows[iRow].Cells[lstNumColumnIndex[0]].Value = Convert.ToString(intOrder + 1);
                                        }
                                    }

                                    oCell = objGrid[iCol + i, iRow];
                                    try
                                    {
                                        if (lstNumColumnIndex != null)
                                        {
                                            int[] numarr = lstNumColumnIndex.ToArray();

                                            // Pasted text goes only to columns outside
                                            // lstNumColumnIndex, so order numbers are never
                                            // overwritten. Combo columns are cleared to empty text
                                            // rather than filled. Other columns receive the text
                                            // converted to the cell's ValueType. A failed
                                            // conversion, such as 'yes' into a checkbox cell,
                                            // throws FormatException, which the empty catch
                                            // swallows, leaving the cell as it was.
                                            bool exists = Array.Exists(numarr, element => element == iCol + i);
                                            if (!exists)
                                            {
                                                //COMBOBOX COLUMNS ARE NOT PASTED
                                                if (lstComboBoxColumns != null)
                                                {
                                                    int[] comboarr = lstComboBoxColumns.ToArray();

                                                    bool exists1 = Array.Exists(comboarr, element1 => element1 == iCol + i);
                                                    if (exists1)
                                                    {
                                                        oCell.Value = "";
                                                    }
                                                    else
                                                    {
                                                        oCell.Value = Convert.ChangeType(dataValues[i].Trim(), oCell.ValueType);
                                                    }
                                                }
                                                else
                                                {
                                                    oCell.Value = Convert.ChangeType(dataValues[i].Trim(), oCell.ValueType);
                                                }

                                            }

                                        }
                                    }
                                    catch { }
                                    // Each written cell then passes the duplicate and email
                                    // checks, which may clear it again.
                                    RemoveDuplicateValue(iRow, iCol + i);
                                    if (oCell.Value != null)
                                    {
                                        string str = oCell.Value.ToString().Trim();
                                        EmailValidation((iCol + i), iRow, oCell.Value.ToString().Trim());
                                    }
                                }
                            }
                        }
                    }
                    iRow = iRow + 1;
                    // With 3 rows and a three-line paste starting at row 1, iRow reaches 3 after
                    // the second line and 4 after the third, so rows 3 and 4 are appended.
                    if (iRow >= iTotalRows) //IF ONE MORE ROW ADD ONCE ALL ROW DATA FILL
                    {
                        AddNewRow(iRow);
                    }
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Method adjust numbers while edit cell value
        /// </summary>
        private void AutoChangeOrder(int CurrentCellvalue, int ColumnIndex, int CurrentRowIndex)
        {
            if (!cCommonFunctions.LogAndCheck("AutoChangeOrder", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                NewOrder = CurrentCellvalue;

                // Keeps the numbers in the column a sequence when one row's number changes. A new
                // value of 0, which is also what a null cell converts to, instead gives the row
                // the next free number: with a maximum of 5 the row gets '6'.
                if (NewOrder != 0)
                {
                    //REPLACE ALL NUMBERS FROM NEW ORDER ADD OLD ORDER
                    if (OldOrder < NewOrder)
                    {
                        // Moving a number up, old value below new: rows whose numbers lie above
                        // the old value and up to the new one drop by one. With orders 1 to 5,
                        // changing 2 to 4 turns 3 and 4 into 2 and 3, giving 1, 4, 2, 3, 5 by row,
                        // again the numbers 1 to 5.
                        for (int i = 0; i < objGrid.Rows.Count; i++)
                        {
                            if (OrderOf(objGrid.Rows[i].Cells[ColumnIndex].Value) > OldOrder && OrderOf(objGrid.Rows[i].Cells[ColumnIndex].Value) <= NewOrder)
                            {
                                if (!(i == OldRowIndex))
                                {
                                    int intCurrValue = OrderOf(objGrid.Rows[i].Cells[ColumnIndex].Value);
                                    objGrid.Rows[i].Cells[ColumnIndex].Value = Convert.ToString(intCurrValue - 1);
                                }
                            }
                        }
                    }
                    else if (OldOrder > NewOrder)
                    {
                        // Moving a number down, old value above new: numbers from the new value up
                        // to just below the old one rise by one. In 1 to 5, changing 4 to 2 turns
                        // 2 and 3 into 3 and 4, giving 1, 3, 4, 2, 5 by row.
                        for (int i = 0; i < objGrid.Rows.Count - 1; i++)
                        {
                            if (OrderOf(objGrid.Rows[i].Cells[ColumnIndex].Value) < OldOrder && OrderOf(objGrid.Rows[i].Cells[ColumnIndex].Value) >= NewOrder)
                            {
                                if (!(i == OldRowIndex))
                                {
                                    int intCurrValue = OrderOf(objGrid.Rows[i].Cells[ColumnIndex].Value);
                                    objGrid.Rows[i].Cells[ColumnIndex].Value = Convert.ToString(intCurrValue + 1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    //IF NEW ORDER == 0 THEN REPLACE WITH MAX AVAILABLE ORDER
                    int intOrder = GetMaxOrder();
                    objGrid.Rows[CurrentRowIndex].Cells[ColumnIndex].Value = Convert.ToString(intOrder + 1);
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void RemoveDuplicateValue(int CurrentRowIndex, int CurrentColumnIndex)
        {
            if (!cCommonFunctions.LogAndCheck("RemoveDuplicateValue", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                if (lstAllowDuplicateColumnIndex != null)
                {
                    for (int intCounter = 0; intCounter < lstAllowDuplicateColumnIndex.Count<int>(); intCounter++)
                    {
                        if (CurrentColumnIndex == lstAllowDuplicateColumnIndex[intCounter])
                        {
                            foreach (DataGridViewRow dr in objGrid.Rows)
                            {
                                //FOR STRING
                                if ((dr.Cells[CurrentColumnIndex].Value != null && objGrid[CurrentColumnIndex, CurrentRowIndex].Value != null))
                                {
                                    // The comparison is trimmed and case-insensitive, and empty
                                    // text never counts: 'Red ' in one row and 'red' in another
                                    // are equal. The first other row holding the same value clears
                                    // the current cell, reopens the grid's current cell for
                                    // editing and clears the selection.
                                    if (((System.String)dr.Cells[CurrentColumnIndex].Value.ToString().Trim().ToLower() == (System.String)objGrid[CurrentColumnIndex, CurrentRowIndex].Value.ToString().Trim().ToLower()) && objGrid[CurrentColumnIndex, CurrentRowIndex].Value.ToString().Trim() != "" && !(dr.Index == CurrentRowIndex))
                                    {
                                        objGrid[CurrentColumnIndex, CurrentRowIndex].Value = "";
                                        objGrid.BeginEdit(true);
                                        objGrid.ClearSelection();
                                        break;

                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void objGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("objGrid_CellEndEdit", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                //COLUMN HEADER CHECKBOX COLUMN - NO NEED TO PEFORM DATA
                if (lstCheckBoxColumnIndex != null)
                {
                    // After a checkbox edit nothing else runs. For other columns the steps run in
                    // order: duplicate check, order renumbering for numeric columns, then email
                    // check, so a value cleared as a duplicate reaches the email check already
                    // empty. Any exception is swallowed by the empty catch.
                    for (int intCheckboxCounter = 0; intCheckboxCounter < lstCheckBoxColumnIndex.Count<int>(); intCheckboxCounter++)
                    {
                        if (objGrid.CurrentCell.ColumnIndex == lstCheckBoxColumnIndex[intCheckboxCounter])
                        {
                            return;
                        }
                    }
                }

                //REMOVE DUPLICATE VALUES
                RemoveDuplicateValue(objGrid.CurrentRow.Index, objGrid.CurrentCell.ColumnIndex);

                //SET ORDER ON EVERY CHAGE
                if (lstNumColumnIndex != null)
                {
                    for (int intCounter = 0; intCounter < lstNumColumnIndex.Count<int>(); intCounter++)
                    {
                        if (objGrid.CurrentCell.ColumnIndex == lstNumColumnIndex[intCounter])
                        {
                            // The edited row's new number is passed with the numeric column's
                            // position; OldOrder and OldRowIndex come from CellBeginEdit.
                            AutoChangeOrder(OrderOf(objGrid.CurrentCell.Value), lstNumColumnIndex[intCounter], objGrid.CurrentRow.Index);
                        }
                        // When the edited row is the last one above the trailing blank row and its
                        // first delete-criteria cell holds data, an empty order cell gets the next
                        // number: with orders up to 7 it receives '8'.
                        if (objGrid.CurrentRow.Index == objGrid.Rows.Count - 2 && objGrid.CurrentRow.Cells[lstDeleteCriteriaColumnIndex[0]].Value != null)
                        {

                            if (objGrid.CurrentRow.Cells[lstNumColumnIndex[intCounter]].Value == null)
                            {
                                int intOrder = GetMaxOrder();
                                objGrid.CurrentRow.Cells[lstNumColumnIndex[intCounter]].Value = Convert.ToString(intOrder + 1);
                            }

                        }
                    }
                }
                //EMAIL VALIDATION
                if (objGrid.CurrentCell.Value != null)
                {
                    string str = objGrid.CurrentCell.Value.ToString().Trim();
                    // Only email columns are affected; EmailValidation clears values its pattern
                    // rejects.
                    EmailValidation(objGrid.CurrentCell.ColumnIndex, objGrid.CurrentCell.RowIndex, str);
                }
            }
            catch
            {
            }
        }

        public void EmailValidation(int ColumnIndex, int RowIndex, string CellValue)
        {
            if (!cCommonFunctions.LogAndCheck("EmailValidation", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {

                if (lstEmailColumnIndex != null)
                {
                    int[] numarr = lstEmailColumnIndex.ToArray();

                    // Only columns recorded in lstEmailColumnIndex are checked; for any other
                    // column the cell is left untouched.
                    bool exists = Array.Exists(numarr, element => element == ColumnIndex);
                    if (exists)
                    {
                        Regex objRegex = new Regex(@"^[a-zA-Z][\w\.-]*[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$");
                        
                        // The pattern is anchored at both ends, so the whole value must match;
                        // both callers pass trimmed text. A rejected value, including empty text,
                        // is replaced by empty text.
                        if(!objRegex.IsMatch(CellValue))
                        {
                            //CLEAR INVALID EMAIL
                            objGrid[ColumnIndex, RowIndex].Value = "";
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Dialog box for color selection for a grid color
        /// </summary>
        private void OpenColorDialog()
        {
            if (!cCommonFunctions.LogAndCheck("OpenColorDialog", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                ColorDialog colorDlg = new ColorDialog();
                colorDlg.Color = objGrid.CurrentCell.Style.BackColor;
                // Modal dialog seeded with the cell's current back colour; Cancel leaves the
                // colour unchanged.
                DialogResult result = colorDlg.ShowDialog();
                if (result == DialogResult.OK)
                {
                    objGrid.CurrentCell.Style.BackColor = colorDlg.Color;
                    // Clearing the selection lets the new back colour show, since selected cells
                    // are painted with the selection colour.
                    objGrid.ClearSelection();
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void OpenMoreOptionsDialog()
        {
            if (!cCommonFunctions.LogAndCheck("OpenMoreOptionsDialog", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                string strKey = objDicMoreoptions[objGrid.CurrentCell.ColumnIndex];
                string strInput = "Test";
                string strText = objDicColumnsProperties[strKey].callbackCol(strInput);
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void OpenDropDown()
        {
            if (!cCommonFunctions.LogAndCheck("OpenDropDown", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                objGrid.BeginEdit(true);
                // The cell is put into edit mode first so its editing control takes focus. Then F4
                // is sent, which combo boxes and date pickers treat as the key that opens their
                // drop-down. SendKeys delivers the key to whichever control has focus when it is
                // processed.
                SendKeys.Send("{F4}");
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private bool NewColorDialog()
        {
            if (!cCommonFunctions.LogAndCheck("NewColorDialog", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return false;
            //IF NEW COLOR DIALOG OPEN RETURN TRUE
            bool blnNewColorDialog = false;
            try
            {
                if (lstColorColumnIndex != null)
                {
                    for (int intcounter = 0; intcounter < lstColorColumnIndex.Count<int>(); intcounter++)
                    {
                        // The method returns true when the current cell is in a colour column,
                        // after the dialog has closed; the caller then skips all other click
                        // handling.
                        if (objGrid.CurrentCell.ColumnIndex == lstColorColumnIndex[intcounter])
                        {
                            objGrid.BeginEdit(false);
                            OpenColorDialog();
                            blnNewColorDialog = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }

            return blnNewColorDialog;
        }

        private void objGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("objGrid_CellClick", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                // Click handling is tried in order, and the first match returns. Read-only grids
                // do nothing; otherwise the order is colour dialog, more-options, checkbox
                // (nothing more), radio, combo drop-down and date drop-down.
                if (!AllowEditting)
                {
                    return;
                }
                //COLOR DIALOG
                if (NewColorDialog())
                {
                    return;
                }

                #region More Options

                //MORE OPTIONS
                if (lstMoreOptions != null)
                {
                    for (int intMoreOptionsCounter = 0; intMoreOptionsCounter < lstMoreOptions.Count<int>(); intMoreOptionsCounter++)
                    {
                        if (objGrid.CurrentCell.ColumnIndex == lstMoreOptions[intMoreOptionsCounter])
                        {
                            OpenMoreOptionsDialog();
                            return;
                        }
                    }
                }
                #endregion

                #region CheckBox Column

                //CHECKBOX COLUMN
                if (lstCheckBoxColumnIndex != null)
                {
                    for (int intColumnCounter = 0; intColumnCounter < lstCheckBoxColumnIndex.Count<int>(); intColumnCounter++)
                    {
                        if (objGrid.CurrentCell.ColumnIndex == lstCheckBoxColumnIndex[intColumnCounter])
                        {
                            return;
                        }
                    }
                }

                #endregion

                #region Radiobutton Column

                //RADIOBUTTON COLUMN
                if (lstRadioColumnIndex != null)
                {
                    for (int intColumnCounter = 0; intColumnCounter < lstRadioColumnIndex.Count<int>(); intColumnCounter++)
                    {
                        if (objGrid.CurrentCell.ColumnIndex == lstRadioColumnIndex[intColumnCounter])
                        {
                            //GET CURRENT ROW METHOD
                            int intRowIndex = objGrid.CurrentCell.RowIndex;

                            //GET CURRENT COLUMN
                            int intColIndex = objGrid.CurrentCell.ColumnIndex;

                            DataGridViewRadioButtonCell objCellRadio = (DataGridViewRadioButtonCell)objGrid.CurrentCell;

                            // Every other row's radio cell in this column is unchecked, so at most
                            // the clicked row stays checked in that column. The clicked cell's own
                            // state is not set here.
                            foreach (DataGridViewRow dr in objGrid.Rows)
                            {
                                if (!(dr.Index == intRowIndex))
                                {
                                    DataGridViewRadioButtonCell cell = (DataGridViewRadioButtonCell)dr.Cells[intColIndex];
                                    cell.CHECKED = false;
                                }
                            }
                        }
                    }
                }

                #endregion

                #region Comboboc Column

                //COMBOBOX COLUMN
                if (lstComboBoxColumns != null)
                {
                    for (int intComboCounter = 0; intComboCounter < lstComboBoxColumns.Count<int>(); intComboCounter++)
                    {
                        try
                        {
                            if (objGrid.CurrentCell.ColumnIndex == lstComboBoxColumns[intComboCounter])
                            {
                                OpenDropDown();
                                return;
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                #endregion

                #region Date Time Column

                //DATETIME COLUMN
                if (lstDateTimeIndex != null)
                {
                    for (int intCalendar = 0; intCalendar < lstDateTimeIndex.Count<int>(); intCalendar++)
                    {
                        try
                        {
                            if (objGrid.CurrentCell.ColumnIndex == lstDateTimeIndex[intCalendar])
                            {
                                OpenDropDown();
                                return;
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Method to add new row dynamically grid row to grid
        /// </summary>
        /// <param name="CurrentRowIndex">Index of the new row</param>
        private void AddNewRow(int CurrentRowIndex)
        {
            if (!cCommonFunctions.LogAndCheck("AddNewRow", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                // Nothing is appended when editing or adding is off, so a caller that indexes the
                // new row afterwards, such as Paste, meets a missing row.
                if (!AllowEditting || !AllowUserToAddRows)
                {
                    return;
                }

                // CurrentRowIndex must be the position of the row just appended, i.e. the row
                // count before this Add; the defaults below are written to that position.
                objGrid.Rows.Add(1);

                //GENERATE COLOR AUTOMATICALLY
                if (lstColorColumnIndex != null)
                {
                    for (int i = 0; i < lstColorColumnIndex.Count<int>(); i++)
                    {
                        // Each colour column's new cell takes a colour from objColorCode after
                        // RemoveExistingColorsFromDictionary has been given the grid and column.
                        // When objDicColorCode is empty, a random colour is drawn instead, each
                        // channel 0 to 254 because Next(255) excludes 255.
                        objColorCode.RemoveExistingColorsFromDictionary(objGrid, lstColorColumnIndex[i]);
                        if (objColorCode.objDicColorCode.Count > 0)
                        {
                            objGrid.Rows[CurrentRowIndex].Cells[lstColorColumnIndex[i]].Style.BackColor = objColorCode.GetColorFromRGB("");
                        }
                        else
                        {
                            objGrid.Rows[CurrentRowIndex].Cells[lstColorColumnIndex[i]].Style.BackColor = Color.FromArgb(r.Next(255), r.Next(255), r.Next(255));
                        }
                    }
                }

                //SET DATE AND TIME
                if (lstDateTimeIndex != null)
                {
                    for (int i = 0; i < lstDateTimeIndex.Count<int>(); i++)
                    {
                        // Date cells start at the local time, as loaded dates are shown.
                        objGrid.Rows[CurrentRowIndex].Cells[lstDateTimeIndex[i]].Value = DateTime.Now;
                    }
                }

                //SET CHECK BOX VALUE TO TRUE
                if (lstCheckBoxColumnIndex != null)
                {
                    for (int i = 0; i < lstCheckBoxColumnIndex.Count<int>(); i++)
                    {
                        // With DefaultCheckBoxValue false, the checkbox cells stay null and show
                        // unchecked.
                        if (DefaultCheckBoxValue)
                        {
                            objGrid.Rows[CurrentRowIndex].Cells[lstCheckBoxColumnIndex[i]].Value = true;
                        }
                    }
                }

                //SET FIXED NUMBER COLUM
                if (lstFixedNumColumnIndex != null)
                {
                    for (int i = 0; i < lstFixedNumColumnIndex.Count<int>(); i++)
                    {
                        // Fixed-number cells start at 0.
                        objGrid.Rows[CurrentRowIndex].Cells[lstFixedNumColumnIndex[i]].Value = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void SetNewGridObject()
        {
            if (!cCommonFunctions.LogAndCheck("SetNewGridObject", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return;

            try
            {
                // Builds one dictionary per grid row, including the trailing blank row, keyed by
                // ColumnFieldName in column order. Two settings sharing a ColumnFieldName make Add
                // throw; the catch logs it and the snapshot is left incomplete.
                NewGridData = new Object[objGrid.Rows.Count];
                for (int introw = 0; introw < objGrid.Rows.Count; introw++)
                {
                    int intcolumn = 0;
                    Dictionary<string, object> NewRowObject = new Dictionary<string, object>();
                    foreach (string FieldName in objDicColumnsProperties.Keys)
                    {
                        string StrFieldName; 
                        StrFieldName = objDicColumnsProperties[FieldName].ColumnFieldName;
                        if (objDicColumnsProperties[FieldName].GridColumnType == cGridColumnsProperties.ColumnType.DataGridViewColorPicker)
                        {//string value
                            System.Drawing.Color color = objGrid.Rows[introw].Cells[intcolumn].Style.BackColor;
                            // Colour cells are written as R,G,B text from the back colour, for
                            // example '255,128,0'.
                            NewRowObject.Add(StrFieldName, color.R + "," + color.G + "," + color.B);
                        }

                        else if (objGrid.Rows[introw].Cells[intcolumn].Value != null)
                        {
                            // Other cells are written as Value.ToString(): booleans become 'True'
                            // or 'False' and dates use the current culture's format. RowChangeType
                            // formats the old values the same way so unchanged cells compare
                            // equal.
                            NewRowObject.Add(StrFieldName, objGrid.Rows[introw].Cells[intcolumn].Value.ToString());
                        }
                        else
                        {
                            //string value
                            NewRowObject.Add(StrFieldName, "");

                        }
                        intcolumn = intcolumn + 1;
                    }
                    NewGridData[introw] = NewRowObject;
                }
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Method to get changed grid data as JSON object
        /// </summary>
        /// <returns>Serialized JSON string object</returns>
        public string GetChangedDataJSON()
        {
            if (!cCommonFunctions.LogAndCheck("GetChangedDataJSON", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return "";

            try
            {
                // The snapshot is rebuilt first because GetChangedDataObject reads NewGridData.
                // The result is a JSON array of changed rows, each the row snapshot plus
                // ChangeType ('Edit', 'Delete' or 'New') and OriginalValue. When PopulateGrid
                // never ran, GridData is null, so GetChangedDataObject logs and returns null, and
                // the text null is returned.
                SetNewGridObject();

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                serializer.MaxJsonLength = System.Int32.MaxValue;
                string StrJson = serializer.Serialize(GetChangedDataObject());

                return StrJson;
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>
        /// Method to get changed data object
        /// </summary>
        /// <returns>List of changed object value</returns>
        private Object[] GetChangedDataObject()
        {
            if (!cCommonFunctions.LogAndCheck("GetChangedDataObject", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return null;

            try
            {
                Dictionary<string, object> objRow = new Dictionary<string, object>();
                Dictionary<string, object> objNewRow = new Dictionary<string, object>();
                // The array is sized for the worst case of every row changed, then trimmed by
                // Array.Resize to the number filled: 5 rows with 2 changes give an array of 2.
                Object[] objResultChangedData = new Object[NewGridData.Count<object>()];
                int intRowIndex = 0;
                for (int i = 0; i < NewGridData.Count<object>(); i++)
                {
                    objNewRow = (Dictionary<string, object>)NewGridData[i];
                    string strOriginalValue;
                    // Rows are paired with the loaded rows by position only. Rows past the loaded
                    // count are New; within it, RowChangeType decides, and a 'No change' or empty
                    // result drops the row. Delete only empties cells and never removes rows, so
                    // positions stay aligned.
                    if (GridData.Count<object>() > i)
                    {
                        objRow = (Dictionary<string, object>)GridData[i];
                        string strRowStatus = RowChangeType(objRow, objNewRow, out strOriginalValue);
                        if (strRowStatus == "Edit")
                        {
                            // ChangeType and OriginalValue are added to the snapshot dictionary
                            // itself, so comparing the same snapshot twice would throw on the
                            // duplicate keys; GetChangedDataJSON always rebuilds the snapshot
                            // first.
                            objNewRow.Add("ChangeType", "Edit");
                            objNewRow.Add("OriginalValue", strOriginalValue);
                            objResultChangedData[intRowIndex] = objNewRow;
                            intRowIndex = intRowIndex + 1;
                        }
                        else if (strRowStatus == "Delete")
                        {
                            objNewRow.Add("ChangeType", "Delete");
                            objNewRow.Add("OriginalValue", strOriginalValue);
                            objResultChangedData[intRowIndex] = objNewRow;
                            intRowIndex = intRowIndex + 1;
                        }
                        else if (strRowStatus == "New")
                        {
                            objNewRow.Add("ChangeType", "New");
                            objNewRow.Add("OriginalValue", "");
                            objResultChangedData[intRowIndex] = objNewRow;
                            intRowIndex = intRowIndex + 1;
                        }
                    }
                    else
                    {
                        objNewRow.Add("ChangeType", "New");
                        objNewRow.Add("OriginalValue", "");
                        objResultChangedData[intRowIndex] = objNewRow;
                        intRowIndex = intRowIndex + 1;
                    }
                }

                Array.Resize(ref objResultChangedData, intRowIndex);
                return objResultChangedData;
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return null;
            }
        }

        private int GetMaxOrder()
        {
            if (!cCommonFunctions.LogAndCheck("GetMaxOrder", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return 0;

            try
            {
                int intMax = 0;
                for (int i = 0; i < objGrid.Rows.Count; i++)
                {
                    // Takes the largest integer in the first numeric column, with null and empty
                    // cells counting as 0; cells '2', '7', '' and null give 7, so callers assign 8.
                    // With no numeric column lstNumColumnIndex[0] throws; it is logged and gives 0.
                    if (intMax < OrderOf(objGrid.Rows[i].Cells[lstNumColumnIndex[0]].Value))
                    {
                        intMax = OrderOf(objGrid.Rows[i].Cells[lstNumColumnIndex[0]].Value);
                    }
                }
                return intMax;
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return 0;
            }
        }

        /// <summary>The number of an order cell; null and empty text, as Delete leaves it, count as 0.</summary>
        private static int OrderOf(object Value)
        {
            int intOrder;
            int.TryParse(Convert.ToString(Value), out intOrder);
            return intOrder;
        }

        private string RowChangeType(Dictionary<string, object> _objRow, Dictionary<string, object> _objNewRow, out string strOriginalValue)
        {
            strOriginalValue = "";
            if (!cCommonFunctions.LogAndCheck("RowChangeType", "taltadex.Re-usableGrid.clsAddGridToForm", "", "")) return "";

            try
            {
                // Columns are compared in order, and the first differing one decides. Old values
                // are normalised like the snapshot: calendar values are parsed, converted to local
                // time and formatted, and checkbox values become 'True' or 'False', so unchanged
                // cells compare equal.
                string strRowStatus = "Edit";
                foreach (string FieldName in objDicColumnsProperties.Keys)
                {
                    string StrcolumnName = objDicColumnsProperties[FieldName].ColumnFieldName;
                    string strNewRowValue = _objNewRow[StrcolumnName].ToString();
                    bool blnForceDeleteCriteria = objDicColumnsProperties[FieldName].DeleteCriteria;
                    string strOldRowValue;
                    if (objDicColumnsProperties[FieldName].GridColumnType == cGridColumnsProperties.ColumnType.CalendarColumn)
                    {
                        strOldRowValue = Convert.ToString(Convert.ToDateTime(_objRow[StrcolumnName]).ToLocalTime());
                    }
                    else if (objDicColumnsProperties[FieldName].GridColumnType == cGridColumnsProperties.ColumnType.DateTimeColumn && !string.IsNullOrEmpty(Convert.ToString(_objRow[StrcolumnName])))
                    {
                        // A date-time text column shows a loaded date in local time, as PopulateGrid sets it.
                        strOldRowValue = Convert.ToString(Convert.ToDateTime(_objRow[StrcolumnName]).ToLocalTime());
                    }
                    else if (objDicColumnsProperties[FieldName].GridColumnType == cGridColumnsProperties.ColumnType.DataGridViewCheckBoxColumn)
                    {
                        //string check
                        strOldRowValue = Convert.ToString(Convert.ToBoolean(_objRow[StrcolumnName]));
                    }
                    else
                    {
                        if (_objRow[StrcolumnName] == null)
                        {
                            strOldRowValue = "";
                        }
                        else
                        {
                            strOldRowValue = _objRow[StrcolumnName].ToString();
                        }

                    }
                    //if new row is empty and old row is not emplty and has force delete criteria
                    if ((strNewRowValue.ToString().Trim().ToLower() != strOldRowValue.ToString().Trim().ToLower()
                        && strNewRowValue.ToString().Trim().ToLower() == "") & blnForceDeleteCriteria)
                    {
                        // A delete-criteria column that held text and is now empty marks the row
                        // for deletion: 'Red' to '' gives Delete.
                        strRowStatus = "Delete";
                        break;
                    }
                    else if (strNewRowValue.ToString().Trim() != strOldRowValue.ToString().Trim() && strOldRowValue.ToString().Trim() == "" & blnForceDeleteCriteria)
                    {
                        // A delete-criteria column that was empty and now holds text marks the row
                        // as new: '' to 'Red' gives New.
                        strRowStatus = "New";
                        break;
                    }
                    else if (strNewRowValue.ToString().Trim() != strOldRowValue.ToString().Trim())
                    {
                        //update case check
                        if (blnForceDeleteCriteria)
                        {
                            // Any other difference is an edit. This comparison is case-sensitive,
                            // so 'Red' to 'red' counts. OriginalValue is filled only when the
                            // differing column is a delete-criteria one.
                            strOriginalValue = strOldRowValue.ToString().Trim();
                        }
                        strRowStatus = "Edit";
                        break;
                    }
                    else
                    {
                        //no change case
                        strRowStatus = "No change";
                    }
                }
                return strRowStatus;
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return "";
            }
        }

        private void AddGridColumnProperties(string strColumnCaption, bool bDeleteCriteria, bool bAllowDuplicate, string strColumnFieldName, int intColumnWidth, bool bAllowedMultiLine, cGridColumnsProperties.ColumnType objColumnType, bool bColumnVisibility)
        {
            if (!cCommonFunctions.LogAndCheck("AddGridColumnProperties", "FHDSettings.frmSettings", "", "")) return;

            try
            {
                cGridColumnsProperties objColumnsProperties = new cGridColumnsProperties();
                objColumnsProperties.ColumnCaption = strColumnCaption;
                objColumnsProperties.DeleteCriteria = true;
                objColumnsProperties.AllowDuplicate = false;
                objColumnsProperties.ColumnFieldName = strColumnFieldName;
                objColumnsProperties.ColumnWidth = intColumnWidth;
                objColumnsProperties.AllowMultiline = bAllowedMultiLine;
                objColumnsProperties.GridColumnType = objColumnType;
                objColumnsProperties.ColumnVisibility = bColumnVisibility;

                objDicColumnsProperties.Add(objColumnsProperties.ColumnFieldName, objColumnsProperties);
            }
            catch (Exception ex)
            {
                //CREATES ERROR LOG
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }
    }
}
