using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace taltadex.CopyService
{
    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.34230")]
    [XmlType(Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public enum CopyErrorCode
    {
        Success,

        DestinationInvalid,

        DestinationMWS,

        SourceInvalid,

        DestinationCheckedOut,

        InvalidUrl,

        Unknown,
    }
}
