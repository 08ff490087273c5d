namespace taltadex
{
    /// <summary>An address-book user as cRedemption reads it.</summary>
    public class cUser
    {
        public string FullName { get; set; }
        public string Telephone { get; set; }
        public string Email { get; set; }
        public string Category { get; set; }
    }
}
