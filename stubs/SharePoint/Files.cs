// Stand-in for SharePoint's client object model (Microsoft.SharePoint.Client): folders and files (list item
// attachments, document library files) in the site's file store (SpStore.cs). A folder exists when it is a list's
// root folder or its Attachments folder, or holds a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint.Client
{
    public class Folder : ClientObject
    {
        readonly ClientContext ctx;
        readonly Func<string> url;

        internal Folder(ClientContext c, Func<string> u)
        {
            ctx = c;
            url = u;
            Check = () => { if (!Exists) throw new FileNotFoundException("File Not Found.", url()); };
        }

        internal string P { get { return SpStore.Norm(url()); } }

        bool Exists
        {
            get
            {
                string p = P;
                return ctx.Data.Elements("List").Any(l => SpStore.Eq(SpStore.A(l, "Url"), p) || SpStore.Eq(SpStore.A(l, "Url") + "/Attachments", p))
                    || ctx.Data.Elements("File").Any(f => SpStore.A(f, "Url").StartsWith(p + "/", StringComparison.OrdinalIgnoreCase));
            }
        }

        public string Name { get { return P.Substring(P.LastIndexOf('/') + 1); } }
        public string ServerRelativeUrl { get { return P; } }
        public FileCollection Files { get { return new FileCollection(this, ctx); } }
        public FolderCollection Folders { get { return new FolderCollection(this, ctx); } }

        /// <summary>Content type order of a list's root folder (kept on the list).</summary>
        public IList<ContentTypeId> UniqueContentTypeOrder
        {
            get { XElement l = List; return (SpStore.A(l, "CTOrder") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(i => new ContentTypeId(i)).ToList(); }
            set { var ids = string.Join(",", value.Select(i => i.StringValue)); ctx.Do(s => List.SetAttributeValue("CTOrder", ids)); }
        }

        XElement List
        {
            get
            {
                XElement l = ctx.Data.Elements("List").FirstOrDefault(e => SpStore.Eq(SpStore.A(e, "Url"), P));
                if (l == null) throw new InvalidOperationException("Only a list's root folder has a content type order.");
                return l;
            }
        }

        /// <summary>
        /// Empty in this stub. Setting UniqueContentTypeOrder already queues its write, so no
        /// Update is needed here. SharePoint stores the order only after Update.
        /// </summary>
        public void Update() { }
    }

    public class FolderCollection : ClientObjectCollection<Folder>
    {
        internal FolderCollection(Folder parent, ClientContext c)
        {
            Check = parent.Check;
            Source = () =>
            {
                string p = parent.P;
                var names = c.Data.Elements("File").Select(f => SpStore.A(f, "Url")).Where(u => u.StartsWith(p + "/", StringComparison.OrdinalIgnoreCase))
                    .Select(u => u.Substring(p.Length + 1)).Where(r => r.Contains("/")).Select(r => r.Substring(0, r.IndexOf('/'))).ToList();
                if (c.Data.Elements("List").Any(l => SpStore.Eq(SpStore.A(l, "Url"), p))) names.Add("Attachments");
                return names.Distinct(StringComparer.OrdinalIgnoreCase).Select(n => new Folder(c, () => p + "/" + n)).ToList();
            };
        }
    }

    public class File : ClientObject
    {
        readonly ClientContext ctx;
        readonly string url;

        internal File(ClientContext c, string u)
        {
            ctx = c;
            url = u;
            Check = () => Rec();
        }

        XElement Rec()
        {
            XElement f = ctx.Data.Elements("File").FirstOrDefault(e => SpStore.Eq(SpStore.A(e, "Url"), SpStore.Norm(url)));
            if (f == null) throw new FileNotFoundException("File Not Found.", url);
            return f;
        }

        public string Name { get { string p = ServerRelativeUrl; return p.Substring(p.LastIndexOf('/') + 1); } }
        public string ServerRelativeUrl { get { return SpStore.A(Rec(), "Url"); } }
        public void DeleteObject() { ctx.Do(s => s.DeleteFile(Rec())); }

        /// <summary>Reads a file at once (absolute or server-relative URL).</summary>
        public static FileInformation OpenBinaryDirect(ClientContext context, string serverRelativeUrl)
        {
            using (SpStore s = SpStore.Open(context.Url, false)) return new FileInformation(new MemoryStream(s.ReadFile(serverRelativeUrl)));
        }
    }

    public class FileCollection : ClientObjectCollection<File>
    {
        internal FileCollection(Folder parent, ClientContext c)
        {
            Check = parent.Check;
            Source = () =>
            {
                string p = parent.P;
                return c.Data.Elements("File").Select(f => SpStore.A(f, "Url"))
                    .Where(u => SpStore.Eq(u.Substring(0, u.LastIndexOf('/')), p)).Select(u => new File(c, u)).ToList();
            };
        }
    }

    public sealed class FileInformation : IDisposable
    {
        internal FileInformation(Stream stream) { Stream = stream; }
        public Stream Stream { get; private set; }
        public void Dispose() { Stream.Dispose(); }
    }
}
