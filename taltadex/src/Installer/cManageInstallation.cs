/*
 * Links the installer pages with the program that shows them: each page leaves the button the user
 * chose in GetSetFormAction before it hides; the copy and upgrade pages call back into the program.
 */
namespace taltadex.Installer
{
    public static class cManageInstallation
    {
        public enum FormAction { Next, Previous, Exit }

        /// <summary>The button (Next, Previous, Exit) of the page that closed last.</summary>
        public static FormAction GetSetFormAction { get; set; }

        /// <summary>Copies the files while frmStartCopy shows its progress text.</summary>
        public delegate void CopyFilesCallBack(string strComments, frmStartCopy objForm);

        /// <summary>Runs the upgrade from frmUpgrade.</summary>
        public delegate void InstallerCallBack(string strComments);
    }
}
