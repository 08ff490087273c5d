/*
 * Holds proxy host, port, an IE-proxy flag and an enabled state for SharePoint connections.
 */
using System.Windows.Forms;
using Microsoft.Win32;

namespace taltadex
{
    public class cSharePointProxy
    {
        public enum ProxyEnabled
        {
            ProxyDisable = 0, ProxyEnable = 1
        }
        public string ProxyHOST { get; set; }
        public string ProxyPort { get; set; }
        public int ProxyUseIE { get; set; }
        public ProxyEnabled ProxyStatus { get; set; }
    }
}
