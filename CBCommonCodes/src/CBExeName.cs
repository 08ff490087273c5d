namespace CBCommonCodes
{
    /// <summary>
    /// Define all Exe Name
    /// </summary>
    public static class CBExeName
    {
        /// <summary>
        /// CB Installer
        /// </summary>
        public const string CBInstaller = "Calendar Browser Installer";
        /// <summary>
        /// CB Archive
        /// </summary>
        public const string CBArchive = "Calendar Browser Archive";
        /// <summary>
        /// CB ClientTool
        /// </summary>
        public const string CBClientTool = "Calendar Browser Client Tool";
        /// <summary>
        /// CB ExampleData
        /// </summary>
        public const string CBExampleData = "Calendar Browser Example Data";
        /// <summary>
        /// CB LoadGroups
        /// </summary>
        public const string CBLoadGroups = "Calendar Browser Load Groups";
        /// <summary>
        /// CB Monitoring
        /// </summary>
        public const string CBMonitoring = "Calendar Browser Monitoring";
        /// <summary>
        /// CB OutlookHelper
        /// </summary>
        public const string CBOutlookHelper = "Calendar Browser Outlook Helper";
        /// <summary>
        /// CB Admin
        /// </summary>
        public const string CBAdmin = "Calendar Browser Settings";
        /// <summary>
        /// CB OverView
        /// </summary>
        public const string CBOverView = "Calendar Browser Overveiw";
        /// <summary>
        /// CB Description
        /// </summary>
        public const string CBDescription = "Calendar Browser Description";
    }
}
