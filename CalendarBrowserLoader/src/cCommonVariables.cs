/*
 * Values the installer steps share: the install (network) folder chosen in the folder step or
 * found in the upgrade, read by the copy, settings and upgrade steps.
 */
namespace CalendarBrowserLoader
{
    public static class cCommonVariables
    {
        /// <summary>The install (network) folder; "" until a step sets it.</summary>
        public static string strSelectedFolderpath = "";
    }
}
