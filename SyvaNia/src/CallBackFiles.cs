using System.Linq;

namespace SyvaNia
{
    /// <summary>
    /// Callback file names.
    /// </summary>
    public sealed class CallBackFiles
    {
        /// <summary>
        /// Data back from sync
        /// </summary>
        public const string RENTERASyncCallBack = "RENTERASyncCallBack.txt";

        /// <summary>
        /// Data back from add/edit command
        /// </summary>
        public const string RENTERAAddEditCallBack = "RENTERAAddEditCallBack.txt";

        /// <summary>
        /// Data back from get settings
        /// </summary>
        public const string RENTERASettingsCallBack = "RENTERASettings.txt";
    }
}
