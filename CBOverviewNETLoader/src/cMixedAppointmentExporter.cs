/*
 * Loads bookings from each configured room or resource calendar into cResourceDescription objects
 * and stores them in Calendars under each resource name. Process walks the calendars in the
 * settings. For each one it reads single bookings in the date range through one Redemption
 * MAPITable SQL query built by CreateSelectQuery. It then reads recurring bookings through the
 * Outlook Items collection with recurrences included, and for each series runs a second,
 * single-row query by EntryID. GetApp turns every result row into a cAppItemProperties, and
 * BuildCBUserPropertyList names the user properties that the queries select.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using CBCommonCodes;
using System.Collections.Generic;
using System.Drawing;
using Redemption;
using System.Text;

namespace CBOverviewNETLoader
{
    partial class cMixedAppointmentExporter
    {
        private DateTime dtFrom;
        private DateTime dtTo;
        /// <summary>
        /// Set to the settings key of the calendar Process is working on, so code outside this
        /// instance can see which calendar is loading.
        /// </summary>
        public static string CalendarNameForLoader = "";
        private string BookerName;
        private string _Host;
        /// <summary>The calendars Process has read, by resource name, each with its Appointments.</summary>
        public Dictionary<string, cResourceDescription> Calendars { get; set; }


	    /// <summary>
	    /// Host filters both queries to bookings whose CBUPHOST equals it; null or empty disables
	    /// that filter.
	    /// </summary>
	    public cMixedAppointmentExporter(string Host)
	    {
            dtFrom = DateTime.Now.Date;
            // Default range runs from midnight today to the last second of the day one month later,
            // so the default end is 23:59:59 on that day.
            dtTo = dtFrom.AddMonths(1).Date.AddDays(1).AddSeconds(-1);
            BookerName = taltadex.cCommonFunctions.CurrentUser;
            _Host = Host;
            // Process adds one entry per resource name here.
            Calendars = new Dictionary<string, cResourceDescription>();
        }
        public string Host { get { return _Host; } set { _Host = value; } }
        public DateTime StartDate { get { return dtFrom; } set { dtFrom = value; } }
        public DateTime EndDate { get { return dtTo; } set { dtTo = value; } }

        /// <summary>
        /// Create SQL statement for the MAPI lookup. Without IsRecurring, all single appointments within the
        /// date range are selected; with IsRecurring, the appointment with the given EntryID is selected.
        /// </summary>
        private string CreateSelectQuery(bool IsRecurring, string EntryID)
        {
            // GetApp reads this column by position 10, so the selected columns must stay in this
            // order: EntryID 0 through LastModificationTime 9, then this participant count at 10.
            string parti = "\"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/CBUPNumberOfParticipants/0x00000003\"";
            int RelevantIndex = 0;
            string sSQL = "select EntryID,Subject,IsRecurring,CBUPHOST,Start,End,BusyStatus,AllDayEvent,CreationTime, ";
            sSQL += "LastModificationTime," + parti + ", ";

            // Eleven columns, CBUPPARTICIPENTS0 to CBUPPARTICIPENTS10; GetApp concatenates them in
            // this order.
            for (RelevantIndex = 0; RelevantIndex <= 10; RelevantIndex++)
            {
                sSQL += "CBUPPARTICIPENTS" + RelevantIndex + ", ";
            }

            sSQL += "Categories, IsShortDuration, SafeOrganizer, ";

            // Eleven columns, strOrders0 to strOrders10, read and joined the same way by GetApp.
            for (RelevantIndex = 0; RelevantIndex <= 10; RelevantIndex++)
            {
                sSQL += "strOrders" + RelevantIndex + ", ";
            }

            sSQL += " from folder ";

            // Explicitly exclude all recurring events in this search.
            if (!IsRecurring)
            {
                // Dates use the "s" pattern yyyy-MM-ddTHH:mm:ss. A booking is selected only if it
                // lies entirely inside the range, so one that starts before dtFrom or ends after
                // dtTo is not returned.
                sSQL += "where " +
                        "Start >='" + dtFrom.ToString("s") + "' and " +
                        "End <='" + dtTo.ToString("s") + "' and " +
                        "IsRecurring = 'false'";
            }
            // Get the data of this single appointment.
            else
                sSQL += "where EntryID = '" + (EntryID ?? "").Replace("'", "''") + "'";
            
            // Appended with "and" after either where clause, so it also narrows the EntryID
            // lookup, and single quotes are doubled as in the EntryID value.
            if (!string.IsNullOrEmpty(_Host))
            {
                sSQL += " and CBUPHOST= '" + _Host.Replace("'", "''") + "'";
            }

            sSQL += " order by Start";

            taltadex.cCommonFunctions.objLogger.CreatLog("SQL: " + sSQL, "", "", "");

            return sSQL;
        }

        /// <summary>
        /// Reads the appointments of every calendar in the settings for the period between StartDate and EndDate.
        /// Single appointments are read through a MAPI table; recurring appointments are read from the Outlook
        /// items with recurrences included, and every occurrence is added with its own start and end.
        /// </summary>
        public void Process(cSettings objCommonSettings)
        {
            // When the check fails, nothing is loaded and the result status is left unchanged.
            if (!taltadex.cCommonFunctions.LogAndCheck("Process", "CBOverviewNETLoader.cMixedAppointmentExporter", "", "")) return;
            try
            {
                
                string Folder, FileName;

                Folder = CBStatic.GetAppFolder();
                FileName = @"CBOverViewCallBack.txt";

                // The 27 names built here are the ones the SQL selects, plus strOverViewUP.
                List<taltadex.cSearchFiled> CBUPList = BuildCBUserPropertyList();

                cResourceDescription objRoom;
                Microsoft.Office.Interop.Outlook.MAPIFolder objOutlookCalendar;
                taltadex.cRedemption objRedemption = new taltadex.cRedemption();

                taltadex.cXMLHelper xmh = new taltadex.cXMLHelper();
                taltadex.cOutlookCode objOutlookCode = new taltadex.cOutlookCode();
                foreach (string DictionaryKey in objCommonSettings.Calendars.Keys)
                {
                    // Restarts at 1 for each calendar and is raised before each row, so the first
                    // single booking gets ParentID 2; recurring occurrences never get a ParentID.
                    int IDENTITY = 1;
                    CalendarNameForLoader = DictionaryKey;
                    objRoom = objCommonSettings.Calendars[DictionaryKey];
                    // Collects before opening the next folder so COM wrappers from the previous
                    // calendar can be freed.
                    GC.Collect();

                    // A null folder means the calendar could not be opened, which leads to the
                    // permission message below.
                    objOutlookCalendar = objRoom.GetOutlookFolder(false);

                    if (objOutlookCalendar != null)
                    {
                        // Header for test-file.
                        string Filename = Path.Combine(Folder, FileName);
                        // The callback file is rewritten for each calendar, so after the loop it
                        // holds only the last resource name; failures to delete or write it are
                        // ignored.
                        if(File.Exists(Filename))
                        { try { File.Delete(Filename); } catch (Exception) { ; } }
                        // Clearing here keeps a repeated Process call from adding the same
                        // bookings to a room twice.
                        objRoom.Appointments.Clear();
                        try
                        {
                            using (StreamWriter outfile = new StreamWriter(Filename, false, Encoding.Unicode))
                            {
                                outfile.WriteLine(objRoom.ResourceName);
                            }
                        }
                        catch (Exception) { ; }

                        // Runs before the MAPI query that selects these same user property names
                        // on this folder.
                        CBStatic.FixUserProperties(objOutlookCalendar, CBUPList, "strOverViewUP");

                        /* Single appointments within the date range are read through a MAPI table. */

                            MAPITable objMAPI = RedemptionLoader.new_MAPITable();
                            objMAPI.Item = objOutlookCalendar.Items;

                            dynamic objRSCalendar;

                            // First pass: single bookings only, filtered by range and, if set,
                            // host, ordered by Start.
                            objRSCalendar = objMAPI.ExecSQL(CreateSelectQuery(false, ""));

                            if (objRSCalendar != null)
                            {
                                if (objRSCalendar.EOF == false)
                                {
                                    objRSCalendar.MoveFirst();
                                }
                                while (objRSCalendar.EOF == false)
                                {
                                    IDENTITY++;
                                    // Repeats the query's IsRecurring filter, so only single
                                    // bookings reach GetApp in this loop.
                                    if (objRSCalendar("IsRecurring").Value == false)
                                    {
                                        CBCommonCodes.cAppItemProperties oapp;

                                        // A null result means GetApp failed or its log check
                                        // refused; such rows are skipped but IDENTITY still
                                        // advances.
                                        oapp = GetApp(objRSCalendar, _Host, objCommonSettings);

                                        if (oapp != null)
                                        {
                                            // assigns a unique ID to this appointment.
                                            oapp.ParentID = IDENTITY;
                                            objRoom.Appointments.Add(oapp);
                                        }

                                    }
                                    objRSCalendar.MoveNext();
                                }
                            }


                            /* Recurring Events Secondary Search */
                            Dictionary<string, cAppItemProperties> dicRecurrings;
                            dicRecurrings = new Dictionary<string, cAppItemProperties>();

                            // Second pass: Outlook expands each series into its occurrences, which
                            // the MAPI table query does not do.
                            Microsoft.Office.Interop.Outlook._Items objCalendar = objOutlookCalendar.Items;
                            // Sorting by start is required to include the recurrences.
                            objCalendar.Sort("[Start]", Type.Missing);
                            // Set after the Sort; the Restrict below then yields one item per
                            // occurrence.
                            objCalendar.IncludeRecurrences = true;
                            // Unlike the first query, this keeps occurrences whose Start is in the
                            // range even if their End is later; the "g" pattern follows the
                            // current culture's short date and time.
                            string objRestriction = "[Start] >= '" + dtFrom.ToString("g") + "' and [Start] <= '" + dtTo.ToString("g") + "'";
                            // On versions other than OL_2010 the restriction also asks Outlook for
                            // recurring items only; on OL_2010 the IsRecurring check inside the
                            // loop does that filtering.
                            if (taltadex.cCommonFunctions.ObjOutlookVersion != taltadex.cCommonFunctions.OutlookVersion.OL_2010)
                            {
                                objRestriction += "And [IsRecurring] = 'TRUE'";
                            }
                            foreach (Microsoft.Office.Interop.Outlook._AppointmentItem objApp in objCalendar.Restrict(objRestriction))
                            {
                                // Every occurrence of a series is added with its own start and end.
                                if (objApp.IsRecurring == true)
                                {
                                    // dicRecurrings is checked here, so each occurrence whose
                                    // EntryID is not in it gets its own single-row lookup by
                                    // EntryID.
                                    if (dicRecurrings.ContainsKey(objApp.EntryID) == false)
                                    {
                                        objMAPI.Item = objOutlookCalendar.Items;
                                        // The lookup by EntryID returns the series' own row, so
                                        // the property values are those of the series master.
                                        objRSCalendar = objMAPI.ExecSQL(CreateSelectQuery(true, objApp.EntryID));
                                        if (objRSCalendar != null)
                                        {
                                            if (objRSCalendar.EOF == false)
                                            {
                                                objRSCalendar.MoveFirst();
                                            }
                                            if (objRSCalendar.EOF == false)
                                            {
                                                CBCommonCodes.cAppItemProperties oapp;
                                                oapp = GetApp(objRSCalendar, _Host, objCommonSettings);
                                                if (oapp != null)
                                                {
                                                    // Start and end of the master are replaced with
                                                    // those of this occurrence; Duration keeps the value
                                                    // GetApp computed from the master row.
                                                    oapp.Start = objApp.Start;
                                                    oapp.EndDate = objApp.End;
                                                    objRoom.Appointments.Add(oapp);
                                                }
                                            }
                                        }
                                    }
                                    
                                    else
                                    {
                                        cAppItemProperties oapp;
                                        // Takes the stored object for this EntryID and overwrites
                                        // its Start and EndDate before adding it.
                                        oapp = dicRecurrings[objApp.EntryID];
                                        oapp.Start = objApp.Start;
                                        oapp.EndDate = objApp.End;
                                        objRoom.Appointments.Add(oapp);
                                    }

                                }

                                // Each occurrence wrapper is released right away, so long series
                                // do not keep many COM objects open.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objApp);
                                GC.Collect();

                            } // foreach object 


                            if (objCalendar != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objCalendar);
                            }

                        if (objOutlookCalendar != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(objOutlookCalendar);
                        }

                        GC.Collect();

                    }

                    else
                    {
                        // Shown once for every calendar whose folder could not be opened, with
                        // [NAME] replaced by the resource name; the loop then goes on to the next
                        // calendar.
                        taltadex.cCommonFunctions.ShowMessageBox(CBStatic.objLang.LNGNOENOUGHMAILBOXPERMISSION.Replace(
                        "[NAME]",objRoom.ResourceName), MessageBoxButtons.OK);
                    }

                    // Runs whether or not the folder opened, so every configured calendar ends up
                    // in Calendars under its resource name.
                    Calendars[objRoom.ResourceName] = objRoom;
                }

                // Reached only if no calendar threw; any exception skips the remaining calendars
                // and this status.
                CBStatic.SetResultStatus(CBStatic.ResultState.Success);
            }

            catch (Exception ex)
            {
                // Passes the exception and caller stack to cErrorHandling; Process returns
                // normally.
                taltadex.cErrorHandling cx = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Creates the list of user-defined fields that are needed for the Overview.
        /// </summary>
        private List<taltadex.cSearchFiled> BuildCBUserPropertyList()
        {
            // Any exception while filling returns the entries added so far.
            List<taltadex.cSearchFiled> sfSearchList = new List<taltadex.cSearchFiled>();

            try
            {

                /*** begin Extraction of all relevant user-defined fields ***/
                taltadex.cSearchFiled myFilter = new taltadex.cSearchFiled();
                myFilter.ValueName = "CBUPHOST";
                myFilter.FieldDataType = taltadex.cSearchFiled.SearchDataType.STRING;
                sfSearchList.Add(myFilter);
                myFilter = new taltadex.cSearchFiled();
                myFilter.ValueName = "CBUPNumberOfParticipants";
                myFilter.FieldDataType = taltadex.cSearchFiled.SearchDataType.INTEGER;
                sfSearchList.Add(myFilter);
                // Eleven participant chunks, 0 to 10, to match the query.
                for (int i = 0; i <= 10; i++)
                {
                    myFilter = new taltadex.cSearchFiled();
                    myFilter.ValueName = "CBUPPARTICIPENTS" + i.ToString();
                    myFilter.FieldDataType = taltadex.cSearchFiled.SearchDataType.STRING;
                    sfSearchList.Add(myFilter);
                }
                myFilter = new taltadex.cSearchFiled();
                myFilter.ValueName = "IsShortDuration";
                myFilter.FieldDataType = taltadex.cSearchFiled.SearchDataType.BOOLEAN;
                sfSearchList.Add(myFilter);
                myFilter = new taltadex.cSearchFiled();
                myFilter.ValueName = "SafeOrganizer";
                myFilter.FieldDataType = taltadex.cSearchFiled.SearchDataType.STRING;
                sfSearchList.Add(myFilter);
                // Eleven order chunks, 0 to 10, to match the query.
                for (int i = 0; i <= 10; i++)
                {
                    myFilter = new taltadex.cSearchFiled();
                    myFilter.ValueName = "strOrders" + i.ToString();
                    myFilter.FieldDataType = taltadex.cSearchFiled.SearchDataType.STRING;
                    sfSearchList.Add(myFilter);
                }
                myFilter = new taltadex.cSearchFiled();
                // Passed as the last argument to FixUserProperties as well, but not selected by
                // CreateSelectQuery.
                myFilter.ValueName = "strOverViewUP";
                myFilter.FieldDataType = taltadex.cSearchFiled.SearchDataType.STRING;
                sfSearchList.Add(myFilter);
                /*** end Extraction of all user-defined fields ***/

            }
            catch { ; }

            return sfSearchList;
        }

        /// <summary>
        /// Maps the current row of a Redemption recordset to a cAppItemProperties, or returns null
        /// on failure; the recordset is not moved.
        /// </summary>
        public cAppItemProperties GetApp(dynamic objRSCBApps, string CurrentHost, cSettings objCommonSettings)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("Process", "CBOverviewNETLoader.cMixedAppointmentExporter", "", "")) return null;
            try
            {
                CBCommonCodes.cAppItemProperties oapp = new CBCommonCodes.cAppItemProperties();

                // The passed value is replaced: the host comes only from the row's CBUPHOST, and
                // only when ExtraBookingInformation is on; otherwise it stays empty.
                CurrentHost = "";
                if (objCommonSettings.ExtraBookingInformation)
                {
                    if (Convert.IsDBNull(objRSCBApps("CBUPHOST").Value) == false)
                    {
                        CurrentHost = objRSCBApps("CBUPHOST").Value;
                    }
                }

                oapp.IsRecurring = objRSCBApps("IsRecurring").Value;
                oapp.EntryID = objRSCBApps("EntryID").Value;
                string subject = objRSCBApps("Subject").Value;
                if (string.IsNullOrEmpty(subject))
                {
                    // An empty or missing subject becomes one space, so Subject is never empty.
                    subject = " ";
                }
                oapp.Subject = subject;

                oapp.Start = objRSCBApps("Start").Value;
                oapp.EndDate = objRSCBApps("End").Value;
                TimeSpan Duration = oapp.EndDate - oapp.Start;

                // Whole minutes, rounded; for example 09:00 to 10:30 gives "90".
                oapp.Duration = Convert.ToInt32(Duration.TotalMinutes).ToString();
                // Any nonzero BusyStatus, such as tentative or busy, becomes true; only 0 is
                // false.
                oapp.BusyStatus = Convert.ToInt32(objRSCBApps("BusyStatus").Value) == 0 ? false : true;
                oapp.AllDayEvent = objRSCBApps("AllDayEvent").Value;
                if (objCommonSettings.ExtraBookingInformation)
                {
                    oapp.Host = CurrentHost;
                    string strEmail = "";
                    if (CurrentHost == null) { CurrentHost = ""; }
                    // Hosts are looked up by lowercase name; an unknown or empty host gets an
                    // empty email.
                    if (objCommonSettings.Hosts.DicList.ContainsKey(CurrentHost.ToLower()))
                    {
                        CBCommonCodes.cHOST oHost = objCommonSettings.Hosts.DicList[CurrentHost.ToLower()];
                        strEmail = oHost.Email;
                    }
                    else
                    {
                        strEmail = "";
                    }
                    oapp.HostEmail = strEmail;
                    oapp.CreatedDate = objRSCBApps("CreationTime").Value;
                    oapp.ModifiedDate = objRSCBApps("LastModificationTime").Value;

                    int NumberOfParticipants = 0;
                    // Column 10 is the CBUPNumberOfParticipants property selected after
                    // LastModificationTime; DBNull gives 0.
                    if (Convert.IsDBNull(objRSCBApps(10).Value) == false)
                    {
                        NumberOfParticipants = objRSCBApps(10).Value;
                    }
                    oapp.NumberOfParticipants = NumberOfParticipants;
                    string lattendees = "";
                    // Chunks are joined in order up to the first empty one: if chunks 0 and 1 hold
                    // text and 2 is DBNull, only 0 and 1 are used and 3 to 10 are not read.
                    for (int i = 0; i <= 10; i++)
                    {
                        if (Convert.IsDBNull(objRSCBApps("CBUPPARTICIPENTS" + i.ToString()).Value))
                        {
                            break;
                        }
                        else
                        {
                            lattendees += objRSCBApps("CBUPPARTICIPENTS" + i.ToString()).Value;
                        }
                    }
                    CBCommonCodes.cAttendees Attendees = new CBCommonCodes.cAttendees();
                    if (!string.IsNullOrEmpty(lattendees))
                    {
                        // Parsing the joined text and writing it back with ToString puts
                        // Participants in cAttendees' own format; with no text the result is that
                        // of an empty cAttendees.
                        Attendees.FromString(lattendees);
                    }
                    oapp.Participants = Attendees.ToString();
                }
                if (Convert.IsDBNull(objRSCBApps("Categories").Value) == false)
                {
                    // The markers ~'~ and ~{~ are turned back into comma and semicolon before the
                    // project lookup.
                    oapp.Project = objRSCBApps("Categories").Value.Replace("~'~", @",").Replace("~{~", @";");

                    // Project names are matched in lowercase; the project's ProjectColor is stored
                    // as an int.
                    if (objCommonSettings.Projects.Dic.ContainsKey(oapp.Project.ToLower()) == true)
                    {
                        oapp.color = Convert.ToInt32(objCommonSettings.Projects.Dic[oapp.Project.ToLower()].ProjectColor);
                    }
                    else
                    {
                        // A category that matches no configured project, or an empty category, is
                        // shown as "Unknown" in RGB(29, 89, 207), stored as an ARGB int.
                        oapp.Project = "Unknown";
                        oapp.color = Color.FromArgb(29, 89, 207).ToArgb();
                    }
                }
                else
                {
                    oapp.Project = "Unknown";
                    oapp.color = Color.FromArgb(29, 89, 207).ToArgb();
                }

                // IsShortDuration Parse
                bool isShortDuration = false;
                if (Convert.IsDBNull(objRSCBApps("IsShortDuration").Value) == false)
                {
                    isShortDuration = objRSCBApps("IsShortDuration").Value;
                }
                oapp.IsShortDuration = isShortDuration;

                // Defaults to the current user when SafeOrganizer is DBNull.
                string organizer = taltadex.cCommonFunctions.CurrentUser;
                if (Convert.IsDBNull(objRSCBApps("SafeOrganizer").Value) == false)
                {
                    organizer = objRSCBApps("SafeOrganizer").Value;
                }
                oapp.BookedBy = organizer;

                string strOrders = "";
                // Same rule as the participants: chunks are joined up to the first DBNull, and an
                // empty result leaves Booking as "".
                for (int i = 0; i <= 10; i++)
                {
                    if (Convert.IsDBNull(objRSCBApps("strOrders" + i.ToString()).Value))
                    {
                        break;
                    }
                    else
                    {
                        strOrders += objRSCBApps("strOrders" + i.ToString()).Value;
                    }
                }
                oapp.Booking = strOrders;
                return oapp;
            }


            catch (Exception ex)
            {

                // Errors are passed to cErrorHandling, and the null return makes Process skip this
                // row.
                taltadex.cErrorHandling cx = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                    return null;
            }
        }

    }

}
