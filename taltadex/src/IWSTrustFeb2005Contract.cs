/*
 * Declares a WCF contract for one WS-Trust Issue operation on raw messages, exposed through the
 * Begin/End asynchronous pattern.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace taltadex
{
    [ServiceContract]
    public interface IWSTrustFeb2005Contract
    {
        /// <summary>
        /// Messages are signed and encrypted, and EndIssue must receive the IAsyncResult from its
        /// own BeginIssue call.
        /// </summary>
        [OperationContract(Action = "http://schemas.xmlsoap.org/ws/2005/02/trust/RST/Issue", AsyncPattern = true, ReplyAction = "http://schemas.xmlsoap.org/ws/2005/02/trust/RSTR/Issue", ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign)]
        IAsyncResult BeginIssue(Message request, AsyncCallback callback, object state);

        Message EndIssue(IAsyncResult asyncResult);
    }
}
