/*
 * Pairs a parent string with a child string as plain data.
 */
namespace CBCommonCodes
{
    public class cAutoBooking
    {
        public string Parent { get; set; }
        public string Child { get; set; }
    }
}
