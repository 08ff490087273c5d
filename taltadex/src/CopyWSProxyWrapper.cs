/*
 * Uploads a file's bytes to one or more SharePoint destinations through the Copy web service
 * proxy, showing a message box when anything fails. Each UploadFile call makes a new Copy proxy,
 * has Connect point it at the site's copy.asmx endpoint and attach credentials or cookies for the
 * configured authentication mode, then calls CopyIntoItems. The proxy is disposed at the end of
 * the call. The connection fields are refreshed from the passed connection info on every upload.
 */
using System;
using System.Net;
using taltadex.CopyService;

namespace taltadex
{
    /// <summary>
    /// Dispose does nothing; the proxy this class uses is disposed inside each UploadFile call by
    /// its using block.
    /// </summary>
    public class CopyWSProxyWrapper : IDisposable
    {
        #region "Variables"

        private readonly string siteUrl;
        /// <summary>
        /// Each UploadFile call replaces this instance, and Connect configures whichever instance
        /// the field holds when it runs.
        /// </summary>
        private Copy objCopy = new Copy();

        //Connection Variables
        private string _SPUserName;
        /// <summary>
        /// Connect overwrites these fields from the connection info on every upload, so they only
        /// reflect the most recent call.
        /// </summary>
        private string _SPPassword;
        private string _SPDomain;
        private cCommonFunctions.enmSPAuthType _SPAuthType;
        private string _SPURL;
        #endregion

        #region "Constructor"

        public CopyWSProxyWrapper(string siteUrl)
        {
            this.siteUrl = siteUrl;            
        }

        #endregion

        public bool UploadFile(string FileName, string[] destinationUrls, Byte[] data, cConnectionInfo objSPConInfo)
        {
           
            try
            {
                // The new proxy must be in the field before Connect runs, because Connect sets Url
                // and credentials on objCopy rather than on a parameter.
                using (objCopy = new Copy())
                {
                    Connect(objSPConInfo);
                    FieldInformation objField1 = new FieldInformation();
                    objField1.DisplayName = "Title";
                    objField1.InternalName = "Title";
                    objField1.Type = FieldType.Text;
                    objField1.Value = "Test";

                    FieldInformation objField = objField1;

                    FieldInformation[] Informationvar = { };
                    CopyResult[] objcopyresult;
                    // The timeout is in milliseconds, so 600000 gives a large upload ten minutes
                    // before the call is abandoned.
                    objCopy.Timeout = 600000;
                    // The source name, the destination URLs, an empty field array and the bytes go
                    // to the service. The outcome for each destination comes back in
                    // objcopyresult.
                    uint result = objCopy.CopyIntoItems(FileName, destinationUrls, Informationvar, data, out objcopyresult);

                    // Only the first destination's result decides the return value. The error code
                    // enum is compared by its string form.
                    if (objcopyresult[0].ErrorCode.ToString() == "Success")
                    {
                        return true;
                    }
                    else
                    {
                        cCommonFunctions.ShowMessageBox(objcopyresult[0].ErrorMessage.ToString(), System.Windows.Forms.MessageBoxButtons.OK);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one raised by the service call, is shown to the user
                // and turned into false, so callers only ever see a bool.
                cCommonFunctions.ShowMessageBox(ex.Message, System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
        }


        #region "Connect"
        /// <summary>
        /// Connects the specified obj sp con info.
        /// </summary>
        /// <param name="objSPConInfo">The obj sp con info.</param>
        private void Connect(cConnectionInfo objSPConInfo)
        {
            // If LogAndCheck refuses, the method returns before any URL or credentials are set on
            // the proxy.
            if (!cCommonFunctions.LogAndCheck("Connect",
                     "taltadex.cSPAttachment", "", ""))
                return;

            try
            {
                _SPUserName = objSPConInfo.DBUserName;
                _SPPassword = objSPConInfo.DBPassword;
                _SPDomain = objSPConInfo.SPDomain;
                _SPAuthType = objSPConInfo.SPAuthentication;
                // The trailing slash lets the service paths below be appended directly; for
                // example, a base of "sites/team" becomes "sites/team/_vti_bin/copy.asmx".
                _SPURL = objSPConInfo.StrConnectionDBPath + "/";

                // The global default-credentials setting takes precedence over the per-connection
                // authentication type.
                if (cCommonFunctions.IsDefaultNetworkSPCredentials)
                {
                    objCopy.Url = _SPURL + "_vti_bin/copy.asmx";
                    objCopy.Credentials = CredentialCache.DefaultNetworkCredentials;
                }
                else
                {
                    if (_SPAuthType == cCommonFunctions.enmSPAuthType.Windows)
                    {
                        objCopy.Url = _SPURL + "_vti_bin/copy.asmx";
                        // A blank domain gives a two-part credential, so user names that already
                        // carry a domain are passed unchanged.
                        if (string.IsNullOrEmpty(_SPDomain))
                        {
                            objCopy.Credentials = new NetworkCredential(_SPUserName, _SPPassword);
                        }
                        else
                        {
                            objCopy.Credentials = new NetworkCredential(_SPUserName, _SPPassword, _SPDomain);
                        }
                    }
                    else if (_SPAuthType == cCommonFunctions.enmSPAuthType.Forms)
                    {
                        //Try Connecting with Forms Base Authantication
                        SharePointAuthRef.Authentication objAuth = new SharePointAuthRef.Authentication();
                        // Forms mode first logs in against authentication.asmx. The login cookies
                        // it collects are then shared with the Copy proxy, so later calls ride on
                        // that session.
                        objAuth.Url = _SPURL + "_vti_bin/authentication.asmx";
                        objAuth.CookieContainer = new CookieContainer();
                        objAuth.Login(_SPUserName, _SPPassword);
                        objCopy.CookieContainer = objAuth.CookieContainer;
                        objCopy.Url = _SPURL + "_vti_bin/copy.asmx";
                    }
                    else if (_SPAuthType == cCommonFunctions.enmSPAuthType.ClaimsBased)
                    {
                        // In claims mode the helper supplies the cookie container that
                        // authenticates the Copy proxy.
                        MsOnlineClaimsHelper claimsHelper = new MsOnlineClaimsHelper(_SPURL, _SPUserName, _SPPassword);
                        string loginPageUrl = cCommonFunctions.getRootSiteURL(_SPURL);
                        objCopy.CookieContainer = claimsHelper.CookieContainer;
                        objCopy.Url = _SPURL + "_vti_bin/copy.asmx";
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are handed to the error handler and swallowed, so UploadFile still goes
                // on to call the service with whatever setup was completed.
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), e, false);
            }
        }

        #endregion


        #region IDisposable Members

        public void Dispose()
        {
            
        }

        #endregion
    }
}
