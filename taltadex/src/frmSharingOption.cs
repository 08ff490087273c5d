/*
 * Runs the dialog in which the user picks one of three storage back ends (a SharePoint site, an
 * Access file or a SQL Server database), enters connection details and confirms. Callers set the
 * public flags, texts and objCInfo before showing the form. The Load handler reads them to hide
 * unavailable choices, prefill stored settings and lay out the panels. The three radio-button
 * handlers swap the visible detail panel and move controls to fixed coordinates, while the
 * existing-database and example-data check boxes keep each other consistent. btnOk_Click validates
 * and tests the chosen connection, fills a fresh objCInfo and sets IsOKClicked before closing; any
 * other way of closing leaves objCInfo null.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.IO;

namespace taltadex
{
    public partial class frmSharingOption : Form
    {
        # region "Public Variables"

        /// <summary>
        /// Set only on the new-SQL-database path of btnOk_Click, where it receives the name typed
        /// in the database box.
        /// </summary>
        public string strSQLname { get; set; }

        /// <summary>
        /// Mirrors chkExample. chkExample_CheckedChanged updates it, and btnOk_Click sets it again,
        /// so after OK it matches the box as it was when OK was pressed.
        /// </summary>
        public bool LoadExampleData { get; set; }

        /// <summary>
        /// Used both as input and as result. CheckDatabaseSettings reads it during Load to prefill
        /// the controls, and btnOk_Click replaces it with a new instance. Cancel, and any close
        /// without a successful OK, set it to null, so a caller can treat null as "nothing chosen".
        /// </summary>
        public cConnectionInfo objCInfo;
        # endregion

        # region "Private Variables"

        /// <summary>
        /// Fallback database name. BuildSQLConnection uses it when the database box is blank after
        /// trimming; its local variable of the same name hides this field, hence the explicit
        /// this.SQLDBName there.
        /// </summary>
        public string SQLDBName = "";
        
        /// <summary>
        /// Built in btnOk_Click. For a new database it is the chosen folder, a backslash and
        /// strAccessName; for an existing one it is the text box content as typed.
        /// </summary>
        public string strAccessPath = "";
        /// <summary>
        /// File name that btnOk_Click appends to the chosen folder when a new Access database is to
        /// be created. The caller supplies it before OK is pressed.
        /// </summary>
        public string strAccessName = "";
        /// <summary>
        /// These four prompts are passed unchanged as the last arguments of every
        /// cValidationClient.SQLServerLogonValidation call.
        /// </summary>
        public string MessagetoEnterSQLServerName = "Please enter a Server Name";
        public string MessagetoEnterDatabaseName = "Please enter a Database Name";
        public string MessageToEnterUserName = "Please enter a User Name";
        public string MessageTOEnteryPassword = "Please enter a password";
        /// <summary>
        /// Availability flags read by HideDatabse and the Load handler: false hides that choice's
        /// radio button, logo and panel. CheckDatabaseSettings also clears blnSPDatabase when a
        /// stored SQL connection is loaded, which switches the later layout branches to the variant
        /// without the SharePoint row.
        /// </summary>
        public bool blnSPDatabase = true;
        public bool blnAccessDatabase = true;
        public bool blnSQLDatabase = true;
        /// <summary>
        /// When false, HideDatabse hides chkExample, and the handlers that toggle its visibility
        /// skip that step.
        /// </summary>
        public bool blnExempleData = true;
        /// <summary>
        /// When true, chkExample is hidden while the SharePoint choice is checked (see HideDatabse
        /// and ManageExampleDataCheckBox).
        /// </summary>
        public bool blnHideExampleForSP = false;
        /// <summary>
        /// Passed as the second argument of SQLServerLogonValidation and not read anywhere else in
        /// this form.
        /// </summary>
        public bool blnEnabled = false;
        /// <summary>
        /// Set to true just before Close on each successful OK path. frmSharingOption_FormClosing
        /// uses it to decide whether objCInfo survives the close.
        /// </summary>
        public bool IsOKClicked = false;
        /// <summary>
        /// When false, HideBrowsingAndSetDefaultPath removes the Browse button and locks the Access
        /// path to DefaultAccessDBPath.
        /// </summary>
        public bool AllowBrowsing = true;
        /// <summary>
        /// Tracks chkChkIntegratedSecurity through its CheckedChanged handler. BuildSQLConnection
        /// reads the check box itself, not this field.
        /// </summary>
        public bool chkIntegratedSecurity = true;
        /// <summary>
        /// Re-setup mode. Both existing-database boxes are forced on and disabled, panels are
        /// shortened so the create-new options are cut off, and the handlers skip their usual reset
        /// of those boxes.
        /// </summary>
        public bool DisableNewDB = false;

        /// <summary>
        /// Path shown in the locked Access path box; it is used only when AllowBrowsing is false.
        /// </summary>
        public string DefaultAccessDBPath = "";
        /// <summary>
        /// strLable1 and strLable2 are joined with a blank line between them into lblCommonText by
        /// setLabelText.
        /// </summary>
        public string strLable1 = "";
        public string strLable2 = "";
        /// <summary>
        /// Intro paragraphs that setLabelText puts in front of the Access and SQL common texts,
        /// separated from them by a blank line.
        /// </summary>
        public string AccessTextPara1 = "";
        public string SQLTextPara1 = "";
        /// <summary>
        /// setLabelText replaces [Product] with OwnerProject. If this text is null or empty, the
        /// SQL label is cleared, including SQLTextPara1.
        /// </summary>
        public string SQLCommonText = "Permissions: To create a new database you must be the owner of the SQL Server. If no new database is created, write permission over the database used with [Product] is enough.";
        /// <summary>
        /// setLabelText turns &lt;br&gt; into line breaks and writes the [Product] replacement back
        /// into this field, so the field no longer holds the placeholder after the first call.
        /// </summary>
        public string strAccessCommonText = "None of the users must have MS Access installed, except a user who creates a new database and has a 64-bit Office installed. <br><br>Permission: Users must have write permission over the [Product] network folder.";

        /// <summary>
        /// Product name read once in the constructor. It is used for the window title, the label
        /// texts, the progress text and several messages.
        /// </summary>
        string OwnerProject;

        /// <summary>
        /// Logo and icon are kept from the constructor and applied to the controls in the Load
        /// handler.
        /// </summary>
        Image logoimage;
        Icon frmIcon;
        # endregion "Private Variables"

        # region "Constructor"
        /// <summary>
        /// InitializeComponent must run first because it creates every control the rest of the
        /// class touches. The images are only stored here and applied in frmSharingOption_Load.
        /// </summary>
        public frmSharingOption(Image LogoImage, Icon FormIcon)
        {
            
            InitializeComponent();
           
            logoimage = LogoImage;
            frmIcon = FormIcon;
            OwnerProject = cCommonFunctions.ProductName;
        }

        #endregion "Constructor"

        # region " Form Events"

        /// <summary>
        /// Order matters here: defaults are reset first, then labels and unavailable choices are
        /// handled, then the DisableNewDB preselection is made. After that stored settings are
        /// loaded, the browsing lock is applied, heights are shortened, the SharePoint-only layout
        /// is applied and SPChecked runs. Checking a radio button in any of these steps fires its
        /// CheckedChanged handler, which moves controls again, so a later step can overwrite an
        /// earlier layout.
        /// </summary>
        private void frmSharingOption_Load(object sender, EventArgs e)
        {
            // When cCommonFunctions.LogAndCheck returns false, the handler returns before touching
            // any control; the same guard opens most methods of this form.
            if (!cCommonFunctions.LogAndCheck("frmSharingOption_Load", this.GetType().FullName, "", ""))
                return;
            try
            {
                // The form is hidden while it is rearranged and shown again by the Show call at
                // the end of this block.
                this.Hide();
                this.TopMost = true;

                // The progress group box stays hidden until btnOk_Click starts a SharePoint
                // connection.
                this.GBSharePointProcess.Visible = false;
               
                this.Size = new System.Drawing.Size(670, 520);
                
                this.Text = OwnerProject;

                this.productImage.BackgroundImage = logoimage;
                FormBorderStyle = FormBorderStyle.FixedSingle;
                this.Icon = frmIcon;
                this.lblCommonText.Text = "";
                // Integrated security is on by default, so the SQL user and password boxes start
                // disabled. A stored SQL connection turns it off later in CheckDatabaseSettings.
                this.chkChkIntegratedSecurity.Checked = true;
                this.txtSQLUserName.Enabled = false;
                this.txtSQLPassword.Enabled = false;
               
                this.panelSharePoint.Location = new System.Drawing.Point(0, 155);
                this.panlSQL.Hide();
                this.panelAccess.Hide();
                
                // The designer leaves rbSP checked, so clearing the other two radio buttons keeps
                // SharePoint as the default choice.
                this.rbAccess.Checked = false;
                this.rbSQL.Checked = false;

                // Outside re-setup mode both existing-database boxes start cleared; in
                // DisableNewDB mode they are forced on further below instead.
                if (!DisableNewDB)
                {
                    this.chkExistingAccessDB.Checked = false;
                    this.chkExistingSQL.Checked = false;
                }
                // The item order is the index that btnOk_Click passes to
                // cCommonFunctions.convertIntToSPAuthType and that CheckDatabaseSettings restores.
                // The designer keeps this combo box hidden, so index 0 stays unless a stored value
                // replaces it.
                this.cmbSPLogin.Items.Clear();
                this.cmbSPLogin.Items.Add("Windows");
                this.cmbSPLogin.Items.Add("Forms");
                this.cmbSPLogin.Items.Add("Claims-based Authentication(Office 365)");

                this.cmbSPLogin.SelectedIndex = 0;

                this.lblSPDomain.Text = "Domain (Optional)";

                // setLabelText runs before HideDatabse. When SharePoint is unavailable,
                // HideDatabse checks rbAccess, whose handler then lays out the Access panel.
                this.setLabelText();
                HideDatabse();

                if (DisableNewDB) // important bits for re-setup without editing the database fields
                {
                    chkExistingAccessDB.Checked = true;
                    chkExistingAccessDB.Enabled = false;
                    chkExistingSQL.Checked = true;
                    chkExistingSQL.Enabled = false;

                    // In re-setup mode Access is preselected when SharePoint is unavailable,
                    // otherwise SharePoint. A stored connection loaded next can still move the
                    // choice elsewhere.
                    if (!blnSPDatabase)
                    {
                        rbAccess.Checked = true;
                    }
                    else
                    {
                        rbSP.Checked = true;
                    }
                }

                // This runs after the default selections so that a stored connection overrides
                // them. For example, a stored SQL connection checks rbSQL and clears
                // blnSPDatabase.
                CheckDatabaseSettings(); // DB Settings entered earlier

                // This runs after CheckDatabaseSettings, so with browsing disabled the Access path
                // box shows DefaultAccessDBPath even when a stored Access path was just loaded.
                HideBrowsingAndSetDefaultPath();

                // Pressing Esc now triggers btnCancel_Click, which clears objCInfo.
                this.CancelButton = btnCancel;

                // In re-setup mode the form is shortened according to the current choice: 367
                // pixels high for Access, 420 for SharePoint or SQL.
                if (DisableNewDB)
                {
                    if (rbAccess.Checked)
                    {
                        panelAccess.Height = 70; // reduce the height to avoid the option of create a new database 
                        this.Height = 367;
                    }
                    else //SharePoint or SQL
                    {
                        panelSharePoint.Height = 100;
                        panlSQL.Height = 108;
                        this.Height = 420;
                    }
                }

                // When SharePoint is the only choice, its radio button and logo are hidden and the
                // panel moves to the top under a 230-pixel-high form. The Access and SQL panels
                // were already hidden by HideDatabse.
                if (blnSPDatabase == true && blnAccessDatabase == false && blnSQLDatabase == false)
                {
                    this.Size = new System.Drawing.Size(675 + 16, 230);
                    this.bottomPanel.Size = new System.Drawing.Size(670, bottomPanel.Size.Height);
                    this.rbSP.Visible = false;
                    this.imgSP.Visible = false;
                    this.panelSharePoint.Show();
                    this.panelSharePoint.Location = new System.Drawing.Point(8, 30);
                    this.panelSharePoint.Size = new System.Drawing.Size(656, 100);
                    this.lblSPText.Visible = false;
                }

                // SPChecked changes the layout only in DisableNewDB mode, whichever radio button
                // is checked.
                SPChecked();


                this.Show();
            }
            catch (Exception ex)
            {
                // Errors go to cErrorHandling with a stack trace that skips this method's own
                // frame. The exception is not rethrown, so the dialog stays open.
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Applies the AllowBrowsing lock. This runs during Load only, after any stored Access path
        /// has been loaded.
        /// </summary>
        void HideBrowsingAndSetDefaultPath()
        {
            if (!cCommonFunctions.LogAndCheck("HideBrowsingAndSetDefaultPath", this.GetType().FullName, "", ""))
                return;
            if (!AllowBrowsing)
            {
                btnAccessBrowes.Visible = false;
                txtAccesssPath.Text = DefaultAccessDBPath;
                txtAccesssPath.ReadOnly = true;

                // Outside re-setup mode the existing-database box is cleared and hidden, so
                // btnOk_Click treats the locked path as a folder for a new file. In DisableNewDB
                // mode the box stays checked, and the path is treated as an existing file.
                if (!DisableNewDB)
                {
                    chkExistingAccessDB.Checked = false;
                    chkExistingAccessDB.Visible = false;
                }
                // The path label moves up to take the row left free by the hidden check box.
                lblAccessPath.Location = new Point(14, 25 );
            }
        }

        /// <summary>
        /// Check DB Settings so that the test buttons use those once opened
        /// </summary>
        void CheckDatabaseSettings()
        {
            if (!cCommonFunctions.LogAndCheck("CheckDatabaseSettings", this.GetType().FullName, "", ""))
                return;
            try
            {
                // Nothing is prefilled when objCInfo is null or its StrConnectionDBPath is null or
                // empty.
                if (objCInfo != null)
                {
                    string StrConnectionDBPath = objCInfo.StrConnectionDBPath;
                    if (!string.IsNullOrEmpty(StrConnectionDBPath))
                    {
                        if (objCInfo.ConnectionType == cConnectionInfo.DBConnectionType.SPConnection)
                        {
                            this.rbSP.Checked = true;

                            // The stored URL is shown in lower case, with the stored user name,
                            // password and domain next to it.
                            this.txtSharePointPath.Text = objCInfo.StrConnectionDBPath.ToLower();
                            this.txtSPUsername.Text = objCInfo.DBUserName;
                            this.txtSPPassword.Text = objCInfo.DBPassword;
                            this.txtSPDomain.Text = objCInfo.SPDomain;
                            // The stored enum value is used directly as the combo index. A value
                            // outside 0 to 2 makes SelectedIndex throw, and the catch below
                            // absorbs it, leaving the rest of the load intact.
                            this.cmbSPLogin.SelectedIndex = Convert.ToInt32(objCInfo.SPAuthentication);

                        }
                        else if (objCInfo.ConnectionType == cConnectionInfo.DBConnectionType.AccessConnection)
                        {
                            // Only the file path is taken out of the stored connection string. The
                            // existing-database box is checked so that btnOk_Click expects this
                            // file to exist.
                            string AccessPath = cCommonFunctions.GetAccessPathfromConnectionString(StrConnectionDBPath);

                            this.txtAccesssPath.Text = AccessPath;
                            this.rbAccess.Checked = true;
                            this.chkExistingAccessDB.Checked = true;
                        }
                        else if (objCInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLConnection)
                        {
                            // Integrated security is switched off before the fields are filled, so
                            // its handler enables the user and password boxes. The handler clears
                            // both boxes only when the option is switched on.
                            this.chkChkIntegratedSecurity.Checked = false;
                            string password;
                            string username;
                            string server;
                            string dbname;

                            cCommonFunctions.GetSQLConnectionString(StrConnectionDBPath, false, out password, out username, out server, out dbname);

                            this.txtSQLPassword.Text = password;
                            this.txtSQLUserName.Text = username;
                            this.txtSQLSName.Text = server;
                            this.txtSQLdatebasename.Text = dbname;

                            // blnSPDatabase is cleared before rbSQL is checked, so
                            // rbSQL_CheckedChanged takes its branch that hides the SharePoint
                            // radio button and logo.
                            this.blnSPDatabase = false;
                            this.rbSQL.Checked = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Does work only in DisableNewDB mode. It shortens the SharePoint panel to 100 pixels,
        /// moves the Access and SQL radio buttons and logos up to y 245 and 285, and sets the form
        /// height to 430.
        /// </summary>
        void SPChecked()
        {
            if (DisableNewDB)
            {
                panelSharePoint.Height = 100; // reduce height as no new database options are presented
                rbAccess.Location = new Point(16 , 245);
                imgAccess.Location = new Point(215, 245);
                rbSQL.Location = new Point(16, 285);
                imgSQL.Location = new Point(215, 285);
                this.Height = 430;
            }
        }

        void AccessChecked()
        {
            if (DisableNewDB)
            {
                if (!blnSPDatabase)
                {
                    panelAccess.Height = 50; // reduce height so no new database options are shown
                    rbSQL.Location = new Point(19, 226);
                    imgSQL.Location = new Point(220, 226);
                    this.Height = 367;
                }
                else
                {
                    panelAccess.Height = 50; // reduce height so no new database options are shown
                    rbSQL.Location = new Point(19, 260);
                    imgSQL.Location = new Point(220, 260);
                    this.Height = 430;
                }
            }
        }

        /// <summary>
        /// Shows the example-data box only when the current choice creates a new database. Access
        /// uses chkExistingAccessDB and SQL uses chkExistingSQL. The box is also unchecked whenever
        /// blnExempleData allows it to change.
        /// </summary>
        void ManageExampleDataCheckBox()
        {
            try
            {
                if (rbAccess.Checked)
                {
                    if (this.blnExempleData)
                    {
                        this.chkExample.Visible = !chkExistingAccessDB.Checked;
                        this.chkExample.Checked = false;
                    }
                }
                else if (rbSQL.Checked)
                {
                    if (this.blnExempleData)
                    {
                        this.chkExample.Visible = !chkExistingSQL.Checked;
                        this.chkExample.Checked = false;
                    }  
                }

                // This runs last, so the SharePoint rule wins over the visibility set above.
                if (blnHideExampleForSP && rbSP.Checked )
                {
                    this.chkExample.Hide();
                }

            }
            catch
            {

            }

        }

        /// <summary>
        /// Description :To hide Database option according to visibility 
        /// A Microsoft SharePoint site(You may be required to login to the SharePoint Site)
        /// A Microsoft Access database
        /// A Microsoft SQL Database
        /// Create Example Data
        /// </summary>
        void HideDatabse()
        {
            if (!cCommonFunctions.LogAndCheck("HideDatabse", this.GetType().FullName, "", ""))
                return;
            // Each flag that is false hides its part of the dialog. The checks are independent, so
            // any combination of the three storage choices can be offered.
            try
            {
                if (blnAccessDatabase == false)
                {   
                    this.panelAccess.Hide();
                    this.rbAccess.Hide();
                    this.imgAccess.Hide();
                }

                // Without SharePoint the form is set to 670 by 450, and Access becomes the
                // preselected choice. Checking rbAccess fires rbAccess_CheckedChanged, which
                // applies the compact Access layout.
                if (blnSPDatabase == false)
                {
                    this.Size = new System.Drawing.Size(670, 450);
                    this.panelSharePoint.Visible = false;
                    this.rbSP.Visible = false;
                    this.imgSP.Visible = false;
                    this.rbAccess.Checked = true;
                    this.panelAccess.Visible = true;
                }

                if (blnSQLDatabase == false)
                {
                    this.panlSQL.Hide();
                    this.rbSQL.Hide();
                    this.imgSQL.Hide();
                }

                if (blnExempleData == false)
                {
                    this.chkExample.Hide();
                }
                // This only acts if rbSP is still checked at this point, which is not the case
                // when SharePoint was unavailable and Access was checked just above.
                if (this.blnHideExampleForSP && rbSP.Checked)
                {
                    this.chkExample.Hide();
                }

            }
            catch (Exception ex)
            {

                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        ///   Desc - To set label text for "common text",sppath,access and sql. 
        /// </summary>
        private void setLabelText()
        {
            if (!cCommonFunctions.LogAndCheck("setLabelText", this.GetType().FullName, "", ""))
                return;
            try
            {
                // For example, "A" and "B" become "A", a blank line, then "B".
                this.lblCommonText.Text = strLable1 + "\n\n" + strLable2;

                // OwnerProject is inserted three times. The <br> markers become
                // Environment.NewLine, giving a blank line before the permissions paragraph.
                string SPCommonText = "The data will be stored in SharePoint lists created by " + OwnerProject + " on the site that the first user defines and logs into. When subsequent users of " + OwnerProject + " log into the same SharePoint site " + OwnerProject + " will load the settings and save them to the local PCs. <br><br>Permissions: The first user needs to have Design permission or Full control over the SharePoint site. Subsequent users need to have Contribute permission on the SharePoint lists created by " + OwnerProject + ".";
                SPCommonText = SPCommonText.Replace("<br>", System.Environment.NewLine);

                if (DisableNewDB)
                {
                    SPCommonText = "";
                }

                this.lblSPText.Text = SPCommonText; 

                if (!string.IsNullOrEmpty(SQLCommonText))
                {                    

                    // The placeholder is replaced after joining, so a [Product] inside
                    // SQLTextPara1 is replaced as well.
                    string strtext = SQLTextPara1 + System.Environment.NewLine + System.Environment.NewLine+ SQLCommonText;
                    strtext = strtext.Replace("[Product]", OwnerProject);
                    this.lblSQLText.Text  = strtext;
                }
                else
                {
                    this.lblSQLText.Text ="";
                }

                if(!string.IsNullOrEmpty(strAccessCommonText))
                {
                    // Here [Product] is replaced only in the common text, before joining, while
                    // <br> is converted afterwards in both parts. A [Product] in AccessTextPara1
                    // therefore stays as typed, but its <br> markers still become line breaks.
                    strAccessCommonText = strAccessCommonText.Replace("[Product]",OwnerProject);
                    this.lblAccessText.Text = AccessTextPara1 + "<br><br>" + strAccessCommonText;
                    this.lblAccessText.Text = this.lblAccessText.Text.Replace("<br>", System.Environment.NewLine);
                }
                else
                {
                    this.lblAccessText.Text = "";
                }

               

            }
            catch (Exception ex)
            {

                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }
        #endregion " Form Events"

        #region "Radio Button Events"

        /// <summary>
        /// Runs when rbAccess gains its check and also when it loses it. The panel swap at the top
        /// happens in both cases, and the layout below only when rbAccess is checked.
        /// </summary>
        private void rbAccess_CheckedChanged(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("rbAccess_CheckedChanged", this.GetType().FullName, "", ""))
                return;
            try
            {
                this.panelSharePoint.Hide();
                this.panelAccess.Show();
                if (this.rbAccess.Checked)
                {
                    // Without SharePoint the Access radio button sits at the top (y 120) with its
                    // panel below it. The SQL radio button moves under the panel, and the bottom
                    // panel moves up to y 368.
                    if (blnSPDatabase == false)
                    {
                        this.Size = new System.Drawing.Size(670, 450 + 7);
                        this.panelSharePoint.Visible = false;
                        this.rbSP.Visible = false;
                        this.imgSP.Visible = false;
                        this.rbAccess.Checked = true;
                        this.panelAccess.Visible = true;
                        this.panelAccess.Location = new System.Drawing.Point(5, 155);
                        this.rbAccess.Location = new Point(19, 120);
                        this.imgAccess.Location = new Point(220, 110);
                        this.rbSQL.Location = new Point(19, 311 + 6);
                        this.imgSQL.Location = new Point(220, 307 + 6);
                        this.chkExample.Location = new Point(500, 331 + 6);
                        this.panlSQL.Hide();
                        this.bottomPanel.Location = new Point(0, 368);
                        this.rbSQL.Checked = false;

                        if (!DisableNewDB)
                        {
                            this.chkExistingAccessDB.Checked = false;
                            this.chkExistingSQL.Checked = false;
                        }
                    }
                    else
                    {
                        // With SharePoint present the Access radio button sits at y 158 under the
                        // SharePoint row, its panel starts at y 188, and the SQL radio button
                        // follows at y 355.
                        this.Size = new System.Drawing.Size(670, 411 + 73);
                        this.panelAccess.Location = new System.Drawing.Point(5, 188);
                        this.rbAccess.Location = new Point(19, 158);
                        this.imgAccess.Location = new Point(220, 151);
                        this.rbSQL.Location = new Point(19, 355);
                        this.imgSQL.Location = new Point(220, 347);
                        this.panlSQL.Hide();
                        this.chkExample.Location = new Point(500, 350);
                    }

                    // When the existing-database box is hidden because browsing is locked, the
                    // path row moves up into its place.
                    if (chkExistingAccessDB.Visible == false)
                    {
                        lblAccessPath.Location = new Point(17, 28);
                        txtAccesssPath.Location = new Point(51, 26);
                    }

                    // Outside re-setup mode both existing-database boxes are cleared on each
                    // switch to Access. In DisableNewDB mode the panel is cut to 50 pixels
                    // instead, and the SQL row moves up: to y 226 with form height 367 without
                    // SharePoint, or to y 260 with height 430 with it.
                    if (!DisableNewDB)
                    {
                        this.chkExistingAccessDB.Checked = false;
                        this.chkExistingSQL.Checked = false;
                    }
                    else
                    {
                        if (!blnSPDatabase)
                        {
                            panelAccess.Height = 50; // reduce height so no new database options are shown
                            rbSQL.Location = new Point(19, 226);
                            imgSQL.Location = new Point(220, 226);
                            this.Height = 367;
                        }
                        else
                        {
                            panelAccess.Height = 50; // reduce height so no new database options are shown
                            rbSQL.Location = new Point(19, 260);
                            imgSQL.Location = new Point(220, 260);
                            this.Height = 430;
                        }
                    }
                    this.rbSQL.Checked = false;
                }

                // Visibility is decided first, then the box is unchecked, so switching back to
                // Access never keeps a previous example-data choice.
                this.ManageExampleDataCheckBox();
                this.chkExample.Checked = false;

                
          }
            catch (Exception ex)
            {

                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
            }

        }

        void SetControlsForSP()
        {
        }
        /// <summary>
        /// Like the other radio handlers, it runs on both check and uncheck. Only the checked case
        /// moves controls, but the example-data reset and SPChecked run every time.
        /// </summary>
        private void rbSP_CheckedChanged(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("rbSP_CheckedChanged", this.GetType().FullName, "", ""))
                return;
            try
            {

                if (this.rbSP.Checked)
                {
                    // Without Access the SQL radio button follows the SharePoint panel directly at
                    // y 350, and the bottom panel moves to y 440.
                    if (this.blnAccessDatabase == false)
                    {
                        this.Size = new System.Drawing.Size(670, 467 + 53);
                        this.panelSharePoint.Show();
                        this.panelSharePoint.Location = new System.Drawing.Point(5, 160);
                        this.panlSQL.Hide();
                        this.panelAccess.Hide();
                        this.rbSQL.Location = new Point(19, 350);
                        this.imgSQL.Location = new Point(220, 350);

                        this.bottomPanel.Location = new Point(-4, 440);

                        if (!DisableNewDB)
                        {
                            this.chkExistingAccessDB.Checked = false;
                            this.chkExistingSQL.Checked = false;
                        }

                    }
                    else
                    {
                        // With Access available, the SharePoint panel starts at y 145 and is
                        // followed by the Access row at y 340 and the SQL row at y 380.
                        this.Size = new System.Drawing.Size(670, 464 + 56);
                        this.panelSharePoint.Show();
                        this.panelSharePoint.Location = new System.Drawing.Point(0, 145);
                        
                        this.panlSQL.Hide();
                        this.panelAccess.Hide();
                        this.rbAccess.Checked = false;
                        this.rbAccess.Location = new Point(19, 340);
                        this.imgAccess.Location = new Point(220, 337);
                        this.rbSQL.Location = new Point(19, 380);
                        this.imgSQL.Location = new Point(220, 377);

                        this.bottomPanel.Location = new Point(-4, 435);

                        if (!DisableNewDB)
                        {
                            this.chkExistingAccessDB.Checked = false;
                            this.chkExistingSQL.Checked = false;
                        }

                        this.chkExample.Location = new Point(510, 400);

                    }


                }
                // SPChecked runs after the positions above, so in DisableNewDB mode its
                // coordinates win. For example, rbAccess ends at y 245 instead of 340.
                this.chkExample.Checked = false;
                this.ManageExampleDataCheckBox();

                this.SPChecked();

            }
            catch (Exception ex)
            {

                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
            }


        }

        /// <summary>
        /// Shows the SQL panel under the SQL radio button. Which branch runs depends on
        /// blnSPDatabase, which CheckDatabaseSettings clears when a stored SQL connection is
        /// loaded.
        /// </summary>
        private void rbSQL_CheckedChanged(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("rbSQL_CheckedChanged", this.GetType().FullName, "", ""))
                return;
            try
            {
                this.panelSharePoint.Hide();
                this.panelAccess.Hide();
                this.panlSQL.Show();
                if (this.rbSQL.Checked)
                {
                    // Without SharePoint the Access row is at y 120, the SQL row at y 163 and the
                    // SQL panel at y 193, in a form 510 pixels high.
                    if (this.blnSPDatabase == false)
                    {
                        this.Size = new System.Drawing.Size(670, 510);
                        
                        this.rbSP.Visible = false;
                        this.imgSP.Visible = false;
                        this.panlSQL.Location = new System.Drawing.Point(5, 193);
                        this.rbAccess.Location = new Point(19, 120);
                        this.imgAccess.Location = new Point(220, 110);
                        this.rbSQL.Location = new Point(19, 163);
                        this.imgSQL.Location = new Point(220, 155);
                        this.chkExample.Location = new Point(510, 390);
                    }
                    else
                    {
                        this.Size = new System.Drawing.Size(670, 538);

                        this.panlSQL.Location = new System.Drawing.Point(5, 230);
                        this.rbAccess.Location = new Point(19, 158);
                        this.imgAccess.Location = new Point(220, 161);
                        this.rbSQL.Location = new Point(19, 198);
                        this.imgSQL.Location = new Point(220, 191);
                        this.chkExample.Location = new Point(500, 428);
                    }

                    // In DisableNewDB mode the SQL panel is cut to 108 pixels so that only the
                    // connection fields remain, and the SQL row, the panel and the form height
                    // (450) are moved to fit.
                    if (!DisableNewDB)
                    {
                        this.chkExistingAccessDB.Checked = false;
                        this.chkExistingSQL.Checked = false;
                    }
                    else
                    {
                        panlSQL.Height = 108; // reduce height so no new database options are shown
                        this.rbSQL.Location = new Point(19, 210);
                        this.imgSQL.Location = new Point(220, 210);
                        this.panlSQL.Location = new Point(5, 240);
                        this.Height = 450;
                    }
                    this.rbAccess.Checked = false;

                }
                this.chkExample.Checked = false;
                this.ManageExampleDataCheckBox(); 
            }
            catch (Exception ex)
            {

                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// The dialog depends on chkExistingAccessDB: a new database needs a folder (the picker
        /// opens at the Desktop), while an existing one needs a file matching *.mdb*. The returned
        /// text replaces the path box content.
        /// </summary>
        private void btnAccessBrowes_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnAccessBrowes_Click", this.GetType().FullName, "", ""))
                return;
            try
            {
                if (!chkExistingAccessDB.Checked)
                {
                    txtAccesssPath.Text = cCommonFunctions.SelectFolder("", System.Environment.SpecialFolder.Desktop, "", true);
                }
                else if(chkExistingAccessDB.Checked)
                {
                    txtAccesssPath.Text = cCommonFunctions.ShowOpenFileDialog("Select " + OwnerProject + " MS Access database", "c:\\", "All files (*.mdb*)|*.mdb*", 2, true);
                }
            }
            catch (Exception ex)
            {

                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        #endregion

        # region "Button Events"

        /// <summary>
        /// Desc - Validating SQUEL Server connection on button click btnSQLTest.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSQLTest_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnSQLTest_Click", this.GetType().FullName, "", ""))
                return;
            try
            {
                cValidationClient objValidation = new cValidationClient();

                int result;
                // Database names with special characters are rejected before any validation or
                // connection attempt.
                if (cCommonFunctions.IsSpecialCharacterExist(this.txtSQLdatebasename.Text) == true)
                {
                    cCommonFunctions.ShowMessageBox("Please do not use special characters in a database name.", MessageBoxButtons.OK);
                    return;
                }

                // SQLServerLogonValidation returns 0 when the entries pass. Both calls here pass
                // true as the first argument, so the two branches make the same call.
                if (this.chkExistingSQL.Checked == true)
                {
                    result = objValidation.SQLServerLogonValidation(true, this.blnEnabled, this.txtSQLSName.Text, this.txtSQLdatebasename.Text, this.txtSQLUserName.Text, this.txtSQLPassword.Text, this.MessagetoEnterSQLServerName, this.MessagetoEnterDatabaseName, this.MessageToEnterUserName, this.MessageTOEnteryPassword);
                }
                else
                {
                    result = objValidation.SQLServerLogonValidation(false, this.blnEnabled, this.txtSQLSName.Text, this.txtSQLdatebasename.Text, this.txtSQLUserName.Text, this.txtSQLPassword.Text, this.MessagetoEnterSQLServerName, this.MessagetoEnterDatabaseName, this.MessageToEnterUserName, this.MessageTOEnteryPassword);
                }

                // The flag passed to BuildSQLConnection follows chkExistingSQL: true for an
                // existing database, false for a new one. The test only reports the result and
                // does not change objCInfo.
                if (result == 0)
                {
                    string strConnection = "";
                    if (!chkExistingSQL.Checked)
                    {
                        strConnection = BuildSQLConnection(false);
                    }
                    else
                    {
                        strConnection = BuildSQLConnection(true);
                    }
                    cDataBaseCommands objTestDB = new cDataBaseCommands(strConnection);
                    
                    if (objTestDB.CheckConnection())
                    {
                        cCommonFunctions.ShowMessageBox("Connection successful", MessageBoxButtons.OK);    
                        
                    }
                    else 
                    {
                        cCommonFunctions.ShowMessageBox("[PRODUCT] cannot connect to the database. Please check your login details and try again.".Replace("[PRODUCT]", cCommonFunctions.ProductName), MessageBoxButtons.OK);
                    }


                }


            }
            catch (Exception ex)
            {

                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
            }

        }

        /// <summary>
        /// Tests the SharePoint entries without storing anything. The hidden authentication combo
        /// box is ignored; each authentication type is tried in turn.
        /// </summary>
        private void btnSPTest_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnSPTest_Click", this.GetType().FullName, "", ""))
                return;
            try
            {

                // An empty URL box gives the generic wrong-entries message, with no connection
                // attempt.
                if (this.txtSharePointPath.Text != "")
                {
                    string SPUrl = "";

                    SPUrl = this.txtSharePointPath.Text.Trim();
                    // The trimmed URL goes through cCommonFunctions.Process_URL, and that result
                    // is used for both the client context and every connect call.
                    SPUrl = cCommonFunctions.Process_URL(SPUrl);

                    Microsoft.SharePoint.Client.ClientContext objContext = new Microsoft.SharePoint.Client.ClientContext(SPUrl);


                    cSharePointHelper objSPHelper = new cSharePointHelper(objContext);

                    bool IsAuthenticated = false;

                    // The values 0, 2 and 1 are converted with convertIntToSPAuthType and tried in
                    // that order. The loop stops at the first type for which ConnectToSP returns
                    // true.
                    int[] AUTHTYPES = new int[] { 0, 2, 1 };

                    foreach (int AuthType in AUTHTYPES) 
                    {                          
                        if(objSPHelper.ConnectToSP(SPUrl, txtSPUsername.Text.Trim(), txtSPPassword.Text, txtSPDomain.Text,cCommonFunctions.convertIntToSPAuthType(AuthType)))
                        {
                            IsAuthenticated = true;
                            break;
                        }
                    }
                       
                
                    if (IsAuthenticated)
                    {                        
                        cCommonFunctions.ShowMessageBox("Connection successful", MessageBoxButtons.OK);
                        
                    }
                    else
                    {
                        cCommonFunctions.ShowMessageBox("[PRODUCT] cannot connect to SharePoint. Please check your login details and try again.".Replace("[PRODUCT]", cCommonFunctions.ProductName), MessageBoxButtons.OK);
                        
                    }
                             
                    
                }
                else
                {
                    cCommonFunctions.ShowMessageBox("One of your entries is not correct. Please check your login details and try again.", MessageBoxButtons.OK);
                    
                }


            }
            catch
            {
                cCommonFunctions.ShowMessageBox("[PRODUCT] cannot connect to SharePoint. Please check your login details and try again.".Replace("[PRODUCT]", cCommonFunctions.ProductName), MessageBoxButtons.OK);
            }


        }

        /// <summary>
        /// Collects the SQL fields and hands them to cCommonFunctions.BuildSQLConnection. Server,
        /// user and password are trimmed, and integrated security comes straight from the check
        /// box. The result is "" when the guard fails or an exception is caught.
        /// </summary>
        public string BuildSQLConnection(bool blnServerConnOnly = false)
        {
            if (!cCommonFunctions.LogAndCheck("BuildSQLConnection", this.GetType().FullName, "", ""))
                return "";
            try
            {
                string SQLDBName = null;
                SQLDBName = txtSQLdatebasename.Text.Trim();
                // A blank or whitespace-only database box falls back to the SQLDBName field. For
                // example, "  " trims to "" and the field value is used.
                if (string.IsNullOrEmpty(SQLDBName.Trim()))
                {
                    SQLDBName = this.SQLDBName;
                }

                return cCommonFunctions.BuildSQLConnection(blnServerConnOnly, txtSQLSName.Text.Trim(), SQLDBName, txtSQLUserName.Text.Trim(), txtSQLPassword.Text.Trim(), chkChkIntegratedSecurity.Checked);


            }
            catch (Exception ex)
            {

                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
                return "";
            }

        }

        /// <summary>
        /// Fills the SQL controls from a connection string split at ';' into key=value items. Keys
        /// are compared exactly, so "data source" in lower case is ignored. Any "Integrated
        /// Security" item checks the box whatever its value, and an empty string also checks it.
        /// </summary>
        public void subSetCaptions(string strConnection)
        {
            if (!cCommonFunctions.LogAndCheck("subSetCaptions", this.GetType().FullName, "", ""))
                return;
            try
            {
                if (!string.IsNullOrEmpty(strConnection))
                {
                    string[] items = strConnection.Split(';');
                    string[] temp;
                    // Loop through string array and assign values to item   
                    foreach (string item in items)
                    {
                        temp = item.Split('=');
                        switch (temp[0])
                        {
                            case "Integrated Security":
                                this.chkChkIntegratedSecurity.Checked = true;
                                break;
                            case "Data Source":
                                this.txtSQLSName.Text = temp[1];
                                break;
                            case "Initial Catalog":
                                this.txtSQLdatebasename.Text = temp[1];
                                break;
                            case "Password":
                                this.txtSQLPassword.Text = temp[1];
                                break;
                            case "User ID":
                                if (temp.GetUpperBound(0) > 0)
                                {
                                    this.txtSQLUserName.Text = temp[1];
                                }
                                break;
                        }
                    }
                }
                else
                {
                    this.chkChkIntegratedSecurity.Checked = true;
                }
            }
            catch (Exception ex)
            {

                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }


       
        
        /// <summary>
        /// Validates the chosen back end, fills a new objCInfo, and closes only on success, after
        /// setting IsOKClicked. Every failure shows a message and returns with the dialog still
        /// open. The object filled so far is then discarded by FormClosing if the user cancels.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {

            if (!cCommonFunctions.LogAndCheck("btnOk_Click", this.GetType().FullName, "", ""))
                return;
            try
            {

                // A fresh instance on every press, so fields from an earlier failed attempt never
                // carry over.
                objCInfo = new cConnectionInfo();

                if (chkExample.Checked)
                {
                    this.LoadExampleData = true;
                }
                else
                {
                    this.LoadExampleData = false;
                }
                // SharePoint path: objCInfo is filled from the boxes first. SPAuthentication
                // starts as the combo value and is replaced by the first authentication type that
                // actually connects.
                if (this.rbSP.Checked)
                {

                    if (this.txtSharePointPath.Text != "")
                    {
                        try
                        {
                            string SPUrl = "";

                            SPUrl = this.txtSharePointPath.Text.Trim();
                            SPUrl = cCommonFunctions.Process_URL(SPUrl);

                            Microsoft.SharePoint.Client.ClientContext objContext = new Microsoft.SharePoint.Client.ClientContext(SPUrl);


                            cSharePointHelper objSPHelper = new cSharePointHelper(objContext);

                            objCInfo.ConnectionType = cConnectionInfo.DBConnectionType.SPConnection;
                            objCInfo.StrConnectionDBPath = SPUrl;
                            objCInfo.DBUserName = txtSPUsername.Text.Trim();
                            objCInfo.DBPassword = txtSPPassword.Text.Trim();
                            objCInfo.SPDomain = txtSPDomain.Text.Trim();
                            objCInfo.SPAuthentication = cCommonFunctions.convertIntToSPAuthType(this.cmbSPLogin.SelectedIndex);


                            // The progress box is brought to the front with a waiting message
                            // while the connection attempts run.
                            this.GBSharePointProcess.Visible = true;
                            this.GBSharePointProcess.BringToFront();
                            this.lblSPProcess.Text = "Please wait, " + OwnerProject + " trying to connect with SharePoint Site.";

                            bool IsAuthenticated = false;

                            // Same order as the Test button: the values 0, 2 and 1, stopping at
                            // the first success, which is then stored in objCInfo.
                            int[] AUTHTYPES = new int[] { 0, 2, 1 };

                            foreach (int AuthType in AUTHTYPES)
                            {
                                if (objSPHelper.ConnectToSP(SPUrl, txtSPUsername.Text.Trim(), txtSPPassword.Text, txtSPDomain.Text, cCommonFunctions.convertIntToSPAuthType(AuthType)))
                                {
                                    objCInfo.SPAuthentication = cCommonFunctions.convertIntToSPAuthType(AuthType);
                                    IsAuthenticated = true;
                                    break;
                                }
                            }

                            if (!IsAuthenticated)
                            {
                                this.GBSharePointProcess.Visible = false;
                                cCommonFunctions.ShowMessageBox("[PRODUCT] cannot connect to SharePoint. Please check your login details and try again.".Replace("[PRODUCT]", cCommonFunctions.ProductName), MessageBoxButtons.OK);
                                return;
                            }

                            this.lblSPProcess.Text = "Please wait, " + OwnerProject + " checking Lists in SharePoint Site.";

                            this.GBSharePointProcess.Visible = false;
                            this.IsOKClicked = true;
                           
                            this.Close();
                        }
                        catch
                        {
                            this.GBSharePointProcess.Visible = false;
                            cCommonFunctions.ShowMessageBox("One of your entries is not correct. Please check your login details and try again.", MessageBoxButtons.OK);
                        }
                    }
                    else
                    {
                        cCommonFunctions.ShowMessageBox("One of your entries is not correct. Please check your login details and try again.", MessageBoxButtons.OK);
                    }
                    // The SharePoint branch always returns here, whether it closed the form or
                    // showed a message.
                    return;
                }
                else if (this.rbAccess.Checked)
                {
                    if(!string.IsNullOrEmpty(this.txtAccesssPath.Text))
                    {

                        // New database: the path box must name an existing folder, and the file
                        // built from it must not exist yet. For example, folder C:\Data with
                        // strAccessName x.mdb gives C:\Data\x.mdb, which is rejected if already
                        // present.
                        if(!chkExistingAccessDB.Checked)
                        {
                            if (Directory.Exists(this.txtAccesssPath.Text))
                            {
                                strAccessPath = this.txtAccesssPath.Text + "\\" +strAccessName;
                                if (File.Exists(strAccessPath))
                                {                            
                                    cCommonFunctions.ShowMessageBox("This database already exists.", MessageBoxButtons.OK);
                                    return;
                                }
                            }
                            else
                            {
                                cCommonFunctions.ShowMessageBox("This is not a valid path", MessageBoxButtons.OK);
                                return;
                            }
                        }
                        else
                        {
                            // Existing database: the path box must name an existing file,
                            // otherwise the not-a-valid-database message appears.
                            strAccessPath = this.txtAccesssPath.Text;
                            if (!File.Exists(strAccessPath))
                            {
                                cCommonFunctions.ShowMessageBox("This is not a valid [PRODUCT] database.".Replace("[PRODUCT]", OwnerProject), MessageBoxButtons.OK);
                                return; 
                            }
                        }

                        objCInfo.IsNewDataBase = !chkExistingAccessDB.Checked;

                        if (cCommonFunctions.Is64Bit)
                        {
                            objCInfo.StrConnectionDBPath = strAccessPath;
                        }
                        else
                        {
                            objCInfo.StrConnectionDBPath = strAccessPath;
                        }

                        // Access connections carry no credentials, so the user, password and
                        // domain fields are emptied and authentication is set to Windows.
                        objCInfo.ConnectionType = cConnectionInfo.DBConnectionType.AccessConnection;
                        objCInfo.DBUserName = "";
                        objCInfo.DBPassword = "";
                        objCInfo.SPDomain = "";
                        objCInfo.SPAuthentication = cCommonFunctions.enmSPAuthType.Windows;
                    }
                    else
                    {
                        cCommonFunctions.ShowMessageBox("Please give the path for the .mdb file", MessageBoxButtons.OK);
                        return;
                    }
                    this.IsOKClicked = true;
                    this.Close();

                    return;
                    
                }
                else if (this.rbSQL.Checked)
                {
                    // SQL path: both server and database name are required, and an empty one gets
                    // its own message below. DatabaseName and strSQLname are set only when a new
                    // database is chosen.
                    if (txtSQLSName.Text != "" && txtSQLdatebasename.Text != "")
                    {
                        int result;
                        cValidationClient objValidation = new cValidationClient();

                        objCInfo.IsNewDataBase = !chkExistingSQL.Checked;

                        if (!this.chkExistingSQL.Checked)
                        {
                            if (cCommonFunctions.IsSpecialCharacterExist(this.txtSQLdatebasename.Text) == true)
                            {
                                cCommonFunctions.ShowMessageBox("Please do not use special characters in database name.", MessageBoxButtons.OK);
                                return;
                            }
                            // When the validation result is not 0, nothing more happens here and
                            // the dialog stays open.
                            result = objValidation.SQLServerLogonValidation(true, this.blnEnabled, this.txtSQLSName.Text, this.txtSQLdatebasename.Text, this.txtSQLUserName.Text, this.txtSQLPassword.Text, this.MessagetoEnterSQLServerName, this.MessagetoEnterDatabaseName, this.MessageToEnterUserName, this.MessageTOEnteryPassword);

                            if (result == 0)
                            {
                                // New database: if BuildSQLConnection(true) already connects, the
                                // name is treated as taken, the box is cleared and focused.
                                // Otherwise BuildSQLConnection(false) must connect before the form
                                // closes.
                                string strSQLConnection = BuildSQLConnection(true);
                                objCInfo.ConnectionType = cConnectionInfo.DBConnectionType.SQLConnection;
                                objCInfo.StrConnectionDBPath = strSQLConnection;
                                cDataBaseCommands objCheckDBExist = new cDataBaseCommands(strSQLConnection);                           

                                if (!objCheckDBExist.CheckConnection())
                                {
                                    string strSQLConnection1 = BuildSQLConnection(false);
                                    objCInfo.ConnectionType = cConnectionInfo.DBConnectionType.SQLConnection;
                                    objCInfo.StrConnectionDBPath = strSQLConnection1;
                                    cDataBaseCommands objCheckDBExist1 = new cDataBaseCommands(strSQLConnection1);


                                    if (!objCheckDBExist1.CheckConnection())
                                    {
                                        cCommonFunctions.ShowMessageBox("[PRODUCT] cannot connect to the database. Please check your login details and try again.".Replace("[PRODUCT]", cCommonFunctions.ProductName), MessageBoxButtons.OK);
                                        return;
                                    }


                                    // The final connection string is rebuilt with false, the same
                                    // variant that just connected.
                                    strSQLname = txtSQLdatebasename.Text;
                                    if (string.IsNullOrEmpty(strSQLname))
                                    {
                                        strSQLname = this.SQLDBName;
                                    }
                                    objCInfo.DatabaseName = strSQLname;
                                    objCInfo.StrConnectionDBPath = BuildSQLConnection(false);
                                    objCInfo.ConnectionType = cConnectionInfo.DBConnectionType.SQLConnection;
                                    this.IsOKClicked = true;
                                    this.Close();
                                    return;
                                }
                                else
                                {
                                    cCommonFunctions.ShowMessageBox("A database with this name already exists. Please use another database name.", MessageBoxButtons.OK);
                                    txtSQLdatebasename.Text = "";
                                    txtSQLdatebasename.Focus();
                                    return;
                                }


                            }
                        }
                        else
                        {
                            result = objValidation.SQLServerLogonValidation(true, this.blnEnabled, this.txtSQLSName.Text, this.txtSQLdatebasename.Text, this.txtSQLUserName.Text, this.txtSQLPassword.Text, this.MessagetoEnterSQLServerName, this.MessagetoEnterDatabaseName, this.MessageToEnterUserName, this.MessageTOEnteryPassword);

                            if (result == 0)
                            {
                                // Existing database: a single check with BuildSQLConnection(true).
                                // Success closes the form with that string in objCInfo.
                                string strSQLConnection = BuildSQLConnection(true);
                                objCInfo.ConnectionType = cConnectionInfo.DBConnectionType.SQLConnection;
                                objCInfo.StrConnectionDBPath = strSQLConnection;
                                cDataBaseCommands objCheckDBExist = new cDataBaseCommands(strSQLConnection);                                

                                if (objCheckDBExist.CheckConnection())
                                {
                                    this.IsOKClicked = true;

                                    this.Close();
                                }
                                else
                                {
                                    cCommonFunctions.ShowMessageBox("[PRODUCT] cannot connect to the database. Please check your login details and try again.".Replace("[PRODUCT]", cCommonFunctions.ProductName), MessageBoxButtons.OK);
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (txtSQLSName.Text == "")
                        {
                            cCommonFunctions.ShowMessageBox("Please enter a valid server name for the SQL file.", MessageBoxButtons.OK);
                        }
                        else if (this.txtSQLdatebasename.Text == "")
                        {
                            cCommonFunctions.ShowMessageBox("Please enter a valid database name for the SQL file.", MessageBoxButtons.OK);
                        }
                        return;
                    }
                }


            }
            catch (Exception ex)
            {

                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
            }

        }

        /// <summary>
        /// objCInfo is cleared here, and FormClosing clears it again because IsOKClicked is still
        /// false.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnCancel_Click", this.GetType().FullName, "", ""))
                return;
            try
            {
                objCInfo = null;

                this.Close();
            }
            catch (Exception ex)
            {

                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
            }

        }

         

        private void chkChkIntegratedSecurity_CheckedChanged(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("chkChkIntegratedSecurity_CheckedChanged", this.GetType().FullName, "", ""))
                return;
            try
            {
                // Turning integrated security on empties and disables the user and password boxes.
                // Turning it off only enables them, so earlier text does not come back.
                if (this.chkChkIntegratedSecurity.Checked)
                {                    
                    this.txtSQLUserName.Text = "";
                    this.txtSQLPassword.Text = "";
                    this.txtSQLUserName.Enabled = false;
                    this.txtSQLPassword.Enabled = false;
                    chkIntegratedSecurity = true;
                }
                else
                {
                    this.txtSQLUserName.Enabled = true;
                    this.txtSQLPassword.Enabled = true;
                    chkIntegratedSecurity = false;
                }
            }
            catch (Exception ex)
            {

                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }
        
        /// <summary>
        /// Checking it unchecks rbAccess and rbSP and hides the example box. When blnExempleData is
        /// true, the box ends up visible exactly when no existing SQL database is chosen. It is
        /// unchecked in every case.
        /// </summary>
        private void chkExistingSQL_CheckedChanged(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("chkExistingSQL_CheckedChanged", this.GetType().FullName, "", ""))
                return;
            try
            {
                if (this.chkExistingSQL.Checked == true)
                {
                    this.rbAccess.Checked = false;
                    this.rbSP.Checked = false;
                    this.chkExample.Visible = false;
                    this.chkExample.Checked = false;
                }
                else
                {
                    if (blnExempleData)
                    {
                        this.chkExample.Visible = true;
                    }
                }

                if (blnExempleData)
                {
                    this.chkExample.Visible = !chkExistingSQL.Checked;
                }
                this.chkExample.Checked = false;
            }
            catch (Exception ex)
            {

                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }
        
        private void chkExistingAccessDB_CheckedChanged(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("chkExistingAccessDB_CheckedChanged", this.GetType().FullName, "", ""))
                return;
            try
            {
                // Checking it unchecks rbSQL and rbSP. Outside DisableNewDB mode it also clears
                // chkExistingSQL, while in re-setup mode both existing-database boxes stay
                // checked.
                if (this.chkExistingAccessDB.Checked == true)
                {
                    this.rbSQL.Checked = false;
                    this.rbSP.Checked = false;

                    if (!DisableNewDB)
                    {
                        this.chkExistingSQL.Checked = false;
                    }
                }
                // When example data is allowed, the box is visible only while a new Access
                // database is chosen, and it is unchecked on every change.
                if (blnExempleData)
                {
                    this.chkExample.Visible = !chkExistingAccessDB.Checked;
                    this.chkExample.Checked = false;
                }
            }
            catch (Exception ex)
            {

                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }
        
        private void chkExample_CheckedChanged(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("chkExample_CheckedChanged", this.GetType().FullName, "", ""))
                return;
            try
            {
                if (this.chkExample.Checked)
                {
                    this.LoadExampleData = true;
                }
                else
                {
                    this.LoadExampleData = false;
                }
            }
            catch (Exception ex)
            {

                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }
#endregion " Button Events"


        /// <summary>
        /// Runs on every close (OK, Cancel, Esc or the title bar). Unless a successful OK set
        /// IsOKClicked, objCInfo is cleared, so the caller gets null for anything else.
        /// </summary>
        private void frmSharingOption_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("frmSharingOption_FormClosing", this.GetType().FullName, "", ""))
                return;
            try
            {
                if (!this.IsOKClicked)
                {
                    objCInfo = null;
                }
            }
            catch (Exception ex)
            {

                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }
    }
}
