// Web reference proxy of the SharePoint Copy service (_vti_bin/copy.asmx), as wsdl.exe generates it, with the
// operation the code calls (CopyIntoItems), its data types and the event-argument classes of the operations'
// delegates. The code sets Url.
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace taltadex.CopyService
{
    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "CopySoap", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public partial class Copy : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/CopyIntoItems", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("CopyIntoItemsResult")]
        public uint CopyIntoItems(string SourceUrl, string[] DestinationUrls, FieldInformation[] Fields, [XmlElement(DataType = "base64Binary")] byte[] Stream, out CopyResult[] Results)
        {
            object[] results = this.Invoke("CopyIntoItems", new object[] { SourceUrl, DestinationUrls, Fields, Stream });
            Results = ((CopyResult[])(results[1]));
            return ((uint)(results[0]));
        }
    }

    [GeneratedCode("System.Xml", "4.0.30319.34230")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public partial class FieldInformation
    {
        [XmlAttribute]
        public FieldType Type { get; set; }
        [XmlAttribute]
        public string DisplayName { get; set; }
        [XmlAttribute]
        public string InternalName { get; set; }
        [XmlAttribute]
        public string Value { get; set; }
    }

    [GeneratedCode("System.Xml", "4.0.30319.34230")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public partial class CopyResult
    {
        [XmlAttribute]
        public CopyErrorCode ErrorCode { get; set; }
        [XmlAttribute]
        public string ErrorMessage { get; set; }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class CopyIntoItemsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal CopyIntoItemsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public uint Result { get { this.RaiseExceptionIfNecessary(); return ((uint)(this.results[0])); } }
        public CopyResult[] Results { get { this.RaiseExceptionIfNecessary(); return ((CopyResult[])(this.results[1])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class CopyIntoItemsLocalCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal CopyIntoItemsLocalCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public uint Result { get { this.RaiseExceptionIfNecessary(); return ((uint)(this.results[0])); } }
        public CopyResult[] Results { get { this.RaiseExceptionIfNecessary(); return ((CopyResult[])(this.results[1])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class GetItemCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetItemCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public uint Result { get { this.RaiseExceptionIfNecessary(); return ((uint)(this.results[0])); } }
        public FieldInformation[] Fields { get { this.RaiseExceptionIfNecessary(); return ((FieldInformation[])(this.results[1])); } }
        public byte[] Stream { get { this.RaiseExceptionIfNecessary(); return ((byte[])(this.results[2])); } }
    }
}
