/*
 * Works out a product's licence status as "Trial", "Register", "Expire" or "UnSubscribe" and
 * records it in the status and RemainingDays properties. In offline mode, and for trial checks, it
 * counts days since an encrypted first-run stamp kept under HKLM. A registration saved in the last
 * 30 days is accepted from the per-user registry without any network call. Otherwise GetRegStatus
 * posts the key, email and client time to the registration web service, falls back to an Internet
 * Explorer page when that fails, and passes the returned body to GetFinalStatus. GetFinalStatus
 * parses the body and, on "Register", writes a fresh stamp for the shortcut. A Windows Forms timer
 * and an AutoResetEvent signal when the Internet Explorer page has loaded.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.VisualBasic;
using SHDocVw;

namespace taltadex
{
    using System.Collections.Generic;
    using taltadex.Registration;
    using System.Web.Script.Serialization;

    public partial class cRegistration
    {
        /// <summary>
        /// Holds the constructor argument; none of the methods here read it.
        /// </summary>
        private string strOneYearOld;
        /// <summary>
        /// Keyed on the product name and used for the per-user values "idtt", "st" and "UpDt" and
        /// for Clientdatetime. The HKLM stamp uses a parameterless cCryptographer instead, so each
        /// value is read back with the same kind of instance that wrote it.
        /// </summary>
        private cCryptographer objCryptographer;
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public string status { get; set; }

        /// <summary>
        /// Gets or sets the remaining days.
        /// </summary>
        /// <value>
        /// The remaining days.
        /// </value>
        public string RemainingDays { get; set; }

        /// <summary>
        /// Gets or sets the clientdatetime.
        /// </summary>
        /// <value>
        /// The clientdatetime.
        /// </value>
        public string Clientdatetime { get; set; }
        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>
        /// The key.
        /// </value>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        /// <value>
        /// The email.
        /// </value>
        public string Email { get; set; }

        /// <summary>
        /// GetFinalStatus sets this to true, and only when a key was supplied and the service
        /// answers "InvalidKey" in Column2.
        /// </summary>
        public bool IsInvalidKey = false;
        public bool OpeningLicense = false;
        private SHDocVw.InternetExplorer objIEExp;
        /// <summary>
        /// Set by the download timer once the browser document has content, which releases one
        /// waiting thread.
        /// </summary>
        private AutoResetEvent _messageRecieved;
        private static readonly TimeSpan MaxWait = TimeSpan.FromMilliseconds(15000);

        private System.Windows.Forms.Timer objTimDoc;
        public string strProductForRegistration = "";

        /// <summary>
        /// Once set, later DownloadComplete events no longer schedule a timer.
        /// </summary>
        bool AfterWaiting = false;
        bool IsTimerRunning = false;
        
        //Constructor
        public cRegistration(string _strOneYearOld)
        {
            status = "";
            RemainingDays = "";
            Key = "";
            Email = "";
            strOneYearOld = _strOneYearOld;
            // Starting every property as an empty string lets GetRegStatus call status.ToLower()
            // without a null check.
            objCryptographer = new cCryptographer(cCommonFunctions.ProductName);
        }

        /// <summary>
        /// Trials the remaining days.
        /// </summary>
        /// <param name="PathofFile">The pathof file.</param>
        /// <returns></returns>
        private Int64 TrialRemainingDays(string PathofFile)
        {
            Int64 RetValue = 0;
            try
            {
                FileInfo objFInf = new FileInfo(PathofFile);
                // Returns whole days between the file's last UTC write time and now. A missing
                // file or any error gives 0.
                RetValue = Microsoft.VisualBasic.DateAndTime.DateDiff(DateInterval.Day, objFInf.LastWriteTimeUtc, DateTime.UtcNow, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1);
                return RetValue;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return RetValue;
            }
        }

        /// <summary>
        /// Creates the reg key in local machine.
        /// </summary>
        /// <param name="strProductName">Name of the product.</param>
        private static void CreateRegKey(string strProductName)
        {
            try
            {
                RegistryKey reg;
                // Opening the view that matches the OS bitness keeps a 32-bit process from being
                // redirected to the WOW6432Node copy of the key.
                if (Environment.Is64BitOperatingSystem)
                {
                    reg = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                }
                else
                {
                    reg = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                }

                cCryptographer objCryptographer = new cCryptographer();
                // Both the value name and the stored time are encrypted. The "s" format keeps the
                // time parseable later by Convert.ToDateTime.
                string name = objCryptographer.Encrypt(strProductName);
                object val = null;
                string dataEncrypted = objCryptographer.Encrypt(DateTime.Now.ToString("s"));

                string path = "SOFTWARE\\Microsoft\\MSREG";
                reg = reg.OpenSubKey(path, true);

                if (reg == null)
                {
                    // If the key is missing it is created in the 64-bit view; on a 32-bit OS that
                    // view resolves to the only registry there is.
                    reg = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).CreateSubKey(path);
                }

                val = reg.GetValue(name, null);
                // The stamp is written only when absent, so the first-run time survives later
                // calls and the trial clock is never restarted here.
                if (val == null || string.IsNullOrEmpty(val.ToString()))
                {
                    reg.SetValue(name, dataEncrypted);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets the reg status.
        /// </summary>
        /// <param name="_Key">The _ key.</param>
        /// <param name="Email">The email.</param>
        /// <param name="UserClientdatetime">The user clientdatetime.</param>
        /// <param name="SkipRegDetails">if set to <c>true</c> [skip reg details].</param>
        /// <returns></returns>
        public string GetRegStatus(string _Key, string Email, string UserClientdatetime, bool SkipRegDetails)
        {
            // Returns "" without touching any property when LogAndCheck refuses.
            if (!cCommonFunctions.LogAndCheck("GetRegStatus", "taltadex.Registration.cRegistration", "", ""))
                return "";

            try
            {
                Key = _Key;

                string strRegBodyFromIE;

                // Offline mode treats up to 365 days since the HKLM stamp as registered. The
                // missing-stamp sentinel is negative, so it falls through to "Expire".
                if (cCommonFunctions.IsOfflineMode)
                {
                    double di = GetRegDays();
                    if (di <= 365 && di >= 0)
                    {
                        return "Register";
                    }

                    RemainingDays = "0";
                    return "Expire";
                }

                // SkipRegDetails forces a round trip to the web service and skips both registry
                // shortcuts below.
                if (SkipRegDetails == false)
                {
                    double di;
                    string GetStatusFromReg;
                    if (string.IsNullOrEmpty(UserClientdatetime))
                    {
                        di = GetRegDays();
                        // This matches the value GetRegDays returns when the stamp is missing,
                        // unreadable or unparseable.
                        if (di == -0199992456)
                        {
                            RemainingDays = "0";
                            return GetStatusFromReg = status = "Expire";

                        }
                        // A 30-day trial: for example, 12 days since the stamp gives RemainingDays
                        // "18" and "Trial", while 31 days gives "Expire".
                        if (di <= 30)
                        {
                            RemainingDays = (30 - di).ToString();
                            return GetStatusFromReg = status = "Trial";
                        }
                        else
                        {
                            RemainingDays = "0";
                            return GetStatusFromReg = status = "Expire";
                        }
                    }
                    else
                    {
                        // With a client time given, a registration stamp between 0 and 30 days old
                        // skips the web service. GetDaysFromRegistry returns -1 when there is no
                        // stamp, which fails this test.
                        double diff = GetDaysFromRegistry();
                        if (diff <= 30 && diff >= 0)
                        {
                            RemainingDays = diff.ToString();
                            // A status already set to unsubscribe by an earlier call is kept even
                            // within the 30-day window.
                            if (status.ToLower() == "unsubscribe")
                            {
                                return "UnSubscribe";
                            }
                            Clientdatetime = UserClientdatetime;
                            return GetStatusFromReg = status = "Register";
                        }
                    }
                }

                if (!string.IsNullOrEmpty(UserClientdatetime))
                {
                    UserClientdatetime = UserClientdatetime.Trim();
                    // The caller passes the client time encrypted. If it cannot be decrypted to a
                    // non-empty value, the current time is used instead.
                    Clientdatetime = objCryptographer.Decrypt(UserClientdatetime);
                    if (string.IsNullOrEmpty(Clientdatetime))
                    {
                        Clientdatetime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    }
                }
                else
                {
                    // The timestamp to the millisecond serves as the UniqueValue sent to the
                    // service.
                    Clientdatetime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                }

                // The service receives the plain client time. The property is then re-encrypted so
                // it holds the same form that callers pass back in.
                strRegBodyFromIE = GetRegistrationBody(Key, Email, Clientdatetime);
                Clientdatetime = objCryptographer.Encrypt(Clientdatetime);
                return GetFinalStatus(strRegBodyFromIE);
            }
            catch (Exception ex)
            {
                // Any exception is logged with code "260" and reported as "Expire".
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                cCommonFunctions.objLogger.CreatLog("260", ex.Message, "", "");
                return "Expire";
            }
        }

        /// <summary>
        /// Gets the reg days.
        /// </summary>
        /// <returns></returns>
        private Int64 GetRegDays()
        {
            Int64 i = 0;

            // A LogAndCheck refusal returns 0, which GetRegStatus's trial branch reads as zero
            // days used.
            if (!cCommonFunctions.LogAndCheck("GetRegDays",
                "taltadex.Registration.cRegistration", "", ""))
                return 0;

            try
            {
                if (string.IsNullOrEmpty(strProductForRegistration))
                {
                    strProductForRegistration = cCommonFunctions.ProductName;
                }

                cCryptographer objcEncrpDecry = new cCryptographer();
                // Ensures the first-run stamp exists before it is read, so the first call on a
                // machine counts from now.
                CreateRegKey(strProductForRegistration);
                // The value name is looked up by encrypting the product name again, so this only
                // finds it if Encrypt gives the same output for the same input.
                string StrRegProductName = cCommonFunctions.GetValuesFromRegLocalMachin(objcEncrpDecry.Encrypt(strProductForRegistration),
                    "SOFTWARE\\Microsoft\\MSREG");
                if (string.IsNullOrEmpty(StrRegProductName))
                {
                    return -0199992456;
                }

                string StrdtTime = objcEncrpDecry.Decrypt(StrRegProductName);
                // Only the part before the first ';' is parsed as the date, so any extra fields
                // after a semicolon are ignored.
                string[] strDateTimeArr = StrdtTime.Split(';');
                DateTime regd = Convert.ToDateTime(strDateTimeArr[0]);

                i = Microsoft.VisualBasic.DateAndTime.DateDiff(DateInterval.Day,
                       regd, DateTime.Now, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1);

            }
            catch
            {
                // Decryption, parsing and registry errors all collapse into the sentinel that
                // GetRegStatus treats as expired.
                return -0199992456;
            }
            return i;
        }

        #region SNAG-1
        /// <summary>
        /// Gets the final status.
        /// </summary>
        /// <param name="strBoby">The string boby.</param>
        /// <returns></returns>
        private string GetFinalStatus(string strBoby)
        {
            try
            {
                // An empty body, or the marker for an empty data set, skips parsing, and the
                // status already held is returned unchanged.
                if (!string.IsNullOrEmpty(strBoby) && strBoby != "{ \"NewDataSet\": }}")
                {
                    // A fixed 25-character prefix and the last 2 characters are cut off so that a
                    // single JSON object remains. A body shorter than 27 characters throws here
                    // and ends in the outer catch as "Expire".
                    strBoby = strBoby.Remove(0, 25);
                    int blen = strBoby.Length;
                    strBoby = strBoby.Remove(blen - 2, 2);
                    JavaScriptSerializer deserialize = new JavaScriptSerializer();
                    // Deserialize
                    Dictionary<string, object> dicReg = deserialize.Deserialize<Dictionary<string, object>>(strBoby);

                    // Only "unsubscribe" is matched without regard to case; an unknown status
                    // leaves the property as it was. A missing "Status" entry throws and is
                    // reported as a connection failure.
                    if (dicReg["Status"].ToString() == "Trial")
                    {
                        status = "Trial";
                    }
                    else if (dicReg["Status"].ToString() == "Expire")
                    {
                        status = "Expire";
                    }
                    else if (dicReg["Status"].ToString().ToLower() == "unsubscribe")
                    {
                        status = "UnSubscribe";
                    }
                    else if (dicReg["Status"].ToString() == "Register")
                    {
                        status = "Register";
                    }

                    // Column1 carries the day count shown to the user. A missing Column1 also ends
                    // in the outer catch.
                    RemainingDays = dicReg["Column1"].ToString();
                    try
                    {
                        if (!string.IsNullOrEmpty(Key))
                        {
                            // The inner try absorbs the lookup error when Column2 is absent.
                            if (dicReg["Column2"] != null && dicReg["Column2"].ToString() == "InvalidKey")
                            {
                                IsInvalidKey = true;
                            }
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (!string.IsNullOrEmpty(status) && status == "Register")
                        {
                            bool colResult;
                            // Writing the current time as "idtt" is what lets GetRegStatus accept
                            // the registration from the registry for the next 30 days without
                            // calling the service.
                            colResult = cCommonFunctions.SetValuesToReg("idtt", objCryptographer.Encrypt(DateAndTime.Now.ToString()), cCommonFunctions.GetRegistryPath());

                            colResult = cCommonFunctions.SetValuesToReg("st", objCryptographer.Encrypt(status), cCommonFunctions.GetRegistryPath());
                        }
                    }
                    catch
                    {
                    }
                }

                return status;
            }
            catch
            {
                // Every parse failure is reported to the user as a connection problem, whatever
                // its real cause.
                cCommonFunctions.ShowMessageBox(cCommonFunctions.ProductName + " not able to connect with the registration web service,"
                    + " check your internet connection and try again", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "Expire";
            }

        }
       
        /// <summary>
        /// Gets the registration body.
        /// </summary>
        /// <param name="Key">The key.</param>
        /// <param name="Email">The email.</param>
        /// <param name="UserClientdatetime">The user clientdatetime.</param>
        /// <returns></returns>
        private string GetRegistrationBody(
            string Key, string Email, string UserClientdatetime)
        {
            try
            {
                string strBody = string.Empty;

                try
                {
                    //define the http client
                    HttpClient client = new HttpClient();
                    // Posting "" as the request URI sends the request to this base address itself.
                    client.BaseAddress = new Uri(
                        "https://registration.example/api/Registration");

                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    cRegistrationProperties objRegisProp = new cRegistrationProperties();
                    objRegisProp.Key = Key;
                    objRegisProp.Email = Email;
                    objRegisProp.ProductName = cCommonFunctions.ProductName;

                    objRegisProp.UniqueValue = UserClientdatetime;
                    objRegisProp.CalledFromProduct = "CALLED_FROM_PRODUCT_PLACEHOLDER";
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    String myJSONString = js.Serialize(objRegisProp);
                    // The call blocks on .Result, so the thread waits for the service before
                    // continuing.
                    var result = client.PostAsync("", new StringContent(myJSONString, Encoding.UTF8, "application/json"));


                    // A success response is deserialized as a RegistrationResponse, and its
                    // ResponseText is the body that GetFinalStatus parses.
                    if (result.Result.IsSuccessStatusCode)
                    {
                        var ResultConAgain = result.Result.Content.ReadAsStringAsync();
                        RegistrationResponse objRegResponse = js.Deserialize<RegistrationResponse>(ResultConAgain.Result);
                        strBody = objRegResponse.ResponseText;
                    }
                    else
                    {
                        // When the service answers with an error status, the Internet Explorer
                        // page path is tried. An empty result or "InValid Data" is treated as no
                        // connection, and "" makes GetFinalStatus keep the current status.
                        strBody = GetStatusFromWebpageUsingIE(UserClientdatetime);
                        if (string.IsNullOrEmpty(strBody) || strBody == "InValid Data") //Internet is off
                        {
                            cCommonFunctions.ShowMessageBox(cCommonFunctions.ProductName + " not able to connect with the registration web service,"
                                    + " check your internet connection and try again", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            strBody = "";
                        }
                    }

                }
                catch
                {
                    // Network and deserialization exceptions take the same fallback as an error
                    // status.
                    strBody = GetStatusFromWebpageUsingIE(UserClientdatetime);
                    if (string.IsNullOrEmpty(strBody) || strBody == "InValid Data") //Internet is off
                    {
                        cCommonFunctions.ShowMessageBox(cCommonFunctions.ProductName + " not able to connect with the registration web service,"
                                + " check your internet connection and try again", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        strBody = "";
                    }
                }
                return strBody;
            }
            catch (Exception ex)
            {
                // The outer catch only sees errors from the fallback path or the message box, and
                // it returns an empty body.
                cCommonFunctions.objLogger.CreatLog("AddRegistration", "cRegistration", ex.Message, "URL: ");
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return "";
            }
        }

        #endregion

        /// <summary>
        /// Gets the total days.
        /// </summary>
        /// <returns></returns>
        private double GetTotalDays()
        {
            //This function get the No of Days Install System after TrailPeriod.
            double Days = 0;
            try
            {
                // "UpDt" records when the count started. The first call writes it and returns 0.
                string DaysFromReg = cCommonFunctions.GetValuesFromReg("UpDt", cCommonFunctions.GetRegistryPath());

                if (string.IsNullOrEmpty(DaysFromReg))
                {
                    cCommonFunctions.SetValuesToReg("UpDt",
                        objCryptographer.Encrypt(DateAndTime.Now.ToString("s")),
                        cCommonFunctions.GetRegistryPath());
                }
                else
                {
                    DaysFromReg = objCryptographer.Decrypt(DaysFromReg);
                    DateTime DateFromReg = Convert.ToDateTime(DaysFromReg);
                    // Convert.ToInt64 rounds to the nearest whole number, so 2.6 days counts as 3.
                    Days = Convert.ToInt64((DateTime.Now - DateFromReg).TotalDays);
                }
            }
            catch
            {
            }
            return Days;
        }

        /// <summary>
        /// Gets the days from registry.
        /// </summary>
        /// <returns></returns>
        private double GetDaysFromRegistry()
        {
            //This function get the No of Days Install System after TrailPeriod.
            double Days = -1;
            try
            {
                // Reads the stamp written by GetFinalStatus on a successful registration. Absence,
                // failed decryption or a parse error leaves -1.
                string DaysFromReg = cCommonFunctions.GetValuesFromReg("idtt", cCommonFunctions.GetRegistryPath());
                if (!string.IsNullOrEmpty(DaysFromReg))
                {
                    DaysFromReg = objCryptographer.Decrypt(DaysFromReg);
                    if (!string.IsNullOrEmpty(DaysFromReg))
                    {
                        DateTime DateFromReg = Convert.ToDateTime(DaysFromReg);

                        // Elapsed days are rounded, so 30.4 counts as 30 and still passes
                        // GetRegStatus's 30-day test.
                        Days = Convert.ToInt64((DateTime.Now - DateFromReg).TotalDays);
                    }
                }
            }
            catch
            {
            }
            return Days;
        }

        /// <summary>
        /// Handles the DownloadComplete event of the objIEExp control.
        /// </summary>
        private void objIEExp_DownloadComplete()
        {
            // Only the first download schedules the one-second delay, because SetupDownloadtimer
            // sets AfterWaiting at once.
            if (AfterWaiting == false)
            {
                SetupDownloadtimer(1000);
            }
        }

        /// <summary>
        /// Setups the downloadtimer.
        /// </summary>
        /// <param name="Interal">The interal.</param>
        private void SetupDownloadtimer(int Interal)
        {
            try
            {
                AfterWaiting = true;
                // A Windows Forms timer raises Tick on the thread that runs the message loop, so
                // the browser document is read from there.
                objTimDoc = new System.Windows.Forms.Timer();
                objTimDoc.Interval = Interal;
                objTimDoc.Tick += objTimDoc_Tick;
                objTimDoc.Enabled = true;
                objTimDoc.Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles the Tick event of the objTimDoc control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void objTimDoc_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped before the document is inspected, so it fires once per
                // setup.
                objTimDoc.Stop();
                objTimDoc.Enabled = false;
                IsTimerRunning = false;
                // The waiting thread is released only if the loaded page has at least one element.
                // Otherwise it is left to its own wait limit.
                if (objIEExp.Document.all.length > 0)
                {
                    _messageRecieved.Set();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Withins the registry days limit.
        /// </summary>
        /// <param name="DateFromReg">The date from reg.</param>
        /// <param name="strStatus">The string status.</param>
        /// <returns></returns>
        private bool WithinRegistryDaysLimit(DateTime DateFromReg, string strStatus)
        {
            try
            {
                bool IsTrial = false;

                // Days are rounded before comparing, so 30.6 days becomes 31 and fails, while 30.4
                // passes. A future date gives a negative count and passes.
                if (Convert.ToInt64((DateTime.Now - DateFromReg).TotalDays) <= 30)
                {
                    IsTrial = true;
                }

                return IsTrial;
            }
            catch
            {
                return false;
            }
        }
    }
}
