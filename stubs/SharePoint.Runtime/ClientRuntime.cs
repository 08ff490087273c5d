// Stand-in for SharePoint's client runtime (Microsoft.SharePoint.Client.Runtime): the request queue that
// Load/ExecuteQuery work on, sign-in settings and the web-request hook. The object model and its file
// store are in stubs/SharePoint (Microsoft.SharePoint.Client).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security;

[assembly: InternalsVisibleTo("Microsoft.SharePoint.Client")]

namespace Microsoft.SharePoint.Client
{
    /// <summary>
    /// Queued requests run in memory here, not on a server: ExecuteQuery creates the ProcessQuery
    /// web request only so that ExecutingWebRequest handlers can see and change it, and keeps it in
    /// LastRequest. It never sends that request; it then runs each queued action in turn. Real
    /// SharePoint sends the whole batch to the server in one request.
    /// </summary>
    public class ClientRuntimeContext : IDisposable
    {
        readonly List<Action> pending = new List<Action>();
        internal WebRequestExecutor LastRequest;

        public ClientRuntimeContext(string webFullUrl) { Url = webFullUrl; }

        public string Url { get; private set; }
        public ICredentials Credentials { get; set; }
        public ClientAuthenticationMode AuthenticationMode { get; set; }
        public FormsAuthenticationLoginInfo FormsAuthenticationLoginInfo { get; set; }
        /// <summary>Version of the stand-in "server" (SharePoint 2016 level).</summary>
        public Version ServerLibraryVersion { get { return new Version(16, 0, 0, 0); } }
        public event EventHandler<WebRequestEventArgs> ExecutingWebRequest;

        /// <summary>Queues a check that the object exists (and, for queries, their evaluation); the retrievals are ignored: every property is read from the store.</summary>
        public void Load<T>(T clientObject, params Expression<Func<T, object>>[] retrievals) where T : ClientObject
        {
            if (clientObject == null) throw new ArgumentNullException("clientObject");
            if (clientObject.Check != null) pending.Add(clientObject.Check);
        }

        public IEnumerable<T> LoadQuery<T>(IEnumerable<T> clientObjects) where T : ClientObject
        {
            var o = clientObjects as ClientObject;
            if (o != null && o.Check != null) pending.Add(o.Check);
            return new Deferred<T>(clientObjects);
        }

        internal void Enqueue(Action a) { pending.Add(a); }

        /// <summary>Raises ExecutingWebRequest, then runs the queued requests in order; the first failure stops the rest.</summary>
        public virtual void ExecuteQuery()
        {
            var e = new WebRequestEventArgs(new WebRequestExecutor((HttpWebRequest)WebRequest.Create(Url.TrimEnd('/') + "/_vti_bin/client.svc/ProcessQuery")));
            if (ExecutingWebRequest != null) ExecutingWebRequest(this, e);
            LastRequest = e.WebRequestExecutor;
            Action[] now = pending.ToArray();
            pending.Clear();
            foreach (Action a in now) a();
        }

        public void Dispose() { pending.Clear(); }

        class Deferred<T> : IEnumerable<T>
        {
            readonly IEnumerable<T> src;
            public Deferred(IEnumerable<T> s) { src = s; }
            public IEnumerator<T> GetEnumerator() { return src.ToList().GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }
    }

    public abstract class ClientObject
    {
        internal Action Check;
    }

    /// <summary>A collection whose members are read from the store when it is used.</summary>
    public abstract class ClientObjectCollection<T> : ClientObject, IEnumerable<T>
    {
        internal Func<IList<T>> Source;
        public int Count { get { return Source().Count; } }
        public T this[int index] { get { return Source()[index]; } }
        public IEnumerator<T> GetEnumerator() { return Source().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ClientResult<T>
    {
        public T Value { get; internal set; }
    }

    public enum ClientAuthenticationMode { Default, FormsAuthentication, Anonymous }

    public class FormsAuthenticationLoginInfo
    {
        public FormsAuthenticationLoginInfo(string loginName, string password) { LoginName = loginName; Password = password; }
        public string LoginName { get; set; }
        public string Password { get; set; }
    }

    public class SharePointOnlineCredentials : ICredentials
    {
        readonly SecureString password;
        public SharePointOnlineCredentials(string username, SecureString password) { UserName = username; this.password = password; }
        public string UserName { get; private set; }
        public NetworkCredential GetCredential(Uri uri, string authType) { return new NetworkCredential(UserName, password); }
    }

    public class WebRequestEventArgs : EventArgs
    {
        public WebRequestEventArgs(WebRequestExecutor executor) { WebRequestExecutor = executor; }
        public WebRequestExecutor WebRequestExecutor { get; private set; }
    }

    public class WebRequestExecutor
    {
        public WebRequestExecutor(HttpWebRequest request) { WebRequest = request; }
        public HttpWebRequest WebRequest { get; private set; }
    }
}
