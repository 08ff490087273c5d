/*
 * Edits the cached projects, phases, responsibles and extra-field values, plus a few display
 * options, and writes changes back through RENTERAStatic.ObjDataLayer. Each list is serialised to
 * JSON from its RENTERAStatic dictionary and handed to a clsAddGridToForm helper, together with a
 * column map that the Add...Column builders fill in the shared objDicGridColumn field, so a grid's
 * columns must be defined right before its CreateGrid call. Only the projects grid is built at
 * Load. The others are built on the first visit to their tab, and the extra-field tab exists only
 * while a field name is entered. On OK, each built grid returns its changed rows as JSON, each row
 * is parsed and sent to the data layer by its ChangeType, and the returned object replaces the
 * cached entry. The other settings are then serialised and written only if their JSON differs from
 * the load snapshot, the caches are re-sorted when anything changed, and IsSettingsChanged is left
 * for the caller to read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using SyvaNia;
using taltadex;
using System.Linq;

namespace RENTERASettings
{
    /// <summary>
    /// A settings dialog. Grids are built lazily per tab, and on OK the changed rows are written
    /// through the data layer and the shared RENTERAStatic caches are updated.
    /// </summary>
    public class frmSettings : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the numeric task size read at load.
        /// </summary>
        private int strOldTaskSize;
        /// <summary>
        /// Text form of the ShowPriority flag read at load. SetOtherSettingsValues parses it back
        /// with Convert.ToBoolean to tick chkPriority, and any failure in that round trip leaves
        /// the box unticked.
        /// </summary>
        private string strOldPriority;

        //Grid class
        private Dictionary<string, cGridColumnsProperties> objDicGridColumn;

        //Column class
        private cGridColumnsProperties objColumnProperties;
        private List<string> arrOrder = new List<string>();
        /// <summary>
        /// Project built from the changed row currently being saved. GetChangedProjectData fills it
        /// and SaveProjects reads it straight afterwards, so it only ever holds the last row
        /// parsed.
        /// </summary>
        private cProjectProperties objInComingProject;
        /// <summary>
        /// Last project returned by the data layer's AddEditProject. A null value means that write
        /// failed, and the cache is then left as it was.
        /// </summary>
        private cProjectProperties objProject;

        /// <summary>
        /// Objects returned by the data layer for the most recent add or edit of each kind. Each
        /// one is written into the matching RENTERAStatic dictionary only when it is not null.
        /// </summary>
        private cPhaseProperties objPhase;
        private cResponsibleProperties objResponsible;
        private cExtraValue objExtraField;
        /// <summary>
        /// Rows being saved. A new instance is created for every changed row in the matching save
        /// loop, so values from one row never carry into the next.
        /// </summary>
        private cPhaseProperties objInComingPhase;
        private cResponsibleProperties objInComingResponsible;
        private cExtraValue objIncomingExtraField;

        /// <summary>
        /// Set only through ChangeSettingStatus or a licence status change in btnRegister_Click,
        /// and reset to false in the constructor, so one dialog session can only turn it from false
        /// to true.
        /// </summary>
        public bool IsSettingsChanged = false;
        /// <summary>
        /// Zero means no delete-target phase was picked in this dialog.
        /// </summary>
        int PhaseDeleteToID = 0;

        //Grid classes
        private clsAddGridToForm objProjectGridClass, objPhasesGridClass, objResponsiblesGridClass, objExtraFieldGridClass;
        /// <summary>
        /// Read during Load by setCaption, so the value assigned before the form is shown decides
        /// whether the licence button appears. btnRegister_Click compares the status returned by
        /// the licence call against it and stores the new one.
        /// </summary>
        public cCommonFunctions.RegStatus RegStatus;
        /// <summary>
        /// Each DataGridView is created fresh inside its builder and passed to a clsAddGridToForm
        /// helper. The rest of the code reaches each grid through that helper's objGrid rather than
        /// through these fields.
        /// </summary>
        private DataGridView objProjectsGrid;
        private DataGridView objPhasesGrid;
        private DataGridView objResponsiblesGrid;
        private DataGridView objExtraFieldsGrid;
        /// <summary>
        /// Shared settings object that must be assigned before the form loads.
        /// SetColorAssociatedWith reads its objDicRegistration in multi-user mode, and btnOK_Click
        /// updates that dictionary, ShowPriority and TaskSize after successful writes.
        /// </summary>
        public cCommonSettings objCommonSettings;
        /// <summary>
        /// Holds "Project" or "Responsible", the current colour choice. The radio handlers change
        /// it, while SetProjectColorCheckBox and SetResponsibleColorCheckBox read it to show or
        /// hide the colour columns.
        /// </summary>
        private string ColorField;
        /// <summary>
        /// The colour choice as read at load. btnOK_Click compares it with ColorField to decide
        /// whether the colour choice counts as a change.
        /// </summary>
        private string OldColorField;
        /// <summary>
        /// Loader overlay shown during saving. It is created only at the end of a successful Load,
        /// after the project grid.
        /// </summary>
        private cAddLoader objLoader;
        /// <summary>
        /// Client date-time text from the constructor. It is passed unchanged to
        /// RENTERAStatic.ShowLicense when the licence button is pressed.
        /// </summary>
        private string strClientDateTime;
        /// <summary>
        /// JSON of the other-settings object taken at load, or "" when none existed. btnOK_Click
        /// serialises the edited object the same way and writes it only when the two strings
        /// differ.
        /// </summary>
        private string strOldOtherSettings;
        /// <summary>
        /// Trimmed extra-field name at load. It is passed together with the new name to
        /// RENTERAStatic.SetupExtraField on OK, and it stays null when no other-settings object
        /// existed at load.
        /// </summary>
        private string strOldExtraField;
        private string ExtraFieldValue;
        private Button btnOK;
        private Button btnCancel;
        private Panel panel1;
        private TabPage tabPhases;
        private TabPage tabProjects;
        private TabControl tabSettings;
        private TabPage tabResponsible;
        private Panel panel2;
        private LinkLabel lbllinkwebsite;
        private Button btnRegister;
        private TabPage tabOtherSettings;
        private GroupBox gbColorAssociation;
        private GroupBox gbTaskSize;
        private RadioButton rbTaskSizeLarge;
        private RadioButton rbTaskSizeSmall;
        private CheckBox chkPriority;
        private RadioButton rbColorResponsibles;
        private RadioButton rbColorProjects;
        private Label lblExtraField;
        private TextBox txtExtrafield;
        private TabPage tabExtraField;

        /// <summary>
        /// The date-time string is kept for the licence dialog. InitializeComponent creates all
        /// five tab pages, which Load then removes as single-user mode and the extra-field name
        /// require.
        /// </summary>
        public frmSettings(string _DateTime)
        {


            //
            // Required for Windows Form Designer support
            //
            strClientDateTime = _DateTime;
            InitializeComponent();
            IsSettingsChanged = false;
        }

        /// <summary>
        /// Closes without saving. Grid edits are discarded because only btnOK_Click reads changed
        /// rows, and IsSettingsChanged remains false unless the licence status changed.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Sets the licence button's visibility and the window title. Load calls it after the other
        /// settings are applied and before the project grid is built.
        /// </summary>
        private void setCaption()
        {
            // Every method here returns early when LogAndCheck returns false.
            if (!cCommonFunctions.LogAndCheck("setCaption", "RENTERASettings.frmSettings", "", ""))
                return;
            // The licence button is shown only while not registered.
            if (RegStatus == cCommonFunctions.RegStatus.Registered)
            {
                btnRegister.Visible = false;
            }
            else
            {
                btnRegister.Visible = true;
            }
            // The form's Text is assigned after this call, so the title built below is what the
            // form shows, whatever caption this call gave the form itself.
            RENTERAStatic.objLang.objMultiLang.SetFormCaptions(this);
            var strVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // The caption is built as toolbar name, localised "settings", and assembly version in
            // brackets.
            Text = RENTERAConst.ToolbarName() + " " + RENTERAStatic.objLang.LNGSETTING + " (" + strVersion + ")";
        }

        /// <summary>
        /// Reads the stored colour association and sets ColorField and OldColorField to the same
        /// value, so an unchanged choice is not reported as a change on OK. Any stored value other
        /// than "Project", including an unexpected one, maps to "Responsible".
        /// </summary>
        private void SetColorAssociatedWith()
        {
            if (!cCommonFunctions.LogAndCheck("SetColorAssociatedWith", "RENTERASettings.frmSettings", "", ""))
                return;
            // In single-user mode SetControlsForSingleUser has already fixed colour to projects,
            // so the stored association is ignored.
            if (RENTERAStatic.IsSingleUser)
            {
                return;
            }
            // When a value is stored, the radio buttons are not touched here.
            // SetProjectColorCheckBox, called from ProjectAdd later in Load, ticks them from
            // ColorField.
            if (objCommonSettings.objDicRegistration.ContainsKey("ColorAssociation"))
            {
                if (objCommonSettings.objDicRegistration["ColorAssociation"] == "Project")
                {
                    ColorField = "Project";
                    // Both fields get the same value. Only the radio handlers change ColorField
                    // afterwards, so OldColorField keeps the load value for the comparison on OK.
                    OldColorField = "Project";
                }
                else
                {
                    ColorField = "Responsible";
                    OldColorField = "Responsible";
                }
            }
            else
            {
                ColorField = "Project";
                OldColorField = "Project";
                // With no stored association the default is projects.
                rbColorProjects.Checked = true;
                rbColorResponsibles.Checked = false;
            }
        }

        /// <summary>
        /// Load calls this before SetColorAssociatedWith, which returns immediately in single-user
        /// mode. The colour choice is therefore fixed to projects for the whole session, and the
        /// project colour column stays visible.
        /// </summary>
        private void SetControlsForSingleUser()
        {
            if (RENTERAStatic.IsSingleUser == true)
            {
                ColorField = "Project";
                OldColorField = "Project";
                rbColorProjects.Checked = true;
                rbColorProjects.Visible = false;
                rbColorResponsibles.Visible = false;
                gbColorAssociation.Visible = false;
                // The colour group is hidden, so the remaining controls move up into its place.
                gbTaskSize.Location = new Point(26, 19);
                // Task size moves from 26,99 up to 26,19, the spot the hidden colour group used.
                // The priority box, label and text box each move up 70 pixels: 182 to 112, 213 to
                // 143 and 236 to 166.
                chkPriority.Location = new Point(35, 112);
                lblExtraField.Location = new Point(35, 143);
                txtExtrafield.Location = new Point(35, 166);
            }
        }

        /// <summary>
        /// Hides the whole tab control and disables the three buttons. Every grid build is wrapped
        /// between this and SetControlsEnable, so the user cannot switch tabs or press OK while a
        /// grid is half built.
        /// </summary>
        private void SetControlsDisable()
        {
            if (!cCommonFunctions.LogAndCheck("SetControlsDisable", "RENTERASettings.frmSettings", "", ""))
                return;
            tabSettings.Visible = false;
            btnOK.Enabled = false;
            btnCancel.Enabled = false;
            btnRegister.Enabled = false;
        }

        /// <summary>
        /// Reverses SetControlsDisable. The catch in btnOK_Click also calls it to hand the dialog
        /// back to the user after a failed save.
        /// </summary>
        private void SetControlsEnable()
        {
            if (!cCommonFunctions.LogAndCheck("SetControlsEnable", "RENTERASettings.frmSettings", "", ""))
                return;
            tabSettings.Visible = true;
            btnOK.Enabled = true;
            btnCancel.Enabled = true;
            btnRegister.Enabled = true;
        }

        /// <summary>
        /// Places the current cell on the first project row's name.
        /// </summary>
        private void SetFocusOnProject()
        {
            if (!cCommonFunctions.LogAndCheck("SetFocusOnProject", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // Index 1 skips the hidden ID column added first by AddProjectsColumn. With no
                // rows, Rows[0] throws, and the exception goes to cErrorHandling without stopping
                // Load, which reaches this as its last step.
                objProjectGridClass.objGrid.CurrentCell = objProjectGridClass.objGrid.Rows[0].Cells[1];
                objProjectGridClass.objGrid.Focus();
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Builds the dialog in a fixed order: tab pruning, single-user layout, colour and other
        /// settings, caption, then the project grid. The project grid is the only grid built at
        /// load.
        /// </summary>
        private void frmSettings_Load(System.Object sender, System.EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("frmSettings_Load", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // After a common database error the form is left unbuilt. No grid is created and
                // the loader stays null.
                if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.CommonDBError)
                {
                    return;
                }
                // The Responsibles tab goes before SetOtherSettingsValues, which counts tab pages
                // through GetTabCount.
                if (RENTERAStatic.IsSingleUser)
                {
                    // With the Responsibles tab removed, its grid is never built, so
                    // objResponsiblesGridClass stays null and btnOK_Click skips SaveResponsibles.
                    tabSettings.TabPages.Remove(tabResponsible);
                }
                SetControlsForSingleUser();
                // Controls stay hidden and disabled while the first grid is built, and are
                // re-enabled below.
                SetControlsDisable();

                // ColorField must be set before ProjectAdd, because SetProjectColorCheckBox reads
                // it to show or hide the project colour column.
                SetColorAssociatedWith();
                SetOtherSettingsValues();

                // Set at run time rather than in the designer. The form cannot be resized, and the
                // grids below use fixed pixel sizes.
                FormBorderStyle = FormBorderStyle.FixedSingle;

                setCaption();
                ProjectAdd();

                // The loader is created only here, so btnOK_Click relies on Load having completed.
                objLoader = new cAddLoader(this, 12.0f);
                SetControlsEnable();
                SetFocusOnProject();
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Builds the projects grid. Columns are defined into objDicGridColumn, the cached projects
        /// are serialised as the grid's data, the grid is created on tabProjects with the layout
        /// values shared by all four grids, and then the colour column and the date handler are set
        /// up.
        /// </summary>
        private void ProjectAdd()
        {
            if (!cCommonFunctions.LogAndCheck("ProjectAdd", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                objProjectsGrid = new DataGridView();
                objProjectGridClass = new clsAddGridToForm(this, objProjectsGrid, RENTERAStatic.objLang.LNGCOPY, RENTERAStatic.objLang.LNGCUT, RENTERAStatic.objLang.LNGPASTE, RENTERAStatic.objLang.LNGDELETE);
                objProjectGridClass.DefaultCheckBoxValue = false;
                AddProjectsColumn();


                var JSONSerializer = new JavaScriptSerializer();
                // Raised to the maximum so large lists do not exceed the serializer's default
                // length limit.
                JSONSerializer.MaxJsonLength = Int32.MaxValue;
                // Values are serialised in the dictionary's enumeration order. Once
                // SortDictionaries has replaced the cache, that order is by project name.
                string gridData = JSONSerializer.Serialize(RENTERAStatic.objDicProject.Values);

                // objDicGridColumn must still hold the project columns at this point. Building
                // another grid in between would replace the map with that grid's columns.
                objProjectGridClass.CreateGrid(tabProjects, 710, 365, 20, 40, objDicGridColumn, gridData, true, true);

                // Runs after CreateGrid because it addresses grid columns 6 and 2 by index, and
                // those columns only exist once the grid is created.
                SetProjectColorCheckBox();
                // Attaches the date handler that keeps each project's completed date on or after
                // its start date while editing.
                ProjectGridInitializationMethod();
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }


        /// <summary>
        /// The field names here are the same strings GetChangedProjectData reads from each changed
        /// row. Renaming one means changing both places.
        /// </summary>
        private void AddProjectsColumn()
        {
            if (!cCommonFunctions.LogAndCheck("AddProjectsColumn", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // A new dictionary per grid. Its insertion order gives the column indexes used
                // elsewhere, such as Columns[6] and Columns[4].
                objDicGridColumn = new Dictionary<string, cGridColumnsProperties>();
                // The ID column goes first. Row index 0 is therefore always hidden, and the
                // handlers that focus a grid use cell 1 for the first visible column.
                AddIDColumn("ProjectId");
                AddNameColumn("ProjectName", 130);
                AddDescriptionColumn("ProjectDescription", 160);
                AddCalendarColumn("ProjectStartDate", RENTERAStatic.objLang.LNGSTARTDATE, 108);
                AddCalendarColumn("ProjectCompletedDate", RENTERAStatic.objLang.LNGCOMPLETEDDATE, 108);
                AddCheckboxColumn("Hide", RENTERAStatic.objLang.LNGHIDE, 50);
                AddColorColumn(100);
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }


        /// <summary>
        /// Called on the first visit to the Phases tab. It follows the same build steps as
        /// ProjectAdd, but wires a dirty-state handler for the delete-target checkbox instead of
        /// date checks.
        /// </summary>
        private void PhaseAdd()
        {
            if (!cCommonFunctions.LogAndCheck("PhaseAdd", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                objPhasesGrid = new DataGridView();
                objPhasesGridClass = new clsAddGridToForm(this, objPhasesGrid, RENTERAStatic.objLang.LNGCOPY, RENTERAStatic.objLang.LNGCUT, RENTERAStatic.objLang.LNGPASTE, RENTERAStatic.objLang.LNGDELETE);
                objPhasesGridClass.DefaultCheckBoxValue = false;
                AddPhasesColumns();


                var JSONSerializer = new JavaScriptSerializer();
                JSONSerializer.MaxJsonLength = Int32.MaxValue;
                string gridData = JSONSerializer.Serialize(RENTERAStatic.objDicPhases.Values);

                // The map passed here is the phase map just built by AddPhasesColumns, since that
                // call replaced objDicGridColumn.
                objPhasesGridClass.CreateGrid(tabPhases, 710, 365, 20, 40, objDicGridColumn, gridData, true, true);
                // Wires the handler that keeps at most one PhasetoDelete box ticked. It runs once,
                // because PhaseAdd runs only while objPhasesGridClass is null.
                PhaseGridInitializationMethod();
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }


        /// <summary>
        /// The keys PhaseID, PhaseCaption, PhaseDesc, Hide, PhasetoDelete and PhaseOrder are the
        /// ones SavePhases reads back.
        /// </summary>
        private void AddPhasesColumns()
        {
            if (!cCommonFunctions.LogAndCheck("AddPhasesColumns", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                objDicGridColumn = new Dictionary<string, cGridColumnsProperties>();
                AddIDColumn("PhaseID");
                AddNameColumn("PhaseCaption", 150);
                AddDescriptionColumn("PhaseDesc", 220);
                AddCheckboxColumn("Hide", RENTERAStatic.objLang.LNGHIDE, 50);
                // This is the fifth column, index 4, which the dirty-state handler checks. Moving
                // a column above it would shift that index.
                AddCheckboxColumn("PhasetoDelete", RENTERAStatic.objLang.LNGDELETETOTHISPHASE, 190);
                AddNumericOrderColumn("PhaseOrder", 90);
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }


        /// <summary>
        /// Called on the first visit to the Responsibles tab. The tab handler then calls
        /// SetResponsibleColorCheckBox to settle the colour column and the e-mail width from
        /// ColorField.
        /// </summary>
        private void ResposibleAdd()
        {
            if (!cCommonFunctions.LogAndCheck("ResposibleAdd", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                objResponsiblesGrid = new DataGridView();
                objResponsiblesGridClass = new clsAddGridToForm(this, objResponsiblesGrid, RENTERAStatic.objLang.LNGCOPY, RENTERAStatic.objLang.LNGCUT, RENTERAStatic.objLang.LNGPASTE, RENTERAStatic.objLang.LNGDELETE);
                AddResponsiblesColumn();
                objResponsiblesGridClass.DefaultCheckBoxValue = false;
                var JSONSerializer = new JavaScriptSerializer();
                JSONSerializer.MaxJsonLength = Int32.MaxValue;
                string gridData = JSONSerializer.Serialize(RENTERAStatic.objDicResponsibles.Values);

                // The map passed here is the one AddResponsiblesColumn just filled, with the
                // colour column last at index 4.
                objResponsiblesGridClass.CreateGrid(tabResponsible, 710, 365, 20, 40, objDicGridColumn, gridData, true, true);
                // Column 4 is the colour column. It starts hidden, and SetResponsibleColorCheckBox
                // shows it when colour is tied to responsibles.
                objResponsiblesGridClass.objGrid.Columns[4].Visible = false;
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }


        /// <summary>
        /// The keys ResponsibleId, ResponsibleName, ResponsibleEmail, Hide and ColorCode are the
        /// ones SaveResponsibles reads back from changed rows.
        /// </summary>
        private void AddResponsiblesColumn()
        {
            if (!cCommonFunctions.LogAndCheck("AddResponsiblesColumn", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                objDicGridColumn = new Dictionary<string, cGridColumnsProperties>();
                AddIDColumn("ResponsibleId");
                AddNameColumn("ResponsibleName", 150);
                AddEmailColumn("ResponsibleEmail", 100);
                // The hide column is 100 wide here, against 50 in the project and phase grids.
                AddCheckboxColumn("Hide", RENTERAStatic.objLang.LNGHIDE, 100);
                AddColorColumn(100);
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Defines only an ID and a Name column, the two keys SaveExtraFields reads back from each
        /// changed row.
        /// </summary>
        private void AddExtraFieldsColumn()
        {
            if (!cCommonFunctions.LogAndCheck("AddExtraFieldsColumn", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                objDicGridColumn = new Dictionary<string, cGridColumnsProperties>();
                AddIDColumn("ID");
                AddNameColumn("Name", 150);
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }

        }
        /// <summary>
        /// Called on the first visit to the extra-field tab, which exists only while a field name
        /// is entered. Its data comes from RENTERAStatic.objDicExtravalues.
        /// </summary>
        private void ExtraFieldAdd()
        {
            if (!cCommonFunctions.LogAndCheck("ExtraFieldAdd", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                objExtraFieldsGrid = new DataGridView();
                objExtraFieldGridClass = new clsAddGridToForm(this, objExtraFieldsGrid, RENTERAStatic.objLang.LNGCOPY, RENTERAStatic.objLang.LNGCUT, RENTERAStatic.objLang.LNGPASTE, RENTERAStatic.objLang.LNGDELETE);
                AddExtraFieldsColumn();
                var JSONSerializer = new JavaScriptSerializer();
                JSONSerializer.MaxJsonLength = Int32.MaxValue;
                string gridData = JSONSerializer.Serialize(RENTERAStatic.objDicExtravalues.Values);

                // The grid is placed on tabExtraField, whose caption is the field name typed in
                // txtExtrafield.
                objExtraFieldGridClass.CreateGrid(tabExtraField, 710, 365, 20, 40, objDicGridColumn, gridData, true, true);
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }

        }

        /// <summary>
        /// The save order is projects, phases, responsibles, extra-field name, extra-field values,
        /// colour association, other settings, then sorting. Each Save method catches its own
        /// exceptions, so one failing grid does not stop the later saves.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnOK_Click", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // A fresh cOtherSettings is created when none was loaded, so TaskSize,
                // ShowPriority and ExtraField below have an object to land in.
                if (RENTERAStatic.objOtherSettings == null)
                {
                    RENTERAStatic.objOtherSettings = new cOtherSettings();
                }

                // The wait cursor stays until the loader is hidden, either just before Close or in
                // the catch.
                Cursor = Cursors.WaitCursor;

                // Tabs and buttons are hidden or disabled while saving. The Application.DoEvents
                // calls in the save loops let the loader repaint without the user starting a
                // second save or editing the grids.
                tabSettings.Visible = false;
                objLoader.ShowLoader(RENTERAStatic.objLang.LNGSAVINGSETTINGSPLEASEWAIT, RENTERAConst.ToolbarName());
                btnOK.Enabled = false;
                btnCancel.Enabled = false;
                btnRegister.Enabled = false;
                tabSettings.Enabled = false;

                // Grids are built only when their tab is first opened. A null grid class means
                // that tab was never visited and has nothing to save.
                if (objProjectGridClass != null)
                {
                    // Only changed rows are saved. A grid that was built but not edited yields no
                    // rows and flags no change.
                    SaveProjects();
                }
                if (objPhasesGridClass != null)
                {
                    SavePhases();
                }
                if (objResponsiblesGridClass != null)
                {
                    SaveResponsibles();
                }
                // The name is trimmed here, while TextChanged keeps untrimmed text during typing.
                RENTERAStatic.objOtherSettings.ExtraField = txtExtrafield.Text.Trim();
                // The new field name is applied, using old and new names, before SaveExtraFields
                // writes the values for that field.
                if (RENTERAStatic.SetupExtraField(strOldExtraField, RENTERAStatic.objOtherSettings.ExtraField))
                {
                    ChangeSettingStatus();
                };
                if (objExtraFieldGridClass != null)
                {
                    // Runs after SetupExtraField, so values are saved against the field name just
                    // applied.
                    SaveExtraFields();
                }
                // The cached registration value is updated only when the data layer write
                // succeeds.
                if (RENTERAStatic.ObjDataLayer.AddKey("ColorAssociation", ColorField))
                {
                    objCommonSettings.objDicRegistration["ColorAssociation"] = ColorField;
                }
         

                // The enum is stored as its numeric value. SetTaskSizeMode compares against the
                // same conversion when reading it back.
                int TaskSizeMode = Convert.ToInt16(GetTaskSizeMode());
                // Read straight from chkPriority. It is stored in the settings object and, after a
                // successful write, in objCommonSettings.
                bool showPriority = GetShowPriority();
                if (RENTERAStatic.objOtherSettings != null)
                {
                    RENTERAStatic.objOtherSettings.TaskSize = TaskSizeMode;
                    RENTERAStatic.objOtherSettings.ShowPriority = showPriority;
                    // Zero means no phase was flagged during this save, so the stored
                    // PhaseToDeleteTo is left as it was.
                    if (PhaseDeleteToID != 0)
                    {
                        RENTERAStatic.objOtherSettings.PhaseToDeleteTo = PhaseDeleteToID.ToString();
                    }
                }

                string strSerializeObj = "";
                var JSONSerializer = new JavaScriptSerializer();
                // Serialised after TaskSize, ShowPriority, ExtraField and possibly PhaseToDeleteTo
                // were written into the object, so the JSON reflects the dialog's current values
                // for the comparison below.
                strSerializeObj = JSONSerializer.Serialize(RENTERAStatic.objOtherSettings);
                // The settings are compared as JSON against the snapshot taken in
                // SetOtherSettingsValues, and written only when they differ. If no settings
                // existed at load, the snapshot is "", so the first save always writes.
                if (strOldOtherSettings != strSerializeObj)
                {
                    if (RENTERAStatic.ObjDataLayer.AddKey("OtherSettings", strSerializeObj))
                    {
                        objCommonSettings.objDicRegistration["OtherSettings"] = strSerializeObj;
                        objCommonSettings.ShowPriority = Convert.ToBoolean(showPriority);
                        // The cached copies in objCommonSettings change only when the write
                        // succeeds, in step with the registration entry. GetTaskSizeForEnum maps
                        // the stored number back to the task-size setting.
                        objCommonSettings.TaskSize = RENTERAStatic.GetTaskSizeForEnum(TaskSizeMode);

                        ChangeSettingStatus();
                    }
                }
                // A colour choice differing from the value read at load counts as a change, even
                // though it was already written above.
                if (OldColorField != ColorField)
                {
                    ChangeSettingStatus();
                }
                //Sort dictionaries
                SortDictionaries();

                // The loader is hidden and the cursor reset before Close. The caller then reads
                // IsSettingsChanged.
                objLoader.HideLoader();
                Cursor = Cursors.Default;
                Close();
            }
            catch (Exception exc)
            {
                // On failure the dialog stays open with its controls enabled again, so the user
                // can retry or cancel. Rows already written by the data layer remain written, and
                // their cache entries remain updated.
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                if (objLoader != null)
                {
                    objLoader.HideLoader();
                }
                Cursor = Cursors.Default;
                tabSettings.Enabled = true;
                SetControlsEnable();
            }
        }

        /// <summary>
        /// The grid helper returns only changed rows as a JSON array. JavaScriptSerializer turns
        /// each JSON object into a Dictionary&lt;string, object&gt;, which is the type the foreach
        /// casts each element to.
        /// </summary>
        private void SaveProjects()
        {
            if (!cCommonFunctions.LogAndCheck("SaveProjects", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {

                var JSONSerializer = new JavaScriptSerializer();

                string gridData = objProjectGridClass.GetChangedDataJSON();
                // An empty array leaves the loop body unrun, and no change is flagged for
                // projects.
                var objChangedGridData = JSONSerializer.Deserialize<object[]>(gridData);
                string strChangeType = "";
                foreach (Dictionary<string, object> Row in objChangedGridData)
                {
                    // GetChangedProjectData fills objInComingProject as a side effect and returns
                    // the ChangeType. It returns "" on its own failure, which matches neither
                    // branch below, so that row is skipped.
                    strChangeType = GetChangedProjectData(Row);
                    // Pumps messages so the loader stays responsive during long saves. Re-entry is
                    // blocked because the buttons were disabled in btnOK_Click.
                    Application.DoEvents();
                    // Edit or New rows with a blank name are skipped, so nameless rows are never
                    // stored. Delete rows are processed whatever their name.
                    if ((strChangeType == "Edit" || strChangeType == "New") && objInComingProject.ProjectName.ToString().Trim() != "")
                    {
                        AddEditProject(objInComingProject);
                        ChangeSettingStatus();
                    }
                    else if (strChangeType == "Delete")
                    {
                        // A delete row counts as a change here even when DeleteProjects removes
                        // nothing. Phases, by contrast, count a delete only on success.
                        DeleteProjects(objInComingProject);
                        ChangeSettingStatus();
                    }
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Called once at the end of btnOK_Click, after every save step.
        /// </summary>
        private void SortDictionaries()
        {
            if (!cCommonFunctions.LogAndCheck("SortDictionaries", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // Sorting is skipped when nothing was saved. IsSettingsChanged is only ever set to
                // true here.
                if (IsSettingsChanged)
                {
                    if (RENTERAStatic.objDicPhases != null)
                    {
                        // Each dictionary is rebuilt from a sorted sequence and replaces the
                        // shared one: phases by PhaseOrder, projects and responsibles by name.
                        // This happens only after something changed, so an untouched dialog leaves
                        // them as they were.
                        RENTERAStatic.objDicPhases = RENTERAStatic.objDicPhases.OrderBy(k => k.Value.PhaseOrder).ToDictionary(k => k.Key, k => k.Value);
                    }
                    if (RENTERAStatic.objDicProject != null)
                    {
                        // OrderBy compares strings with the current culture's default comparer and
                        // is stable, so two projects with the same name keep their earlier
                        // relative order.
                        RENTERAStatic.objDicProject = RENTERAStatic.objDicProject.OrderBy(k => k.Value.ProjectName).ToDictionary(k => k.Key, k => k.Value);
                    }
                    if (RENTERAStatic.objDicResponsibles != null)
                    {
                        RENTERAStatic.objDicResponsibles = RENTERAStatic.objDicResponsibles.OrderBy(k => k.Value.ResponsibleName).ToDictionary(k => k.Key, k => k.Value);
                    }
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Called after each saved row and after each successful settings write, so any one of them
        /// is enough to report a change.
        /// </summary>
        private void ChangeSettingStatus()
        {
            if (!cCommonFunctions.LogAndCheck("ChangeSettingStatus", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // This flag only ever goes from false to true, and the caller reads it after the
                // dialog closes.
                if (IsSettingsChanged == false)
                {
                    IsSettingsChanged = true;
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// The data layer returns the stored project, or null when the write fails. The returned
        /// object, not the incoming one, goes into the cache, so values the data layer sets are
        /// what later code sees.
        /// </summary>
        private void AddEditProject(cProjectProperties _objIncomingProject)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditProject", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // The same method serves both New and Edit rows. The incoming ProjectId, 0 for a
                // new row, is the only thing that tells the two apart in this code.
                objProject = RENTERAStatic.ObjDataLayer.AddEditProject(_objIncomingProject);
                if (objProject != null)
                {
                    // The entry is keyed by the ID the data layer returns. A new row, which
                    // arrives with ID 0, is therefore cached under its new ID.
                    RENTERAStatic.objDicProject[objProject.ProjectId] = objProject;
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// If the ID is not in the cache, for example 0 from a row that never had an ID, the grid's
        /// name is kept and DeleteProject is still called with it.
        /// </summary>
        private void DeleteProjects(cProjectProperties _objIncomingProject)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteProjects", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // The name is taken from the cached project when the ID is known, so the delete
                // call receives the stored name, not the grid's current text.
                if (RENTERAStatic.objDicProject.ContainsKey(_objIncomingProject.ProjectId))
                {
                    _objIncomingProject.ProjectName = RENTERAStatic.objDicProject[_objIncomingProject.ProjectId].ProjectName;
                }
                // A false result leaves the cached project in place.
                if (RENTERAStatic.ObjDataLayer.DeleteProject(_objIncomingProject))
                {
                    // The cache entry is removed only when the data layer reports the delete
                    // succeeded.
                    RENTERAStatic.objDicProject.Remove(_objIncomingProject.ProjectId);
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Turns one changed row into objInComingProject, with a fallback for each field. An ID of
        /// "12" gives 12, while "" or "abc" gives 0. Text is trimmed except ColorCode, and an
        /// unreadable Hide becomes false.
        /// </summary>
        private string GetChangedProjectData(Dictionary<string, object> Row)
        {
            if (!cCommonFunctions.LogAndCheck("GetChangedProjectData", "RENTERASettings.frmSettings", "", ""))
                return "";
            try
            {
                string objChangeType;
                objInComingProject = new cProjectProperties();
                // Row["ProjectId"].ToString() throws when the value is null. That ends in the
                // outer catch, which returns "" and skips the row.
                if (!string.IsNullOrEmpty(Row["ProjectId"].ToString()))
                {
                    try
                    {
                        objInComingProject.ProjectId = Convert.ToInt32(Row["ProjectId"]);
                    }
                    catch
                    {
                        objInComingProject.ProjectId = 0;
                    }
                }
                else
                {
                    objInComingProject.ProjectId = 0;
                }
                // Trimming here means a name of only spaces becomes "", which SaveProjects then
                // treats as blank and skips for Edit and New.
                objInComingProject.ProjectName = Row["ProjectName"].ToString().Trim();
                objInComingProject.ProjectDescription = Row["ProjectDescription"].ToString().Trim();
                if (!string.IsNullOrEmpty(Row["ProjectStartDate"].ToString()))
                {
                    try
                    {
                        // Convert.ToDateTime passes a DateTime through unchanged and parses a
                        // string with the current culture.
                        objInComingProject.ProjectStartDate = Convert.ToDateTime(Row["ProjectStartDate"]);
                    }
                    catch
                    {
                        // An unreadable or blank start date falls back to the current UTC time,
                        // not a grid value.
                        objInComingProject.ProjectStartDate = DateTime.UtcNow;
                    }
                }
                else
                {
                    objInComingProject.ProjectStartDate = DateTime.UtcNow;
                }
                if (!string.IsNullOrEmpty(Row["ProjectCompletedDate"].ToString()))
                {
                    try
                    {
                        objInComingProject.ProjectCompletedDate = Convert.ToDateTime(Row["ProjectCompletedDate"]);
                    }
                    catch
                    {
                        // An unreadable or blank completed date becomes start + 1 day. This keeps
                        // completed after start even when start itself fell back to UtcNow.
                        objInComingProject.ProjectCompletedDate = objInComingProject.ProjectStartDate.AddDays(1);
                    }
                }
                else
                {
                    objInComingProject.ProjectCompletedDate = objInComingProject.ProjectStartDate.AddDays(1);
                }
                // ColorCode is kept exactly as the grid holds it, with no trimming.
                objInComingProject.ColorCode = Row["ColorCode"].ToString();
                try
                {
                    // Convert.ToBoolean returns false for a null object and parses "True" or
                    // "False". Any other text throws and ends up as false in the catch.
                    objInComingProject.Hide = Convert.ToBoolean(Row["Hide"]);
                }
                catch
                {
                    objInComingProject.Hide = false;
                }
                // The ChangeType key is read last. A missing key throws into the outer catch, so
                // the row is skipped even though the fields above were already filled.
                objChangeType = Row["ChangeType"].ToString();
                return objChangeType;
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return "";
            }
        }

        /// <summary>
        /// Parses each changed phase row inline, with the same fallbacks as projects. A blank or
        /// non-numeric PhaseOrder becomes 0, so after SortDictionaries, orders 2, 0 and 1 list as
        /// 0, 1, 2.
        /// </summary>
        private void SavePhases()
        {
            if (!cCommonFunctions.LogAndCheck("SavePhases", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {

                var JSONSerializer = new JavaScriptSerializer();

                string gridData = objPhasesGridClass.GetChangedDataJSON();
                var objChangedGridData = JSONSerializer.Deserialize<object[]>(gridData);
                string strChangeType = "";
                foreach (Dictionary<string, object> Row in objChangedGridData)
                {
                    // DoEvents runs before the row is parsed here, while SaveProjects calls it
                    // after parsing. Either way it runs once per row.
                    Application.DoEvents();
                    objInComingPhase = new cPhaseProperties();
                    if (!string.IsNullOrEmpty(Row["PhaseID"].ToString()))
                    {
                        try
                        {
                            objInComingPhase.PhaseID = Convert.ToInt32(Row["PhaseID"]);
                        }
                        catch
                        {
                            objInComingPhase.PhaseID = 0;
                        }
                    }
                    else
                    {
                        objInComingPhase.PhaseID = 0;
                    }
                    objInComingPhase.PhaseCaption = Row["PhaseCaption"].ToString().Trim();
                    objInComingPhase.PhaseDesc = Row["PhaseDesc"].ToString().Trim();
                    try
                    {
                        objInComingPhase.Hide = Convert.ToBoolean(Row["Hide"]);
                    }
                    catch
                    {
                        objInComingPhase.Hide = false;

                    }
                    try
                    {
                        objInComingPhase.PhasetoDelete = Convert.ToBoolean(Row["PhasetoDelete"]);
                    }
                    catch
                    {
                        objInComingPhase.PhasetoDelete = false;
                    }
                    // The order column only accepts numbers in the grid, but text that converts
                    // badly still lands here as 0.
                    if (!string.IsNullOrEmpty(Row["PhaseOrder"].ToString()))
                    {
                        try
                        {
                            objInComingPhase.PhaseOrder = Convert.ToInt32(Row["PhaseOrder"]);
                        }
                        catch
                        {
                            objInComingPhase.PhaseOrder = 0;
                        }
                    }
                    else
                    {
                        objInComingPhase.PhaseOrder = 0;
                    }
                    // A phase row is skipped for Edit and New when its caption is blank. A Delete
                    // row goes ahead whatever its caption.
                    strChangeType = Row["ChangeType"].ToString();
                    if ((strChangeType == "Edit" || strChangeType == "New") && objInComingPhase.PhaseCaption.ToString().Trim() != "")
                    {
                        AddEditPhases(objInComingPhase, strChangeType);
                        ChangeSettingStatus();
                    }
                    else if (strChangeType == "Delete")
                    {
                        // Uses DeletePhases' return value, so only a successful delete counts as a
                        // change.
                        if (DeletePhases(objInComingPhase))
                        {
                            ChangeSettingStatus();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Sends the phase to the data layer and caches the result under the returned PhaseID. It
        /// also records the returned ID as the delete target when the row's PhasetoDelete box was
        /// ticked.
        /// </summary>
        private void AddEditPhases(cPhaseProperties _objIncomingPhases, string ChangeType)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditPhases", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // The returned phase object, not the incoming one, supplies the PhaseID used for
                // both the cache key and the delete target.
                objPhase = RENTERAStatic.ObjDataLayer.AddEditPhase(_objIncomingPhases);
                if (_objIncomingPhases.PhasetoDelete == true && objPhase != null)
                {
                    // The last saved row with PhasetoDelete ticked wins. btnOK_Click stores this
                    // ID afterwards.
                    PhaseDeleteToID = objPhase.PhaseID;
                }
                if (objPhase != null)
                {
                    // The entry is keyed by the returned ID, so new phases get their real key. A
                    // null result leaves the cache unchanged.
                    RENTERAStatic.objDicPhases[objPhase.PhaseID] = objPhase;
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Returns true only when the data layer reports the delete succeeded and the cache entry
        /// was removed. It returns false when the call returns false or throws.
        /// </summary>
        private bool DeletePhases(cPhaseProperties _objIncomingPhases)
        {
            if (!cCommonFunctions.LogAndCheck("DeletePhases", "RENTERASettings.frmSettings", "", ""))
                return false;
            // Starts false so any path that skips the success branch returns false.
            bool blnDeleted = false;
            try
            {
                if (RENTERAStatic.objDicPhases.ContainsKey(_objIncomingPhases.PhaseID))
                {
                    // As with projects, the cached caption replaces the grid text before the
                    // delete call.
                    _objIncomingPhases.PhaseCaption = RENTERAStatic.objDicPhases[_objIncomingPhases.PhaseID].PhaseCaption;
                }
                if (RENTERAStatic.ObjDataLayer.DeletePhase(_objIncomingPhases))
                {
                    RENTERAStatic.objDicPhases.Remove(_objIncomingPhases.PhaseID);

                    blnDeleted = true;
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return false;
            }
            return blnDeleted;
        }

        /// <summary>
        /// Parses each changed responsible row with the same fallbacks as projects. The e-mail is
        /// trimmed, ColorCode is taken as is, and Edit or New rows with a blank name are skipped.
        /// </summary>
        private void SaveResponsibles()
        {
            if (!cCommonFunctions.LogAndCheck("SaveResponsibles", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                var JSONSerializer = new JavaScriptSerializer();

                string gridData = objResponsiblesGridClass.GetChangedDataJSON();
                var objChangedGridData = JSONSerializer.Deserialize<object[]>(gridData);
                string strChangeType = "";
                foreach (Dictionary<string, object> Row in objChangedGridData)
                {
                    Application.DoEvents();
                    objInComingResponsible = new cResponsibleProperties();
                    if (!string.IsNullOrEmpty(Row["ResponsibleId"].ToString()))
                    {
                        try
                        {
                            objInComingResponsible.ResponsibleId = Convert.ToInt32(Row["ResponsibleId"]);
                        }
                        catch
                        {
                            objInComingResponsible.ResponsibleId = 0;
                        }
                    }
                    else
                    {
                        objInComingResponsible.ResponsibleId = 0;
                    }
                    objInComingResponsible.ResponsibleName = Row["ResponsibleName"].ToString().Trim();
                    objInComingResponsible.ResponsibleEmail = Row["ResponsibleEmail"].ToString().Trim();
                    // The colour column may be hidden when colour follows projects, but its value
                    // still travels in the row and is saved.
                    objInComingResponsible.ColorCode = Row["ColorCode"].ToString();
                    try
                    {
                        objInComingResponsible.Hide = Convert.ToBoolean(Row["Hide"]);
                    }
                    catch
                    {
                        objInComingResponsible.Hide = false;
                    }
                    strChangeType = Row["ChangeType"].ToString();
                    if ((strChangeType == "Edit" || strChangeType == "New") && objInComingResponsible.ResponsibleName.ToString().Trim() != "")
                    {

                        AddEditResponsibles(objInComingResponsible);
                        ChangeSettingStatus();
                    }
                    else if (strChangeType == "Delete")
                    {
                        // As with projects, a Delete row counts as a change whatever
                        // DeleteResponsibles achieves.
                        DeleteResponsibles(objInComingResponsible);
                        ChangeSettingStatus();
                    }
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Parses changed extra-field rows, which carry only an ID and a Name.
        /// </summary>
        private void SaveExtraFields()
        {
            if (!cCommonFunctions.LogAndCheck("SaveExtraFields", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                var JSONSerializer = new JavaScriptSerializer();
                string gridData = objExtraFieldGridClass.GetChangedDataJSON();
                var objChangedGridData = JSONSerializer.Deserialize<object[]>(gridData);
                string strChangeType = "";
                foreach (Dictionary<string, object> Row in objChangedGridData)
                {
                    Application.DoEvents();
                    objIncomingExtraField = new cExtraValue();
                    if (!string.IsNullOrEmpty(Row["ID"].ToString()))
                    {
                        try
                        {
                            objIncomingExtraField.ID = Convert.ToInt32(Row["ID"]);
                        }
                        catch
                        {
                            objIncomingExtraField.ID = 0;
                        }
                    }
                    else
                    {
                        objIncomingExtraField.ID = 0;
                    }
                    // Blank names after trimming skip Edit and New rows. A Delete row goes ahead
                    // whatever its name.
                    objIncomingExtraField.Name = Row["Name"].ToString().Trim();
                    strChangeType = Row["ChangeType"].ToString();
                    if ((strChangeType == "Edit" || strChangeType == "New") && objIncomingExtraField.Name.ToString().Trim() != "")
                    {
                        AddEditExtraField(objIncomingExtraField);
                        ChangeSettingStatus();
                    }
                    else if (strChangeType == "Delete")
                    {
                        DeleteExtraFields(objIncomingExtraField);
                        ChangeSettingStatus();
                    }
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Caches the responsible returned by the data layer under its returned ID. A null result
        /// leaves the cache unchanged.
        /// </summary>
        private void AddEditResponsibles(cResponsibleProperties _objIncomingResponsibles)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditResponsibles", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // New rows arrive with ResponsibleId 0 and are cached under whatever ID comes
                // back.
                objResponsible = RENTERAStatic.ObjDataLayer.AddEditResponsible(_objIncomingResponsibles);
                if (objResponsible != null)
                {
                    RENTERAStatic.objDicResponsibles[objResponsible.ResponsibleId] = objResponsible;
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Caches the extra value returned by the data layer under its returned ID. A null result
        /// leaves the cache unchanged.
        /// </summary>
        private void AddEditExtraField(cExtraValue _objIncomingExtraValues)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditExtraField", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                objExtraField = RENTERAStatic.ObjDataLayer.AddEditExtraValue(_objIncomingExtraValues);
                if (objExtraField != null)
                {
                    RENTERAStatic.objDicExtravalues[objExtraField.ID] = objExtraField;
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// If the ID is not cached, the grid's name is kept and DeleteResponsible is still called.
        /// The cache entry goes only when that call returns true.
        /// </summary>
        private void DeleteResponsibles(cResponsibleProperties _objIncomingResponsibles)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteResponsibles", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                if (RENTERAStatic.objDicResponsibles.ContainsKey(_objIncomingResponsibles.ResponsibleId))
                {
                    // The cached name replaces the grid text before the delete call.
                    _objIncomingResponsibles.ResponsibleName = RENTERAStatic.objDicResponsibles[_objIncomingResponsibles.ResponsibleId].ResponsibleName;
                }
                if (RENTERAStatic.ObjDataLayer.DeleteResponsible(_objIncomingResponsibles))
                {
                    RENTERAStatic.objDicResponsibles.Remove(_objIncomingResponsibles.ResponsibleId);
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// If the ID is not cached, the grid's name is kept and DeleteExtraField is still called.
        /// The cache entry goes only when that call returns true.
        /// </summary>
        private void DeleteExtraFields(cExtraValue _objIncomingExtraField)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteExtraFields", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                if (RENTERAStatic.objDicExtravalues.ContainsKey(_objIncomingExtraField.ID))
                {
                    // The cached name replaces the grid text before the delete call.
                    _objIncomingExtraField.Name = RENTERAStatic.objDicExtravalues[_objIncomingExtraField.ID].Name;
                }
                if (RENTERAStatic.ObjDataLayer.DeleteExtraField(_objIncomingExtraField))
                {
                    RENTERAStatic.objDicExtravalues.Remove(_objIncomingExtraField.ID);
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }



        // Color column, lets the user pick a color
        private void AddColorColumn(int ColumnWidth)
        {
            if (!cCommonFunctions.LogAndCheck("AddColorColumn", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // objColumnProperties is one field reused by every column builder. A new instance
                // is created each time, so definitions already in the dictionary are not
                // overwritten.
                objColumnProperties = new cGridColumnsProperties();
                objColumnProperties.ColumnCaption = RENTERAStatic.objLang.LNGCOLORCODE;
                // The field name ColorCode is shared by the project and responsible grids and
                // matches the key both save loops read.
                objColumnProperties.ColumnFieldName = "ColorCode";
                objColumnProperties.ColumnWidth = ColumnWidth;
                objColumnProperties.GridColumnType = cGridColumnsProperties.ColumnType.ColorColumn;
                // Dictionary.Add throws on a repeated field name, so each field may be added only
                // once per grid.
                objDicGridColumn.Add(objColumnProperties.ColumnFieldName, objColumnProperties);
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        // Calendar column
        private void AddCalendarColumn(string ColumnFieldname, string ColumnCaption, int ColumnWidth)
        {
            if (!cCommonFunctions.LogAndCheck("AddCalendarColumn", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // Calendar columns hold the start and completed dates that
                // objProjectGrid_CellEndEdit keeps in order.
                objColumnProperties = new cGridColumnsProperties();
                objColumnProperties.ColumnCaption = ColumnCaption;
                objColumnProperties.ColumnFieldName = ColumnFieldname;
                objColumnProperties.ColumnWidth = ColumnWidth;
                objColumnProperties.GridColumnType = cGridColumnsProperties.ColumnType.Calendar;
                objDicGridColumn.Add(objColumnProperties.ColumnFieldName, objColumnProperties);
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        // This column has the visible property False, so it cannot be viewed
        // ID column contains the database id
        private void AddIDColumn(string ColumnFieldname)
        {
            if (!cCommonFunctions.LogAndCheck("AddIDColumn", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // The caption comes from the language object even though the column is never
                // shown.
                objColumnProperties = new cGridColumnsProperties();
                objColumnProperties.ColumnCaption = RENTERAStatic.objLang.LNGID;
                objColumnProperties.ColumnFieldName = ColumnFieldname;
                // Width 0 together with hidden visibility keeps the database ID in the row without
                // showing it.
                objColumnProperties.ColumnWidth = 0;
                objColumnProperties.ColumnVisibility = false;
                objDicGridColumn.Add(objColumnProperties.ColumnFieldName, objColumnProperties);
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        // Name column, project name, phase name, etc.
        private void AddNameColumn(string ColumnFieldName, int Columnwidth)
        {
            if (!cCommonFunctions.LogAndCheck("AddNameColumn", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                objColumnProperties = new cGridColumnsProperties();
                // ColumnCaption is the text in the columnheader
                objColumnProperties.ColumnCaption = RENTERAStatic.objLang.LNGNAME;
                // Name cells must be unique. DeleteCriteria is set only on the name column.
                objColumnProperties.DeleteCriteria = true;
                // The value in the cell must be unique
                objColumnProperties.AllowDuplicate = false;
                // Name columns use the field name passed in, such as ProjectName, PhaseCaption,
                // ResponsibleName or Name, and each save loop checks that key for a blank value.
                objColumnProperties.ColumnFieldName = ColumnFieldName;
                objColumnProperties.ColumnWidth = Columnwidth;
                objDicGridColumn.Add(objColumnProperties.ColumnFieldName, objColumnProperties);
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        // Checkbox column
        private void AddCheckboxColumn(string ColumnFieldName, string ColumnCaption, int Columnwidth)
        {
            if (!cCommonFunctions.LogAndCheck("AddNameColumn", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // Used for the Hide columns and the PhasetoDelete column. The caption and width
                // come from the caller.
                objColumnProperties = new cGridColumnsProperties();
                objColumnProperties.ColumnCaption = ColumnCaption;
                // Checkbox values repeat across rows, so duplicates are allowed.
                objColumnProperties.AllowDuplicate = true;
                objColumnProperties.ColumnFieldName = ColumnFieldName;
                objColumnProperties.ColumnWidth = Columnwidth;
                objColumnProperties.GridColumnType = cGridColumnsProperties.ColumnType.CheckboxColumn;
                objDicGridColumn.Add(objColumnProperties.ColumnFieldName, objColumnProperties);
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        // Radio button column, not editable
        private void AddRadioButtonColumn(string ColumnFieldName, string ColumnCaption, int Columnwidth)
        {
            if (!cCommonFunctions.LogAndCheck("AddNameColumn", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                objColumnProperties = new cGridColumnsProperties();
                objColumnProperties.ColumnCaption = ColumnCaption;
                objColumnProperties.AllowDuplicate = true;
                objColumnProperties.ColumnFieldName = ColumnFieldName;
                objColumnProperties.ColumnWidth = Columnwidth;
                objColumnProperties.GridColumnType = cGridColumnsProperties.ColumnType.RadioButtonColumn;
                objColumnProperties.IsAllowEditing = false;
                objDicGridColumn.Add(objColumnProperties.ColumnFieldName, objColumnProperties);
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }
        // Description column, allowmultiline = True
        private void AddDescriptionColumn(string ColumnFieldName, int Columnwidth)
        {
            if (!cCommonFunctions.LogAndCheck("AddDescriptionColumn", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                objColumnProperties = new cGridColumnsProperties();
                objColumnProperties.ColumnCaption = RENTERAStatic.objLang.LNGDESCRIPTION;
                objColumnProperties.ColumnFieldName = ColumnFieldName;
                objColumnProperties.ColumnWidth = Columnwidth;
                // Only the description columns of projects and phases allow multiline text.
                objColumnProperties.AllowMultiline = true;
                objDicGridColumn.Add(objColumnProperties.ColumnFieldName, objColumnProperties);
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        // Order column. Only a number can be entered in this column
        private void AddNumericOrderColumn(string ColumnFieldName, int Columnwidth)
        {
            if (!cCommonFunctions.LogAndCheck("AddNumericOrderColumn", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                objColumnProperties = new cGridColumnsProperties();
                objColumnProperties.ColumnCaption = RENTERAStatic.objLang.LNGSEQUENCE;
                objColumnProperties.ColumnFieldName = ColumnFieldName;
                objColumnProperties.ColumnWidth = Columnwidth;
                // The order column accepts numbers only. A blank or unreadable value is saved as 0
                // in SavePhases.
                objColumnProperties.GridColumnValidation = cGridColumnsProperties.ColumnValidation.Number;
                objDicGridColumn.Add(objColumnProperties.ColumnFieldName, objColumnProperties);
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        // Column containing e-mail addresses, validated as e-mail addresses
        private void AddEmailColumn(string ColumnFieldName, int Columnwidth)
        {
            if (!cCommonFunctions.LogAndCheck("AddEmailColumn", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                objColumnProperties = new cGridColumnsProperties();
                objColumnProperties.ColumnCaption = RENTERAStatic.objLang.LNGEMAIL;
                objColumnProperties.ColumnFieldName = ColumnFieldName;
                objColumnProperties.ColumnWidth = Columnwidth;
                // The e-mail key ResponsibleEmail is what SaveResponsibles reads back and trims.
                objColumnProperties.GridColumnValidation = cGridColumnsProperties.ColumnValidation.EmailAdress;
                // E-mail addresses must be unique among responsibles.
                objColumnProperties.AllowDuplicate = false;
                objDicGridColumn.Add(objColumnProperties.ColumnFieldName, objColumnProperties);
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }





        /// <summary>
        /// Opens the label's own text through ExecuteURL. An empty label does nothing.
        /// </summary>
        private void lbllinkwebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("lbllinkwebsite_LinkClicked", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                if (lbllinkwebsite.Text != "")
                {
                    cCommonFunctions.ExecuteURL(lbllinkwebsite.Text);
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }
        /// <summary>
        /// Shows the licence flow and, when the returned status differs, records it and flags a
        /// change, whether or not OK is pressed afterwards.
        /// </summary>
        private void btnRegister_Click(object sender, System.EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnRegister_Click", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // Passes the client date-time and the current status, and gets back a status that
                // is compared with the stored one below.
                var objRegStatus = RENTERAStatic.ShowLicense(strClientDateTime, RegStatus);
                if (objRegStatus != RegStatus)
                {
                    // A licence status change counts as a settings change for the caller.
                    IsSettingsChanged = true;
                    RegStatus = objRegStatus;
                }
                // Once registered, the licence button is hidden, as setCaption does at load.
                if (objRegStatus == cCommonFunctions.RegStatus.Registered)
                {
                    btnRegister.Visible = false;
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Called through ProjectAdd at load, from the Projects tab handler and from the project
        /// radio handler. It keeps both radio buttons and the project grid's colour column in step
        /// with ColorField.
        /// </summary>
        private void SetProjectColorCheckBox()
        {
            if (!cCommonFunctions.LogAndCheck("SetProjectColorCheckBox", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                if (ColorField == "Project")
                {
                    // Changing Checked here raises the radio CheckedChanged handlers, which can
                    // call back into this method. ColorField is already consistent, so the nested
                    // call sets the same values and the chain stops.
                    rbColorProjects.Checked = true;
                    rbColorResponsibles.Checked = false;
                    if (objProjectGridClass != null && objProjectGridClass.objGrid != null)
                    {
                        // Project grid columns follow AddProjectsColumn: 0 ID, 1 name, 2
                        // description, 3 start, 4 completed, 5 hide, 6 colour. When the colour
                        // column is shown, the description shrinks from 302 to 202. The 100 px
                        // difference equals the colour column width, so the grid's total width
                        // stays the same.
                        objProjectGridClass.objGrid.Columns[6].Visible = true;
                        objProjectGridClass.objGrid.Columns[2].Width = 202;
                    }
                }
                else
                {
                    rbColorProjects.Checked = false;
                    rbColorResponsibles.Checked = true;
                    if (objProjectGridClass != null && objProjectGridClass.objGrid != null)
                    {
                        // Colour now comes from responsibles, so the project colour column is
                        // hidden and the description takes back its 100 px.
                        objProjectGridClass.objGrid.Columns[6].Visible = false;
                        objProjectGridClass.objGrid.Columns[2].Width = 302;
                    }
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }
        /// <summary>
        /// Keeps the responsible radio button and the responsible grid's colour column in step with
        /// ColorField. The grid part is skipped until the Responsibles tab has been built.
        /// </summary>
        private void SetResponsibleColorCheckBox()
        {
            if (!cCommonFunctions.LogAndCheck("SetResponsibleColorCheckBox", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                if (ColorField == "Responsible")
                {
                    // Ticking this button unticks rbColorProjects, because both sit in the same
                    // group box, and that raises rbColorProjects_CheckedChanged.
                    rbColorResponsibles.Checked = true;
                    if (objResponsiblesGridClass != null && objResponsiblesGridClass.objGrid != null)
                    {
                        // Responsible grid columns follow AddResponsiblesColumn: 0 ID, 1 name, 2
                        // e-mail, 3 hide, 4 colour. The e-mail width changes by 100 (360 or 460),
                        // matching the colour column width.
                        objResponsiblesGridClass.objGrid.Columns[4].Visible = true;
                        objResponsiblesGridClass.objGrid.Columns[2].Width = 360;
                    }
                }
                else
                {
                    rbColorResponsibles.Checked = false;
                    if (objResponsiblesGridClass != null && objResponsiblesGridClass.objGrid != null)
                    {
                        objResponsiblesGridClass.objGrid.Columns[4].Visible = false;
                        objResponsiblesGridClass.objGrid.Columns[2].Width = 460;
                    }
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }      
        /// <summary>
        /// Runs on every tab switch. It builds a grid the first time its tab is shown, refreshes
        /// the colour columns and moves focus to the first row's name.
        /// </summary>
        private void tabSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("tabSettings_SelectedIndexChanged", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // Guards against calling SetResponsibleColorCheckBox twice when the responsible
                // grid is built during this same switch.
                bool blnOverThereAlready = false;
                if (tabSettings.SelectedTab == tabProjects)
                {
                    SetProjectColorCheckBox();
                    // Row 0, cell 1 is the first row's name. Cell 0 is the hidden ID column. An
                    // empty grid throws here, and the catch handles it.
                    objProjectGridClass.objGrid.CurrentCell = objProjectGridClass.objGrid.Rows[0].Cells[1];
                }
                if (tabSettings.SelectedTab == tabPhases)
                {
                    // The phase grid is built lazily on first visit, with controls disabled during
                    // the build.
                    if (objPhasesGridClass == null)
                    {
                        SetControlsDisable();
                        PhaseAdd();
                        SetControlsEnable();
                    }
                    // Rows[0] on an empty grid throws. The catch then ends the handler, so focus
                    // is not moved and later checks in this handler do not run.
                    objPhasesGridClass.objGrid.CurrentCell = objPhasesGridClass.objGrid.Rows[0].Cells[1];
                    objPhasesGridClass.objGrid.Focus();
                }
                if (tabSettings.SelectedTab == tabResponsible)
                {
                    if (objResponsiblesGridClass == null)
                    {
                        SetControlsDisable();
                        ResposibleAdd();
                        SetResponsibleColorCheckBox();
                        SetControlsEnable();
                        // The responsible grid was just built and its colour column already set,
                        // so the second call below is skipped.
                        blnOverThereAlready = true;
                    }
                    if (!blnOverThereAlready)
                    {
                        SetResponsibleColorCheckBox();
                    }
                    objResponsiblesGridClass.objGrid.CurrentCell = objResponsiblesGridClass.objGrid.Rows[0].Cells[1];
                    objResponsiblesGridClass.objGrid.Focus();
                }
                // The extra-field tab only exists while a name is entered, so the index check runs
                // only then.
                if (!string.IsNullOrEmpty(txtExtrafield.Text.Trim()))
                {
                    int TabCount = GetTabCount();
                    // The extra-field tab sits just before "Other settings", so its index is
                    // GetTabCount() - 1. With the full set (Projects, Phases, Responsibles, extra
                    // field, Other settings) that is 4 - 1 = 3. In single-user mode the
                    // Responsibles tab was removed at load, so it is 3 - 1 = 2.
                    if (tabSettings.SelectedTab == tabSettings.TabPages[TabCount - 1])
                    {
                        if (objExtraFieldGridClass == null)
                        {
                            SetControlsDisable();
                            ExtraFieldAdd();
                            SetControlsEnable();
                            // The current cell is set here and again just below. Both point to the
                            // first row's name.
                            objExtraFieldGridClass.objGrid.CurrentCell = objExtraFieldGridClass.objGrid.Rows[0].Cells[1];
                        }
                        objExtraFieldGridClass.objGrid.CurrentCell = objExtraFieldGridClass.objGrid.Rows[0].Cells[1];
                        objExtraFieldGridClass.objGrid.Focus();
                    }
                }
                // Focus goes to the large task-size button whichever size is ticked.
                if (tabSettings.SelectedTab == tabOtherSettings)
                {
                    rbTaskSizeLarge.Focus();
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }
        /// <summary>
        /// Attaches the date handler to the project grid. ProjectAdd runs only at Load, so the
        /// handler is attached once.
        /// </summary>
        public void ProjectGridInitializationMethod()
        {
            if (!cCommonFunctions.LogAndCheck("ProjectGridInitializationMethod", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                objProjectGridClass.objGrid.CellEndEdit += new DataGridViewCellEventHandler(objProjectGrid_CellEndEdit);
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }
        /// <summary>
        /// Attaches the delete-target handler to the phase grid once, when the grid is first built.
        /// </summary>
        public void PhaseGridInitializationMethod()
        {
            if (!cCommonFunctions.LogAndCheck("PhaseGridInitializationMethod", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                objPhasesGridClass.objGrid.CurrentCellDirtyStateChanged += new System.EventHandler(objPhaseGrid_CurrentCellDirtyStateChanged);
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Keeps a single delete-target phase in the grid.
        /// </summary>
        private void objPhaseGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("objPhaseGrid_CurrentCellDirtyStateChanged", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // Column 4 is PhasetoDelete, by the order in AddPhasesColumns: ID, caption,
                // description, hide, PhasetoDelete, order. Ticking it in one row clears it in
                // every other row, so at most one phase is the delete target. This runs on the
                // dirty-state change, before the tick is committed, so the clearing happens as
                // soon as the box is clicked.
                if (objPhasesGridClass.objGrid.CurrentCell.ColumnIndex == 4)
                {
                    if (objPhasesGridClass.objGrid.CurrentCell is DataGridViewCheckBoxCell)
                    {
                        int rowIndex = objPhasesGridClass.objGrid.CurrentCell.RowIndex;
                        DataGridViewCheckBoxCell cell = (DataGridViewCheckBoxCell)objPhasesGridClass.objGrid.CurrentCell;
                        // Loops over every row, including the one being edited, which the index
                        // check leaves alone so its new tick stands.
                        foreach (DataGridViewRow row in objPhasesGridClass.objGrid.Rows)
                        {
                            if (row.Index != rowIndex)
                            {
                                // Writing through the grid indexer changes the other rows' cells
                                // directly, so those rows can appear in the changed data on OK
                                // with PhasetoDelete false.
                                objPhasesGridClass.objGrid[4, row.Index].Value = false;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Keeps each project's dates usable after any cell edit in that row.
        /// </summary>
        private void objProjectGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {

            if (!cCommonFunctions.LogAndCheck("objProjectGrid_CellEndEdit", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // Cells 3 and 4 are the start and completed dates. A blank start becomes today. A
                // blank completed date becomes start + 1 day. If start is later than completed
                // after an edit of either date, completed is set to start. For example, start 10th
                // and completed 8th gives completed 10th.
                if (objProjectGridClass.objGrid.Rows[e.RowIndex].Cells[3].Value != null && objProjectGridClass.objGrid.Rows[e.RowIndex].Cells[4].Value != null)
                {
                    // Both cells must be non-null to get here. DBNull is a real object, so cleared
                    // date cells still pass that test and are filled below.
                    var objStartDate = objProjectGridClass.objGrid.Rows[e.RowIndex].Cells[3].Value;
                    if (objStartDate is System.DBNull)
                    {
                        // ToShortDateString stores text in the current culture's short format,
                        // which Convert.ToDateTime later parses with the same culture.
                        objProjectGridClass.objGrid.Rows[e.RowIndex].Cells[3].Value = DateTime.Now.ToShortDateString();
                    }
                    var objCompletedDate = objProjectGridClass.objGrid.Rows[e.RowIndex].Cells[4].Value;
                    if (objCompletedDate is System.DBNull)
                    {
                        objProjectGridClass.objGrid.Rows[e.RowIndex].Cells[4].Value = Convert.ToDateTime(objProjectGridClass.objGrid.Rows[e.RowIndex].Cells[3].Value).AddDays(1).ToShortDateString();
                    }
                    else if (objProjectGridClass.objGrid.CurrentCell.ColumnIndex == 4 || objProjectGridClass.objGrid.CurrentCell.ColumnIndex == 3)
                    {
                        // The comparison only runs when the edit was in a date column, so editing
                        // the name or description leaves reversed dates as they are.
                        if (Convert.ToDateTime(objProjectGridClass.objGrid.Rows[e.RowIndex].Cells[3].Value) > Convert.ToDateTime(objProjectGridClass.objGrid.Rows[e.RowIndex].Cells[4].Value))
                        {
                            objProjectGridClass.objGrid.Rows[e.RowIndex].Cells[4].Value = Convert.ToDateTime(objProjectGridClass.objGrid.Rows[e.RowIndex].Cells[3].Value);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }
        /// <summary>
        /// Large is the default in every fallback path, matching the designer's initial check.
        /// </summary>
        private cCommonSettings.enumTaskSize GetTaskSizeMode()
        {
            // A refusal from LogAndCheck also yields the large size.
            if (!cCommonFunctions.LogAndCheck("GetTaskSizeMode", "RENTERASettings.frmSettings", "", ""))
                return cCommonSettings.enumTaskSize.tsLarge;
            try
            {
                if (rbTaskSizeSmall.Checked)
                {
                    return cCommonSettings.enumTaskSize.tsSmall;
                }
                return cCommonSettings.enumTaskSize.tsLarge;
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return cCommonSettings.enumTaskSize.tsLarge;
            }

        }
        /// <summary>
        /// Ticks exactly one size button from the stored number, setting both buttons explicitly
        /// rather than relying on the radio group.
        /// </summary>
        private void SetTaskSizeMode(int strTaskSizeMode)
        {
            if (!cCommonFunctions.LogAndCheck("SetTaskSizeMode", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                // Any stored value other than the small size shows large, including unknown
                // numbers.
                if (Convert.ToInt16(cCommonSettings.enumTaskSize.tsSmall) == strTaskSizeMode)
                {
                    rbTaskSizeSmall.Checked = true;
                    rbTaskSizeLarge.Checked = false;
                }
                else
                {
                    rbTaskSizeSmall.Checked = false;
                    rbTaskSizeLarge.Checked = true;
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }
        /// <summary>
        /// Fills the Other settings tab from RENTERAStatic.objOtherSettings and takes the JSON
        /// snapshot. Load calls it after the single-user tab removal, which GetTabCount's
        /// arithmetic depends on.
        /// </summary>
        private void SetOtherSettingsValues()
        {
            if (!cCommonFunctions.LogAndCheck("SetOtherSettingsValues", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                if (RENTERAStatic.objOtherSettings != null)
                {
                    //Setting objSetting
                    var objJavaScriptSerializer1 = new JavaScriptSerializer();
                    // This is the baseline for the comparison in btnOK_Click. It must be taken
                    // before any control changes the settings object.
                    strOldOtherSettings = objJavaScriptSerializer1.Serialize(RENTERAStatic.objOtherSettings);
                    //Setting TaskSize (small/large)
                    strOldTaskSize = Convert.ToInt16(RENTERAStatic.objOtherSettings.TaskSize);

                    SetTaskSizeMode(strOldTaskSize);
                    //Setting Priority
                    try
                    {
                        // ShowPriority is turned into text and parsed back. Any failure in that
                        // round trip leaves the box unticked.
                        strOldPriority = RENTERAStatic.objOtherSettings.ShowPriority.ToString();
                        if (Convert.ToBoolean(strOldPriority))
                        {
                            chkPriority.Checked = true;
                        }
                        else
                        {
                            chkPriority.Checked = false;
                        }
                    }
                    catch
                    {
                        chkPriority.Checked = false;
                    }

                    //Setting Extra field
                    try
                    {

                        // A null ExtraField throws here and ends in the catch. There it is treated
                        // as empty and the tab is removed.
                        strOldExtraField = RENTERAStatic.objOtherSettings.ExtraField.ToString().Trim();
                        // A name made only of spaces is trimmed to "" and treated like no name, so
                        // the tab is removed.
                        if (string.IsNullOrEmpty(strOldExtraField))
                        {
                            txtExtrafield.Text = "";
                            // With no extra-field name the tab is removed at load. TextChanged or
                            // Leave re-insert it once a name is typed.
                            tabSettings.TabPages.Remove(tabExtraField);
                        }
                        else
                        {
                            // Assigning Text here raises txtExtrafield_TextChanged, which already
                            // captions the tab at index GetTabCount() - 1 from the box text.
                            txtExtrafield.Text = strOldExtraField;
                            // One page more than GetTabCount() means the extra-field tab is still
                            // present. Only then is it given the stored field name as caption.
                            if (tabSettings.TabPages.Count == GetTabCount() + 1)
                            {
                                tabExtraField.Text = strOldExtraField;
                            }
                        }
                    }
                    catch
                    {
                        strOldExtraField = "";
                        tabSettings.TabPages.Remove(tabExtraField);
                    }
                }
                else
                {
                    strOldOtherSettings = "";
                    // No saved settings means no extra field, and an empty baseline for the save
                    // comparison.
                    tabSettings.TabPages.Remove(tabExtraField);
                }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Returns the number of tab pages when the extra-field tab is absent, which is also the
        /// index just past that tab's slot.
        /// </summary>
        private int GetTabCount()
        {
            // When logging refuses, the multi-user count of 4 is returned.
            if (!cCommonFunctions.LogAndCheck("SetOtherSettingsValues", "RENTERASettings.frmSettings", "", ""))
                return 4;
            try
            {
                if (RENTERAStatic.IsSingleUser)
                {
                    // There are three fixed tabs before the extra-field position in single-user
                    // mode, and four otherwise. The count excludes the extra-field tab.
                    return 3;
                }
                return 4;
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return 4;
            }
        }
        /// <summary>
        /// Plain read of chkPriority for btnOK_Click. Unlike most methods here, it has no
        /// LogAndCheck guard.
        /// </summary>
        private bool GetShowPriority()
        {
            try
            {
                if (chkPriority.Checked)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
        private string GetShowExtraField()
        {
            try
            {
                if (string.IsNullOrEmpty(ExtraFieldValue))
                {
                    return ExtraFieldValue;
                }
                else
                {
                    return ExtraFieldValue;
                }
            }
            catch
            {
                return ExtraFieldValue;
            }
        }
        /// <summary>
        /// Handles both ticking and unticking, so it fires twice across the pair of buttons on
        /// every switch.
        /// </summary>
        private void rbColorProjects_CheckedChanged(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("rbColorProjects_CheckedChanged", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                if (rbColorProjects.Checked)
                {
                    ColorField = "Project";
                }
                else
                {
                    ColorField = "Responsible";
                }
                // Both radio handlers fire on one switch, one for each button, and each sets
                // ColorField to the same value. This one refreshes the project grid columns.
                SetProjectColorCheckBox();
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        private void rbColorResponsibles_CheckedChanged(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("rbColorResponsibles_CheckedChanged", "RENTERASettings.frmSettings", "", ""))
            {
                return;
            }
            try
            {
                if (rbColorResponsibles.Checked)
                {
                    ColorField = "Responsible";
                }
                else
                {
                    ColorField = "Project";
                }
                // This handler refreshes the responsible grid columns for the same choice.
                SetResponsibleColorCheckBox();
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Runs on every keystroke and on each programmatic Text change, including the one in
        /// SetOtherSettingsValues at load, so the tab is inserted, renamed or removed as the text
        /// changes. The box's designer MaxLength of 20 limits typed names.
        /// </summary>
        private void txtExtrafield_TextChanged(object sender, EventArgs e)
        {
                if (!string.IsNullOrEmpty(txtExtrafield.Text.Trim()))
                {
                    // The untrimmed text is used, so leading and trailing spaces reach the caption
                    // until Leave trims them.
                    string strTabText = txtExtrafield.Text;
                    int TabCount = GetTabCount();
                    // A page count equal to GetTabCount() means the extra-field tab is absent,
                    // since the count excludes it. It is then inserted at GetTabCount() - 1, in
                    // front of "Other settings". For example, 4 pages in multi-user mode inserts
                    // it at index 3.
                    if (tabSettings.TabPages.Count == TabCount)
                    {
                        tabSettings.TabPages.Insert(TabCount - 1, tabExtraField);
                    }
                    // The tab caption is the field name with characters rejected by
                    // RemoveWronCharInAccessColumnName stripped. The cleaned text is written back
                    // into the box so box and caption stay identical. Writing back can raise
                    // TextChanged again, and this settles once the cleaned text no longer changes.
                    tabSettings.TabPages[TabCount - 1].Text = cCommonFunctions.RemoveWronCharInAccessColumnName(strTabText);
                    txtExtrafield.Text = tabSettings.TabPages[TabCount - 1].Text;
                    // Rewriting Text moves the caret, so it is put back at the end to let typing
                    // continue naturally.
                    txtExtrafield.SelectionStart = txtExtrafield.Text.Length;
                }
                else
                {
                    // Clearing the name removes the tab. Removing a tab that is not present leaves
                    // the collection unchanged.
                    tabSettings.TabPages.Remove(tabExtraField);
                }
              }

        /// <summary>
        /// Leave repeats the TextChanged logic on trimmed text, so the caption loses surrounding
        /// spaces once focus moves away.
        /// </summary>
        private void txtExtrafield_Leave(object sender, EventArgs e)
        {
            // Same insert, rename and remove steps as TextChanged, but on trimmed text.
            if (!string.IsNullOrEmpty(txtExtrafield.Text.Trim()))
            {
                string strTabText = txtExtrafield.Text.Trim();
                int TabCount = GetTabCount();
                if (tabSettings.TabPages.Count == TabCount)
                {
                    tabSettings.TabPages.Insert(TabCount - 1, tabExtraField);
                }
                // Same slot arithmetic as TextChanged: GetTabCount() - 1 is the extra-field tab's
                // index once it is present.
                tabSettings.TabPages[TabCount - 1].Text = cCommonFunctions.RemoveWronCharInAccessColumnName(strTabText);
                txtExtrafield.Text = tabSettings.TabPages[TabCount - 1].Text;
                txtExtrafield.SelectionStart = txtExtrafield.Text.Length;
            }
            else
            {
                tabSettings.TabPages.Remove(tabExtraField);
            }
        }  


        #region Windows Form Designer generated code

        /// <summary>
        /// Designer container. InitializeComponent here never assigns it, so it stays null and
        /// Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not from a finaliser.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base Form releases its child controls, including the grids the helpers added to
            // the tab pages.
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSettings));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnRegister = new System.Windows.Forms.Button();
            this.lbllinkwebsite = new System.Windows.Forms.LinkLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tabPhases = new System.Windows.Forms.TabPage();
            this.tabProjects = new System.Windows.Forms.TabPage();
            this.tabSettings = new System.Windows.Forms.TabControl();
            this.tabResponsible = new System.Windows.Forms.TabPage();
            this.tabExtraField = new System.Windows.Forms.TabPage();
            this.tabOtherSettings = new System.Windows.Forms.TabPage();
            this.lblExtraField = new System.Windows.Forms.Label();
            this.txtExtrafield = new System.Windows.Forms.TextBox();
            this.gbTaskSize = new System.Windows.Forms.GroupBox();
            this.rbTaskSizeLarge = new System.Windows.Forms.RadioButton();
            this.rbTaskSizeSmall = new System.Windows.Forms.RadioButton();
            this.chkPriority = new System.Windows.Forms.CheckBox();
            this.gbColorAssociation = new System.Windows.Forms.GroupBox();
            this.rbColorResponsibles = new System.Windows.Forms.RadioButton();
            this.rbColorProjects = new System.Windows.Forms.RadioButton();
            this.panel1.SuspendLayout();
            this.tabSettings.SuspendLayout();
            this.tabOtherSettings.SuspendLayout();
            this.gbTaskSize.SuspendLayout();
            this.gbColorAssociation.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(492, 16);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(101, 30);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "LNGOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(600, 16);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(101, 30);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "LNGCANCEL";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::RENTERASettings.Properties.Resources.Bottom;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.btnRegister);
            this.panel1.Controls.Add(this.lbllinkwebsite);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Location = new System.Drawing.Point(0, 398);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(718, 74);
            this.panel1.TabIndex = 1;
            // 
            // btnRegister
            // 
            this.btnRegister.Location = new System.Drawing.Point(385, 16);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(101, 30);
            this.btnRegister.TabIndex = 3;
            this.btnRegister.Text = "LNGlICENSE";
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // lbllinkwebsite
            // 
            this.lbllinkwebsite.AutoSize = true;
            this.lbllinkwebsite.BackColor = System.Drawing.Color.Transparent;
            this.lbllinkwebsite.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.lbllinkwebsite.Location = new System.Drawing.Point(596, 48);
            this.lbllinkwebsite.Name = "lbllinkwebsite";
            this.lbllinkwebsite.Size = new System.Drawing.Size(104, 13);
            this.lbllinkwebsite.TabIndex = 4;
            this.lbllinkwebsite.TabStop = true;
            this.lbllinkwebsite.Text = "www.taltadex.com";
            this.lbllinkwebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lbllinkwebsite_LinkClicked);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.BackgroundImage = global::RENTERASettings.Properties.Resources.RENTERA_OL_logo_200X50;
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel2.Location = new System.Drawing.Point(12, 14);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(196, 48);
            this.panel2.TabIndex = 0;
            // 
            // tabPhases
            // 
            this.tabPhases.BackColor = System.Drawing.SystemColors.Control;
            this.tabPhases.BackgroundImage = global::RENTERASettings.Properties.Resources._1024X768;
            this.tabPhases.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tabPhases.Location = new System.Drawing.Point(4, 22);
            this.tabPhases.Name = "tabPhases";
            this.tabPhases.Padding = new System.Windows.Forms.Padding(3);
            this.tabPhases.Size = new System.Drawing.Size(710, 370);
            this.tabPhases.TabIndex = 1;
            this.tabPhases.Text = "LNGPHASES";
            // 
            // tabProjects
            // 
            this.tabProjects.BackColor = System.Drawing.SystemColors.Control;
            this.tabProjects.BackgroundImage = global::RENTERASettings.Properties.Resources._1024X768;
            this.tabProjects.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tabProjects.Location = new System.Drawing.Point(4, 22);
            this.tabProjects.Name = "tabProjects";
            this.tabProjects.Padding = new System.Windows.Forms.Padding(3);
            this.tabProjects.Size = new System.Drawing.Size(710, 370);
            this.tabProjects.TabIndex = 0;
            this.tabProjects.Text = "LNGPROJECTS";
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this.tabProjects);
            this.tabSettings.Controls.Add(this.tabPhases);
            this.tabSettings.Controls.Add(this.tabResponsible);
            this.tabSettings.Controls.Add(this.tabExtraField);
            this.tabSettings.Controls.Add(this.tabOtherSettings);
            this.tabSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabSettings.Location = new System.Drawing.Point(0, 0);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.SelectedIndex = 0;
            this.tabSettings.Size = new System.Drawing.Size(718, 396);
            this.tabSettings.TabIndex = 1;
            this.tabSettings.SelectedIndexChanged += new System.EventHandler(this.tabSettings_SelectedIndexChanged);
            // 
            // tabResponsible
            // 
            this.tabResponsible.BackColor = System.Drawing.SystemColors.Control;
            this.tabResponsible.BackgroundImage = global::RENTERASettings.Properties.Resources._1024X768;
            this.tabResponsible.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tabResponsible.Location = new System.Drawing.Point(4, 22);
            this.tabResponsible.Name = "tabResponsible";
            this.tabResponsible.Padding = new System.Windows.Forms.Padding(3);
            this.tabResponsible.Size = new System.Drawing.Size(710, 370);
            this.tabResponsible.TabIndex = 3;
            this.tabResponsible.Text = "LNGRESPONSIBLES";
            // 
            // tabExtraField
            // 
            this.tabExtraField.Location = new System.Drawing.Point(4, 22);
            this.tabExtraField.Name = "tabExtraField";
            this.tabExtraField.Size = new System.Drawing.Size(710, 370);
            this.tabExtraField.TabIndex = 5;
            this.tabExtraField.UseVisualStyleBackColor = true;
            // 
            // tabOtherSettings
            // 
            this.tabOtherSettings.BackgroundImage = global::RENTERASettings.Properties.Resources._1024X768;
            this.tabOtherSettings.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tabOtherSettings.Controls.Add(this.lblExtraField);
            this.tabOtherSettings.Controls.Add(this.txtExtrafield);
            this.tabOtherSettings.Controls.Add(this.gbTaskSize);
            this.tabOtherSettings.Controls.Add(this.chkPriority);
            this.tabOtherSettings.Controls.Add(this.gbColorAssociation);
            this.tabOtherSettings.Location = new System.Drawing.Point(4, 22);
            this.tabOtherSettings.Name = "tabOtherSettings";
            this.tabOtherSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabOtherSettings.Size = new System.Drawing.Size(710, 370);
            this.tabOtherSettings.TabIndex = 4;
            this.tabOtherSettings.Text = "LNGOTHERSETTINGS";
            this.tabOtherSettings.UseVisualStyleBackColor = true;
            // 
            // lblExtraField
            // 
            this.lblExtraField.AutoSize = true;
            this.lblExtraField.Location = new System.Drawing.Point(35, 213);
            this.lblExtraField.Name = "lblExtraField";
            this.lblExtraField.Size = new System.Drawing.Size(95, 13);
            this.lblExtraField.TabIndex = 7;
            this.lblExtraField.Text = "LNGEXTRAFIELD";
            // 
            // txtExtrafield
            // 
            this.txtExtrafield.Location = new System.Drawing.Point(35, 236);
            this.txtExtrafield.MaxLength = 20;
            this.txtExtrafield.Name = "txtExtrafield";
            this.txtExtrafield.Size = new System.Drawing.Size(150, 20);
            this.txtExtrafield.TabIndex = 6;
            this.txtExtrafield.TextChanged += new System.EventHandler(this.txtExtrafield_TextChanged);
            this.txtExtrafield.Leave += new System.EventHandler(this.txtExtrafield_Leave);
            // 
            // gbTaskSize
            // 
            this.gbTaskSize.Controls.Add(this.rbTaskSizeLarge);
            this.gbTaskSize.Controls.Add(this.rbTaskSizeSmall);
            this.gbTaskSize.Location = new System.Drawing.Point(26, 99);
            this.gbTaskSize.Name = "gbTaskSize";
            this.gbTaskSize.Size = new System.Drawing.Size(316, 74);
            this.gbTaskSize.TabIndex = 3;
            this.gbTaskSize.TabStop = false;
            this.gbTaskSize.Text = "LNGSIZE";
            // 
            // rbTaskSizeLarge
            // 
            this.rbTaskSizeLarge.AutoSize = true;
            this.rbTaskSizeLarge.Checked = true;
            this.rbTaskSizeLarge.Location = new System.Drawing.Point(8, 19);
            this.rbTaskSizeLarge.Name = "rbTaskSizeLarge";
            this.rbTaskSizeLarge.Size = new System.Drawing.Size(152, 17);
            this.rbTaskSizeLarge.TabIndex = 3;
            this.rbTaskSizeLarge.TabStop = true;
            this.rbTaskSizeLarge.Text = "LNGSHOWLARGETASKS";
            this.rbTaskSizeLarge.UseVisualStyleBackColor = true;
            // 
            // rbTaskSizeSmall
            // 
            this.rbTaskSizeSmall.AutoSize = true;
            this.rbTaskSizeSmall.Location = new System.Drawing.Point(8, 48);
            this.rbTaskSizeSmall.Name = "rbTaskSizeSmall";
            this.rbTaskSizeSmall.Size = new System.Drawing.Size(151, 17);
            this.rbTaskSizeSmall.TabIndex = 4;
            this.rbTaskSizeSmall.Text = "LNGSHOWSMALLTASKS";
            this.rbTaskSizeSmall.UseVisualStyleBackColor = true;
            // 
            // chkPriority
            // 
            this.chkPriority.AutoSize = true;
            this.chkPriority.Location = new System.Drawing.Point(35, 182);
            this.chkPriority.Name = "chkPriority";
            this.chkPriority.Size = new System.Drawing.Size(133, 17);
            this.chkPriority.TabIndex = 5;
            this.chkPriority.Text = "LNGSHOWPRIORITY";
            this.chkPriority.UseVisualStyleBackColor = true;
            // 
            // gbColorAssociation
            // 
            this.gbColorAssociation.Controls.Add(this.rbColorResponsibles);
            this.gbColorAssociation.Controls.Add(this.rbColorProjects);
            this.gbColorAssociation.Location = new System.Drawing.Point(26, 19);
            this.gbColorAssociation.Name = "gbColorAssociation";
            this.gbColorAssociation.Size = new System.Drawing.Size(316, 74);
            this.gbColorAssociation.TabIndex = 1;
            this.gbColorAssociation.TabStop = false;
            this.gbColorAssociation.Text = "LNGCOLORASSOCIATION";
            // 
            // rbColorResponsibles
            // 
            this.rbColorResponsibles.AutoSize = true;
            this.rbColorResponsibles.Location = new System.Drawing.Point(8, 47);
            this.rbColorResponsibles.Name = "rbColorResponsibles";
            this.rbColorResponsibles.Size = new System.Drawing.Size(209, 17);
            this.rbColorResponsibles.TabIndex = 2;
            this.rbColorResponsibles.Text = "LNGRESPONSIBLEFORTASKCOLOR";
            this.rbColorResponsibles.UseVisualStyleBackColor = true;
            this.rbColorResponsibles.CheckedChanged += new System.EventHandler(this.rbColorResponsibles_CheckedChanged);
            // 
            // rbColorProjects
            // 
            this.rbColorProjects.AutoSize = true;
            this.rbColorProjects.Checked = true;
            this.rbColorProjects.Location = new System.Drawing.Point(8, 19);
            this.rbColorProjects.Name = "rbColorProjects";
            this.rbColorProjects.Size = new System.Drawing.Size(183, 17);
            this.rbColorProjects.TabIndex = 1;
            this.rbColorProjects.TabStop = true;
            this.rbColorProjects.Text = "LNGPROJECTFORTASKCOLOR";
            this.rbColorProjects.UseVisualStyleBackColor = true;
            this.rbColorProjects.CheckedChanged += new System.EventHandler(this.rbColorProjects_CheckedChanged);
            // 
            // frmSettings
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = global::RENTERASettings.Properties.Resources._1024X768;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(718, 472);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tabSettings);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Kanban Task Manager Settings";
            this.Load += new System.EventHandler(this.frmSettings_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabSettings.ResumeLayout(false);
            this.tabOtherSettings.ResumeLayout(false);
            this.tabOtherSettings.PerformLayout();
            this.gbTaskSize.ResumeLayout(false);
            this.gbTaskSize.PerformLayout();
            this.gbColorAssociation.ResumeLayout(false);
            this.gbColorAssociation.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
