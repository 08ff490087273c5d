using System.CodeDom.Compiler;

namespace taltadex.ErrorHandling
{
    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public delegate void Write_LogCompletedEventHandler(object sender, Write_LogCompletedEventArgs e);
}
