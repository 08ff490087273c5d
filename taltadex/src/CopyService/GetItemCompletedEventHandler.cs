using System.CodeDom.Compiler;

namespace taltadex.CopyService
{
    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetItemCompletedEventHandler(object sender, GetItemCompletedEventArgs e);
}
