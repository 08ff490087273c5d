/*
 * Copies one occurrence exception of a recurring appointment into the shared appointment-property
 * fields. A deleted occurrence records only its original date and the parent id. A changed
 * occurrence reads its appointment item: subject, times, busy flag, category project and colour,
 * booker, orders and the short-duration flag. Host, email, dates and participants are read too,
 * when the settings enable extra booking information. Lookups for host e-mail and project colour
 * use the lower-cased keys of the dictionaries in cSettings.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;
namespace CBCommonCodes
{
    public class cRecurringException : cAppItemProperties
    {
        /// <summary>
        /// Set only for deleted occurrences; it is never reset to false here.
        /// </summary>
        public bool IsDeleted { get; set; }
        public void ReadExeption(Microsoft.Office.Interop.Outlook.Exception objExeption,cSettings objCommonSettings,int RecurringParentid)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("ReadExeption", "CBCommonCodes.cRecurringException"
                , "", "")) return;
            try
            {
                // A null exception leaves every property untouched.
                if (objExeption != null)
                {

                    // No appointment item is read for a deleted occurrence, so all other
                    // properties keep their previous values.
                    if (objExeption.Deleted)
                    {
                        this.IsDeleted = true;
                        this.Start = objExeption.OriginalDate;
                        this.ParentID = RecurringParentid;
                    }
                    else
                    {
                        _AppointmentItem objAppItem = objExeption.AppointmentItem;
                      
                        taltadex.cOutlookCode objFunken = new taltadex.cOutlookCode();
                        if (objAppItem != null)
                        {

                        
                            // The finally releases the appointment item even when a property read
                            // throws. The exception then reaches the outer catch.
                            try
                            {
                            this.EntryID = objAppItem.EntryID;
                            String strTimaString = objAppItem.Subject;
                            // An empty or null subject is stored as a single space.
                            if (String.IsNullOrEmpty(strTimaString))
                            {
                                strTimaString = " ";
                            }
                            Subject = strTimaString;
                            Start = objAppItem.Start;
                            EndDate = objAppItem.End;
                            // Inverts the converted status: a converted value of 0 gives
                            // BusyStatus true, and any non-zero value gives false.
                            BusyStatus = !Convert.ToBoolean(taltadex.cCommonFunctions.ConvertOLBusyStatustoInt(objAppItem.BusyStatus));
                            AllDayEvent = objAppItem.AllDayEvent;
                            // Read on every pass, but stored only when extra booking information
                            // is on.
                            String strHost = objFunken.getOutlookItemUserPropety(objAppItem, "CBUPHOST", "", OlUserPropertyType.olText);
                            if (objCommonSettings.ExtraBookingInformation)
                            {
                                this.Host = strHost;
                                String Host_Email = "";

                                // The host is matched lower-cased; an unknown host gets an empty
                                // e-mail.
                                if (objCommonSettings.Hosts.DicList.ContainsKey(strHost.ToLower()))
                                {
                                    cHOST Phostout = objCommonSettings.Hosts.DicList[strHost.ToLower()];
                                    Host_Email = Phostout.Email;
                                }
                                else
                                {
                                    Host_Email = "";
                                }
                                this.HostEmail = Host_Email;
                                this.CreatedDate = objAppItem.CreationTime;
                                this.ModifiedDate = objAppItem.LastModificationTime;
                                Int32 intNumberOfParticipants = objFunken.getOutlookItemUserPropety(objAppItem, "CBUPNumberOfParticipants", 0, OlUserPropertyType.olInteger);
                                NumberOfParticipants = intNumberOfParticipants;
                                String strPart = objFunken.GetOLLongProperty(objAppItem, "CBUPPARTICIPENTS");
                                cAttendees objAttendees = new cAttendees();
                                // With no stored participant text, the default cAttendees string
                                // is stored.
                                if(!String.IsNullOrEmpty(strPart))
                                {
                                    objAttendees.FromString(strPart);
                                }
                                Participants = objAttendees.ToString();
                            }
                            // The whole Categories string must equal a project key after ToLower,
                            // so multiple categories match only if that combined text is itself a
                            // key.
                            if(!String.IsNullOrEmpty(objAppItem.Categories))
                            {
                                Project = objAppItem.Categories;
                                if(objCommonSettings.Projects.Dic.ContainsKey(Project.ToLower()))
                                {
                                    color = Convert.ToInt32(objCommonSettings.Projects.Dic[Project.ToLower()].ProjectColor);
                                }
                                else
                                {
                                    Project = "";
                                    // Unmatched or missing categories clear Project and use RGB
                                    // 29, 89, 207 with full alpha, whose ToArgb value is
                                    // 0xFF1D59CF (-14853681).
                                    color = System.Drawing.Color.FromArgb(29, 89, 207).ToArgb();
                                }
                            }
                            else
                            {
                                Project = "";
                                color = System.Drawing.Color.FromArgb(29, 89, 207).ToArgb();
                            }
                            String strBooker = objFunken.getOutlookItemUserPropety(objAppItem, "SafeOrganizer", "", OlUserPropertyType.olText);
                            // Falls back to the stored current user, then to a fixed text. With
                            // example data the user is empty, so "unspecified user" is used.
                            if (String.IsNullOrEmpty(strBooker)) strBooker = taltadex.cCommonFunctions.CurrentUser;
                            if (String.IsNullOrEmpty(strBooker)) strBooker = "unspecified user";
                            BookedBy = strBooker;
                            String strOrders = objFunken.GetOLLongProperty(objAppItem, "strOrders");
                            // Defaults to false when the property is absent.
                            Boolean IsLillaBooking = objFunken.getOutlookItemUserPropety(objAppItem, "IsShortDuration", false, OlUserPropertyType.olYesNo);
                            IsShortDuration = IsLillaBooking;
                            String strBooking = "";
                            // Booking stays an empty string when no orders text is stored.
                            if(!String.IsNullOrEmpty(strOrders))
                            {
                                strBooking = strOrders;
                            }
                            this.Booking = strBooking;
                            }
                            finally
                            {
                                Marshal.ReleaseComObject(objAppItem);
                            }
                        }
                           
                    }
                }
              
            }
            catch (System.Exception ex)
            {
                // Errors are reported and swallowed. Properties assigned before the failure keep
                // their new values, so the object may be partly filled.
                taltadex.cErrorHandling ErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }
    }
}
