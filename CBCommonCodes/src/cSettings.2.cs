using taltadex;

namespace CBCommonCodes
{
    public partial class cSettings
    {
        /// <summary>
        /// Licence state of the CB group: the Settings item's RegistrationStatus, then the licence check
        /// </summary>
        public cCommonFunctions.RegStatus RegistgrationStatus { get; set; }

        /// <summary>
        /// Start folder of the program that loaded the settings (names the event log)
        /// </summary>
        public string strAppPath { get; set; }
    }
}
