using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace taltadex.SharePointAuthRef
{
    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.233")]
    [XmlType(Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public enum AuthenticationMode
    {
        None,

        Windows,

        Passport,

        Forms,
    }
}
