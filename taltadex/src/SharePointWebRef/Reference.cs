// Web reference proxy of the SharePoint Lists service (_vti_bin/lists.asmx), as wsdl.exe generates it, with the
// operation the code calls (AddAttachment) and the event-argument classes of the operations' delegates.
// The code sets Url.
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace taltadex.SharePointWebRef
{
    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "ListsSoap", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public partial class Lists : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/AddAttachment", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string AddAttachment(string listName, string listItemID, string fileName, [XmlElement(DataType = "base64Binary")] byte[] attachment)
        {
            object[] results = this.Invoke("AddAttachment", new object[] { listName, listItemID, fileName, attachment });
            return ((string)(results[0]));
        }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class AddAttachmentCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal AddAttachmentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string Result { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class AddDiscussionBoardItemCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal AddDiscussionBoardItemCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class AddListCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal AddListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class AddListFromFeatureCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal AddListFromFeatureCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class AddWikiPageCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal AddWikiPageCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class ApplyContentTypeToListCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal ApplyContentTypeToListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class CheckInFileCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal CheckInFileCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public bool Result { get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class CheckOutFileCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal CheckOutFileCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public bool Result { get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class CreateContentTypeCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal CreateContentTypeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class DeleteContentTypeCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal DeleteContentTypeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class DeleteContentTypeXmlDocumentCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal DeleteContentTypeXmlDocumentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class GetAttachmentCollectionCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetAttachmentCollectionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class GetListCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class GetListAndViewCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetListAndViewCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class GetListCollectionCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetListCollectionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class GetListContentTypeCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetListContentTypeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class GetListContentTypesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetListContentTypesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class GetListContentTypesAndPropertiesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetListContentTypesAndPropertiesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class GetListItemChangesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetListItemChangesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class GetListItemChangesSinceTokenCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetListItemChangesSinceTokenCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class GetListItemChangesWithKnowledgeCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetListItemChangesWithKnowledgeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class GetListItemsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetListItemsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class GetVersionCollectionCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetVersionCollectionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class UndoCheckOutCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal UndoCheckOutCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public bool Result { get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class UpdateContentTypeCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal UpdateContentTypeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class UpdateContentTypeXmlDocumentCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal UpdateContentTypeXmlDocumentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class UpdateContentTypesXmlDocumentCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal UpdateContentTypesXmlDocumentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class UpdateListCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal UpdateListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class UpdateListItemsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal UpdateListItemsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public partial class UpdateListItemsWithKnowledgeCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal UpdateListItemsWithKnowledgeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public XmlNode Result { get { this.RaiseExceptionIfNecessary(); return ((XmlNode)(this.results[0])); } }
    }
}
