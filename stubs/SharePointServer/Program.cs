// Stand-in for a SharePoint server's SOAP services, for the calls the code makes: Lists.AddAttachment
// (_vti_bin/lists.asmx), Copy.CopyIntoItems (copy.asmx) and Authentication.Login (authentication.asmx), answered on
// http://127.0.0.1:<port>/ over the SharePoint stand-in's file store (SpStore.cs, shared with the CSOM stand-in).
// Start: mono SharePointServer.exe [port] [site path ...]   (port also from SHAREPOINT_STANDIN_PORT, default 8080;
// site path default /sites/kanban). Each site is made in the store if missing; its URL is
// http://127.0.0.1:<port><site path>. The site of a call is the part of the URL before /_vti_bin/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Microsoft.SharePoint.Client;

namespace SharePointServer
{
    static class Program
    {
        static readonly XNamespace Sp = "http://schemas.microsoft.com/sharepoint/soap/", Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SHAREPOINT_STANDIN_PORT");
            if (string.IsNullOrEmpty(port)) port = "8080";
            string host = "http://127.0.0.1:" + int.Parse(port);
            foreach (string site in args.Length > 1 ? args.Skip(1) : new[] { "/sites/kanban" })
            {
                using (SpStore.Open(host + "/" + site.Trim('/'), true)) { }
                Console.WriteLine("SharePoint stand-in site: " + host + "/" + site.Trim('/') + "  (store " + SpStore.Root + ")");
            }
            var listener = new HttpListener();
            listener.Prefixes.Add(host + "/");
            listener.Start();
            while (true)
            {
                HttpListenerContext c = listener.GetContext();
                string reply;
                int status = 200;
                try { reply = Answer(c); }
                catch (Exception e)
                {
                    status = 500;
                    reply = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message)).ToString();
                }
                Console.WriteLine(DateTime.Now.ToString("T") + " " + c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath + " " + status);
                byte[] b = new UTF8Encoding(false).GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                    + new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", XElement.Parse(reply))));
                c.Response.StatusCode = status;
                c.Response.ContentType = "text/xml; charset=utf-8";
                c.Response.OutputStream.Write(b, 0, b.Length);
                c.Response.Close();
            }
        }

        /// <summary>Runs one SOAP call and returns the body of its response.</summary>
        static string Answer(HttpListenerContext c)
        {
            // The method is chosen from the body element alone, so each of the three answers at
            // any path, with or without its .asmx. A real server answers only the methods of the
            // service the URL names.
            XElement call = XDocument.Load(c.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
            Func<string, string> arg = n => (string)call.Element(Sp + n);
            string path = c.Request.Url.AbsolutePath;
            int cut = path.IndexOf("/_vti_bin/", StringComparison.OrdinalIgnoreCase);
            string site = "http://" + c.Request.Url.Authority + (cut >= 0 ? path.Substring(0, cut) : path);
            Cookie auth = c.Request.Cookies["FedAuth"];
            // A call without the cookie runs as the account this process runs under, where a real
            // server would require authentication.
            string user = auth != null && auth.Value != "" ? Uri.UnescapeDataString(auth.Value) : Environment.UserName;
            switch (call.Name.LocalName)
            {
                case "Login":
                    // Any password is accepted and NoError is always reported, and the cookie
                    // holds just the user name. A real server checks the credentials, can answer
                    // PasswordNotMatch and issues an opaque token.
                    c.Response.AppendHeader("Set-Cookie", "FedAuth=" + Uri.EscapeDataString(arg("username")) + "; path=/");
                    return Result("Login", new XElement(Sp + "CookieName", "FedAuth"), new XElement(Sp + "ErrorCode", "NoError"));
                case "AddAttachment":
                    using (SpStore s = SpStore.Open(site, false))
                    {
                        XElement list = s.FindList(arg("listName"));
                        if (list == null) throw new ArgumentException("List does not exist: " + arg("listName"));
                        string url = s.PutFile(SpStore.A(list, "Url") + "/Attachments/" + int.Parse(arg("listItemID")) + "/" + arg("fileName"),
                            Convert.FromBase64String(arg("attachment")), user, null);
                        return Result("AddAttachment", url.Substring(SpStore.A(s.Site, "Path").TrimEnd('/').Length + 1));
                    }
                case "CopyIntoItems":
                    using (SpStore s = SpStore.Open(site, false))
                    {
                        byte[] data = Convert.FromBase64String(arg("Stream"));
                        var fields = call.Element(Sp + "Fields").Elements().Select(f => new KeyValuePair<string, string>((string)f.Attribute("InternalName"), (string)f.Attribute("Value"))).ToList();
                        var results = new List<XElement>();
                        foreach (XElement d in call.Element(Sp + "DestinationUrls").Elements())
                        {
                            try { s.PutFile(d.Value, data, user, fields); results.Add(new XElement(Sp + "CopyResult", new XAttribute("ErrorCode", "Success"))); }
                            catch (Exception e) { results.Add(new XElement(Sp + "CopyResult", new XAttribute("ErrorCode", "DestinationInvalid"), new XAttribute("ErrorMessage", e.Message))); }
                        }
                        return new XElement(Sp + "CopyIntoItemsResponse", new XElement(Sp + "CopyIntoItemsResult", 0), new XElement(Sp + "Results", results)).ToString();
                    }
                default:
                    throw new NotSupportedException("The stand-in does not answer " + call.Name.LocalName + ".");
            }
        }

        static string Result(string op, params object[] content)
        {
            return new XElement(Sp + (op + "Response"), new XElement(Sp + (op + "Result"), content)).ToString();
        }
    }
}
