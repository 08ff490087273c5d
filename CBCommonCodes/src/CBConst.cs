namespace CBCommonCodes
{
    using System;
    /// <summary>
    /// Define all Common Constants
    /// </summary>
    public static class CBConst
    {
        /// <summary>
        /// Client Tool Updater
        /// </summary>
        public const string CBClientToolUpdater = @"CBClientToolUpdater.exe";
        /// <summary>
        /// Home page file
        /// </summary>
        public const string HOMEPAGEFILE = "CALENDARBROWSER7.HTM";
        /// <summary>
        /// Version 6 Home page file
        /// </summary>
        public const string HOMEPAGEFILEV6 = "CALENDARBROWSER.HTM";
        /// <summary>
        /// The Displayposteditem Subject
        /// </summary>
        public const string DisplayPostItemSubject = "Go to the Outlook Calendar view to use Calendar Browser";
        /// <summary>
        ///  The CBTemp Item Subject
        /// </summary>
        public const string CBTempItemSubject = @"CBTEMPITEMADD111";
        /// <summary>
        ///  The Project Saprator
        /// </summary>
        public const string ProjectSaprator = "@~@";
        /// <summary>
        /// Access database name
        /// </summary>
        public const string AccessDBName = "CBProject.mdb";
        /// <summary>
        /// SQL script file
        /// </summary>
        public const string SQLScript = "CBProjectSQL.sql";
        /// <summary>
        /// SQL script file for archive
        /// </summary>
        public const string SQLScriptForArchive = "CBDB.sql";
        /// <summary>
        /// SQL Database name
        /// </summary>
        public const string SQLDBNAME = "CBProjectSQL";
        /// <summary>
        /// DB connection file
        /// </summary>
        public const string ConnectionTxt = "DBProject.txt";
        /// <summary>
        /// DB Connection file for Archive
        /// </summary>
        public const string ConnectionTxtArchive = "DBConnection.txt";
        /// <summary>
        /// Comma special character
        /// </summary>
        public const string ReplaceComma = "~'~";
        /// <summary>
        /// Semicolon special character
        /// </summary>
        public const string ReplaceSemiColon = "~{~";
        /// <summary>
        /// Acceess database Archive
        /// </summary>
        public const string AccessDBArchive = "CBAppointments.mdb";
        /// <summary>
        /// CB Hiddent User Property
        /// </summary>
        public const string CBHiddenUSerPropertyName = "CBNWPATH";
        /// <summary>
        /// The PRODUCT NAME
        /// </summary>
        public const string PRODUCT_NAME = "Calendar Browser";
        /// <summary>
        /// CB registry path
        /// </summary>
        public const string CBRegistryPath = @"Software\taltadex.nu\CalendarBrowser";
        /// <summary>
        /// Registry check key
        /// </summary>
        public const string CheckKey = "CB";
        /// <summary>
        /// CB Folder
        /// </summary>
        public const string CBFolder = "CBFolder";
        /// <summary>
        ///  Common Code Toolbar
        /// </summary>
        public const string ErrorMessageToolbar = "Calendar Browser Common Code";
        /// <summary>
        /// The Network Path Txt file name
        /// </summary>
        public const string NetworkPathText = "NetworkPath.txt";
        /// <summary>
        /// The post item class
        /// </summary>
        public const string PostItemClass = "IPM.Post";
        /// <summary>
        ///  The Clienttool Version File name
        /// </summary>
        public const string ClientToolVersionFileName = "ClientToolVersion.txt";
        /// <summary>
        /// The Client Share Use Label First Para
        /// </summary>
        public const string SharingFromLable1Para1 = "With Calendar Browser a team can share information about bookings. When one team member has made a booking, all  members can see it in their PCs.";
        /// <summary>
        /// The Client Share Use Label Second Para
        /// </summary>
        public const string SharingFromLable2Para1 = "Please select how you want to share your project info. Calendar Browser supports all versions of Access and SQL Server. When you select the Access alternative Calendar Browser will create the database for you in the Calendar Browser server folder. If you prefer the SQL Server option, you need to have your own SQL Server, in-house or hosted.";
        /// <summary>
        /// The Client Share Use Label SQL Server Option
        /// </summary>
        public const string SharingOptionsSQLTextPara1 = @"The data will be stored in an SQL Server database. You may either configure an existing SQL Server database or let Calendar Browser create a new one.";
        /// <summary>
        /// The Client Share Use Label Access Option
        /// </summary>
        public const string SharingOptionsAccessTextPara1 = @"The data will be stored in an Access database in the Calendar Browser network folder.";
        /// <summary>
        /// The UnInstall OldClientTool
        /// </summary>
        public const string strUnInstallOldClientTool = "UnInstallOldClientTool";
        /// <summary>
        /// The Install NewClientTool
        /// </summary>
        public const string strInstallNewClientTool = "InstallNewClientTool";
        /// <summary>
        /// The CB Monitoring Exe file
        /// </summary>
        public const string CBMonitoringExe = "CBMonitoring.exe";
        /// <summary>
        /// Check Client Tool Version
        /// </summary>
        public const string CheckClienttoolVersion = "CheckClienttoolVersion";
        /// <summary>
        ///  The CB Setting Reload File
        /// </summary>
        public const string CBSettingReload = "CBSettingReload.txt";
        /// <summary>
        /// The CB ReadXML file
        /// </summary>
        public const string CBReadXML = "CBSETTINGSXML.txt";
        /// <summary>
        /// CB Applcation Folder
        /// </summary>
        public const string CBAPPFOlder = "CB";
        /// <summary>
        /// The folder write permission error message
        /// </summary>
        public const string strFolderPermissionMsg = @"You do not have write permission at [FOLDERPATH].<BR>Please get write permission from your network admin and try again.";
        /// <summary>
        /// "&lt;" operator string
        /// </summary>
        public const string strAngleOpen = "gJgYmNzZ";
        /// <summary>
        /// "&gt;" operator string
        /// </summary>
        public const string strAngleClose = "NHmSpQ5c";
        /// <summary>
        /// "&amp;" operator string
        /// </summary>
        public const string strAndpersent = "JLPejjky";
    }
}
