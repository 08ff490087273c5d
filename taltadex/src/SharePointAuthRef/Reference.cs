// Web reference proxy of the SharePoint Authentication service (_vti_bin/authentication.asmx), as wsdl.exe
// generates it, with the operation the code calls (Login), its result type and the event-argument classes of the
// operations' delegates. The code sets Url.
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace taltadex.SharePointAuthRef
{
    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "AuthenticationSoap", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public partial class Authentication : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/Login", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public LoginResult Login(string username, string password)
        {
            object[] results = this.Invoke("Login", new object[] { username, password });
            return ((LoginResult)(results[0]));
        }
    }

    [GeneratedCode("System.Xml", "4.0.30319.233")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public partial class LoginResult
    {
        public string CookieName { get; set; }
        public LoginErrorCode ErrorCode { get; set; }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    public partial class LoginCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal LoginCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public LoginResult Result { get { this.RaiseExceptionIfNecessary(); return ((LoginResult)(this.results[0])); } }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    public partial class ModeCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal ModeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public AuthenticationMode Result { get { this.RaiseExceptionIfNecessary(); return ((AuthenticationMode)(this.results[0])); } }
    }
}
