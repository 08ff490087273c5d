namespace taltadex
{
    /// <summary>
    /// "Please wait" window shown while the settings are loaded: the common splash with the
    /// product name as title.
    /// </summary>
    public class frmSettingsSplash : frmCommonSplash
    {
        public frmSettingsSplash() : base(cCommonFunctions.ProductName, "Loading settings. Please wait...")
        {
        }
    }
}
