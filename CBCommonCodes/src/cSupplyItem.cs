/*
 * Carries one supply entry as three text values: description, rate and email.
 */
using System.Web;

namespace CBCommonCodes
{
    public class cSupplyItem
    {
        public string ItemDescription { get; set; }
        public string Rate { get; set; }
        public string Email { get; set; }
    }
}
