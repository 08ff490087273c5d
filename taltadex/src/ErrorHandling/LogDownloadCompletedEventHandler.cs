using System.CodeDom.Compiler;

namespace taltadex.ErrorHandling
{
    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public delegate void LogDownloadCompletedEventHandler(object sender, LogDownloadCompletedEventArgs e);
}
