// Stand-in for the claims (Office 365) sign-in helper: no online identity service can be reached here. It signs in
// by giving the site a FedAuth cookie that names the user; CSOM requests (ExecutingWebRequest) and the SOAP
// proxies (CookieContainer) carry it, and the SharePoint stand-ins take the user from it.
using System;
using System.Net;
using Microsoft.SharePoint.Client;

namespace taltadex
{
    public class MsOnlineClaimsHelper
    {
        public MsOnlineClaimsHelper(string url, string username, string password)
        {
            CookieContainer = new CookieContainer();
            CookieContainer.Add(new Uri(url), new Cookie("FedAuth", Uri.EscapeDataString(username ?? ""), "/"));
        }

        public CookieContainer CookieContainer { get; private set; }

        public void clientContext_ExecutingWebRequest(object sender, WebRequestEventArgs e)
        {
            e.WebRequestExecutor.WebRequest.CookieContainer = CookieContainer;
        }
    }
}
