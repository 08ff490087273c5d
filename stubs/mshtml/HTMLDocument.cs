// Stand-in for Internet Explorer's document object model (mshtml): write() reads the HTML's elements (tag, id,
// src, value) into a flat list that getElementById/getElementsByTagName/all search; nothing is rendered or loaded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace mshtml
{
    /// <summary>Takes the place of the embedded-interop marker on the declarations compiled in from 010: these are the
    /// real types here, so other assemblies must see them.</summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute() { }
        public TypeIdentifierAttribute(string scope, string identifier) { }
    }

    public interface IHTMLDocument
    {
    }

    public interface IHTMLEventObj
    {
    }

    public interface HTMLTableEvents2_Event
    {
    }

    public delegate bool HTMLButtonElementEvents_onclickEventHandler();

    public interface HTMLButtonElementEvents_Event
    {
        event HTMLButtonElementEvents_onclickEventHandler onclick;
    }

    public class HTMLDocument : IHTMLDocument2
    {
        private readonly List<HTMLElement> lstElements = new List<HTMLElement>();
        private string strHtml = "";

        public void write(params object[] psarray) { strHtml += string.Concat(psarray); }

        /// <summary>Ends writing: the elements of the HTML written are read.</summary>
        public void close()
        {
            lstElements.Clear();
            foreach (Match m in Regex.Matches(strHtml, "<([a-zA-Z][a-zA-Z0-9]*)([^>]*)>"))
            {
                string strTag = m.Groups[1].Value.ToLowerInvariant();
                HTMLElement e = strTag == "img" ? new HTMLImg() : strTag == "input" ? new HTMLInputElement() : new HTMLElement();
                e.Document = this;
                e.tagName = strTag;
                foreach (Match a in Regex.Matches(m.Groups[2].Value, "([\\w-]+)\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+))"))
                    e.Attributes[a.Groups[1].Value.ToLowerInvariant()] = WebUtility.HtmlDecode(a.Groups[2].Value + a.Groups[3].Value + a.Groups[4].Value);
                lstElements.Add(e);
            }
            if (!lstElements.Any(e => e.tagName == "body")) lstElements.Add(new HTMLElement { Document = this, tagName = "body" });
        }

        public IHTMLElement body { get { return lstElements.FirstOrDefault(e => e.tagName == "body"); } }

        public IHTMLElementCollection all { get { return new HTMLElementCollection(lstElements.ToList()); } }

        public IHTMLElement getElementById(string v) { return lstElements.FirstOrDefault(e => e.id == v); }

        public IHTMLElementCollection getElementsByTagName(string v) { return new HTMLElementCollection(lstElements.Where(e => e.tagName == v.ToLowerInvariant()).ToList()); }
    }

    public class HTMLElement : IHTMLElement, HTMLButtonElementEvents_Event
    {
        internal readonly Dictionary<string, string> Attributes = new Dictionary<string, string>();
        internal HTMLDocument Document;

        internal string Attribute(string strName) { string v; return Attributes.TryGetValue(strName, out v) ? v : ""; }

        internal string tagName;
        internal string id { get { return Attribute("id"); } }
        public dynamic document { get { return Document; } }
        /// <summary>
        /// innerText is never filled from the written HTML in this stub; it holds only what a
        /// caller sets. In mshtml it returns the element's text content.
        /// </summary>
        public string innerText { get; set; }

        public event HTMLButtonElementEvents_onclickEventHandler onclick;

        public void click()
        {
            HTMLButtonElementEvents_onclickEventHandler h = onclick;
            if (h != null) h();
        }
    }

    public class HTMLImg : HTMLElement
    {
        public string src { get { return Attribute("src"); } }
    }

    public class HTMLInputElement : HTMLElement
    {
        public string value { get { return Attribute("value"); } }
    }

    public class HTMLElementCollection : IHTMLElementCollection
    {
        private readonly List<HTMLElement> lstElements;
        internal HTMLElementCollection(List<HTMLElement> l) { lstElements = l; }

        public IEnumerator GetEnumerator() { return lstElements.ToList().GetEnumerator(); }

        public int length { get { return lstElements.Count; } set { lstElements.RemoveRange(value, lstElements.Count - value); } }

        /// <summary>The element with that id, or the one at that 0-based number.</summary>
        public object item(object name = null, object index = null)
        {
            // A string name matches only the id attribute here, and index is always ignored.
            // mshtml's item also matches the name attribute, and when several elements match it
            // uses index to pick one.
            return name is string ? lstElements.FirstOrDefault(e => e.id == (string)name) : (object)lstElements.ElementAtOrDefault(Convert.ToInt32(name));
        }
    }
}
