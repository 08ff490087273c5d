/*
 * Provides an Outlook form region for an appointment that lets the user pick a host, build a list
 * of participants (name plus company) and keep a participant count, all stored as user properties
 * on the item open in the active inspector. On load the form reads the group settings from the
 * add-in module, reads the saved host, count and participant string from the item, and then builds
 * the host combo box, the attendee grid and the name autocompletion from that state. The shared
 * fields Host, NumberOfParticipants and objAttendees carry data from the item into the controls,
 * and SaveExtraProperties carries it back by rebuilding objAttendees from the grid. Many handlers
 * call ForceItemSave so that the appointment counts as changed after edits made only in this pane.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using AddinExpress.OL;
using Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;
using CBCommonCodes;
using taltadex;
using Exception = System.Exception;

namespace CBClientTool
{
    public partial class CBFormHost : ADXOlForm
    {
        /// <summary>
        /// Group settings supplying host list, attendee list and captions; taken from the add-in
        /// module on load, with the module's host-pane settings used when the module returns null.
        /// </summary>
        private cPerCBGroupSettings objCurrentGroupSettings;
        private cOutlookCode objOL;

        /// <summary>
        /// Host name read from the item's CBUPHOST property; FillData selects it in the combo box
        /// only on an exact, case-sensitive match.
        /// </summary>
        private string Host;
        /// <summary>
        /// Count read from the item, then re-read from the text box when saving; an empty or
        /// unparsable entry is saved as 0.
        /// </summary>
        private int NumberOfParticipants;
        /// <summary>
        /// Participants of this item, filled from the item's long property and later rebuilt from
        /// the grid rows by ReadParticipents.
        /// </summary>
        private CBCommonCodes.cAttendees objAttendees;
        private clsAddGridToForm objGridClass;
        private DataGridView objAttendeeGrid;
        private Label lblHost;
        private ComboBox cmbHost;
        private Label lblnumberparticipants;
        private TextBox txtNumberParticipants;
        private Panel pnlAttendeeGrid;
        private Label lblHostEmail;
        private TextBox txtCompany;
        private Label lblCompany;
        private TextBox txtName;
        private Label lblParticipants;
        private GroupBox gbAddparticipants;
        private Button btnAdd;
        private DateTime LastClick = DateTime.Now;
        /// <summary>
        /// True when the item's stored count was 0, which lets CreateAttendeesGrid replace the
        /// count with the number of grid rows; cleared once the typed count differs from the grid
        /// count.
        /// </summary>
        private bool IsTotalAttendeesZero = false;
        /// <summary>
        /// Names offered as suggestions in txtName; txtName_Leave also tests membership here before
        /// filling the company.
        /// </summary>
        AutoCompleteStringCollection acsc = new AutoCompleteStringCollection();
        private System.ComponentModel.IContainer components = null;


        public CBFormHost()
        {
            InitializeComponent();

        }

        /// <summary>
        /// The order of calls matters: objOL and objAttendees must exist before GetUserProperties
        /// uses them, and GetUserProperties must run before FillData because FillData reads Host,
        /// NumberOfParticipants and objAttendees to build the controls.
        /// </summary>
        private void CBFormHost_Load(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("CBFormHost_Load", "CBClientTool.CBFormHost", "", ""))
                return;

            try
            {

                // Panel and combo widths follow the form width; with a panel 333 wide the combo
                // becomes (333 - 5) / 2 = 164 and the e-mail label starts 5 pixels to its right.
                pnlAttendeeGrid.Width = this.Width - 8;
                cmbHost.Width = (pnlAttendeeGrid.Width - 5) / 2;
                lblHostEmail.Left = cmbHost.Left + cmbHost.Width + 5;
                gbAddparticipants.Width = this.Width - 5;
                objOL = new cOutlookCode();
                objAttendees = new CBCommonCodes.cAttendees();
                AddinModule Module = (AddinModule)AddinModule;
                objCurrentGroupSettings = Module.getGroupSettings();

                if (objCurrentGroupSettings == null)
                {
                    objCurrentGroupSettings = Module.objGroupCommonSettingForHostPane;
                }
                SetCaption();
                GetUserProperties();
                FillData();

                // The grid only exists if FillData reached CreateAttendeesGrid, so entering a cell
                // is hooked up only after that.
                if (objAttendeeGrid != null)
                {
                    objAttendeeGrid.CellEnter += objAttendeeGrid_CellEnter;
                }

            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        void objAttendeeGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            ForceItemSave();
        }

        /// <summary>
        /// Writes BillingInformation with a trailing space and then back to its original value, so
        /// the item ends up unchanged in content but has still been modified through the object
        /// model. When there is no appointment in the active inspector, nothing happens.
        /// </summary>
        private void ForceItemSave()
        {
            if (!cCommonFunctions.LogAndCheck("ForceItemSave", "CBClientTool.CBFormHost", "", ""))
                 return;

            try
            {
                string strBillingInfo = "";
                _AppointmentItem Item = null;

                // Any failure to reach the active inspector or its item leaves Item null and the
                // method does nothing.
                try
                {
                    Item = cCommonFunctions.OutlookApp.ActiveInspector().CurrentItem as _AppointmentItem;
                }
                catch { }

                if (Item != null)
                {

                    strBillingInfo = Item.BillingInformation;
                    Item.BillingInformation = strBillingInfo + " ";
                    Item.BillingInformation = strBillingInfo;

                    // The COM reference is released here because the item is fetched fresh on
                    // every call.
                    Marshal.ReleaseComObject(Item);
                }

            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Loads Host, NumberOfParticipants and objAttendees from the current appointment's user
        /// properties, with "" and 0 as defaults for the first two. objAttendees is filled only
        /// when the stored participant string is non-empty, so an item without one keeps an empty
        /// list.
        /// </summary>
        private void GetUserProperties()
        {

            if (!cCommonFunctions.LogAndCheck("GetUserProperties", "CBClientTool.CBFormHost", "", ""))
                     return;

            try
            {
                _AppointmentItem Item = null;

                try
                {
                    Item = cCommonFunctions.OutlookApp.ActiveInspector().CurrentItem as _AppointmentItem;
                }
                catch { }

                if (Item != null)
                {
                    Host = (string)objOL.getOutlookItemUserPropety(Item, "CBUPHOST", "", OlUserPropertyType.olText);
                    NumberOfParticipants = (int)objOL.getOutlookItemUserPropety(Item, "CBUPNumberOfParticipants", 0, OlUserPropertyType.olInteger);

                    // A stored count of 0 marks the count as not yet chosen, so
                    // CreateAttendeesGrid may later derive it from the grid.
                    if (NumberOfParticipants == 0)
                    {
                        IsTotalAttendeesZero = true;
                    }
                    else
                    {
                        IsTotalAttendeesZero = false;
                    }

                    string strParticipants = objOL.GetOLLongProperty(Item, "CBUPPARTICIPENTS");

                    if (!string.IsNullOrEmpty(strParticipants))
                    {
                        objAttendees.FromString(strParticipants);
                    }

                    Marshal.ReleaseComObject(Item);
                }

            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Sets the visible captions from the group settings and the language strings; when either
        /// settings object is null the designer texts stay. The participant-count label replaces
        /// the [ATTENDEES] placeholder with the attendee caption, so a text such as "Number of
        /// [ATTENDEES]" with caption "Guests" reads "Number of Guests".
        /// </summary>
        private void SetCaption()
        {
            if (!cCommonFunctions.LogAndCheck("SetCaption", "CBClientTool.CBFormHost", "", ""))
                return;

            try
            {
                if (objCurrentGroupSettings != null)
                {

                    if (objCurrentGroupSettings.objCurrCommonSettings != null)
                    {
                        lblHost.Text = objCurrentGroupSettings.objCurrCommonSettings.Hosts.HostCaption;
                        gbAddparticipants.Text = objCurrentGroupSettings.objCurrCommonSettings.Attendees.AttendeesCaption;
                        lblnumberparticipants.Text = CBCommonCodes.CBStatic.objLang.LNGNUMBEROFPARTICIPANTS.Replace("[ATTENDEES]", objCurrentGroupSettings.objCurrCommonSettings.Attendees.AttendeesCaption);
                        lblCompany.Text = CBCommonCodes.CBStatic.objLang.LNGCOMPANYDEPARTMENT + "/" + CBCommonCodes.CBStatic.objLang.LNGEMAIL;
                        lblParticipants.Text = CBCommonCodes.CBStatic.objLang.LNGNAME;

                        btnAdd.Text = CBCommonCodes.CBStatic.objLang.LNGADD;
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Replaces objAttendees.DicList with one entry per grid row that has a non-empty name,
        /// keyed by the lowercased name. Rows with an empty name are skipped, a missing company
        /// becomes "", and names differing only in case collapse into one entry with the last row
        /// winning.
        /// </summary>
        private void ReadParticipents()
        {
            if (!cCommonFunctions.LogAndCheck("ReadParticipents", "CBClientTool.CBFormHost", "", ""))
                 return;
            try
            {

                if (objAttendeeGrid != null)
                {
                    objAttendees.DicList = new Dictionary<string, cAttendee>();

                    for (int i = 0; i < objAttendeeGrid.Rows.Count; i++)
                    {
                        cAttendee objPerson = new cAttendee();

                        if (objAttendeeGrid.Rows[i].Cells[0].Value != null && !string.IsNullOrEmpty(objAttendeeGrid.Rows[i].Cells[0].Value.ToString()))
                        {
                            objPerson.Name = objAttendeeGrid.Rows[i].Cells[0].Value.ToString();

                            if (objAttendeeGrid.Rows[i].Cells[1].Value != null && !string.IsNullOrEmpty(objAttendeeGrid.Rows[i].Cells[1].Value.ToString()))
                            {
                                objPerson.Company = objAttendeeGrid.Rows[i].Cells[1].Value.ToString();

                            }
                            else
                            {
                                objPerson.Company = "";
                            }
                            objAttendees.DicList[objPerson.Name.ToLower()] = objPerson;

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }

        }

        private void UpdateAttendeesFromGrid()
        {
        }

        /// <summary>
        /// Writes the host, count and participant list from the controls back to the current
        /// appointment. Nothing is written when group settings are missing or no appointment is
        /// open.
        /// </summary>
        public void SaveExtraProperties()
        {
            if (!cCommonFunctions.LogAndCheck("SaveExtraProperties", "CBClientTool.CBFormHost", "", ""))
                return;

            try
            {
                if (objCurrentGroupSettings != null)
                {
                    _AppointmentItem Item = null;

                    // Save the extra properties there was in the grid
                    try
                    {
                        Item = cCommonFunctions.OutlookApp.ActiveInspector().CurrentItem as _AppointmentItem;
                    }
                    catch { }

                    if (Item != null)
                    {
                       
                        objOL.setOutlookItemUserPrperty(Item, "CBUPHOST", cmbHost.Text, OlUserPropertyType.olText);

                        // The count text is parsed to an int; an empty box or any text
                        // Convert.ToInt32 rejects, such as "1.5", is stored as 0.
                        if (string.IsNullOrEmpty(txtNumberParticipants.Text))
                        {
                            NumberOfParticipants = 0;
                        }
                        else
                        {
                            try
                            {
                                NumberOfParticipants = System.Convert.ToInt32(txtNumberParticipants.Text);
                            }
                            catch
                            {
                                NumberOfParticipants = 0;
                            }
                        }

                        objOL.setOutlookItemUserPrperty(Item, "CBUPNumberOfParticipants", NumberOfParticipants, OlUserPropertyType.olInteger);
                        
                        // ReadParticipents must run before ToString so the saved string reflects
                        // the current grid instead of the list loaded from the item.
                        ReadParticipents();
                        objOL.SetOLLongProperty(Item, "CBUPPARTICIPENTS", objAttendees.ToString());

                        Marshal.ReleaseComObject(Item);
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }


        /// <summary>
        /// Builds the host combo box from the group's host list, ensures the current user is a
        /// host, then selects either the saved host or the current user. After that it builds the
        /// attendee grid and the name suggestions.
        /// </summary>
        private void FillData()
        {
            if (!cCommonFunctions.LogAndCheck("FillData", "CBClientTool.CBFormHost", "", ""))
                return;

            try
            {
                cmbHost.Items.Clear();
                int CurrentIndex = 0;
                int CurrentIndexHost = 0;
                int SelectedIndex = -1; ;
                bool IsHostExist = false;

                // Setting this text raises TextChanged, which cleans the text and calls
                // ForceItemSave.
                txtNumberParticipants.Text = NumberOfParticipants.ToString();
                if (objCurrentGroupSettings != null)
                {
                    if (objCurrentGroupSettings.objCurrCommonSettings != null)
                    {
                        if (objCurrentGroupSettings.objCurrCommonSettings.Hosts != null)
                        {
                            if (objCurrentGroupSettings.objCurrCommonSettings.Hosts.DicList.Count > 0)
                            {

                                // For hosts Anna and Ben, current user "ben" and saved host
                                // "Anna", the loop gives IsHostExist true, CurrentIndex 1 and
                                // SelectedIndex 0, so Anna is selected. With no saved host Ben
                                // would be selected.
                                foreach (cHOST objHost in objCurrentGroupSettings.objCurrCommonSettings.Hosts.DicList.Values)
                                {
                                    // The current user is matched case-insensitively, whereas the
                                    // saved Host is matched exactly.
                                    if (cCommonFunctions.CurrentUser.ToLower() == objHost.Name.ToLower())
                                    {
                                        IsHostExist = true;
                                        CurrentIndex = CurrentIndexHost;
                                    }

                                    if (Host == objHost.Name)
                                    {
                                        SelectedIndex = CurrentIndexHost;
                                    }

                                    cmbHost.Items.Add(objHost.Name);
                                    CurrentIndexHost++;
                                }
                            }
                        }

                        // A current user not in the list is appended to the combo at index
                        // DicList.Count, taken before the add, added to the host dictionary under
                        // a lowercased key with the e-mail from cRedemption, and the whole host
                        // list is written back to the settings post item and saved.
                        if (!IsHostExist)
                        {
                            cmbHost.Items.Add(cCommonFunctions.CurrentUser);
                            CurrentIndex = objCurrentGroupSettings.objCurrCommonSettings.Hosts.DicList.Count;

                            cHOST objNewHost = new cHOST();
                            objNewHost.Name = cCommonFunctions.CurrentUser;
                            cRedemption objRedempotion = new cRedemption();
                            string strName = "";
                            string strEmailAddress = "";
                            objRedempotion.getCurrentUserDetaiils(out strName, out strEmailAddress);
                            objNewHost.Email = strEmailAddress;
                            objCurrentGroupSettings.objCurrCommonSettings.Hosts.DicList.Add(cCommonFunctions.CurrentUser.ToLower(), objNewHost);

                            string strHosts = ((cHOSTs)objCurrentGroupSettings.objCurrCommonSettings.Hosts).ToString();
                            _PostItem objPostItem = objCurrentGroupSettings.objCurrCommonSettings.GetSettingsItem();

                            if (objPostItem != null)
                            {
                                objOL.SetOLLongProperty(objPostItem, "Hosts", strHosts);
                                objPostItem.Save();
                                Marshal.ReleaseComObject(objPostItem);
                            }
                        }
                        // Setting SelectedIndex raises SelectedIndexChanged, which shows the
                        // host's e-mail and calls ForceItemSave.
                        if (SelectedIndex < 0)
                        {
                            cmbHost.SelectedIndex = CurrentIndex;
                        }
                        else
                        {
                            cmbHost.SelectedIndex = SelectedIndex;
                        }

                        CreateAttendeesGrid();
                        FillACSC();
                    }

                }

            }
            catch { }
        }

        /// <summary>
        /// Creates the two-column attendee grid (Name, Company) through clsAddGridToForm, loading
        /// rows from objAttendees serialized as JSON, and then adjusts the count and layout to the
        /// rows actually present. Because objAttendeeGrid is replaced here, handlers added later in
        /// CBFormHost_Load and below attach to this new grid.
        /// </summary>
        private void CreateAttendeesGrid()
        {

            if (!cCommonFunctions.LogAndCheck("CreateAttendeesGrid", "CBClientTool.CBFormHost", "", ""))
                return;

            try
            {
                cGridColumnsProperties aGridColumn = new cGridColumnsProperties();
                Dictionary<string, cGridColumnsProperties> objDicColums = new Dictionary<string, cGridColumnsProperties>();
                objAttendeeGrid = new DataGridView();

                objGridClass = new clsAddGridToForm(this, objAttendeeGrid, CBCommonCodes.CBStatic.objLang.LNGCOPY, CBCommonCodes.CBStatic.objLang.LNGCUT, CBCommonCodes.CBStatic.objLang.LNGPASTE, "Delete");
                objGridClass.GridEditOnEvent = clsAddGridToForm.GridEditEvent.CellValueChanged;

                aGridColumn.ColumnCaption = CBCommonCodes.CBStatic.objLang.LNGNAME;
                aGridColumn.ColumnFieldName = "Name";
                aGridColumn.ColumnWidth = 73;
                objDicColums.Add(aGridColumn.ColumnFieldName, aGridColumn);

                aGridColumn = new cGridColumnsProperties();
                aGridColumn.ColumnCaption = "";
                aGridColumn.ColumnFieldName = "Company";
                aGridColumn.ColumnWidth = 65;
                aGridColumn.IsAllowEditing = true;
                aGridColumn.ColumnVisibility = true;
                objDicColums.Add(aGridColumn.ColumnFieldName, aGridColumn);
                System.Web.Script.Serialization.JavaScriptSerializer jSearializer = new System.Web.Script.Serialization.JavaScriptSerializer();

                // The attendee values are passed to CreateGrid as a JSON array string, so their
                // property names must match the column field names "Name" and "Company".
                string strAttendees = jSearializer.Serialize(objAttendees.DicList.Values);
               

                objGridClass.CreateGrid(pnlAttendeeGrid, 0, 138, 20, 40, objDicColums, strAttendees, true, false);

                try
                {
                    // Each column takes half the panel less a margin; a panel 333 wide gives (333
                    // - 5) / 2 - 8 = 156 pixels per column.
                    objAttendeeGrid.Columns[0].Width = (pnlAttendeeGrid.Width - 5) / 2 - 8;
                    objAttendeeGrid.Columns[1].Width = (pnlAttendeeGrid.Width - 5) / 2 - 8;
                }
                catch { }
                // Only when the stored count was 0 is the count replaced by the number of named
                // grid rows; a parse or grid failure falls back to "0".
                if (IsTotalAttendeesZero)
                {
                    try
                    {
                        txtNumberParticipants.Text = GetTotalParticipants().ToString();
                    }
                    catch
                    {
                        txtNumberParticipants.Text = "0";
                    }
                }

                ClearBlankRowsFromGrid();

                // With no rows the group box shrinks to 60 pixels, the grid panel is hidden and
                // the count controls move up under it; btnAdd_Click reverses this when the first
                // participant is added.
                if (objAttendeeGrid.Rows.Count == 0)
                {
                    gbAddparticipants.Height = 60;
                    pnlAttendeeGrid.Visible = false;
                    lblnumberparticipants.Location = new Point(4, gbAddparticipants.Bottom + 5);
                    txtNumberParticipants.Location = new Point(4, lblnumberparticipants.Bottom + 5); ;
                }

                // The count shown is never below the number of named rows, because
                // GetNumberOfParticipantsAdded returns the larger of the two.
                txtNumberParticipants.Text = GetNumberOfParticipantsAdded().ToString();

                objAttendeeGrid.KeyDown += objAttendeeGrid_KeyDown;
            }
            catch(Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Delete removes a whole row only when the first selected cell is in the Name column and
        /// is not the grid's new-entry row; the count is then recalculated.
        /// </summary>
        void objAttendeeGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && objAttendeeGrid.SelectedCells.Count > 0)
            {
                int i = objAttendeeGrid.SelectedCells[0].RowIndex;
                int j = objAttendeeGrid.SelectedCells[0].ColumnIndex;

                if(j== 0 && !objAttendeeGrid.Rows[i].IsNewRow)
                {
                    objAttendeeGrid.Rows.RemoveAt(i);
                    txtNumberParticipants.Text = GetNumberOfParticipantsAdded().ToString();
                }
            }
        }

        /// <summary>
        /// Returns the larger of the typed count and the number of rows whose trimmed name is
        /// non-empty: text "5" with 3 names gives 5, text "2" with 3 names gives 3. An empty box is
        /// first set to "0"; text that Convert.ToInt32 rejects makes the result 0.
        /// </summary>
        private int GetNumberOfParticipantsAdded()
        {
            try
            {
                int intCount = 0;
                foreach(DataGridViewRow objRow in objAttendeeGrid.Rows)
                {
                    if(objRow.Cells[0].Value != null && objRow.Cells[0].Value.ToString().Trim() != "")
                    {
                        intCount++;
                    }
                }


                if (string.IsNullOrEmpty(txtNumberParticipants.Text))
                {
                    txtNumberParticipants.Text = "0";
                }

                if (System.Convert.ToInt32(txtNumberParticipants.Text) > intCount)
                {
                    return System.Convert.ToInt32(txtNumberParticipants.Text);
                }

                return intCount;

            }
            catch
            {
                return 0;
            }
        }

        void objGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the suggestion list from every attendee name in the group settings and attaches
        /// it to txtName in Suggest mode.
        /// </summary>
        private void FillACSC()
        {
            if (!cCommonFunctions.LogAndCheck("FillACSC", "CBClientTool.CBFormHost", "", ""))
                 return;
            try
            {
                acsc = new AutoCompleteStringCollection();
                
                

                foreach (KeyValuePair<string, cAttendee> objKeyValue in objCurrentGroupSettings.objCurrCommonSettings.Attendees.DicList)
                {
                    acsc.Add(objKeyValue.Value.Name);
                }

                txtName.AutoCompleteCustomSource = acsc;
                txtName.AutoCompleteMode = AutoCompleteMode.Suggest;
                txtName.AutoCompleteSource = AutoCompleteSource.CustomSource;
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Returns every attendee name from the group settings, or null when LogAndCheck fails or
        /// reading the settings throws.
        /// </summary>
        private List<string> ReturnItemsList()
        {
            if (!cCommonFunctions.LogAndCheck("ReturnItems", "CBClientTool.CBFormHost", "", ""))
            return null;

            try
            {
                List<string> objList = new List<string>();

                foreach (KeyValuePair<string, cAttendee> objKeyValue in objCurrentGroupSettings.objCurrCommonSettings.Attendees.DicList)
                {
                    objList.Add(objKeyValue.Value.Name);
                }

                return objList;

            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
                return null;
            }
        }

        /// <summary>
        /// Starts from the known attendee names and removes each name that appears in a row other
        /// than rowIndex. List.Remove matches exact strings and removes only the first occurrence.
        /// </summary>
        private void setCellComboBoxItems(int rowIndex)
        {
            List<string> objList = ReturnItemsList();

            if (objList != null)
            {
                List<string> objListCopy = objList;
                 foreach (DataGridViewRow objRow in objAttendeeGrid.Rows)
                 {
                     if (objRow.Index != rowIndex)
                     {
                         if (objRow.Cells[0].Value != null)
                         {
                             objListCopy.Remove(objRow.Cells[0].Value.ToString());
                         }
                     }
                 }
            }
        }



        /// <summary>
        /// Runs on every change, including changes made in code. Every character other than a digit
        /// or '.' is turned into '0', so pasted "1a2" becomes "102"; this covers text that bypasses
        /// the KeyPress filter.
        /// </summary>
        private void txtNumberParticipants_TextChanged(object sender, EventArgs e)
        {

            if (!cCommonFunctions.LogAndCheck("txtNumberParticipants_TextChanged", "CBClientTool.CBFormHost", "", ""))
                return;

            try
            {
                 if (!string.IsNullOrEmpty(txtNumberParticipants.Text))
                 {
                     string strTemp = System.Text.RegularExpressions.Regex.Replace(txtNumberParticipants.Text.Trim(), "[^.0-9]", "0");
                     txtNumberParticipants.Text = strTemp;

                     if (objAttendeeGrid != null)
                     {
                         // Once the typed count differs from the number of named rows, the count
                         // is treated as user-chosen and CreateAttendeesGrid will no longer
                         // overwrite it.
                         if (txtNumberParticipants.Text != GetTotalParticipants().ToString())
                         {
                             IsTotalAttendeesZero = false;
                         }
                     }
                 }
            }
            catch(Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }

            // Runs even when the cleanup above threw, so every edit of the count touches the item.
            ForceItemSave();
        }

        private void txtNumberParticipants_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("txtNumberParticipants_KeyPress", "CBClientTool.CBFormHost", "", ""))
                return;

            try
            {
                // Only numeric characters and backspace (code 8) reach the box; everything else is
                // swallowed by setting Handled.
                if (!(char.IsNumber(e.KeyChar)) && (e.KeyChar != (char)8))
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
            ForceItemSave();
        }

        /// <summary>
        /// Returns true when another row than CurrentRowIndex has exactly the given name
        /// (case-sensitive, untrimmed); a failure during the scan returns false.
        /// </summary>
        private bool IsDuplicateExistInGrid(string strSelectedValue, int CurrentRowIndex)
        {
            if (!cCommonFunctions.LogAndCheck("CheckDuplicateInGrid", "CBClientTool.CBFormHost", "", ""))
                return false;

            try
            {

                bool blnRetVal = false;

                for (int i = 0; i < objAttendeeGrid.Rows.Count ; i++)
                {
                    if (objAttendeeGrid.Rows[i].Cells[0].Value != null)
                    {
                        if (objAttendeeGrid.Rows[i].Cells[0].Value.ToString() == strSelectedValue && i != CurrentRowIndex)
                        {
                            blnRetVal = true;
                            break;
                        }
                    }

                }

                return blnRetVal;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Repeats the width rules from CBFormHost_Load and also splits the add area into thirds.
        /// With a group box 347 wide, the name label gets (347 - 20) / 3 = 109 and the company box
        /// (347 + 20) / 3 = 122, and the Add button follows 5 pixels after the company box.
        /// </summary>
        private void CBFormHost_Resize(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("CBFormHost_Resize", "CBClientTool.CBFormHost", "", ""))
                return;

            try
            {
                pnlAttendeeGrid.Width = this.Width - 8;
                gbAddparticipants.Width = this.Width - 5;
                cmbHost.Width = (pnlAttendeeGrid.Width - 5) / 2;
                lblHostEmail.Left = cmbHost.Left + cmbHost.Width + 5;
                lblParticipants.Width = (gbAddparticipants.Width - 20) / 3;
                txtCompany.Width = (gbAddparticipants.Width + 20) / 3;
                lblCompany.Width = (gbAddparticipants.Width + 20) / 3;
                txtName.Width = (gbAddparticipants.Width - 20) / 3;
                lblCompany.Left = txtName.Left + txtName.Width + 15;
                txtCompany.Left = txtName.Left + txtName.Width + 15;
                btnAdd.Left = txtCompany.Left + txtCompany.Width + 5;
                if (objAttendeeGrid != null)
                {
                    try
                    {
                        // Column widths may fail before the grid has both columns, and that
                        // failure is ignored so the rest of the layout still applies.
                        objAttendeeGrid.Columns[0].Width = (pnlAttendeeGrid.Width - 5) / 2 - 8;
                        objAttendeeGrid.Columns[1].Width = (pnlAttendeeGrid.Width - 5) / 2 - 8;
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Shows the e-mail of the selected host by looking up the lowercased combo text, which
        /// matches the lowercased keys used when FillData adds a host. An unknown host shows an
        /// empty label.
        /// </summary>
        private void cmbHost_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("cmbHost_SelectedIndexChanged", "CBClientTool.CBFormHost", "", ""))
                return;

            try
            {
                if (objCurrentGroupSettings.objCurrCommonSettings.Hosts.DicList.ContainsKey(cmbHost.Text.ToLower()))
                {
                    cHOST objHost = objCurrentGroupSettings.objCurrCommonSettings.Hosts.DicList[cmbHost.Text.ToLower()];
                    lblHostEmail.Text = objHost.Email;
                }
                else
                {
                    lblHostEmail.Text = "";
                }

                ForceItemSave();
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Counts rows whose name is non-null and non-empty; unlike GetNumberOfParticipantsAdded it
        /// does not trim, so a name of only spaces counts here.
        /// </summary>
        private int GetTotalParticipants()
        {
            if (!cCommonFunctions.LogAndCheck("GetTotalParticipants", "CBClientTool.CBFormHost", "", ""))
                return 0;

            try
            {
                int intCount  = 0;

                for (int i = 0; i < objAttendeeGrid.Rows.Count; i++)
                {
                    if (objAttendeeGrid.Rows[i].Cells[0].Value != null)
                    {
                        if (!string.IsNullOrEmpty(objAttendeeGrid.Rows[i].Cells[0].Value.ToString()))
                        {
                            intCount++;
                        }
                    }

                }

                return intCount;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Compares trimmed names case-sensitively, so "Anna" and "anna" are both accepted by
        /// btnAdd_Click even though ReadParticipents later stores them under one key.
        /// </summary>
        private bool IsNewParticipantExistInGrid(string strValue)
        {
            if (!cCommonFunctions.LogAndCheck("IsNewParticipantExistInGrid", "CBClientTool.CBFormHost", "", ""))
                return false;

            try
            {
                foreach( DataGridViewRow objRow in  objAttendeeGrid.Rows)
                {
                    if(objRow.Cells[0].Value != null && objRow.Cells[0].Value.ToString().Trim() == strValue.Trim())
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
                return false;
            }
        }

        /// <summary>
        /// Walks from the last row to the first so a removal never shifts a row not yet visited.
        /// The new-entry row is skipped because it cannot be removed.
        /// </summary>
        private void ClearBlankRowsFromGrid()
        {
            if (!cCommonFunctions.LogAndCheck("ClearBlankRowsFromGrid", "CBClientTool.CBFormHost", "", ""))
                return;

            try
            {
                for (int intCount = objAttendeeGrid.Rows.Count - 1; intCount >= 0; intCount--)
                {
                    DataGridViewRow objRow = objAttendeeGrid.Rows[intCount];
                    if (!objRow.IsNewRow && (objRow.Cells[0].Value == null || objRow.Cells[0].Value.ToString().Trim() == ""))
                    {
                        objAttendeeGrid.Rows.RemoveAt(intCount);
                    }
                }


            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
               
            }
        }


        /// <summary>
        /// Returns the index of the first row whose name is null or "", or Rows.Count when none is.
        /// This may be an earlier row the user emptied rather than the row just added.
        /// </summary>
        private int GetNewRowIndex()
        {
            if (!cCommonFunctions.LogAndCheck("GetNewRowIndex", "CBClientTool.CBFormHost", "", ""))
                return 0;

            try
            {
                int intCount = 0;
                foreach (DataGridViewRow objRow in objAttendeeGrid.Rows)
                {
                    if (objRow.Cells[0].Value == null || objRow.Cells[0].Value.ToString() == "")
                    {
                        return intCount;
                    }
                    intCount++;
                }


                return intCount;
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
                return 0;
            }
        }

        /// <summary>
        /// Enter is suppressed and moves focus forward in tab order, wrapping and entering nested
        /// controls, so within the group box it goes from name to company to Add.
        /// </summary>
        private void txtName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyData == Keys.Enter)
                {
                    e.SuppressKeyPress = true;
                    this.SelectNextControl(this.ActiveControl, true, true, true, true);
                }
            }
            catch
            {

            }
        }

        private void txtCompany_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyData == Keys.Enter)
                {
                    e.SuppressKeyPress = true;
                    this.SelectNextControl(this.ActiveControl, true, true, true, true);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// When the typed name exactly matches a suggestion and the group's attendees hold it under
        /// its lowercased name, its company is filled in and focus jumps to Add.
        /// </summary>
        private void txtName_Leave(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("txtName_Leave", "CBClientTool.CBFormHost", "", ""))
                return;

            try
            {
                if (acsc.Contains(txtName.Text.Trim()))
                {
                    if (objCurrentGroupSettings.objCurrCommonSettings.Attendees.DicList.ContainsKey(txtName.Text.Trim().ToLower()))
                    {
                        txtCompany.Text = objCurrentGroupSettings.objCurrCommonSettings.Attendees.DicList[txtName.Text.Trim().ToLower()].Company;
                        btnAdd.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Adds the typed name and company as a new grid row unless that name is already present,
        /// then clears the inputs and recalculates the count. An empty name only refocuses the name
        /// box; a duplicate just clears the inputs.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnAdd_Click", "CBClientTool.CBFormHost", "", ""))
                return;

            try
            {
                if(string.IsNullOrEmpty(txtName.Text))
                {
                    txtName.Focus();
                    return;
                }

                if (!IsNewParticipantExistInGrid(txtName.Text))
                {
                    // The first addition after an empty grid restores the group box to its
                    // designer height of 228, shows the grid panel and moves the count controls
                    // below it.
                    if (!pnlAttendeeGrid.Visible)
                    {
                        pnlAttendeeGrid.Visible = true;
                        gbAddparticipants.Height = 228 ;
                        lblnumberparticipants.Location = new Point(4, gbAddparticipants.Bottom + 5);
                        txtNumberParticipants.Location = new Point(4, lblnumberparticipants.Bottom + 5); ;
                    }

                    // An empty row is added first and then filled through GetNewRowIndex, which
                    // locates the first row with an empty name.
                    objAttendeeGrid.Rows.Add();
                    int intNewRowIndex = GetNewRowIndex();
                    objAttendeeGrid.Rows[intNewRowIndex].Cells[0].Value = txtName.Text.Trim();
                    objAttendeeGrid.Rows[intNewRowIndex].Cells[1].Value = txtCompany.Text.Trim();
                    txtName.Text = "";
                    txtCompany.Text = "";
                    txtName.Focus();
                    txtNumberParticipants.Text = GetNumberOfParticipantsAdded().ToString();

                }
                else
                {
                    txtName.Text = "";
                    txtCompany.Text = "";
                    txtName.Focus();
                }
               
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }


        /// <summary>
        /// These characters are rejected as typed; the check runs on KeyPress, so pasted text is
        /// not filtered.
        /// </summary>
        private void txtName_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("txtName_KeyPress", "CBClientTool.CBFormHost", "", ""))
                return;

            try
            {
                

                if ((e.KeyChar == '<') || (e.KeyChar == ',') || (e.KeyChar == '>') || (e.KeyChar == '/') || (e.KeyChar == ';') ||(e.KeyChar == (char)92))
                {
                    e.Handled = true;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Applies the same character filter as the name box to the company box.
        /// </summary>
        private void txtCompany_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("txtCompany_KeyPress", "CBClientTool.CBFormHost", "", ""))
                return;

            try
            {
                if ((e.KeyChar == '<') || (e.KeyChar == ',') || (e.KeyChar == '>') || (e.KeyChar == '/') || (e.KeyChar == ';') || (e.KeyChar == (char)92))
                {
                    e.Handled = true;
                }
            }
            catch
            { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the labels, combo box, text boxes, grid panel, group box and Add button with
        /// their fixed starting positions and sizes, places the name, company, Add button and grid
        /// panel inside the group box, and wires the form's Load and Resize events plus the key,
        /// leave, change and click handlers used above. The group box starts 228 pixels high and
        /// the count controls sit below it at 289 and 305, which CreateAttendeesGrid and
        /// btnAdd_Click later move as the grid is hidden or shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblHost = new System.Windows.Forms.Label();
            this.cmbHost = new System.Windows.Forms.ComboBox();
            this.lblnumberparticipants = new System.Windows.Forms.Label();
            this.txtNumberParticipants = new System.Windows.Forms.TextBox();
            this.pnlAttendeeGrid = new System.Windows.Forms.Panel();
            this.lblHostEmail = new System.Windows.Forms.Label();
            this.txtCompany = new System.Windows.Forms.TextBox();
            this.lblCompany = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblParticipants = new System.Windows.Forms.Label();
            this.gbAddparticipants = new System.Windows.Forms.GroupBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.gbAddparticipants.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblHost
            // 
            this.lblHost.AutoSize = true;
            this.lblHost.Location = new System.Drawing.Point(1, 15);
            this.lblHost.Name = "lblHost";
            this.lblHost.Size = new System.Drawing.Size(29, 13);
            this.lblHost.TabIndex = 0;
            this.lblHost.Text = "Host";
            // 
            // cmbHost
            // 
            this.cmbHost.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHost.FormattingEnabled = true;
            this.cmbHost.Location = new System.Drawing.Point(4, 31);
            this.cmbHost.Name = "cmbHost";
            this.cmbHost.Size = new System.Drawing.Size(131, 21);
            this.cmbHost.TabIndex = 1;
            this.cmbHost.SelectedIndexChanged += new System.EventHandler(this.cmbHost_SelectedIndexChanged);
            // 
            // lblnumberparticipants
            // 
            this.lblnumberparticipants.AutoSize = true;
            this.lblnumberparticipants.Location = new System.Drawing.Point(4, 289);
            this.lblnumberparticipants.Name = "lblnumberparticipants";
            this.lblnumberparticipants.Size = new System.Drawing.Size(114, 13);
            this.lblnumberparticipants.TabIndex = 3;
            this.lblnumberparticipants.Text = "Number of Participants";
            // 
            // txtNumberParticipants
            // 
            this.txtNumberParticipants.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtNumberParticipants.Location = new System.Drawing.Point(4, 305);
            this.txtNumberParticipants.Name = "txtNumberParticipants";
            this.txtNumberParticipants.Size = new System.Drawing.Size(100, 20);
            this.txtNumberParticipants.TabIndex = 4;
            this.txtNumberParticipants.TextChanged += new System.EventHandler(this.txtNumberParticipants_TextChanged);
            this.txtNumberParticipants.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNumberParticipants_KeyPress);
            // 
            // pnlAttendeeGrid
            // 
            this.pnlAttendeeGrid.Location = new System.Drawing.Point(8, 59);
            this.pnlAttendeeGrid.Name = "pnlAttendeeGrid";
            this.pnlAttendeeGrid.Size = new System.Drawing.Size(333, 161);
            this.pnlAttendeeGrid.TabIndex = 5;
            // 
            // lblHostEmail
            // 
            this.lblHostEmail.AutoSize = true;
            this.lblHostEmail.Location = new System.Drawing.Point(151, 34);
            this.lblHostEmail.Name = "lblHostEmail";
            this.lblHostEmail.Size = new System.Drawing.Size(62, 13);
            this.lblHostEmail.TabIndex = 6;
            this.lblHostEmail.Text = "Participants";
            // 
            // txtCompany
            // 
            this.txtCompany.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCompany.Location = new System.Drawing.Point(135, 33);
            this.txtCompany.Name = "txtCompany";
            this.txtCompany.Size = new System.Drawing.Size(125, 20);
            this.txtCompany.TabIndex = 3;
            this.txtCompany.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCompany_KeyDown);
            this.txtCompany.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCompany_KeyPress);
            // 
            // lblCompany
            // 
            this.lblCompany.AutoSize = true;
            this.lblCompany.Location = new System.Drawing.Point(135, 16);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new System.Drawing.Size(141, 13);
            this.lblCompany.TabIndex = 7;
            this.lblCompany.Text = "Company/Department/Email";
            // 
            // txtName
            // 
            this.txtName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtName.Location = new System.Drawing.Point(9, 33);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(95, 20);
            this.txtName.TabIndex = 2;
            this.txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtName_KeyDown);
            this.txtName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtName_KeyPress);
            this.txtName.Leave += new System.EventHandler(this.txtName_Leave);
            // 
            // lblParticipants
            // 
            this.lblParticipants.AutoSize = true;
            this.lblParticipants.Location = new System.Drawing.Point(9, 16);
            this.lblParticipants.Name = "lblParticipants";
            this.lblParticipants.Size = new System.Drawing.Size(35, 13);
            this.lblParticipants.TabIndex = 5;
            this.lblParticipants.Text = "Name";
            // 
            // gbAddparticipants
            // 
            this.gbAddparticipants.Controls.Add(this.btnAdd);
            this.gbAddparticipants.Controls.Add(this.lblCompany);
            this.gbAddparticipants.Controls.Add(this.lblParticipants);
            this.gbAddparticipants.Controls.Add(this.pnlAttendeeGrid);
            this.gbAddparticipants.Controls.Add(this.txtName);
            this.gbAddparticipants.Controls.Add(this.txtCompany);
            this.gbAddparticipants.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbAddparticipants.Location = new System.Drawing.Point(4, 58);
            this.gbAddparticipants.Name = "gbAddparticipants";
            this.gbAddparticipants.Size = new System.Drawing.Size(347, 228);
            this.gbAddparticipants.TabIndex = 2;
            this.gbAddparticipants.TabStop = false;
            this.gbAddparticipants.Text = "Add Participants";
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(266, 31);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "Hinzufügen";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // CBFormHost
            // 
            this.ClientSize = new System.Drawing.Size(363, 367);
            this.Controls.Add(this.gbAddparticipants);
            this.Controls.Add(this.lblHostEmail);
            this.Controls.Add(this.txtNumberParticipants);
            this.Controls.Add(this.lblnumberparticipants);
            this.Controls.Add(this.cmbHost);
            this.Controls.Add(this.lblHost);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "CBFormHost";
            this.Text = "CBFormHost";
            this.Load += new System.EventHandler(this.CBFormHost_Load);
            this.Resize += new System.EventHandler(this.CBFormHost_Resize);
            this.gbAddparticipants.ResumeLayout(false);
            this.gbAddparticipants.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


    }
}
