using System.CodeDom.Compiler;

namespace taltadex.SharePointAuthRef
{
    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    public delegate void ModeCompletedEventHandler(object sender, ModeCompletedEventArgs e);
}
