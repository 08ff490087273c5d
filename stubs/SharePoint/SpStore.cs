// Stand-in for a SharePoint site's content database: the file store that the CSOM stand-in (this assembly) and the
// SOAP stand-in server (stubs/SharePointServer, which compiles this file too) share. One site per folder
// $SHAREPOINT_STANDIN_DIR/<site key> (default $HOME/.sharepoint-standin): site.xml (users, site columns, content
// types, lists with their fields, items and change log, file records) and files/<blob>; every batch of requests
// runs under the folder's lock file, so several processes can use one site.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace Microsoft.SharePoint.Client
{
    internal sealed class SpStore : IDisposable
    {
        internal XElement Site;
        internal bool Dirty;
        readonly string dir;
        SpStore(string d) { dir = d; }

        const StringComparison CI = StringComparison.OrdinalIgnoreCase;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        internal static string Root
        {
            get
            {
                string r = Environment.GetEnvironmentVariable("SHAREPOINT_STANDIN_DIR");
                return string.IsNullOrEmpty(r) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".sharepoint-standin") : r;
            }
        }

        /// <summary>Folder name of a site: host, port and path of its URL.</summary>
        internal static string KeyOf(string url)
        {
            var u = new Uri(url);
            return Regex.Replace((u.Host + "_" + u.Port + Norm(u.AbsolutePath)).ToLowerInvariant(), "[^a-z0-9.]+", "_").Trim('_');
        }

        /// <summary>Server-relative path of a URL (absolute or server-relative, escaped or not), without end slash.</summary>
        internal static string Norm(string url)
        {
            if (url.StartsWith("http:", CI) || url.StartsWith("https:", CI)) url = new Uri(url).AbsolutePath;
            url = "/" + Uri.UnescapeDataString(url.Replace('\\', '/')).Trim('/');
            return url;
        }

        internal static bool Eq(string a, string b) { return string.Equals(a, b, CI); }
        internal static string A(XElement e, string name) { return e == null ? null : (string)e.Attribute(name); }

        /// <summary>Opens a site under its lock; a site that does not exist is made only when create is set (the server does that).</summary>
        internal static SpStore Open(string url, bool create)
        {
            string d = Path.Combine(Root, KeyOf(url)), f = Path.Combine(d, "site.xml");
            if (!System.IO.File.Exists(f))
            {
                if (!create) throw new WebException("The remote server returned an error: (404) Not Found.");
                Directory.CreateDirectory(Path.Combine(d, "files"));
            }
            var s = new SpStore(d);
            string l = Path.Combine(d, "lock");
            while (true)
            {
                // The site's lock is a file that only one process can create. A lock file older
                // than 30 seconds is treated as left behind by a process that did not finish, and
                // is deleted; the loop then retries every 10 ms. SharePoint has no such lock: its
                // content database in SQL Server handles concurrent writes.
                try { new FileStream(l, FileMode.CreateNew).Dispose(); break; }
                catch (IOException)
                {
                    if (DateTime.UtcNow - System.IO.File.GetLastWriteTimeUtc(l) > TimeSpan.FromSeconds(30)) System.IO.File.Delete(l);
                    Thread.Sleep(10);
                }
            }
            try
            {
                if (System.IO.File.Exists(f)) s.Site = XElement.Load(f);
                else { s.Site = NewSite(url); s.Dirty = true; }
            }
            catch { System.IO.File.Delete(l); throw; }
            return s;
        }

        public void Dispose()
        {
            try { if (Dirty) Site.Save(Path.Combine(dir, "site.xml")); }
            finally { System.IO.File.Delete(Path.Combine(dir, "lock")); }
        }

        // Fields every list starts with (also the site columns of a new site).
        const string BaseFields = "<Fields><Field Name='ID' DisplayName='ID' Type='Counter' ReadOnly='TRUE'/>"
            + "<Field Name='Title' DisplayName='Title' Type='Text' Required='TRUE'/>"
            + "<Field Name='Modified' DisplayName='Modified' Type='DateTime' ReadOnly='TRUE'/>"
            + "<Field Name='Created' DisplayName='Created' Type='DateTime' ReadOnly='TRUE'/>"
            + "<Field Name='Author' DisplayName='Created By' Type='User' ReadOnly='TRUE'/>"
            + "<Field Name='Editor' DisplayName='Modified By' Type='User' ReadOnly='TRUE'/>"
            + "<Field Name='Attachments' DisplayName='Attachments' Type='Attachments'/>"
            + "<Field Name='ContentType' DisplayName='Content Type' Type='Computed'/>"
            + "<Field Name='FileLeafRef' DisplayName='Name' Type='File' Hidden='TRUE'/>"
            + "<Field Name='FileRef' DisplayName='URL Path' Type='Computed' Hidden='TRUE'/>"
            + "<Field Name='FileDirRef' DisplayName='Path' Type='Computed' Hidden='TRUE'/></Fields>";

        internal static XElement NewFields()
        {
            XElement f = XElement.Parse(BaseFields);
            foreach (XElement e in f.Elements()) { e.SetAttributeValue("ID", Guid.NewGuid().ToString("B")); e.SetAttributeValue("StaticName", A(e, "Name")); }
            return f;
        }

        static XElement NewSite(string url)
        {
            string path = Norm(url);
            var cts = new XElement("ContentTypes");
            foreach (string ct in new[] { "0x01|Item|Title", "0x0101|Document|FileLeafRef,Title", "0x0102|Event|Title", "0x0108|Task|Title", "0x0120|Folder|Title" })
            {
                string[] p = ct.Split('|');
                cts.Add(new XElement("ContentType", new XAttribute("ID", p[0]), new XAttribute("Name", p[1]), new XAttribute("Scope", path),
                    p[2].Split(',').Select(n => new XElement("FieldRef", new XAttribute("Name", n)))));
            }
            // A new site here always gets language 1033 and the last segment of its path as its
            // title, whereas SharePoint takes both as given when the site is created.
            return new XElement("Site", new XAttribute("Url", url.TrimEnd('/')), new XAttribute("Path", path),
                new XAttribute("Title", path.Substring(path.LastIndexOf('/') + 1)), new XAttribute("Language", 1033),
                new XAttribute("Change", 0), new XElement("Users"), NewFields(), cts);
        }

        /// <summary>A list by title, id or URL.</summary>
        internal XElement FindList(string key)
        {
            Guid g;
            bool isId = Guid.TryParse(key, out g);
            return Site.Elements("List").FirstOrDefault(l => isId ? (Guid)l.Attribute("ID") == g : Eq(A(l, "Title"), key) || Eq(A(l, "Url"), Norm(key)));
        }

        internal static XElement Field(XElement list, string name)
        {
            return list.Element("Fields").Elements().FirstOrDefault(f => Eq(A(f, "Name"), name));
        }

        internal static XElement Item(XElement list, int id)
        {
            return list.Elements("Item").FirstOrDefault(i => (int)i.Attribute("ID") == id);
        }

        internal static string Get(XElement item, string name)
        {
            return (string)item.Elements("V").FirstOrDefault(v => Eq(A(v, "n"), name));
        }

        static void Set(XElement item, string name, string value)
        {
            XElement v = item.Elements("V").FirstOrDefault(e => Eq(A(e, "n"), name));
            if (value == null) { if (v != null) v.Remove(); }
            else if (v == null) item.Add(new XElement("V", new XAttribute("n", name), value));
            else v.Value = value;
        }

        /// <summary>Id of a site user found by login, e-mail or name; a new login is added to the site's users.</summary>
        internal int UserId(string login)
        {
            XElement users = Site.Element("Users");
            XElement u = users.Elements().FirstOrDefault(e => Eq(A(e, "Login"), login) || Eq(A(e, "Email"), login) || Eq(A(e, "Title"), login));
            if (u == null)
            {
                // A login not yet among the site's users is added as it stands, with no check
                // against any directory. SharePoint's EnsureUser instead resolves a login through
                // its user directory and fails on one it cannot find. The new user's ID is one
                // above the highest so far, and its title is the text after the last backslash
                // with the membership claims prefix removed.
                int id = users.Elements().Select(e => (int)e.Attribute("ID")).DefaultIfEmpty(0).Max() + 1;
                string t = login.Substring(login.LastIndexOf('\\') + 1).Replace("i:0#.f|membership|", "");
                users.Add(u = new XElement("User", new XAttribute("ID", id), new XAttribute("Login", login),
                    new XAttribute("Title", t), new XAttribute("Email", t.Contains("@") ? t : "")));
                Dirty = true;
            }
            return (int)u.Attribute("ID");
        }

        /// <summary>Records an item change in the list's change log with the next change number of the site.</summary>
        void Change(XElement list, string type, int item)
        {
            // Each item change gets the next site-wide number from the Site element's Change
            // attribute. That number and the UTC ticks stand in for SharePoint's change tokens.
            int n = (int)Site.Attribute("Change") + 1;
            Site.SetAttributeValue("Change", n);
            list.Add(new XElement("Change", new XAttribute("n", n), new XAttribute("t", DateTime.UtcNow.Ticks), new XAttribute("type", type), new XAttribute("item", item)));
        }

        /// <summary>Adds (item null; fields get their Default) or updates an item with values in store form; stamps Created/Author, Modified/Editor.</summary>
        internal XElement SaveItem(XElement list, XElement item, string login, IEnumerable<KeyValuePair<string, string>> values)
        {
            Dirty = true;
            string now = DateTime.UtcNow.ToString("o", Inv), user = UserId(login).ToString(Inv);
            if (item == null)
            {
                int id = (int)list.Attribute("NextID");
                list.SetAttributeValue("NextID", id + 1);
                list.Add(item = new XElement("Item", new XAttribute("ID", id)));
                Set(item, "Created", now);
                Set(item, "Author", user);
                foreach (XElement f in list.Element("Fields").Elements().Where(f => f.Element("Default") != null)) Set(item, A(f, "Name"), f.Element("Default").Value);
                Change(list, "Add", id);
            }
            else Change(list, "Update", (int)item.Attribute("ID"));
            foreach (var v in values) Set(item, v.Key, v.Value);
            Set(item, "Modified", now);
            Set(item, "Editor", user);
            return item;
        }

        internal void DeleteItem(XElement list, XElement item)
        {
            Dirty = true;
            int id = (int)item.Attribute("ID");
            string prefix = A(list, "Url") + "/Attachments/" + id + "/";
            foreach (XElement f in Site.Elements("File").Where(f => A(f, "Url").StartsWith(prefix, CI)).ToList()) DeleteFile(f);
            item.Remove();
            Change(list, "DeleteObject", id);
        }

        internal XElement FileRec(string url)
        {
            string p = Norm(url);
            return Site.Elements("File").FirstOrDefault(f => Eq(A(f, "Url"), p));
        }

        internal byte[] ReadFile(string url)
        {
            XElement f = FileRec(url);
            if (f == null) throw new FileNotFoundException("File Not Found.", url);
            return System.IO.File.ReadAllBytes(Path.Combine(dir, "files", A(f, "Blob")));
        }

        /// <summary>Deletes a file; a document library file takes its item with it.</summary>
        internal void DeleteFile(XElement f)
        {
            Dirty = true;
            // The blob file is deleted from disk at once. A document library file then also takes
            // its list item with it through DeleteItem, which records a DeleteObject change.
            System.IO.File.Delete(Path.Combine(dir, "files", A(f, "Blob")));
            f.Remove();
            XElement list = Site.Elements("List").FirstOrDefault(l => A(f, "Url").StartsWith(A(l, "Url") + "/", CI));
            XElement item = list == null ? null : list.Elements("Item").FirstOrDefault(i => Eq(Get(i, "FileRef"), A(f, "Url")));
            if (item != null) DeleteItem(list, item);
        }

        /// <summary>
        /// Writes a file: into a document library (its item is added or updated with the given field values) or as
        /// an attachment of an existing item ({list}/Attachments/{id}/{name}). Returns the stored server-relative URL.
        /// </summary>
        internal string PutFile(string url, byte[] data, string login, IEnumerable<KeyValuePair<string, string>> values)
        {
            string p = Norm(url), name = p.Substring(p.LastIndexOf('/') + 1), folder = p.Substring(0, p.LastIndexOf('/'));
            XElement list = Site.Elements("List").FirstOrDefault(l => p.StartsWith(A(l, "Url") + "/", CI));
            if (list == null) throw new ArgumentException("The destination " + url + " is not in a list or library of this site.");
            if (A(list, "Template") == "101")
            {
                var v = (values ?? new KeyValuePair<string, string>[0]).Where(x => Field(list, x.Key) != null).ToList();
                v.Add(new KeyValuePair<string, string>("FileLeafRef", name));
                v.Add(new KeyValuePair<string, string>("FileRef", p));
                v.Add(new KeyValuePair<string, string>("FileDirRef", folder));
                SaveItem(list, list.Elements("Item").FirstOrDefault(i => Eq(Get(i, "FileRef"), p)), login, v);
            }
            else
            {
                Match m = Regex.Match(p.Substring(A(list, "Url").Length), "^/Attachments/([0-9]+)/[^/]+$", RegexOptions.IgnoreCase);
                if (!m.Success) throw new ArgumentException("The destination " + url + " is not an attachment of a list item.");
                if (Item(list, int.Parse(m.Groups[1].Value, Inv)) == null) throw new ArgumentException("Item does not exist. It may have been deleted by another user.");
            }
            Dirty = true;
            XElement f = FileRec(p);
            if (f == null) Site.Add(f = new XElement("File", new XAttribute("Url", p), new XAttribute("Blob", Guid.NewGuid().ToString("N"))));
            System.IO.File.WriteAllBytes(Path.Combine(dir, "files", A(f, "Blob")), data);
            return p;
        }
    }
}
