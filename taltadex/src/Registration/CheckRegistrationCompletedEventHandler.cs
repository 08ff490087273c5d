using System.CodeDom.Compiler;

namespace taltadex.Registration
{
    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public delegate void CheckRegistrationCompletedEventHandler(object sender, CheckRegistrationCompletedEventArgs e);
}
