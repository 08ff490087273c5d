/*
 * Builds booking records (cAppItemProperties) from two sources. GetRecurringAppointments walks an
 * Outlook MAPI folder, expanding recurring series within a date range and filtering by host.
 * GetApp converts one row of a field-indexed record set, and fills it only for non-recurring rows.
 * Both paths handle the shared fields alike: a blank subject becomes a space, host email comes
 * from the settings' host dictionary, and categories are matched against the settings' project
 * dictionary for a colour, with an "Unknown" fallback. Host, date and participant details are
 * filled only when ExtraBookingInformation is set, and Dispose and the finalizer only trigger
 * garbage collection.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace CBOverviewNETLoader
{
    /// <summary>
    /// Holds no fields, so each call depends only on its arguments and one instance can serve
    /// several calls.
    /// </summary>
    public class cParseRecurringApps : IDisposable
    {
        /// <summary>
        /// Only forces a collection, since the class keeps no state of its own to release.
        /// </summary>
        ~cParseRecurringApps()
        {
            GC.Collect();
        }

        public void Dispose()
        {
            // Stops the finalizer from running later, since it would only repeat the collection
            // done here.
            GC.SuppressFinalize(this);
            GC.Collect();
        }

        /// <summary>
        /// Returns the recurring appointments whose Start lies between dtFrom and dtTo. Returns
        /// null if the LogAndCheck gate fails or any exception is raised. An empty _Host keeps
        /// every host; otherwise only items whose CBUPHOST user property equals _Host exactly,
        /// case-sensitive, are kept.
        /// </summary>
        public List<CBCommonCodes.cAppItemProperties> GetRecurringAppointments(Outlook.MAPIFolder CBFolder, DateTime dtFrom, DateTime dtTo, string _Host, CBCommonCodes.cSettings objCommonSettings)
        {
            if ( ! taltadex.cCommonFunctions.LogAndCheck("GetRecurringAppointment", "CBOverviewNETLoader.cParseRecurringApps", "", "")) return null;

            try
            {
                string strHost;
                List<CBCommonCodes.cAppItemProperties> olst = new List<CBCommonCodes.cAppItemProperties>();
                Outlook.Items objOutlookItems = CBFolder.Items;
                taltadex.cOutlookCode objOutlookCode = new taltadex.cOutlookCode();

                // Outlook expands recurring series into single occurrences only when the
                // collection is sorted by Start before IncludeRecurrences is set, so these two
                // steps must stay in this order and come before Restrict.
                objOutlookItems.Sort("[Start]");
                objOutlookItems.IncludeRecurrences = true;

                // The "g" format writes the current culture's short date and time, so the bounds
                // have minute precision; in an en-US style culture 14:05:59 is written as 14:05.
                string strFind = "[Start] >= '" + dtFrom.ToString("g") + "' and [Start] <= '" + dtTo.ToString("g") + "'"; 
                // On Outlook 2003 the filter has no IsRecurring clause, so non-recurring items
                // also come back; the IsRecurring check inside the loop drops them in either case.
                if (taltadex.cCommonFunctions.ObjOutlookVersion != taltadex.cCommonFunctions.OutlookVersion.Outlook2003)
                {
                    strFind += "And [IsRecurring] = 'TRUE'";
                }

                Outlook.Items objRows = objOutlookItems.Restrict(strFind);

                Outlook._AppointmentItem objApp;

                // GetFirst and GetNext walk the restricted view; the loop body tolerates a null
                // item and the loop ends when GetNext returns null.
                objApp = objRows.GetFirst();
                do
                {
                    if (objApp != null && objApp.IsRecurring == true)
                    {
                        // CBUPHOST is read for every item, defaulting to an empty string, because
                        // both the host filter and the extra-information block use it.
                        strHost = objOutlookCode.getOutlookItemUserPropety(objApp, "CBUPHOST", "", Outlook.OlUserPropertyType.olText);
                        
                        if (string.IsNullOrEmpty(_Host) || strHost == _Host)
                        {
                            CBCommonCodes.cAppItemProperties oApp = new CBCommonCodes.cAppItemProperties();

                            
                            oApp.EntryID = objApp.EntryID;
                            
                            string strSubject = objApp.Subject;
                            if (String.IsNullOrEmpty(strSubject))
                            {
                                // A blank subject is stored as a single space, so records from
                                // this path never carry an empty subject.
                                strSubject = " ";
                            }
                            oApp.Subject = strSubject;
                           
                            oApp.Start = objApp.Start;
                            
                            oApp.EndDate = objApp.End;
                           
                            // Convert.ToBoolean maps 0 to false and any other value to true, and
                            // the result is negated, so BusyStatus is true only when the converted
                            // Outlook status is 0.
                            oApp.BusyStatus = !Convert.ToBoolean(taltadex.cCommonFunctions.ConvertOLBusyStatustoInt(objApp.BusyStatus));

                            oApp.AllDayEvent = objApp.AllDayEvent;

                            if ( objCommonSettings.ExtraBookingInformation )
                            {
                                oApp.Host = strHost;

                                String strHostEmail;
                                // The host is looked up lowercased, and a host not in the
                                // dictionary yields an empty email rather than an error.
                                if (objCommonSettings.Hosts.DicList.ContainsKey(strHost.ToLower()))
                                {
                                    CBCommonCodes.cHOST objHOst = objCommonSettings.Hosts.DicList[strHost.ToLower()];
                                    strHostEmail = objHOst.Email;
                                }
                                else
                                    strHostEmail = "";
                                oApp.HostEmail = strHostEmail;

                                oApp.CreatedDate = objApp.CreationTime;

                                // Outlook's Duration is whole minutes, so this matches the minute
                                // count GetApp computes, e.g. "90" for a 09:00 to 10:30 item.
                                oApp.Duration = objApp.Duration.ToString();

                                oApp.ModifiedDate = objApp.LastModificationTime;

                                int iParticipants = objOutlookCode.getOutlookItemUserPropety(objApp, "CBUPNumberOfParticipants", 0, Outlook.OlUserPropertyType.olInteger);
                                oApp.NumberOfParticipants = iParticipants;

                                // Participant text is stored as a long property and normalised by
                                // passing it through cAttendees; with no stored text, an empty
                                // cAttendees is serialised instead.
                                string strParticipents = objOutlookCode.GetOLLongProperty(objApp, "CBUPPARTICIPENTS");
                                CBCommonCodes.cAttendees oAttendees = new CBCommonCodes.cAttendees();
                                if (!string.IsNullOrEmpty(strParticipents))
                                {
                                    oAttendees.FromString(strParticipents);
                                }
                                oApp.Participants = oAttendees.ToString();
                            }

                            /******************************PROJECT SECTION***************************/
                            if (!string.IsNullOrEmpty(objApp.Categories))
                            {
                                // The whole Categories string is used as the project key, so
                                // several categories match only if their combined text is a
                                // project name. Unmatched or empty categories get Project
                                // "Unknown" and a fixed fallback colour, stored as a packed ARGB
                                // int.
                                oApp.Project = objApp.Categories;
                                if (objCommonSettings.Projects.Dic.ContainsKey(oApp.Project.ToLower()))
                                {
                                    oApp.color = Convert.ToInt32(objCommonSettings.Projects.Dic[oApp.Project.ToLower()].ProjectColor);
                                }
                                else
                                {
                                    oApp.Project = "Unknown";
                                    oApp.color = (System.Drawing.Color.FromArgb(29, 89, 207)).ToArgb();
                                }
                            }
                            else
                            {
                                oApp.Project = "Unknown";
                                oApp.color = (System.Drawing.Color.FromArgb(29, 89, 207)).ToArgb();
                            }
                            /*****************************EndOfProjectSection************************/

                            string strBookedBy = objOutlookCode.getOutlookItemUserPropety(objApp, "SafeOrganizer", "", Outlook.OlUserPropertyType.olText);
                            // Booked-by falls back from the SafeOrganizer user property to the
                            // current user name, then to a fixed placeholder, so it is never empty
                            // here.
                            if ( string.IsNullOrEmpty(strBookedBy))
                            {
                                strBookedBy = taltadex.cCommonFunctions.CurrentUser;
                            }
                            if (string.IsNullOrEmpty(strBookedBy))
                            {
                                strBookedBy = "unspecified user";
                            }
                            oApp.BookedBy = strBookedBy;

                            // A missing IsShortDuration property reads as false.
                            bool blnIsShortDuration = objOutlookCode.getOutlookItemUserPropety(objApp, "IsShortDuration", false, Outlook.OlUserPropertyType.olYesNo);
                            oApp.IsShortDuration = blnIsShortDuration;


                            // Order text comes from the strOrders long property; a null or empty
                            // result is stored as an empty string.
                            string strBookings = objOutlookCode.GetOLLongProperty(objApp, "strOrders");
                            string strReturn = "";
                            if (!string.IsNullOrEmpty(strBookings))
                            {
                                strReturn = strBookings;
                            }
                            oApp.Booking = strReturn;


                            // Set directly because only items that passed the IsRecurring check
                            // reach this point.
                            oApp.IsRecurring = true;
                            olst.Add(oApp);
                        }
                    }

                    // Each item's COM reference is released before GetNext fetches the next one,
                    // so Outlook does not keep one open reference per occurrence across a long
                    // range.
                    if (objApp != null)
                    {
                        Marshal.ReleaseComObject(objApp);
                        objApp = null;
                        GC.Collect();
                        GC.Collect();
                    }

                    objApp = objRows.GetNext();
                } while (objApp != null);

                // Releases the folder's Items collection and the restricted view once the walk is
                // finished.
                if (objOutlookItems != null)
                {
                    GC.Collect();
                    Marshal.ReleaseComObject(objOutlookItems);
                    objOutlookItems = null;
                    Marshal.ReleaseComObject(objRows);
                    objRows = null;
                    GC.Collect();
                }

                GC.Collect();
                return olst;
            }
            catch (Exception exc)
            {
                // The error goes to cErrorHandling with a stack trace that skips this method's
                // frame, and the caller gets null rather than a partial list.
                taltadex.cErrorHandling objError = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), exc, false);
                  return null;
            }
            
        }

        /// <summary>
        /// Reads a row whose Fields are indexed by name and report missing values as DBNull. Only
        /// rows with IsRecurring false are filled; for a recurring row the returned object carries
        /// just IsRecurring set to true, with every other field left at its default.
        /// </summary>
        public CBCommonCodes.cAppItemProperties GetApp(dynamic objRSCBApps, string CurrentHost, CBCommonCodes.cSettings objCommonSettings)
        {
            CBCommonCodes.cAppItemProperties oApp = new CBCommonCodes.cAppItemProperties();

            // The host used below comes only from the row's CBUPHOST field, and only when
            // ExtraBookingInformation is set; otherwise it stays empty.
            CurrentHost = "";

            if ( objCommonSettings.ExtraBookingInformation )
            {
                if (Convert.ToBoolean(!DBNull.Value.Equals(objRSCBApps.Fields["CBUPHOST"].Value)))
                {
                    CurrentHost = Convert.ToString(objRSCBApps.Fields["CBUPHOST"].Value);
                }
            }
            
            oApp.IsRecurring = Convert.ToBoolean(objRSCBApps.Fields["IsRecurring"].Value );
            if (objRSCBApps.Fields["IsRecurring"].Value == false)
            {
                oApp.EntryID = Convert.ToString(objRSCBApps.Fields["EntryID"].Value);

                string strSubject = Convert.ToString(objRSCBApps.Fields["Subject"].Value);
                if ( String.IsNullOrEmpty (strSubject) )
                {
                    strSubject = " ";
                }
                oApp.Subject = strSubject;

                oApp.Start = Convert.ToDateTime(objRSCBApps.Fields["Start"].Value);

                oApp.EndDate = Convert.ToDateTime(objRSCBApps.Fields["End"].Value);

                // Duration is End minus Start in whole minutes. Convert.ToInt32 rounds half to
                // even, so 09:00 to 10:30 gives "90", and a span of 89.5 minutes also gives "90".
                TimeSpan span = oApp.EndDate - oApp.Start;

                oApp.Duration = Convert.ToInt32(span.TotalMinutes).ToString();

                // Unlike the folder path, the row's value is converted as it stands, without
                // negation.
                oApp.BusyStatus = Convert.ToBoolean(objRSCBApps.Fields["BusyStatus"].Value);

                oApp.AllDayEvent = Convert.ToBoolean(objRSCBApps.Fields["AllDayEvent"].Value);


                if ( objCommonSettings.ExtraBookingInformation )
                {
                    oApp.Host = CurrentHost;

                    // Keeps the lowercased dictionary lookup below from being called on null.
                    if (CurrentHost == null)
                    {
                        CurrentHost = "";
                    }

                    String strHostEmail;
                    if (objCommonSettings.Hosts.DicList.ContainsKey(CurrentHost.ToLower()))
                    {
                        CBCommonCodes.cHOST objHOst = objCommonSettings.Hosts.DicList[CurrentHost.ToLower()];
                        strHostEmail = objHOst.Email;
                    }
                    else
                        strHostEmail = "";
                    oApp.HostEmail = strHostEmail;

                    oApp.CreatedDate = Convert.ToDateTime(objRSCBApps.Fields["CreationTime"].Value);

                    oApp.ModifiedDate = Convert.ToDateTime(objRSCBApps.Fields["LastModificationTime"].Value);

                    int intParticipants = 0;
                    // The participant count is read through the full named-property path rather
                    // than the short name; a DBNull value leaves the count at 0.
                    if (Convert.ToBoolean(!DBNull.Value.Equals(objRSCBApps.Fields["\"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/CBUPNumberOfParticipants/0x00000003\""].Value)))
                    {
                        intParticipants = Convert.ToInt32(objRSCBApps.Fields["\"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/CBUPNumberOfParticipants/0x00000003\""].Value);
                    }
                    oApp.NumberOfParticipants = intParticipants;


                    string strParticipent = "";
                    // Participant text is split across CBUPPARTICIPENTS0 to CBUPPARTICIPENTS10,
                    // and chunks are appended in order until the first DBNull. If 0 and 1 are set
                    // and 2 is empty, only those two chunks are joined.
                    for (int i = 0; i <= 10; i++)
                    {
                        if (Convert.ToBoolean(DBNull.Value.Equals(objRSCBApps.Fields["CBUPPARTICIPENTS" + i].Value)))
                        {
                            break;
                        }
                        else
                            strParticipent += Convert.ToString(objRSCBApps.Fields["CBUPPARTICIPENTS" + i].Value);
                    }
                    CBCommonCodes.cAttendees oAttendees = new CBCommonCodes.cAttendees();
                    if (!string.IsNullOrEmpty(strParticipent))
                    {
                        oAttendees.FromString(strParticipent);
                    }
                    oApp.Participants = oAttendees.ToString();
                }

                /******************************PROJECT SECTION***************************/
                string strProject;
                if (Convert.ToBoolean(!DBNull.Value.Equals(objRSCBApps.Fields["Categories"].Value)))
                {
                    strProject = Convert.ToString(objRSCBApps.Fields["Categories"].Value);
                    // The row encodes commas and semicolons as ~'~ and ~{~, and these are turned
                    // back before the project lookup, so "A~'~B" becomes "A,B".
                    strProject = strProject.Replace("~'~", ",");
                    strProject = strProject.Replace("~{~", ";");
                    oApp.Project = strProject;
                    if (objCommonSettings.Projects.Dic.ContainsKey(oApp.Project.ToLower()))
                    {
                        oApp.color = Convert.ToInt32(objCommonSettings.Projects.Dic[oApp.Project.ToLower()].ProjectColor);
                    }
                    else
                    {
                        oApp.Project = "Unknown";
                        oApp.color = (System.Drawing.Color.FromArgb(29, 89, 207)).ToArgb();
                    }
                }
                else
                {
                    oApp.Project = "Unknown";
                    oApp.color = (System.Drawing.Color.FromArgb(29, 89, 207)).ToArgb();
                }
                /*****************************EndOfProjectSection************************/

                if (Convert.ToBoolean(!DBNull.Value.Equals(objRSCBApps.Fields["IsShortDuration"].Value)))
                {
                    oApp.IsShortDuration = Convert.ToBoolean(objRSCBApps.Fields["IsShortDuration"].Value);
                }
                else
                    oApp.IsShortDuration = false;

                string strBookedBy;
                // Unlike the folder path, this has no "unspecified user" fallback: a DBNull
                // SafeOrganizer leaves the current user name, which may itself be empty.
                strBookedBy = taltadex.cCommonFunctions.CurrentUser;
                if (Convert.ToBoolean(!DBNull.Value.Equals(objRSCBApps.Fields["SafeOrganizer"].Value)))
                {
                    strBookedBy = Convert.ToString(objRSCBApps.Fields["SafeOrganizer"].Value);
                }
                oApp.BookedBy = strBookedBy;

                string strBookings = "";
                // Order text is chunked the same way as participants: strOrders0 to strOrders10
                // are joined up to the first DBNull, which gives an empty string when strOrders0
                // is missing.
                for (int i = 0; i <= 10; i++)
                {
                    if (Convert.ToBoolean(DBNull.Value.Equals(objRSCBApps.Fields["strOrders" + i].Value)))
                    {
                        break;
                    }
                    else
                        strBookings += Convert.ToString(objRSCBApps.Fields["strOrders" + i].Value);
                }
                oApp.Booking = strBookings;
            }
            return oApp;
        }
    }
}
