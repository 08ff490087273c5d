// Stand-in for SharePoint's client object model (Microsoft.SharePoint.Client): the context, site, web, users and
// regional settings. ExecuteQuery runs the queued requests against the site's file store (SpStore.cs); reads come
// from the store as of the last ExecuteQuery.
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace Microsoft.SharePoint.Client
{
    /// <summary>
    /// The context reads and writes an XML site record in a local file store, not on a server.
    /// ExecuteQuery keeps the store open while the queued actions run. Properties read the store
    /// directly, so, unlike SharePoint, they can be read without being loaded first; only User
    /// reports them as not requested, and only when the user is absent.
    /// </summary>
    public class ClientContext : ClientRuntimeContext
    {
        Web web;
        Site site;
        XElement data;
        internal SpStore Store;
        internal readonly string WebPath;

        public ClientContext(string webFullUrl) : base(webFullUrl) { WebPath = SpStore.Norm(new Uri(webFullUrl).AbsolutePath); }

        public Web Web { get { return web ?? (web = new Web(this)); } }
        public Site Site { get { return site ?? (site = new Site(this)); } }

        /// <summary>The site as stored: open during ExecuteQuery, else as read by the last one.</summary>
        internal XElement Data
        {
            get
            {
                if (Store != null) return Store.Site;
                if (data == null) using (SpStore s = SpStore.Open(Url, false)) data = s.Site;
                return data;
            }
        }

        public override void ExecuteQuery()
        {
            using (SpStore s = SpStore.Open(Url, false))
            {
                Store = s;
                try { base.ExecuteQuery(); }
                finally { Store = null; data = s.Site; }
            }
        }

        /// <summary>Queues a change of the store.</summary>
        internal void Do(Action<SpStore> change) { Enqueue(() => { Store.Dirty = true; change(Store); }); }

        /// <summary>The signed-in user: forms login, online or network credentials, the claims cookie, else the Windows user.</summary>
        internal string Login
        {
            get
            {
                if (AuthenticationMode == ClientAuthenticationMode.FormsAuthentication && FormsAuthenticationLoginInfo != null) return FormsAuthenticationLoginInfo.LoginName;
                var o = Credentials as SharePointOnlineCredentials;
                if (o != null) return o.UserName;
                var n = Credentials as NetworkCredential;
                if (n != null && !string.IsNullOrEmpty(n.UserName)) return string.IsNullOrEmpty(n.Domain) ? n.UserName : n.Domain + "\\" + n.UserName;
                CookieContainer cc = LastRequest == null ? null : LastRequest.WebRequest.CookieContainer;
                Cookie c = cc == null ? null : cc.GetCookies(new Uri(Url))["FedAuth"];
                return c != null && c.Value != "" ? Uri.UnescapeDataString(c.Value) : Environment.UserName;
            }
        }
    }

    public class Site : ClientObject
    {
        readonly ClientContext ctx;
        internal Site(ClientContext c) { ctx = c; }
        public string Url { get { return SpStore.A(ctx.Data, "Url"); } }
        public string ServerRelativeUrl { get { return SpStore.A(ctx.Data, "Path"); } }
        /// <summary>
        /// Here RootWeb is the context's own web, even when the context URL names a subsite; in
        /// SharePoint it is the site collection's top-level web.
        /// </summary>
        public Web RootWeb { get { return ctx.Web; } }
    }

    public class Web : ClientObject
    {
        readonly ClientContext ctx;
        User current;
        ListCollection lists;
        FieldCollection fields;
        ContentTypeCollection types;
        RegionalSettings regional;

        internal Web(ClientContext c) { ctx = c; }

        public string Title { get { return SpStore.A(ctx.Data, "Title"); } }
        public string ServerRelativeUrl { get { return ctx.WebPath; } }
        public uint Language { get { return (uint)ctx.Data.Attribute("Language"); } }
        public User CurrentUser { get { return current ?? (current = new User(ctx, null)); } }
        public ListCollection Lists { get { return lists ?? (lists = new ListCollection(ctx)); } }
        public FieldCollection Fields { get { return fields ?? (fields = new FieldCollection(ctx, () => ctx.Data)); } }
        /// <summary>
        /// This is the same collection as Fields; in SharePoint, AvailableFields also includes
        /// fields inherited from parent webs, and AvailableContentTypes likewise includes inherited
        /// content types.
        /// </summary>
        public FieldCollection AvailableFields { get { return Fields; } }
        public ContentTypeCollection ContentTypes { get { return types ?? (types = new ContentTypeCollection(ctx, () => ctx.Data)); } }
        public ContentTypeCollection AvailableContentTypes { get { return ContentTypes; } }
        public RegionalSettings RegionalSettings { get { return regional ?? (regional = new RegionalSettings()); } }
        public User EnsureUser(string logonName) { return new User(ctx, logonName); }
        public Folder GetFolderByServerRelativeUrl(string serverRelativeUrl) { return new Folder(ctx, () => serverRelativeUrl); }
        public File GetFileByServerRelativeUrl(string serverRelativeUrl) { return new File(ctx, serverRelativeUrl); }
    }

    /// <summary>A site user; loading it adds the login to the site's users (as SharePoint does on first visit / EnsureUser).</summary>
    public class User : ClientObject
    {
        readonly ClientContext ctx;
        readonly string login;

        internal User(ClientContext c, string l)
        {
            ctx = c;
            login = l;
            Check = () => c.Store.UserId(Name);
        }

        string Name { get { return login ?? ctx.Login; } }

        XElement X
        {
            get
            {
                XElement u = ctx.Data.Element("Users").Elements().FirstOrDefault(e => SpStore.Eq(SpStore.A(e, "Login"), Name) || SpStore.Eq(SpStore.A(e, "Email"), Name) || SpStore.Eq(SpStore.A(e, "Title"), Name));
                if (u == null) throw new InvalidOperationException("The property or field has not been initialized. It has not been requested or the request has not been executed.");
                return u;
            }
        }

        public int Id { get { return (int)X.Attribute("ID"); } }
        public string LoginName { get { return SpStore.A(X, "Login"); } }
        public string Title { get { return SpStore.A(X, "Title"); } }
        public string Email { get { return SpStore.A(X, "Email"); } }
    }

    /// <summary>Regional settings of the stand-in site.</summary>
    public class RegionalSettings : ClientObject
    {
    }
}

namespace Microsoft.SharePoint.Client.Utilities
{
    public enum DateTimeFormat { ISO8601 }

    public static class Utility
    {
        /// <summary>Formats a date as the server does, when the query runs (ISO 8601, UTC).</summary>
        public static ClientResult<string> FormatDateTime(ClientRuntimeContext context, Web web, DateTime datetime, DateTimeFormat format)
        {
            var r = new ClientResult<string>();
            context.Enqueue(() => r.Value = datetime.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture));
            return r;
        }
    }
}

// The code imports these namespaces; it uses nothing from them.
namespace Microsoft.SharePoint.Client.Authentication.Tenant { internal class Imported { } }
namespace Microsoft.SharePoint.Client.Authentication.High { internal class Imported { } }
