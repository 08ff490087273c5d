namespace taltadex
{
    /// <summary>MAPI property tags read from address entries.</summary>
    public enum MAPITags
    {
        PR_BUSINESS_TELEPHONE_NUMBER = 0x3A08001E,
        PR_DEPARTMENT_NAME = 0x3A18001E,
        PR_PrimarySMTPAddress = 0x39FE001E
    }
}
