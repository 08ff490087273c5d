// Stand-in for Internet Explorer automation (SHDocVw): a browser that loads nothing from the network. Navigate ends at
// once with an empty document, as a page that could not be reached, and raises DownloadComplete.
using System;

namespace SHDocVw
{
    /// <summary>Takes the place of the embedded-interop marker on the declaration compiled in from 010: it is the real
    /// type here, so other assemblies must see it.</summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute() { }
        public TypeIdentifierAttribute(string scope, string identifier) { }
    }

    public class InternetExplorer
    {
        private mshtml.HTMLDocument objDocument = new mshtml.HTMLDocument();

        public dynamic Document { get { return objDocument; } }
        public bool Visible { get; set; }

        public event DWebBrowserEvents2_DownloadCompleteEventHandler DownloadComplete;

        public void Navigate(string URL, object Flags = null, object TargetFrameName = null, object PostData = null, object Headers = null)
        {
            objDocument = new mshtml.HTMLDocument();
            DWebBrowserEvents2_DownloadCompleteEventHandler h = DownloadComplete;
            if (h != null) h();
        }

        public void Quit() { }
    }
}
