/*
 * Reads values from small XML documents and escapes text for XML.
 */
using System;
using System.Xml;

namespace taltadex
{
    public class cXMLHelper
    {
        /// <summary>Text of the first element of this name, "" when there is none.</summary>
        public string getStringNodeValue(string strNodeName, XmlDocument objDoc)
        {
            if (!cCommonFunctions.LogAndCheck("getStringNodeValue", "taltadex.cXMLHelper", strNodeName, "")) return "";
            XmlNode objNode = objDoc.GetElementsByTagName(strNodeName).Item(0);
            return objNode == null ? "" : objNode.InnerText;
        }

        /// <summary>Number in the first element of this name, 0 when there is none.</summary>
        public int getIntegerNodeValue(string strNodeName, XmlDocument objDoc)
        {
            if (!cCommonFunctions.LogAndCheck("getIntegerNodeValue", "taltadex.cXMLHelper", strNodeName, "")) return 0;
            return cCommonFunctions.ParseIntFromString(getStringNodeValue(strNodeName, objDoc), 0);
        }

        public string XMLEncode(string strText)
        {
            if (!cCommonFunctions.LogAndCheck("XMLEncode", "taltadex.cXMLHelper", "", "")) return strText;
            return System.Security.SecurityElement.Escape(strText ?? "");
        }

        public string XMLDecode(string strText)
        {
            if (!cCommonFunctions.LogAndCheck("XMLDecode", "taltadex.cXMLHelper", "", "")) return strText;
            return (strText ?? "").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
        }
    }
}
