// Event data of the error-log web service's completed events (the service proxy is not in the code).
namespace taltadex.ErrorHandling
{
    public class EchoStringAndDateCompletedEventArgs : System.EventArgs { }
    public class LogDownloadCompletedEventArgs : System.EventArgs { }
    public class WriteLogJSCompletedEventArgs : System.EventArgs { }
    public class Write_LogCompletedEventArgs : System.EventArgs { }
}
