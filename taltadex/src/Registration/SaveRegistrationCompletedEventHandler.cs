namespace taltadex.Registration
{
    using System.CodeDom.Compiler;

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public delegate void SaveRegistrationCompletedEventHandler(object sender, SaveRegistrationCompletedEventArgs e);
}
