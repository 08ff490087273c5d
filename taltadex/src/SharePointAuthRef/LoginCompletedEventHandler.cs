using System.CodeDom.Compiler;

namespace taltadex.SharePointAuthRef
{
    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    public delegate void LoginCompletedEventHandler(object sender, LoginCompletedEventArgs e);
}
