using System.Data.SqlClient;
using Microsoft.Office.Interop.Outlook;
using taltadex;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;


namespace CBCommonCodes
{
    public class cCalendar
    {
        /// <summary>
        /// Resource name
        /// </summary>
        public string ResourceName { get; set; }

        /// <summary>
        /// Resource description
        /// </summary>
        public string ResourceDescHTML { get; set; }

        /// <summary>
        /// Hourly rate
        /// </summary>
        public decimal HourlyRate { get; set; }

    }
}
