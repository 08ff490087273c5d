/*
 * Builds and sends an HTML email that lists the supplies ordered for one booking. The constructor
 * stores the booking's room, subject, recipient, host, times and project. It also creates a
 * private cOrders, which keeps only items found in the settings' supply tables. AddOrder feeds
 * rows into that collection. SendEmail fills the subject and body templates from the settings by
 * replacing bracketed placeholders, inserts the order list with its line breaks turned into <br>,
 * and hands the mail to cRedemption to send. Make every AddOrder call before SendEmail, because
 * the body is built from the orders held at that moment.
 */
using System;
using System.Diagnostics;

using taltadex;
using Microsoft.Office.Interop.Outlook;

using System.Runtime.InteropServices;


namespace CBCommonCodes
{
    public class cSupplyEmail
    {
        private cOrders Orders;
        private cSettings _ObjSettings;
        private string _AppointmentSubject;
        private string _Email;
        private string _Host;

        private DateTime _StartTime;
        private DateTime _EndTime;
        private string _Project;
        private string _Room;

        public cSupplyEmail(cSettings ObjSettings, string Room, string AppointmentSubject, string Email,
                            string Host, DateTime StartTime, DateTime EndTime, string Project)
        {
            _ObjSettings = ObjSettings;
            Orders = new cOrders(ObjSettings);
            _Room = Room;
            _AppointmentSubject = AppointmentSubject;
            _Email = Email;
            _Host = Host;
            _StartTime = StartTime;
            _EndTime = EndTime;
            _Project = Project;
        }

        public void AddOrder(cOrderRow objOrder)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("AddOrder", "CBCommonCodes.cSupplyEmail", taltadex.cCommonFunctions.EventLogName(_ObjSettings.strAppPath), taltadex.cCommonFunctions.EventLogList)) return;


            try
            {
                Orders.Add(objOrder);
            }
            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }
        public void SendEmail(string strNetworkPath)
        {


            if (!cCommonFunctions.LogAndCheck("SendEmail", "CBCommonCodes.cSupplyEmail", taltadex.cCommonFunctions.EventLogName(_ObjSettings.strAppPath), taltadex.cCommonFunctions.EventLogList)) return;


            try
            {
                _MailItem objMail = null;
                try
                {
                    // If Outlook cannot create the item, the error is swallowed and nothing is
                    // sent, with no error entry from this method.
                    objMail = cCommonFunctions.OutlookApp.CreateItem(OlItemType.olMailItem);
                }
                catch
                {
                }
                if (objMail != null)
                {
                    objMail.To = _Email;
                    objMail.BodyFormat = OlBodyFormat.olFormatHTML;

                    // The subject gets the same placeholders as the body except [SUPPLIES], which
                    // is left as written; the times use DateTime.ToString in the current culture.
                    objMail.Subject = BuildsupplyEmailSubjectandBody(_ObjSettings.SupplyEmailSubject, true, _AppointmentSubject, _Host,
                                                                     _Room, _StartTime.ToString(), _EndTime.ToString(), _Project, "");
                    
                    string strOrders = Orders.OrdersString();
                    // Each order line ends up as the description, a tab, the count and <br>; the
                    // tab is kept as is in the HTML.
                    strOrders = strOrders.Replace(Environment.NewLine, "<br>");

                    // Relative ../UploadFiles/ links in the template are rewritten to point under
                    // the network path; for a path "P", Path.Combine gives
                    // "P\CBPages\UploadFiles\".
                    objMail.HTMLBody = BuildsupplyEmailSubjectandBody(_ObjSettings.SupplyEmailTemplate.Replace("../UploadFiles/", System.IO.Path.Combine(strNetworkPath, "CBPages\\UploadFiles\\")), false, _AppointmentSubject, _Host,
                                                                      _Room, _StartTime.ToString(), _EndTime.ToString(), _Project, strOrders);
                    
                    
                    cRedemption objRed = new cRedemption();

                    objRed.SendSafeEmail(ref objMail);
                    // If any step before this throws, the catch is reached and the COM reference
                    // is not released.
                    Marshal.ReleaseComObject(objMail);
                }
            }
            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }
        private string BuildsupplyEmailSubjectandBody(string TexttoBuild, bool isSubject, string Subject, string HOST, string Room, string startTime, string endTime
                                                      , string Project, string Supplies)
        {
            // Unlike the other methods, this one calls EventLogName with no app path.
            if (!cCommonFunctions.LogAndCheck("BuildsupplyEmailSubjectandBody", "CBCommonCodes.cSupplyEmail", cCommonFunctions.EventLogName(), cCommonFunctions.EventLogList)) return "";
            try
            {
                // The replacements run in this order and each one replaces every match, so a host
                // value that contains a later placeholder such as [PROJECT] is replaced again by
                // the later step.
                TexttoBuild = TexttoBuild.Replace("[HOST]", HOST);
                TexttoBuild = TexttoBuild.Replace("[START TIME]", startTime);
                TexttoBuild = TexttoBuild.Replace("[END TIME]", endTime);
                TexttoBuild = TexttoBuild.Replace("[PROJECT]", Project);


                TexttoBuild = TexttoBuild.Replace("[SUBJECT]", Subject);

                TexttoBuild = TexttoBuild.Replace("[RESOURCE]", Room);

                if (!isSubject)
                {
                    // Only the body gets the order list, which is passed in already converted to
                    // HTML line breaks.
                    TexttoBuild = TexttoBuild.Replace("[SUPPLIES]", Supplies);

                }

            }

            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }

            // After an error the text is returned with whatever replacements had finished, not as
            // an empty string.
            return TexttoBuild;
        }
    }
}
