namespace taltadex
{
    partial class frmSharingOption
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSharingOption));
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.productImage = new System.Windows.Forms.PictureBox();
            this.lblCommonText = new System.Windows.Forms.Label();
            this.rbSP = new System.Windows.Forms.RadioButton();
            this.rbAccess = new System.Windows.Forms.RadioButton();
            this.rbSQL = new System.Windows.Forms.RadioButton();
            this.lblSPUrl = new System.Windows.Forms.Label();
            this.lblSPLogin = new System.Windows.Forms.Label();
            this.lblSPPassword = new System.Windows.Forms.Label();
            this.lblSPUserName = new System.Windows.Forms.Label();
            this.lblSPDomain = new System.Windows.Forms.Label();
            this.txtSharePointPath = new System.Windows.Forms.TextBox();
            this.txtSPUsername = new System.Windows.Forms.TextBox();
            this.txtSPDomain = new System.Windows.Forms.TextBox();
            this.txtSPPassword = new System.Windows.Forms.TextBox();
            this.cmbSPLogin = new System.Windows.Forms.ComboBox();
            this.imgSP = new System.Windows.Forms.PictureBox();
            this.imgAccess = new System.Windows.Forms.PictureBox();
            this.imgSQL = new System.Windows.Forms.PictureBox();
            this.lblSPText = new System.Windows.Forms.Label();
            this.panelSharePoint = new System.Windows.Forms.Panel();
            this.btnSPTest = new System.Windows.Forms.Button();
            this.panelAccess = new System.Windows.Forms.Panel();
            this.GBSharePointProcess = new System.Windows.Forms.GroupBox();
            this.iDleProgressBar1 = new System.Windows.Forms.PictureBox();
            this.lblSPProcess = new System.Windows.Forms.Label();
            this.chkExistingAccessDB = new System.Windows.Forms.CheckBox();
            this.btnAccessBrowes = new System.Windows.Forms.Button();
            this.lblAccessText = new System.Windows.Forms.Label();
            this.txtAccesssPath = new System.Windows.Forms.TextBox();
            this.lblAccessPath = new System.Windows.Forms.Label();
            this.panlSQL = new System.Windows.Forms.Panel();
            this.chkExistingSQL = new System.Windows.Forms.CheckBox();
            this.lblSQLText = new System.Windows.Forms.Label();
            this.btnSQLTest = new System.Windows.Forms.Button();
            this.txtSQLdatebasename = new System.Windows.Forms.TextBox();
            this.txtSQLUserName = new System.Windows.Forms.TextBox();
            this.txtSQLPassword = new System.Windows.Forms.TextBox();
            this.txtSQLSName = new System.Windows.Forms.TextBox();
            this.chkChkIntegratedSecurity = new System.Windows.Forms.CheckBox();
            this.lblSQLUsername = new System.Windows.Forms.Label();
            this.lblSQLPassword = new System.Windows.Forms.Label();
            this.lblSQLDbname = new System.Windows.Forms.Label();
            this.lblSQLSever = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.chkExample = new System.Windows.Forms.CheckBox();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.productImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgSP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgAccess)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgSQL)).BeginInit();
            this.panelSharePoint.SuspendLayout();
            this.panelAccess.SuspendLayout();
            this.GBSharePointProcess.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iDleProgressBar1)).BeginInit();
            this.panlSQL.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            this.bottomPanel.BackColor = System.Drawing.Color.Transparent;
            this.bottomPanel.BackgroundImage = global::taltadex.Properties.Resources.Bottom;
            this.bottomPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bottomPanel.Controls.Add(this.btnCancel);
            this.bottomPanel.Controls.Add(this.btnOk);
            this.bottomPanel.Controls.Add(this.productImage);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 433);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(675, 58);
            this.bottomPanel.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(577, 22);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(497, 22);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 25);
            this.btnOk.TabIndex = 10;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // productImage
            // 
            this.productImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.productImage.Location = new System.Drawing.Point(11, 5);
            this.productImage.Name = "productImage";
            this.productImage.Size = new System.Drawing.Size(193, 50);
            this.productImage.TabIndex = 0;
            this.productImage.TabStop = false;
            // 
            // lblCommonText
            // 
            this.lblCommonText.BackColor = System.Drawing.Color.Transparent;
            this.lblCommonText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCommonText.Location = new System.Drawing.Point(8, 8);
            this.lblCommonText.Name = "lblCommonText";
            this.lblCommonText.Size = new System.Drawing.Size(650, 102);
            this.lblCommonText.TabIndex = 1;
            this.lblCommonText.Text = resources.GetString("lblCommonText.Text");
            // 
            // rbSP
            // 
            this.rbSP.AutoSize = true;
            this.rbSP.BackColor = System.Drawing.Color.Transparent;
            this.rbSP.Checked = true;
            this.rbSP.Location = new System.Drawing.Point(17, 120);
            this.rbSP.Name = "rbSP";
            this.rbSP.Size = new System.Drawing.Size(152, 17);
            this.rbSP.TabIndex = 2;
            this.rbSP.TabStop = true;
            this.rbSP.Text = "A Microsoft SharePoint site";
            this.rbSP.UseVisualStyleBackColor = false;
            this.rbSP.CheckedChanged += new System.EventHandler(this.rbSP_CheckedChanged);
            // 
            // rbAccess
            // 
            this.rbAccess.AutoSize = true;
            this.rbAccess.BackColor = System.Drawing.Color.Transparent;
            this.rbAccess.Location = new System.Drawing.Point(16, 356);
            this.rbAccess.Name = "rbAccess";
            this.rbAccess.Size = new System.Drawing.Size(163, 17);
            this.rbAccess.TabIndex = 3;
            this.rbAccess.TabStop = true;
            this.rbAccess.Text = "A Microsoft Access database";
            this.rbAccess.UseVisualStyleBackColor = false;
            this.rbAccess.CheckedChanged += new System.EventHandler(this.rbAccess_CheckedChanged);
            // 
            // rbSQL
            // 
            this.rbSQL.AutoSize = true;
            this.rbSQL.BackColor = System.Drawing.Color.Transparent;
            this.rbSQL.Location = new System.Drawing.Point(16, 393);
            this.rbSQL.Name = "rbSQL";
            this.rbSQL.Size = new System.Drawing.Size(183, 17);
            this.rbSQL.TabIndex = 4;
            this.rbSQL.TabStop = true;
            this.rbSQL.Text = "A Microsoft SQL Server database";
            this.rbSQL.UseVisualStyleBackColor = false;
            this.rbSQL.CheckedChanged += new System.EventHandler(this.rbSQL_CheckedChanged);
            // 
            // lblSPUrl
            // 
            this.lblSPUrl.AutoSize = true;
            this.lblSPUrl.Location = new System.Drawing.Point(28, 5);
            this.lblSPUrl.Name = "lblSPUrl";
            this.lblSPUrl.Size = new System.Drawing.Size(29, 13);
            this.lblSPUrl.TabIndex = 5;
            this.lblSPUrl.Text = "URL";
            // 
            // lblSPLogin
            // 
            this.lblSPLogin.AutoSize = true;
            this.lblSPLogin.Location = new System.Drawing.Point(345, 52);
            this.lblSPLogin.Name = "lblSPLogin";
            this.lblSPLogin.Size = new System.Drawing.Size(78, 13);
            this.lblSPLogin.TabIndex = 6;
            this.lblSPLogin.Text = "Authentication ";
            this.lblSPLogin.Visible = false;
            // 
            // lblSPPassword
            // 
            this.lblSPPassword.AutoSize = true;
            this.lblSPPassword.Location = new System.Drawing.Point(345, 31);
            this.lblSPPassword.Name = "lblSPPassword";
            this.lblSPPassword.Size = new System.Drawing.Size(53, 13);
            this.lblSPPassword.TabIndex = 7;
            this.lblSPPassword.Text = "Password";
            // 
            // lblSPUserName
            // 
            this.lblSPUserName.AutoSize = true;
            this.lblSPUserName.Location = new System.Drawing.Point(28, 29);
            this.lblSPUserName.Name = "lblSPUserName";
            this.lblSPUserName.Size = new System.Drawing.Size(58, 13);
            this.lblSPUserName.TabIndex = 8;
            this.lblSPUserName.Text = "User name";
            // 
            // lblSPDomain
            // 
            this.lblSPDomain.AutoSize = true;
            this.lblSPDomain.Location = new System.Drawing.Point(28, 52);
            this.lblSPDomain.Name = "lblSPDomain";
            this.lblSPDomain.Size = new System.Drawing.Size(43, 13);
            this.lblSPDomain.TabIndex = 9;
            this.lblSPDomain.Text = "Domain";
            // 
            // txtSharePointPath
            // 
            this.txtSharePointPath.Location = new System.Drawing.Point(135, 3);
            this.txtSharePointPath.Name = "txtSharePointPath";
            this.txtSharePointPath.Size = new System.Drawing.Size(507, 20);
            this.txtSharePointPath.TabIndex = 10;
            // 
            // txtSPUsername
            // 
            this.txtSPUsername.Location = new System.Drawing.Point(135, 26);
            this.txtSPUsername.Name = "txtSPUsername";
            this.txtSPUsername.Size = new System.Drawing.Size(198, 20);
            this.txtSPUsername.TabIndex = 11;
            // 
            // txtSPDomain
            // 
            this.txtSPDomain.Location = new System.Drawing.Point(135, 49);
            this.txtSPDomain.Name = "txtSPDomain";
            this.txtSPDomain.Size = new System.Drawing.Size(198, 20);
            this.txtSPDomain.TabIndex = 12;
            // 
            // txtSPPassword
            // 
            this.txtSPPassword.Location = new System.Drawing.Point(421, 26);
            this.txtSPPassword.Name = "txtSPPassword";
            this.txtSPPassword.PasswordChar = '*';
            this.txtSPPassword.Size = new System.Drawing.Size(222, 20);
            this.txtSPPassword.TabIndex = 13;
            // 
            // cmbSPLogin
            // 
            this.cmbSPLogin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSPLogin.FormattingEnabled = true;
            this.cmbSPLogin.Location = new System.Drawing.Point(421, 49);
            this.cmbSPLogin.Name = "cmbSPLogin";
            this.cmbSPLogin.Size = new System.Drawing.Size(222, 21);
            this.cmbSPLogin.TabIndex = 14;
            this.cmbSPLogin.Visible = false;
            // 
            // imgSP
            // 
            this.imgSP.BackColor = System.Drawing.Color.Transparent;
            this.imgSP.BackgroundImage = global::taltadex.Properties.Resources.sharepointlogo1;
            this.imgSP.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.imgSP.Location = new System.Drawing.Point(215, 110);
            this.imgSP.Name = "imgSP";
            this.imgSP.Size = new System.Drawing.Size(103, 33);
            this.imgSP.TabIndex = 15;
            this.imgSP.TabStop = false;
            // 
            // imgAccess
            // 
            this.imgAccess.BackColor = System.Drawing.Color.Transparent;
            this.imgAccess.BackgroundImage = global::taltadex.Properties.Resources.accesslogo1;
            this.imgAccess.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.imgAccess.Location = new System.Drawing.Point(215, 349);
            this.imgAccess.Name = "imgAccess";
            this.imgAccess.Size = new System.Drawing.Size(103, 33);
            this.imgAccess.TabIndex = 16;
            this.imgAccess.TabStop = false;
            // 
            // imgSQL
            // 
            this.imgSQL.BackColor = System.Drawing.Color.Transparent;
            this.imgSQL.BackgroundImage = global::taltadex.Properties.Resources.sqllogo1;
            this.imgSQL.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.imgSQL.Location = new System.Drawing.Point(215, 386);
            this.imgSQL.Name = "imgSQL";
            this.imgSQL.Size = new System.Drawing.Size(103, 33);
            this.imgSQL.TabIndex = 17;
            this.imgSQL.TabStop = false;
            // 
            // lblSPText
            // 
            this.lblSPText.BackColor = System.Drawing.Color.Transparent;
            this.lblSPText.Location = new System.Drawing.Point(6, 97);
            this.lblSPText.Name = "lblSPText";
            this.lblSPText.Size = new System.Drawing.Size(620, 89);
            this.lblSPText.TabIndex = 18;
            this.lblSPText.Text = resources.GetString("lblSPText.Text");
            // 
            // panelSharePoint
            // 
            this.panelSharePoint.BackColor = System.Drawing.Color.Transparent;
            this.panelSharePoint.Controls.Add(this.btnSPTest);
            this.panelSharePoint.Controls.Add(this.lblSPText);
            this.panelSharePoint.Controls.Add(this.txtSharePointPath);
            this.panelSharePoint.Controls.Add(this.lblSPUrl);
            this.panelSharePoint.Controls.Add(this.lblSPDomain);
            this.panelSharePoint.Controls.Add(this.cmbSPLogin);
            this.panelSharePoint.Controls.Add(this.lblSPPassword);
            this.panelSharePoint.Controls.Add(this.txtSPUsername);
            this.panelSharePoint.Controls.Add(this.txtSPDomain);
            this.panelSharePoint.Controls.Add(this.txtSPPassword);
            this.panelSharePoint.Controls.Add(this.lblSPLogin);
            this.panelSharePoint.Controls.Add(this.lblSPUserName);
            this.panelSharePoint.Location = new System.Drawing.Point(5, 160);
            this.panelSharePoint.Name = "panelSharePoint";
            this.panelSharePoint.Size = new System.Drawing.Size(656, 192);
            this.panelSharePoint.TabIndex = 19;
            // 
            // btnSPTest
            // 
            this.btnSPTest.Location = new System.Drawing.Point(576, 72);
            this.btnSPTest.Name = "btnSPTest";
            this.btnSPTest.Size = new System.Drawing.Size(68, 22);
            this.btnSPTest.TabIndex = 19;
            this.btnSPTest.Text = "Test";
            this.btnSPTest.UseVisualStyleBackColor = true;
            this.btnSPTest.Click += new System.EventHandler(this.btnSPTest_Click);
            // 
            // panelAccess
            // 
            this.panelAccess.BackColor = System.Drawing.Color.Transparent;
            this.panelAccess.Controls.Add(this.GBSharePointProcess);
            this.panelAccess.Controls.Add(this.chkExistingAccessDB);
            this.panelAccess.Controls.Add(this.btnAccessBrowes);
            this.panelAccess.Controls.Add(this.lblAccessText);
            this.panelAccess.Controls.Add(this.txtAccesssPath);
            this.panelAccess.Controls.Add(this.lblAccessPath);
            this.panelAccess.Location = new System.Drawing.Point(8, 153);
            this.panelAccess.Name = "panelAccess";
            this.panelAccess.Size = new System.Drawing.Size(653, 156);
            this.panelAccess.TabIndex = 19;
            // 
            // GBSharePointProcess
            // 
            this.GBSharePointProcess.BackColor = System.Drawing.Color.Transparent;
            this.GBSharePointProcess.Controls.Add(this.iDleProgressBar1);
            this.GBSharePointProcess.Controls.Add(this.lblSPProcess);
            this.GBSharePointProcess.Location = new System.Drawing.Point(190, 29);
            this.GBSharePointProcess.Name = "GBSharePointProcess";
            this.GBSharePointProcess.Size = new System.Drawing.Size(283, 104);
            this.GBSharePointProcess.TabIndex = 13;
            this.GBSharePointProcess.TabStop = false;
            this.GBSharePointProcess.Visible = false;
            // 
            // iDleProgressBar1
            // 
            this.iDleProgressBar1.BackColor = System.Drawing.Color.Transparent;
            this.iDleProgressBar1.Location = new System.Drawing.Point(32, 68);
            this.iDleProgressBar1.Name = "iDleProgressBar1";
            this.iDleProgressBar1.Size = new System.Drawing.Size(215, 17);
            this.iDleProgressBar1.TabIndex = 14;
            this.iDleProgressBar1.TabStop = false;
            // 
            // lblSPProcess
            // 
            this.lblSPProcess.Location = new System.Drawing.Point(12, 15);
            this.lblSPProcess.Name = "lblSPProcess";
            this.lblSPProcess.Size = new System.Drawing.Size(266, 36);
            this.lblSPProcess.TabIndex = 0;
            this.lblSPProcess.Text = "SP Connection";
            // 
            // chkExistingAccessDB
            // 
            this.chkExistingAccessDB.AutoSize = true;
            this.chkExistingAccessDB.Location = new System.Drawing.Point(17, 0);
            this.chkExistingAccessDB.Name = "chkExistingAccessDB";
            this.chkExistingAccessDB.Size = new System.Drawing.Size(162, 17);
            this.chkExistingAccessDB.TabIndex = 5;
            this.chkExistingAccessDB.Text = "An existing Access database";
            this.chkExistingAccessDB.UseVisualStyleBackColor = true;
            this.chkExistingAccessDB.CheckedChanged += new System.EventHandler(this.chkExistingAccessDB_CheckedChanged);
            // 
            // btnAccessBrowes
            // 
            this.btnAccessBrowes.Location = new System.Drawing.Point(569, 23);
            this.btnAccessBrowes.Name = "btnAccessBrowes";
            this.btnAccessBrowes.Size = new System.Drawing.Size(64, 25);
            this.btnAccessBrowes.TabIndex = 3;
            this.btnAccessBrowes.Text = "Browse...";
            this.btnAccessBrowes.UseVisualStyleBackColor = true;
            this.btnAccessBrowes.Click += new System.EventHandler(this.btnAccessBrowes_Click);
            // 
            // lblAccessText
            // 
            this.lblAccessText.Location = new System.Drawing.Point(1, 54);
            this.lblAccessText.Name = "lblAccessText";
            this.lblAccessText.Size = new System.Drawing.Size(652, 101);
            this.lblAccessText.TabIndex = 2;
            this.lblAccessText.Text = resources.GetString("lblAccessText.Text");
            // 
            // txtAccesssPath
            // 
            this.txtAccesssPath.Location = new System.Drawing.Point(51, 24);
            this.txtAccesssPath.Name = "txtAccesssPath";
            this.txtAccesssPath.Size = new System.Drawing.Size(511, 20);
            this.txtAccesssPath.TabIndex = 1;
            // 
            // lblAccessPath
            // 
            this.lblAccessPath.AutoSize = true;
            this.lblAccessPath.Location = new System.Drawing.Point(17, 29);
            this.lblAccessPath.Name = "lblAccessPath";
            this.lblAccessPath.Size = new System.Drawing.Size(29, 13);
            this.lblAccessPath.TabIndex = 0;
            this.lblAccessPath.Text = "Path";
            // 
            // panlSQL
            // 
            this.panlSQL.BackColor = System.Drawing.Color.Transparent;
            this.panlSQL.Controls.Add(this.chkExistingSQL);
            this.panlSQL.Controls.Add(this.lblSQLText);
            this.panlSQL.Controls.Add(this.btnSQLTest);
            this.panlSQL.Controls.Add(this.txtSQLdatebasename);
            this.panlSQL.Controls.Add(this.txtSQLUserName);
            this.panlSQL.Controls.Add(this.txtSQLPassword);
            this.panlSQL.Controls.Add(this.txtSQLSName);
            this.panlSQL.Controls.Add(this.chkChkIntegratedSecurity);
            this.panlSQL.Controls.Add(this.lblSQLUsername);
            this.panlSQL.Controls.Add(this.lblSQLPassword);
            this.panlSQL.Controls.Add(this.lblSQLDbname);
            this.panlSQL.Controls.Add(this.lblSQLSever);
            this.panlSQL.Location = new System.Drawing.Point(430, 335);
            this.panlSQL.Name = "panlSQL";
            this.panlSQL.Size = new System.Drawing.Size(656, 216);
            this.panlSQL.TabIndex = 5;
            // 
            // chkExistingSQL
            // 
            this.chkExistingSQL.AutoSize = true;
            this.chkExistingSQL.Location = new System.Drawing.Point(15, -1);
            this.chkExistingSQL.Name = "chkExistingSQL";
            this.chkExistingSQL.Size = new System.Drawing.Size(182, 17);
            this.chkExistingSQL.TabIndex = 1;
            this.chkExistingSQL.Text = "An existing SQL Server database";
            this.chkExistingSQL.UseVisualStyleBackColor = true;
            this.chkExistingSQL.CheckedChanged += new System.EventHandler(this.chkExistingSQL_CheckedChanged);
            // 
            // lblSQLText
            // 
            this.lblSQLText.Location = new System.Drawing.Point(5, 113);
            this.lblSQLText.Name = "lblSQLText";
            this.lblSQLText.Size = new System.Drawing.Size(640, 104);
            this.lblSQLText.TabIndex = 11;
            this.lblSQLText.Text = resources.GetString("lblSQLText.Text");
            // 
            // btnSQLTest
            // 
            this.btnSQLTest.Location = new System.Drawing.Point(514, 39);
            this.btnSQLTest.Name = "btnSQLTest";
            this.btnSQLTest.Size = new System.Drawing.Size(72, 25);
            this.btnSQLTest.TabIndex = 10;
            this.btnSQLTest.Text = "Test";
            this.btnSQLTest.UseVisualStyleBackColor = true;
            this.btnSQLTest.Click += new System.EventHandler(this.btnSQLTest_Click);
            // 
            // txtSQLdatebasename
            // 
            this.txtSQLdatebasename.Location = new System.Drawing.Point(114, 42);
            this.txtSQLdatebasename.Name = "txtSQLdatebasename";
            this.txtSQLdatebasename.Size = new System.Drawing.Size(339, 20);
            this.txtSQLdatebasename.TabIndex = 3;
            // 
            // txtSQLUserName
            // 
            this.txtSQLUserName.Location = new System.Drawing.Point(114, 81);
            this.txtSQLUserName.Name = "txtSQLUserName";
            this.txtSQLUserName.Size = new System.Drawing.Size(168, 20);
            this.txtSQLUserName.TabIndex = 5;
            // 
            // txtSQLPassword
            // 
            this.txtSQLPassword.Location = new System.Drawing.Point(399, 81);
            this.txtSQLPassword.Name = "txtSQLPassword";
            this.txtSQLPassword.PasswordChar = '*';
            this.txtSQLPassword.Size = new System.Drawing.Size(187, 20);
            this.txtSQLPassword.TabIndex = 6;
            // 
            // txtSQLSName
            // 
            this.txtSQLSName.Location = new System.Drawing.Point(114, 17);
            this.txtSQLSName.Name = "txtSQLSName";
            this.txtSQLSName.Size = new System.Drawing.Size(339, 20);
            this.txtSQLSName.TabIndex = 2;
            // 
            // chkChkIntegratedSecurity
            // 
            this.chkChkIntegratedSecurity.AutoSize = true;
            this.chkChkIntegratedSecurity.Location = new System.Drawing.Point(39, 62);
            this.chkChkIntegratedSecurity.Name = "chkChkIntegratedSecurity";
            this.chkChkIntegratedSecurity.Size = new System.Drawing.Size(115, 17);
            this.chkChkIntegratedSecurity.TabIndex = 4;
            this.chkChkIntegratedSecurity.Text = "Integrated Security";
            this.chkChkIntegratedSecurity.UseVisualStyleBackColor = true;
            this.chkChkIntegratedSecurity.CheckedChanged += new System.EventHandler(this.chkChkIntegratedSecurity_CheckedChanged);
            // 
            // lblSQLUsername
            // 
            this.lblSQLUsername.AutoSize = true;
            this.lblSQLUsername.Location = new System.Drawing.Point(38, 84);
            this.lblSQLUsername.Name = "lblSQLUsername";
            this.lblSQLUsername.Size = new System.Drawing.Size(58, 13);
            this.lblSQLUsername.TabIndex = 2;
            this.lblSQLUsername.Text = "User name";
            // 
            // lblSQLPassword
            // 
            this.lblSQLPassword.AutoSize = true;
            this.lblSQLPassword.Location = new System.Drawing.Point(329, 84);
            this.lblSQLPassword.Name = "lblSQLPassword";
            this.lblSQLPassword.Size = new System.Drawing.Size(53, 13);
            this.lblSQLPassword.TabIndex = 3;
            this.lblSQLPassword.Text = "Password";
            // 
            // lblSQLDbname
            // 
            this.lblSQLDbname.AutoSize = true;
            this.lblSQLDbname.Location = new System.Drawing.Point(37, 45);
            this.lblSQLDbname.Name = "lblSQLDbname";
            this.lblSQLDbname.Size = new System.Drawing.Size(53, 13);
            this.lblSQLDbname.TabIndex = 1;
            this.lblSQLDbname.Text = "Database";
            // 
            // lblSQLSever
            // 
            this.lblSQLSever.AutoSize = true;
            this.lblSQLSever.Location = new System.Drawing.Point(38, 20);
            this.lblSQLSever.Name = "lblSQLSever";
            this.lblSQLSever.Size = new System.Drawing.Size(38, 13);
            this.lblSQLSever.TabIndex = 0;
            this.lblSQLSever.Text = "Server";
            // 
            // chkExample
            // 
            this.chkExample.AutoSize = true;
            this.chkExample.BackColor = System.Drawing.Color.Transparent;
            this.chkExample.Location = new System.Drawing.Point(510, 400);
            this.chkExample.Name = "chkExample";
            this.chkExample.Size = new System.Drawing.Size(126, 17);
            this.chkExample.TabIndex = 20;
            this.chkExample.Text = "Create Example Data";
            this.chkExample.UseVisualStyleBackColor = false;
            this.chkExample.CheckedChanged += new System.EventHandler(this.chkExample_CheckedChanged);
            // 
            // frmSharingOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::taltadex.Properties.Resources._1024X768;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(675, 491);
            this.Controls.Add(this.chkExample);
            this.Controls.Add(this.panelSharePoint);
            this.Controls.Add(this.lblCommonText);
            this.Controls.Add(this.panlSQL);
            this.Controls.Add(this.panelAccess);
            this.Controls.Add(this.imgSP);
            this.Controls.Add(this.rbSP);
            this.Controls.Add(this.imgSQL);
            this.Controls.Add(this.imgAccess);
            this.Controls.Add(this.rbSQL);
            this.Controls.Add(this.rbAccess);
            this.Controls.Add(this.bottomPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSharingOption";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmSharingOption";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSharingOption_FormClosing);
            this.Load += new System.EventHandler(this.frmSharingOption_Load);
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.productImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgSP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgAccess)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgSQL)).EndInit();
            this.panelSharePoint.ResumeLayout(false);
            this.panelSharePoint.PerformLayout();
            this.panelAccess.ResumeLayout(false);
            this.panelAccess.PerformLayout();
            this.GBSharePointProcess.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.iDleProgressBar1)).EndInit();
            this.panlSQL.ResumeLayout(false);
            this.panlSQL.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel bottomPanel;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.PictureBox productImage;
        private System.Windows.Forms.Label lblCommonText;
        private System.Windows.Forms.RadioButton rbSP;
        private System.Windows.Forms.RadioButton rbAccess;
        private System.Windows.Forms.RadioButton rbSQL;
        private System.Windows.Forms.Label lblSPUrl;
        private System.Windows.Forms.Label lblSPLogin;
        private System.Windows.Forms.Label lblSPPassword;
        private System.Windows.Forms.Label lblSPUserName;
        private System.Windows.Forms.Label lblSPDomain;
        private System.Windows.Forms.TextBox txtSPUsername;
        private System.Windows.Forms.TextBox txtSPDomain;
        private System.Windows.Forms.TextBox txtSPPassword;
        private System.Windows.Forms.ComboBox cmbSPLogin;
        private System.Windows.Forms.PictureBox imgSP;
        private System.Windows.Forms.PictureBox imgAccess;
        private System.Windows.Forms.PictureBox imgSQL;
        private System.Windows.Forms.Label lblSPText;
        private System.Windows.Forms.Panel panelSharePoint;
        private System.Windows.Forms.Panel panelAccess;
        private System.Windows.Forms.Label lblAccessPath;
        private System.Windows.Forms.Label lblAccessText;
        private System.Windows.Forms.TextBox txtAccesssPath;
        private System.Windows.Forms.Button btnAccessBrowes;
        private System.Windows.Forms.Panel panlSQL;
        private System.Windows.Forms.Label lblSQLText;
        private System.Windows.Forms.Button btnSQLTest;
        private System.Windows.Forms.TextBox txtSQLdatebasename;
        private System.Windows.Forms.TextBox txtSQLUserName;
        private System.Windows.Forms.TextBox txtSQLSName;
        private System.Windows.Forms.CheckBox chkChkIntegratedSecurity;
        private System.Windows.Forms.Label lblSQLUsername;
        private System.Windows.Forms.Label lblSQLDbname;
        private System.Windows.Forms.Label lblSQLSever;
        private System.Windows.Forms.Label lblSQLPassword;
        private System.Windows.Forms.TextBox txtSQLPassword;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.CheckBox chkExistingAccessDB;
        private System.Windows.Forms.CheckBox chkExistingSQL;
        private System.Windows.Forms.Button btnSPTest;
        private System.Windows.Forms.GroupBox GBSharePointProcess;
        private System.Windows.Forms.Label lblSPProcess;
        private System.Windows.Forms.PictureBox iDleProgressBar1;
        private System.Windows.Forms.CheckBox chkExample;
        public System.Windows.Forms.TextBox txtSharePointPath;
    }
}
