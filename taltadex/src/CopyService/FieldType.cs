using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace taltadex.CopyService
{
    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.34230")]
    [XmlType(Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public enum FieldType
    {
        Invalid,

        Integer,

        Text,

        Note,

        DateTime,

        Counter,

        Choice,

        Lookup,

        Boolean,

        Number,

        Currency,

        URL,

        Computed,

        Threading,

        Guid,

        MultiChoice,

        GridChoice,

        Calculated,

        File,

        Attachments,

        User,

        Recurrence,

        CrossProjectLink,

        ModStat,

        AllDayEvent,

        Error,
    }
}
