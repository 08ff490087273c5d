/*
 * Loads, holds and saves the add-in's configuration, which lives as user properties and long
 * properties on a post item with subject "Settings" in an Outlook root folder. SetRootFolder must
 * be called first, since GetSettingsItem, GetCalendars and SaveSettings all work from that folder.
 * GetSettings reads every setting into the properties, runs the licence check, then builds the
 * calendar list through GetCalendars; SaveSettings writes the same properties back and then saves
 * and closes the item. Supply, auto-booking and project lists are stored as tab- and
 * newline-separated text, and project codes can instead come from an Access or SQL Server database
 * located by getConnection.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Data;
using System.Linq;
using taltadex;
using Microsoft.Office.Interop.Outlook;
using Outlook = Microsoft.Office.Interop.Outlook;
using System;
using Exception = System.Exception;

namespace CBCommonCodes
{
    public partial class cSettings
    {

        private const int dictKey = 1;

        private const int dictItem = 2;

        public const string CBGLOBALSETTINGS = "CBGLOBALSETTINGS.xml";

        /// <summary>
        /// Calendar descriptions keyed by calendar name; GetCalendars replaces this dictionary as a
        /// whole on each run, so a reference taken to the old one no longer follows later loads.
        /// </summary>
        private Dictionary<string, cResourceDescription> _Calendars;

        /// <summary>
        /// Outlook folder whose items hold the Settings post and one post per stored calendar; it
        /// is set only through SetRootFolder and read by every loading and saving method here.
        /// </summary>
        private Outlook.MAPIFolder _objRootFolder;

        /// <summary>
        /// Backing field for ProjectCaption; null or empty means the getter fills it from the
        /// language strings or from the fixed text Project.
        /// </summary>
        private string _ProjectCaption;

        // Constructor
        public cSettings()
        {
            // Defaults for a fresh instance. GetSettings overwrites most of them, and its
            // fallbacks for absent properties can differ: ShortNoticeDays starts at 2 here but
            // reads as 0 when the stored property is missing.
            ShortNoticeDays = 2;
            ExtraBookingInformation = false;
            EnableShortNotice = false;
            ChangeLog = false;
            ReservationSummaries = false;
            // Collections start empty rather than null so SaveSettings and the Build methods can
            // enumerate them before anything has been loaded.
            Calendars = new Dictionary<string, cResourceDescription>();
            Supply = new Dictionary<string, cSupplyItem>();
            SupplyRemvoed = new Dictionary<string, cSupplyItem>();
            Hosts = new cHOSTs();
            Attendees = new cAttendees();
            AutoBooking = new Dictionary<string, cAutoBooking>();
            Projects = new cProjects();
            PlaceSettings = new taltadex.cSimpleList();
            SchoolWeekScheduele = true;
            ViewDay = true;
            ShowManage = true;
            ShowOverview = true;
            ViewTimeLine = true;
            ViewDay = true;
            ViewWorkWeek = true;
            ViewWorkWeekII = true;
            ViewWorkWeekIII = true;
            ViewMonth = true;
            ViewDailyList = true;
            ViewAppointmentReport = true;
            ViewOrdersReport = true;
            LoadOnlyFutureAppointment = true;
            OverviewAutoUpdatingInterval = 0;
            ProjectCaption = CBStatic.objLang.LNGPROJECT;

            // Starts with an empty master folder record whose EntryID, StoreID, Path and Name
            // GetSettings fills from the strMaster properties.
            objOUMasterFolder = new cOutlookFolder();
            MasterCopy = false;
            RegistgrationStatus = cCommonFunctions.RegStatus.Program;
        }

        /// <summary>
        /// Stored as the numeric user property ShortNoticeDays.
        /// </summary>
        public int ShortNoticeDays { get; set; }

        public bool ExtraBookingInformation { get; set; }

        // outlook settings stuff to hold
        public bool EnableShortNotice { get; set; }

        public bool ChangeLog { get; set; }

        public bool ReservationSummaries { get; set; }

        /// <summary>
        /// Not kept in the settings item; GetCalendars sets it to true when any calendar has a
        /// positive hourly rate and never sets it back to false.
        /// </summary>
        public bool CalCosts { get; set; }

        /// <summary>
        /// Chooses the project code source: false reads the strProjects text from the settings
        /// item, true reads from a JSON file or database under objCBFolderInfo.NetworkPath, and
        /// SaveSettings then also pushes the codes to that database.
        /// </summary>
        public bool blnProjectCodesFromDB { get; set; }

        public dynamic dB { get; set; }

        /// <summary>
        /// List of the project codes
        /// </summary>
        public cProjects Projects { get; set; }

        public cSimpleList PlaceSettings { get; set; }

        /// <summary>
        /// List of objects
        /// parent <==> child
        /// </summary>
        public Dictionary<string, cAutoBooking> AutoBooking { get; set; }

        /// <summary>
        /// List of the supplies with a rate.
        /// </summary>
        public Dictionary<string, cSupplyItem> Supply { get; set; }

        /// <summary>
        /// Supply entries kept apart from Supply and stored under strSupplyRemoved;
        /// FillSupplyRemoved leaves out any description that is also in Supply, compared in lower
        /// case.
        /// </summary>
        public Dictionary<string, cSupplyItem> SupplyRemvoed { get; set; }

        /// <summary>
        /// List of the hosts
        /// </summary>
        public cHOSTs Hosts { get; set; }

        /// <summary>
        /// List of the Attendees
        /// </summary>
        public cAttendees Attendees { get; set; }

        /// <summary>
        /// List of the calendars stored previously
        /// </summary>
        public Dictionary<string, cResourceDescription> Calendars
        {
            // Plain pass-through to _Calendars, so assigning here, as the sort in GetCalendars
            // does, replaces the same field that GetCalendars builds.
            get => _Calendars;
            set => _Calendars = value;
        }

        /// <summary>
        /// Stored under the property name blnManage and read as true when absent.
        /// </summary>
        public bool ShowManage { get; set; }

        /// <summary>
        /// Stored under blnOverview; GetSettings falls back to true when the property is absent.
        /// </summary>
        public bool ShowOverview { get; set; }

        /// <summary>
        /// Round-tripped as the numeric property OverviewAutoUpdatingInterval; 0 is both the
        /// constructor default and the fallback when the property is absent.
        /// </summary>
        public int OverviewAutoUpdatingInterval { get; set; }

        /// <summary>
        /// Prevent doublebookings
        /// </summary>
        public bool NoDoubles { get; set; }

        /// <summary>
        /// When True a search for appointments are made when the week changes
        /// </summary>
        public bool AlwaysSearch { get; set; }

        /// <summary>
        /// Prevent recurring bookings
        /// </summary>
        public bool NoRecurring { get; set; }

        /// <summary>
        /// When True a search for a project must be made before booking can be made
        /// </summary>
        public bool ProjectMandatory { get; set; }

        /// <summary>
        /// When true the keycode can't be changed
        /// </summary>
        public bool KCWithOrder { get; set; }

        /// <summary>
        /// Send email to order managers
        /// </summary>
        public bool KCAutoEmail { get; set; }

        /// <summary>
        /// What keycode scheme to use
        /// </summary>
        public string KCFormat { get; set; }

        /// <summary>
        /// Default text info for a new booking text.
        /// </summary>
        public string DefaultPlaceSetting { get; set; }

        public bool SchoolWeekScheduele { get; set; }

        public bool ShowCalendarImagesInOverviewHeader { get; set; }

        /// <summary>
        /// Stored under blnLoadOnlyFutureAppointments. A newly created settings item writes false
        /// there, so the true fallback in GetSettings applies only when the property is missing
        /// altogether.
        /// </summary>
        public bool LoadOnlyFutureAppointment { get; set; }

        /// <summary>
        /// Each View flag is stored as a yes/no property named blnView followed by the rest of its
        /// name, and reads as true when absent.
        /// </summary>
        public bool ViewTimeLine { get; set; }

        public bool ViewDay { get; set; }

        public bool ViewWorkWeek { get; set; }

        public bool ViewWorkWeekII { get; set; }

        public bool ViewWorkWeekIII { get; set; }

        public bool ViewMonth { get; set; }

        public bool ViewDailyList { get; set; }

        public bool ViewAppointmentReport { get; set; }

        public bool ViewOrdersReport { get; set; }

        /// <summary>
        /// Its NetworkPath is the folder getConnection searches for CBProject.mdb or DBProject.txt
        /// and where the project JSON is read and written; it must be set before GetSettings or
        /// SaveSettings when blnProjectCodesFromDB is true.
        /// </summary>
        public cCBFolders objCBFolderInfo { get; set; }

        /// <summary>
        /// Stored as the long property strNewItemTemplate; SaveSettings turns null into an empty
        /// string before writing.
        /// </summary>
        public string NewItemTemplate { get; set; }

        public string SupplyEmailSubject { get; set; }

        public string SupplyEmailTemplate { get; set; }

        // Projects are also called policys in CB
        public string ProjectCaption
        {
            get
            {
                // Fallback chain: a stored caption wins, then the language string LNGPROJECT when
                // objLang exists, then the fixed text Project; whatever is chosen is cached in the
                // field for later reads.
                if (string.IsNullOrEmpty(_ProjectCaption))
                    if (CBStatic.objLang != null)
                        _ProjectCaption = CBStatic.objLang.LNGPROJECT;

                if (string.IsNullOrEmpty(_ProjectCaption))
                    _ProjectCaption = "Project";

                return _ProjectCaption;
            }

            set { _ProjectCaption = value; }
        }

        public bool PersonalCopy { get; set; }

        /// <summary>
        /// SaveSettings re-resolves EntryID, StoreID and Name from Path when Path is set, so Path
        /// is the value that drives the other three.
        /// </summary>
        public cOutlookFolder objOUMasterFolder { get; set; }

        /// <summary>
        /// Any non-empty value makes GetSettings treat the copy as Registered outside add-in mode;
        /// ShowLicense clears the stored property when the result is Unregistered.
        /// </summary>
        public string RegisteredKey { get; set; }

        public DateTime SubscriptionStartDate { get; set; }

        public DateTime SubscriptionEndDate { get; set; }

        public bool OneTimeRegistration { get; set; }

        /// <summary>
        /// Connection details filled by getConnection and handed to cDataLayer; they stay null
        /// until getConnection runs.
        /// </summary>
        public cConnectionInfo objConInfo { get; set; }

        public bool MasterCopy { get; set; }

        /// <summary>
        /// Text timestamp stored under strClientDateTime; GetSettings replaces it with the value
        /// from cRegistration whenever the two differ.
        /// </summary>
        public string ClientDateTime { get; set; }

        /// <summary>
        /// Returns the folder last passed to SetRootFolder, or null if none was set.
        /// </summary>
        public MAPIFolder GetRootFolder()
        {
            return _objRootFolder;
        }

        public void SetRootFolder(MAPIFolder RootFolder)
        {
            // Stores the reference as given; every later call to GetSettingsItem, GetCalendars and
            // SaveSettings works against this folder.
            _objRootFolder = RootFolder;
        }

        /// <summary>
        /// Rebuilds the calendar list from three sources in turn: outside add-in mode the calendar
        /// subfolders of the root folder, then the names in the Folders long property, then the
        /// post items in the root folder. Each source adds only names not already present, so an
        /// earlier source wins on a duplicate name. It closes and releases objSettings at the end,
        /// also on error, so callers must not use that item afterwards.
        /// </summary>
        public void GetCalendars(_PostItem objSettings, bool blnAddinMode)
        {
            // Returns without touching _Calendars when cCommonFunctions.LogAndCheck returns false.
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.ToString())) return;

            cResourceDescription selCalend;

            string folderNames = null;
            string[] folders = null;
            int i;
            bool storeChanged = false;
            // Helpers for reading Outlook item properties and for Redemption folder access.
            var co = new cOutlookCode();
            var re = new cRedemption();
            // Starts from an empty dictionary, so calendars found on an earlier run but no longer
            // reachable drop out of the list.
            _Calendars = new Dictionary<string, cResourceDescription>();

            try
            {
                // Add-in mode skips this subfolder scan entirely, as well as the folder lookups in
                // the post item pass further down.
                if (!blnAddinMode)
                {
                    // get calendars in the default mdb folder...
                    var rdoSubfolders = re.GetRDOFolder(_objRootFolder);
                    if (rdoSubfolders != null)
                    {
                        foreach (Redemption.RDOFolder rdoSubFolder in rdoSubfolders.Folders)
                        {
                            // DefaultItemType 1 is Outlook's appointment item type, so only
                            // calendar folders become entries.
                            if (rdoSubFolder.DefaultItemType == 1)
                            {
                                selCalend = new cResourceDescription(_objRootFolder);
                                selCalend.ResourceName = rdoSubFolder.Name;
                                selCalend.EntryId = rdoSubFolder.EntryID;
                                selCalend.StoreID = rdoSubFolder.StoreID;
                                selCalend.cbCalendarType =
                                    CBStatic.cbCalendarType.PublicFolder;
                                // Duplicate subfolder names keep the first one met, and entries
                                // are added only when the root folder is set.
                                if (!_Calendars.ContainsKey(rdoSubFolder.Name))
                                {
                                    if (_objRootFolder != null)
                                    {
                                        _Calendars.Add(rdoSubFolder.Name, selCalend);
                                    }
                                }
                            }

                            // Each RDO subfolder is released inside the loop whether or not it was
                            // a calendar; the folder wrapper is released after the loop.
                            Marshal.ReleaseComObject(rdoSubFolder);
                        }

                        Marshal.ReleaseComObject(rdoSubfolders);
                    }
                }

                // if we have some settings..
                // get stored calendars...
                // these are calendars in the personal folders or in mailboxs
                // this sub make sure they are still available...
                folderNames = co.GetOLLongProperty(objSettings, "Folders");
                MAPIFolder objfolder;
                // The Folders long property lists calendar names separated by line breaks;
                // splitting on the characters of Environment.NewLine turns "A\r\nB" into "A", "",
                // "B", and the empty entry is skipped below.
                if (!string.IsNullOrEmpty(folderNames))
                {
                    folders = folderNames.Split(Environment.NewLine.ToCharArray());
                    for (i = 0; i <= folders.Length - 1; i++)
                    {
                        if (!string.IsNullOrEmpty(folders[i]))
                        {
                            selCalend = null;
                            selCalend = new cResourceDescription(_objRootFolder);
                            selCalend.ResourceName = folders[i];
                            selCalend.cbCalendarType = CBStatic.cbCalendarType.MailBoxCalendar;
                            // A name is kept only when GetOutlookFolder finds its folder, which
                            // drops calendars that are no longer reachable; the folder's EntryID
                            // and StoreID are copied before the folder is released.
                            objfolder = selCalend.GetOutlookFolder(false);
                            if (objfolder != null)
                            {
                                if (!_Calendars.ContainsKey(folders[i]))
                                {
                                    selCalend.EntryId = objfolder.EntryID;
                                    selCalend.StoreID = objfolder.StoreID;
                                    _Calendars.Add(folders[i], selCalend);
                                }

                                Marshal.ReleaseComObject(objfolder);
                            }
                        }
                    }
                }

                // add previously stored calendars in the root folder...

                for (i = 1; i <= _objRootFolder.Items.Count; i++)
                {
                    // Outlook item collections are 1-based, so the loop runs from 1 to Count
                    // inclusive, and only post items are considered.
                    if (_objRootFolder.Items[i] is _PostItem)
                    {
                        var postItem = (_PostItem)_objRootFolder.Items[i];
                        if (postItem != null)
                        {
                            // The Settings item and the post carrying the fixed instruction text
                            // are skipped; every other subject is taken as a calendar name.
                            if (postItem.Subject != null
                                && postItem.Subject != "Settings"
                                && postItem.Subject != "Go to the Outlook Calendar view to use Calendar Browser"
                            )
                            {
                                // we are looking for a new calendar
                                if (!_Calendars.ContainsKey(postItem.Subject))
                                {
                                    selCalend = new cResourceDescription(_objRootFolder);
                                    selCalend.ResourceName = postItem.Subject;

                                    // The stored CalendarType falls back to 1 when absent, and a
                                    // stored 0 is also turned into 1 before conversion.
                                    int storedCalendarType = co.getOutlookItemUserPropety(postItem, "CalendarType", 1,
                                                    OlUserPropertyType.olInteger);
                                    if (storedCalendarType == 0)
                                        storedCalendarType = 1;
                                    CBStatic.cbCalendarType caltype = CBStatic.ConvertintTocbCalendarType(storedCalendarType);
                                    selCalend.cbCalendarType = caltype;
                                    MAPIFolder objFolder = null;
                                    // Outside add-in mode the folder must resolve for the calendar
                                    // to be kept; in add-in mode it is kept without resolving, so
                                    // its EntryId and StoreID stay unset.
                                    if (!blnAddinMode)
                                    {
                                        objFolder = selCalend.GetOutlookFolder(false);
                                        if (objFolder != null)
                                        {
                                            selCalend.EntryId = objFolder.EntryID;
                                            selCalend.StoreID = objFolder.StoreID;
                                        }
                                    }

                                    if (objFolder != null | blnAddinMode)
                                    {
                                        _Calendars.Add(postItem.Subject, selCalend);

                                        // mark if we must update this postItem
                                        if (caltype == CBStatic.cbCalendarType.MailBoxCalendar)
                                        {
                                            storeChanged = true;
                                            // save the caldlendar description...
                                            folderNames = folderNames + selCalend.ResourceName
                                                          + Environment.NewLine;
                                        }

                                        if (objFolder != null)
                                        {
                                            Marshal.ReleaseComObject(objFolder);
                                        }
                                    }
                                }
                            }

                            // Released only after its Subject has been read and used as the key.
                            Marshal.ReleaseComObject(postItem);
                        }
                    }
                }

                // The extended Folders list is saved only outside add-in mode; a failed save shows
                // the permissions message and loading goes on.
                if (storeChanged && !blnAddinMode)
                {
                    co.SetOLLongProperty(objSettings, "Folders", folderNames);
                    try
                    {
                        objSettings.Save();
                    }
                    catch
                    {
                        CBStatic.ShowMessageBox(
                            CBStatic.objLang.LNGFAILEDSAVESETTINGS + Environment.NewLine + CBStatic.objLang.LNGCHECKPERM,
                            MessageBoxButtons.OK);
                    }
                }

                // sort the calendar list
                if (_Calendars.Count > 1)
                    Calendars = Calendars.OrderBy(C => C.Value.ResourceName).ToDictionary(k => k.Key, k => k.Value);

                // Determine if we count on costs..
                
                foreach (var NameItem in _Calendars.Keys)
                {
                    // Runs over the sorted dictionary. HourlyRate is parsed from its text form and
                    // HourlyRateII directly, both with the current culture; a value that does not
                    // parse throws into the catch below, which still closes the settings item. The
                    // first calendar with either rate above zero sets CalCosts and ends the scan.
                    selCalend = _Calendars[NameItem];
                    if (decimal.Parse(selCalend.HourlyRate.ToString()) > 0 || decimal.Parse(selCalend.HourlyRateII) > decimal.Zero)
                    {
                        CalCosts = true;
                        break;
                    }
                }
                

                // The settings item is closed discarding changes; any Folders update was already
                // saved above.
                if (objSettings != null)
                {
                    objSettings.Close(OlInspectorClose.olDiscard);
                    Marshal.ReleaseComObject(objSettings);
                }
            }
            catch (Exception ex)
            {
                // Errors are handed to cErrorHandling, and the settings item is closed and
                // released on this path too, leaving _Calendars with whatever was added before the
                // failure.
                var er = new cErrorHandling(new StackTrace(1, true), ex);
                if (objSettings != null)
                {
                    objSettings.Close(OlInspectorClose.olDiscard);
                    Marshal.ReleaseComObject(objSettings);
                }
            }
        }

        /// <summary>
        /// Loads all settings from the Settings post item, then checks the licence, then builds the
        /// calendar list. blnNag forces the licence dialog outside add-in mode;
        /// blnPromptForNewCalendar makes it loop until at least one calendar exists or the user
        /// declines, which ends the process. Returns early, leaving the calendar list untouched,
        /// when there is no settings item or the status is Unregistered or Expired.
        /// </summary>
        public void GetSettings(bool blnNag, bool blnPromptForNewCalendar, bool blnAddinMode)
        {
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.ToString())) return;

            string strSupply;
            _PostItem ouiSettings = null;
            var co = new cOutlookCode();
            try
            {
                // Finds or creates the settings item; null means the root folder is unset or the
                // lookup and creation both failed.
                ouiSettings = GetSettingsItem();
                if (ouiSettings == null)
                {
                    return;
                }

                strSupply = co.GetOLLongProperty(ouiSettings, "strSupply");

                // FillSupply must run before FillSupplyRemoved, because the latter drops any
                // description already present in Supply.
                FillSupply(strSupply);
                if (Supply != null && Supply.Count > 0)
                {
                    // Rebuilt in ItemDescription order; the keys stay the lower-cased
                    // descriptions.
                    Supply = Supply.OrderBy(k => k.Value.ItemDescription).ToDictionary(k => k.Key, k => k.Value);
                }

                strSupply = co.GetOLLongProperty(ouiSettings, "strSupplyRemoved");

                FillSupplyRemoved(strSupply);

                // Captions fall back to the language strings when the properties are absent; the
                // host caption lives in BCUPHostCaption and the attendees caption in
                // CBUPAttendeesCaption, the same names SaveSettings writes.
                Attendees.AttendeesCaption = co.getOutlookItemUserPropety(ouiSettings, "CBUPAttendeesCaption",
                                                                           CBStatic.objLang.LNGATTENDEES,
                                                                           OlUserPropertyType.olText);
                string Help = co.GetOLLongProperty(ouiSettings, "Attendees");
                Attendees.FromString(Help);

                Hosts.HostCaption = co.getOutlookItemUserPropety(ouiSettings, "BCUPHostCaption",
                                                                   CBStatic.objLang.LNGHOST,
                                                                   OlUserPropertyType.olText);
                Help = co.GetOLLongProperty(ouiSettings, "Hosts");
                Hosts.FromString(Help);

                var help =
                    co.GetOLLongProperty(ouiSettings, "calAutoBooking");
                FillAutoBooking(help);

                // PlaceSettings is parsed from strPlaceSettings and then rebuilt in key order when
                // it has entries.
                PlaceSettings.fromString(co.GetOLLongProperty(ouiSettings, "strPlaceSettings"));

                if (PlaceSettings != null && PlaceSettings.DicList != null && PlaceSettings.DicList.Count > 0)
				{
                    PlaceSettings.DicList =
                                    PlaceSettings.DicList.OrderBy(k => k.Key)
                                                 .ToDictionary(k => k.Key, k => k.Value);
                }

                NewItemTemplate = co.GetOLLongProperty(ouiSettings, "strNewItemTemplate");

                SupplyEmailSubject = co.getOutlookItemUserPropety(ouiSettings, "SupplyEmailSubject", "",
                                                                   OlUserPropertyType.olText);
                SupplyEmailTemplate = co.GetOLLongProperty(ouiSettings, "SupplyEmailTemplate");
                // Each flag reads its own user property with the literal default shown when the
                // property is absent; the casts only fix the type of that default.
                ExtraBookingInformation = co.getOutlookItemUserPropety(ouiSettings, "ExtraBookingInformation", (bool)false,
                            OlUserPropertyType.olYesNo);
                EnableShortNotice = co.getOutlookItemUserPropety(ouiSettings, "EnableShortNotice", (bool)false,
                            OlUserPropertyType.olYesNo);
                ChangeLog = co.getOutlookItemUserPropety(ouiSettings, "ChangeLog", (bool)false,
                            OlUserPropertyType.olYesNo);
                // Numeric properties are cast to int, and an absent one reads as 0.
                ShortNoticeDays = (int)co.getOutlookItemUserPropety(ouiSettings, "ShortNoticeDays", (int)0,
                            OlUserPropertyType.olNumber);
                ReservationSummaries = co.getOutlookItemUserPropety(ouiSettings, "ReservationSummaries", (bool)false,
                            OlUserPropertyType.olYesNo);
                ShowOverview = co.getOutlookItemUserPropety(ouiSettings, "blnOverview", (bool)true,
                            OlUserPropertyType.olYesNo);
                OverviewAutoUpdatingInterval = (int)co.getOutlookItemUserPropety(ouiSettings, "OverviewAutoUpdatingInterval", (int)0,
                            OlUserPropertyType.olNumber);
                ProjectMandatory = co.getOutlookItemUserPropety(ouiSettings, "blnProjectMandatory", (bool)false,
                            OlUserPropertyType.olYesNo);
                NoDoubles = co.getOutlookItemUserPropety(ouiSettings, "blnNoDoubles", (bool)true,
                            OlUserPropertyType.olYesNo);
                NoRecurring = co.getOutlookItemUserPropety(ouiSettings, "blnNoRecurring", (bool)false,
                            OlUserPropertyType.olYesNo);
                blnProjectCodesFromDB = co.getOutlookItemUserPropety(ouiSettings, "blnProjectCodesFromDB", (bool)false,
                            OlUserPropertyType.olYesNo);              
                
                bool blnNewDB;
                // Project codes come from one of three places: the strProjects text when
                // blnProjectCodesFromDB is false, otherwise a JSON file or a database under
                // objCBFolderInfo.NetworkPath.
                if (!blnProjectCodesFromDB)
                {
                    Projects.FromString(co.GetOLLongProperty(ouiSettings, "strProjects"));
                }
                else
                {
                    // A fresh cProjects is used so codes from the file or database are not mixed
                    // with anything loaded earlier.
                    Projects = new cProjects();
                    blnNewDB = false;
                    if (blnAddinMode)
                    {

                        // In add-in mode the JSON file written by SaveSettings is tried first, and
                        // the database only when that read returns false.
                        if (!Projects.GetProjetsfromJson(objCBFolderInfo.NetworkPath))
                        {
                            // CreateDBIfMissing is true here, so a missing database opens the
                            // sharing dialog from getConnection.
                            if (getConnection(objCBFolderInfo.NetworkPath, true, out blnNewDB, true))
                            {
                                cDataLayer objdata = new cDataLayer(objConInfo);
                                if (objdata.Connect())
                                {
                                    Projects.FromDataBase(objdata.GetProjects());

                                }
                            }

                        }



                    }
                    else
                    {

                        if (getConnection(objCBFolderInfo.NetworkPath, true, out blnNewDB, true))
                        {
                            cDataLayer objdata = new cDataLayer(objConInfo);
                            if (objdata.Connect())
                            {


                                // A database created just now is empty, so it is seeded from the
                                // strProjects text cached in the settings item, which SaveSettings
                                // writes on every save; otherwise the database is the source.
                                if (blnNewDB)
                                {

                                    // So we have a new empty database that has to be populated with the cached project codes...

                                    Projects.FromString(co.GetOLLongProperty(ouiSettings, "strProjects"));
                                    objdata.AddAllProjects(Projects.Dic);
                                }
                                else
                                {
                                    Projects.FromDataBase(objdata.GetProjects());
                                }

                            }
                        }
                    }
                }

               

                // Rebuilt in ProjectName order with the keys unchanged.
                if (Projects != null && Projects.Dic != null && Projects.Dic.Count > 0)
                    Projects.Dic =
                        Projects.Dic.OrderBy(k => k.Value.ProjectName)
                            .ToDictionary(k => k.Key, k => k.Value);

                KCWithOrder = co.getOutlookItemUserPropety(ouiSettings, "blnKCWithOrder", (bool)false,
                            OlUserPropertyType.olYesNo);
                KCAutoEmail = co.getOutlookItemUserPropety(ouiSettings, "blnKCAutoEmail", (bool)false,
                           OlUserPropertyType.olYesNo);
                DefaultPlaceSetting = co.getOutlookItemUserPropety(ouiSettings, "strDefaultPlaceSetting", "",
                            OlUserPropertyType.olText);
                KCFormat = co.getOutlookItemUserPropety(ouiSettings, "strKCFormat", "",
                           OlUserPropertyType.olText);
                ShowCalendarImagesInOverviewHeader = co.getOutlookItemUserPropety(ouiSettings, "blnShowCalendarImagesInOverviewHeader", (bool)false,
                           OlUserPropertyType.olYesNo);
                LoadOnlyFutureAppointment = co.getOutlookItemUserPropety(ouiSettings, "blnLoadOnlyFutureAppointments", (bool)true,
                           OlUserPropertyType.olYesNo);
                ViewTimeLine = co.getOutlookItemUserPropety(ouiSettings, "blnViewTimeLine", (bool)true, OlUserPropertyType.olYesNo);
                ViewDay = co.getOutlookItemUserPropety(ouiSettings, "blnViewDay", (bool)true, OlUserPropertyType.olYesNo);
                ViewWorkWeek = co.getOutlookItemUserPropety(ouiSettings, "blnViewWorkWeek", (bool)true, OlUserPropertyType.olYesNo);
                ViewWorkWeekII = co.getOutlookItemUserPropety(ouiSettings, "blnViewWorkWeekII", (bool)true, OlUserPropertyType.olYesNo);
                ViewWorkWeekIII = co.getOutlookItemUserPropety(ouiSettings, "blnViewWorkWeekIII", (bool)true, OlUserPropertyType.olYesNo);
                ViewMonth = co.getOutlookItemUserPropety(ouiSettings, "blnViewMonth", (bool)true, OlUserPropertyType.olYesNo);
                ViewDailyList = co.getOutlookItemUserPropety(ouiSettings, "blnViewDailyList", (bool)true, OlUserPropertyType.olYesNo);
                ViewAppointmentReport = co.getOutlookItemUserPropety(ouiSettings, "blnViewAppointmentReport", (bool)true, OlUserPropertyType.olYesNo);
                ViewOrdersReport = co.getOutlookItemUserPropety(ouiSettings, "blnViewOrdersReport", (bool)true, OlUserPropertyType.olYesNo);
                AlwaysSearch = co.getOutlookItemUserPropety(ouiSettings, "blnAlwaysSearch", (bool)false, OlUserPropertyType.olYesNo);
                ShowManage = co.getOutlookItemUserPropety(ouiSettings, "blnManage", (bool)true, OlUserPropertyType.olYesNo);
                // A stored caption overrides the language default; the ProjectCaption getter still
                // covers an empty value.
                ProjectCaption = co.getOutlookItemUserPropety(ouiSettings, "strProjectsCaption", CBStatic.objLang.LNGPROJECT,
                                                                       OlUserPropertyType.olText);
                PersonalCopy = co.getOutlookItemUserPropety(ouiSettings, "blnPersonalCopy", (bool)false,
                                                                  OlUserPropertyType.olYesNo);
                MasterCopy = co.getOutlookItemUserPropety(ouiSettings, "blnMasterCopy", false,
                                                                  OlUserPropertyType.olYesNo);
                RegisteredKey = co.getOutlookItemUserPropety(ouiSettings, "RegisteredKey", "",
                                                           OlUserPropertyType.olText);

                // The master folder record is read field by field; SaveSettings writes the same
                // four properties back.
                objOUMasterFolder.EntryID = co.getOutlookItemUserPropety(ouiSettings, "strMasterEntryID", "",
                                                                              OlUserPropertyType.olText);
                objOUMasterFolder.StoreID = co.getOutlookItemUserPropety(ouiSettings, "strMasterStoreID", "",
                                                                              OlUserPropertyType.olText);
                objOUMasterFolder.Path = co.getOutlookItemUserPropety(ouiSettings, "strMasterPath", "",
                                                                              OlUserPropertyType.olText);
                objOUMasterFolder.Name = co.getOutlookItemUserPropety(ouiSettings, "strMasterName", "",
                                                                           OlUserPropertyType.olText);
                ClientDateTime = co.getOutlookItemUserPropety(ouiSettings, "strClientDateTime", "",
                                                                          OlUserPropertyType.olText);

                // The stored status is read first; outside add-in mode the licence block below
                // replaces it, while add-in mode keeps it as stored.
                RegistgrationStatus = cCommonFunctions.RegStatusStringtoObject(co.getOutlookItemUserPropety(ouiSettings, "RegistrationStatus", "",
                                                                          OlUserPropertyType.olText));

                // The license
                bool blnChanged = false;
                bool blnDoNag = false;
                // Licence handling runs only outside add-in mode.
                if (!blnAddinMode)
                {
                    bool blnShowLicense = false;
                    // A stored key alone marks the copy Registered and shows the licence dialog.
                    if (!string.IsNullOrEmpty(RegisteredKey))
                    {
                        RegistgrationStatus = cCommonFunctions.RegStatus.Registered;
                        blnShowLicense = true;
                    }
                    else
                    {
                        // Without a key, cRegistration works out the status from the stored
                        // ClientDateTime.
                        cRegistration objreg = new cRegistration(CBStatic.objLang.LNGONEYEAROLD);
                        string sreg = objreg.GetRegStatus("", "", ClientDateTime, false);

                        RegistgrationStatus = cCommonFunctions.RegStatusStringtoObject(sreg);
                        // We set the serverdate when the client date is empty
                        if (string.IsNullOrEmpty(ClientDateTime))
                        {
                            ClientDateTime = objreg.Clientdatetime;
                            co.setOutlookItemUserPrperty(ouiSettings, "strClientDateTime", ClientDateTime,
                                                         OlUserPropertyType.olText);
                            blnChanged = true;
                        }
                        else
                        {
                            if (ClientDateTime != objreg.Clientdatetime)
                            {
                                ClientDateTime = objreg.Clientdatetime;
                                co.setOutlookItemUserPrperty(ouiSettings, "strClientDateTime", objreg.Clientdatetime,
                                                             OlUserPropertyType.olText);
                                blnChanged = true;
                            }
                        }

                        // Registered and Expired show the dialog; other statuses show it only when
                        // blnNag is set.
                        if (RegistgrationStatus == cCommonFunctions.RegStatus.Registered || RegistgrationStatus == cCommonFunctions.RegStatus.Expired)
                        {
                            blnShowLicense = true;
                        }
                    }

                    if (blnShowLicense || blnNag)
                    {
                        // ShowLicense ends the process when the status ends up Unregistered or
                        // Expired.
                        ShowLicense(ouiSettings);
                    }
                }

                // Reached with these statuses in add-in mode, or outside it when no dialog was
                // shown; loading stops before calendars are read.
                if (RegistgrationStatus == cCommonFunctions.RegStatus.Unregistered || RegistgrationStatus == cCommonFunctions.RegStatus.Expired)
                {
                    return;
                }

                // GetCalendars closes and releases ouiSettings, so every read from the item must
                // come before this call.
                GetCalendars(ouiSettings, blnAddinMode);
                if (!blnAddinMode)
                {
                    if (blnPromptForNewCalendar)
                    {
                        // Loops until a calendar exists: Yes opens frmAddResource and reloads, No
                        // exits the process with code 0.
                        while (Calendars.Count == 0)
                        {
                            if (CBStatic.ShowMessageBox(
                                CBStatic.objLang.LNGNOCALENDARS + Environment.NewLine
                                + CBStatic.objLang.LNGADDNEWCALENDARSQ, MessageBoxButtons.YesNo)
                                == DialogResult.Yes)
                            {
                                var frm = new frmAddResource(this);
                                frm.TopMost = true;
                                frm.ShowDialog();

                                // A new settings item is fetched because the previous one was
                                // closed by GetCalendars.
                                GetCalendars(GetSettingsItem(), blnAddinMode);
                            }
                            else
                            {
                                Environment.Exit(0);
                            }
                        }
                    }
                }

                if (ouiSettings != null)
                {
                    Marshal.ReleaseComObject(ouiSettings);
                }
            }
            catch (Exception ex)
            {
                // Any failure goes to cErrorHandling; settings read before the failure keep their
                // new values and the rest keep their previous ones.
                var er = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Shows the licence dialog modally, stores any status change on the settings item and ends
        /// the process when the result is Unregistered or Expired.
        /// </summary>
        public void ShowLicense(_PostItem ouiSettings)
        {
            bool blnChanged = false;
            var co = new cOutlookCode();
            // Sample key format shown by the dialog, five groups of four placeholder characters.
            string NoInternet = "(" + CBStatic.objLang.LNGFORMAT + " XXXX-XXXX-XXXX-XXXX-XXXX)";
            var objLicense = new frmLicense(
                CBCommonCodes.Properties.Resources.CBLisenceIcon,
                (Image)CBCommonCodes.Properties.Resources._1024X768,
                    (Image)CBCommonCodes.Properties.Resources.license,
                                    (Image)CBCommonCodes.Properties.Resources.cblogo,
                 CBStatic.objLang.LNGENTERBOTHFIELDS,
                 CBStatic.objLang.LNGPROVIDEVALIDEMAILADDRESS, "CB", CBStatic.objLang.LNGINVALIDKEY, ClientDateTime, cCommonFunctions.RegStatus.Program, CBStatic.objLang.LNGNOINTERNETCONNECTION,
                 CBStatic.objLang.LNGONEYEAROLD, NoInternet, CBStatic.objLang.THANKYOUFORBUYING, true);
            CBStatic.objLang.objMultiLang.SetFormCaptions(objLicense);

            // Replaces the application name with the product name in three labels before the
            // dialog opens.
            objLicense.lblDescription.Text = objLicense.lblDescription.Text.Replace(cCommonFunctions.ApplicationName, cCommonFunctions.ProductName);
            objLicense.lblUnsubscribed.Text = objLicense.lblUnsubscribed.Text.Replace(cCommonFunctions.ApplicationName, cCommonFunctions.ProductName);
            objLicense.lblRemainigDays.Text = objLicense.lblRemainigDays.Text.Replace(cCommonFunctions.ApplicationName, cCommonFunctions.ProductName);

            objLicense.strProductRegName = "CalendarBrowser";
            objLicense.ShowDialog();

            // Only a changed status writes RegistrationStatus and the dialog's client date and
            // marks the item for saving.
            if ((RegistgrationStatus != objLicense.objRegStatus))
            {
                co.setOutlookItemUserPrperty(ouiSettings, "RegistrationStatus", objLicense.objRegStatus.ToString(), OlUserPropertyType.olText);
                co.setOutlookItemUserPrperty(ouiSettings, "strClientDateTime", objLicense.strClientDateTime, OlUserPropertyType.olText);
                blnChanged = true;
                RegistgrationStatus = objLicense.objRegStatus;
            }

            // The key property is cleared on the item whenever the result is Unregistered, but it
            // is saved below only when the status also changed.
            if (RegistgrationStatus == cCommonFunctions.RegStatus.Unregistered)
            {
                co.setOutlookItemUserPrperty(ouiSettings, "RegisteredKey", "", OlUserPropertyType.olText);
            }
            

            if (blnChanged)
            {
                ouiSettings.Save();
            }

            // The exit happens after any save, so the stored status already reflects the dialog's
            // result.
            if (RegistgrationStatus == cCommonFunctions.RegStatus.Unregistered || RegistgrationStatus == cCommonFunctions.RegStatus.Expired)
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Replaces objConInfo with a new, empty cConnectionInfo.
        /// </summary>
        private void setConInfo()
        {
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.ToString())) return;

            objConInfo = new cConnectionInfo();
        }

        /// <summary>
        /// Locates the project database under NetWorkPath and fills objConInfo: CBProject.mdb means
        /// Access, otherwise DBProject.txt holds a SQL Server connection string. With
        /// CreateDBIfMissing, a failed lookup opens the sharing dialog to set one up.
        /// IsNewDBCreated is set to false before anything else so every return path assigns it, and
        /// becomes true only when that dialog produced connection info.
        /// </summary>
        public bool getConnection(string NetWorkPath, bool CreateDBIfMissing, out bool IsNewDBCreated, bool IsNotInAddin = false)
        {
            IsNewDBCreated = false;
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.ToString())) return false;
                        
            string strCBProjectNetworkPathMaster;
            bool blnIsJetDB = false;
            string inipath = "";
            bool blnIsTextDB = false;
            bool blnConnectionOK = false;
            string strCheckstring = "";
            string Accdbname;

            try
            {
                // A trailing slash is removed so the joins below give share\CBProject.mdb rather
                // than a doubled separator.
                NetWorkPath = cCommonFunctions.ClearEndSlash(NetWorkPath);
                if (objConInfo == null)
                {
                    objConInfo = new cConnectionInfo();
                }

                Accdbname = "CBProject.mdb";
                strCBProjectNetworkPathMaster = NetWorkPath + "\\" + Accdbname;
                // The Access file takes precedence; DBProject.txt is looked at only when no mdb
                // exists.
                if (File.Exists(strCBProjectNetworkPathMaster))
                {
                    blnIsJetDB = true;
                }
                else
                {
                    inipath = NetWorkPath + "\\DBProject.txt";
                    if (File.Exists(inipath))
                    {
                        blnIsTextDB = true;
                    }
                }

                if (blnIsJetDB)
                {
                    // For Access the connection is taken as good once the file exists; no connect
                    // is tried.
                    strCheckstring = cCommonFunctions.GetAccessConnectionString(strCBProjectNetworkPathMaster);
                    objConInfo.ConnectionType = cConnectionInfo.DBConnectionType.Accsess;
                    objConInfo.StrConnectionDBPath = strCheckstring;
                    blnConnectionOK = true;
                }
                else if (blnIsTextDB)
                {
                    // The whole file text is used as the SQL Server connection string.
                    strCheckstring = File.ReadAllText(inipath);
                    objConInfo.ConnectionType = cConnectionInfo.DBConnectionType.Sqlserver;
                    objConInfo.StrConnectionDBPath = (strCheckstring);
                   
                    cDataLayer objdata = new cDataLayer(objConInfo);
                    // A real connect test runs only when IsNotInAddin is true; otherwise the
                    // string is accepted untested. GetSettings passes true, SaveSettings leaves
                    // the default false.
                    if (IsNotInAddin)
                    {
                        if (objdata.Connect())
                        {
                            blnConnectionOK = true;
                        }
                    }
                    else
                        blnConnectionOK = true;
                }
                else
                {
                    blnConnectionOK = false;                    
                }

                if ((!blnConnectionOK) && CreateDBIfMissing)
                {
                    // The dialog offers Access or SQL Server with browsing off and no example
                    // data, defaulting the Access location to NetWorkPath.
                    frmSharingOption frm = new frmSharingOption(
                        (Image)CBCommonCodes.Properties.Resources.cblogo,
                        CBCommonCodes.Properties.Resources.cb1);

                    frm.strAccessName = Accdbname;
                    frm.MessagetoEnterSQLServerName = CBStatic.objLang.LNGENTERSERVERNAME;
                    frm.MessagetoEnterDatabaseName = CBStatic.objLang.LNGENTERDATABASENAME;
                    frm.MessageToEnterUserName = CBStatic.objLang.LNGENTERUSERNAME;
                    frm.MessageTOEnteryPassword = CBStatic.objLang.LNGENTERPASSWORD;
                    frm.AllowBrowsing = false;
                    frm.DefaultAccessDBPath = NetWorkPath;                                   
                    frm.strLable1 = "With Calendar Browser a team can share information about bookings. When one team member has made a booking, all  members can see it in their PCs." ;
                    frm.strLable2 = "Please select how you want to share your project info. Calendar Browser supports all versions of Access and SQL Server. When you select the Access alternative Calendar Browser will create the database for you in the Calendar Browser server folder. If you prefer the SQL Server option, you need to have your own SQL Server, in-house or hosted.";
                    frm.AccessTextPara1 = "The data will be stored in an Access database in the Calendar Browser network folder.";
                    frm.SQLTextPara1 = "The data will be stored in an SQL Server database. You may either configure an existing SQL Server database or let Calendar Browser create a new one.";
                    frm.blnExempleData = false;
                    frm.blnSPDatabase = false;
                    frm.ShowDialog();

                    // A null objCInfo means the dialog closed without a choice.
                    if (frm.objCInfo != null)
                    {
                        objConInfo = frm.objCInfo;

                        if (frm.objCInfo.ConnectionType == cConnectionInfo.DBConnectionType.Sqlserver)
                        {
                       
                            cDataLayer inidata = new cDataLayer(objConInfo);
                            cCBCreateDatabase objdata = new cCBCreateDatabase(NetWorkPath);
                            if (inidata != null)
                            {
                                // The new SQL Server database is created with the CBProjectSQL.sql
                                // script through a data layer built on the chosen connection; on
                                // success the connection string is switched to the new database.
                                if (objdata.CreateSQLDB(objConInfo.DatabaseName, inidata, "CBProjectSQL.sql"))
                                {
                                    objConInfo.StrConnectionDBPath =taltadex.cCommonFunctions.ConvertMasterConnectionToDatabaseConnection(objConInfo.StrConnectionDBPath,objConInfo.DatabaseName);
                                }
                            }

                            // The connection string is written to DBProject.txt, which is what the
                            // next lookup finds.
                            string constr = objConInfo.StrConnectionDBPath;
                            StreamWriter inifile = new StreamWriter(NetWorkPath + @"\DBProject.txt");
                            inifile.WriteLine(constr);
                            inifile.Close();
                        }
                        else if ((frm.objCInfo.ConnectionType == cConnectionInfo.DBConnectionType.Accsess))
                        {
                            // For Access, the mdb is created at the same path the lookup checks.
                            cCBCreateDatabase objdata = new cCBCreateDatabase(NetWorkPath + "\\CBProject.mdb");
                            blnConnectionOK = objdata.CreaeteAccessDatabae();
                            if (blnConnectionOK)
                            {
                                CreateDBIfMissing = false;
                            }
                        }

                        // SaveSettings calls getConnection again while blnProjectCodesFromDB is
                        // true; by now DBProject.txt exists in the SQL Server case, so that call
                        // finds it instead of reopening the dialog.
                        SaveSettings();

                        IsNewDBCreated = true;
                     
                        return true;
                    }
                    CreateDBIfMissing = false;
                    // Turning DB mode off before SaveSettings keeps that save from calling
                    // getConnection and reopening this dialog; the method still returns true, with
                    // project codes now kept in the settings item.
                    blnProjectCodesFromDB = false;
                    SaveSettings();
                    return true;                    
                }

                return blnConnectionOK;
            }
            catch (Exception ex)
            {
                // Errors are reported through cErrorHandling and give false; IsNewDBCreated keeps
                // whatever it held at that point.
                var er = new cErrorHandling(new StackTrace(1, true), ex);
                return false;
            }
        }

        /// <summary>
        /// Returns the post item with subject Settings from the root folder, creating it with
        /// default properties when it cannot be found. A sync conflict is resolved by taking the
        /// first conflicting version. Returns null when the root folder is unset or creation fails.
        /// </summary>
        public _PostItem GetSettingsItem()
        {
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.ToString())) return null;

            MAPIFolder objRootFolder;
            _PostItem objPost = null;
            objRootFolder = _objRootFolder;
            try
            {
                if (objRootFolder != null)
                {
                    if (objRootFolder.Items.Count > 0)
                    {
                        try
                        {
                            // The string indexer looks the item up by subject; a missing item or a
                            // non-post item throws, and the empty catch leaves objPost null so a
                            // new item is made.
                            objPost = (_PostItem)objRootFolder.Items["Settings"];

                            // Let's see if we got the conflict item, which can happen
                            // when logged in as two users to the mail box.
                            if (objPost.IsConflict)
                            {
                                // With conflicts, the first conflicting version replaces the item,
                                // and the Conflicts collection is released afterwards.
                                Conflicts cons = objPost.Conflicts;
                                objPost = cons.GetFirst().Item;

                                if (cons != null)
                                {
                                    Marshal.ReleaseComObject(cons);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                if (objPost == null)
                {
                    try
                    {
                        // With no root folder this throws inside the empty catch, so objPost stays
                        // null and null is returned.
                        objPost = (_PostItem)objRootFolder.Items.Add("IPM.Post");
                    }
                    catch
                    {
                    }

                    if (objPost != null)
                    {
                        //Write Defaults
                        FixSettingsProps(objPost);
                        var co = new cOutlookCode();
                        // Defaults for a new item; any property not written here is later read
                        // with the fallback given in GetSettings.
                        co.setOutlookItemUserPrperty(objPost, "blnViewDay", true, OlUserPropertyType.olYesNo);
                        co.setOutlookItemUserPrperty(objPost, "blnViewDayII", true, OlUserPropertyType.olYesNo);
                        co.setOutlookItemUserPrperty(objPost, "blnViewList", true, OlUserPropertyType.olYesNo);
                        co.setOutlookItemUserPrperty(objPost, "blnViewOrders", true, OlUserPropertyType.olYesNo);
                        co.setOutlookItemUserPrperty(objPost, "blnViewMonth", true, OlUserPropertyType.olYesNo);
                        co.setOutlookItemUserPrperty(objPost, "blnViewWeek", true, OlUserPropertyType.olYesNo);
                        co.setOutlookItemUserPrperty(objPost, "blnViewWorkWeek", true, OlUserPropertyType.olYesNo);
                        co.setOutlookItemUserPrperty(objPost, "blnViewWorkWeekII", true, OlUserPropertyType.olYesNo);

                        co.setOutlookItemUserPrperty(objPost, "blnNoDoubles", true, OlUserPropertyType.olYesNo);
                        co.setOutlookItemUserPrperty(objPost, "blnManage", true, OlUserPropertyType.olYesNo);
                        co.setOutlookItemUserPrperty(objPost, "blnOverview", true, OlUserPropertyType.olYesNo);
                        co.setOutlookItemUserPrperty(objPost, "blnShortCut", true, OlUserPropertyType.olYesNo);
                        co.setOutlookItemUserPrperty(objPost, "blnAlwaysSearch", (bool)false, OlUserPropertyType.olYesNo);

                        co.setOutlookItemUserPrperty(objPost, "blnKCWithOrder", (bool)false, OlUserPropertyType.olYesNo);
                        co.setOutlookItemUserPrperty(objPost, "blnLoadOnlyFutureAppointments", (bool)false, OlUserPropertyType.olYesNo);
                        co.setOutlookItemUserPrperty(objPost, "blnProjectCodesFromDB", (bool)false, OlUserPropertyType.olYesNo);
                        co.setOutlookItemUserPrperty(objPost, "strKCFormat", "", OlUserPropertyType.olText);

                        // The subject is what the lookup above matches on, so it must stay
                        // Settings.
                        objPost.Subject = "Settings";
                        objPost.Save();
                    }
                }
                else
                {
                    FixSettingsProps(objPost);
                }

                return objPost;
            }
            catch (Exception ex)
            {
                var er = new cErrorHandling(new StackTrace(1, true), ex);
                return null;
            }
        }

        private void FixSettingsProps(_PostItem ouiItem)
        {
        }

        /// <summary>
        /// Rebuilds AutoBooking from lines of the form parent, tab, child. For "A\tB\r\nA\tC" the
        /// split on CR and LF yields an empty entry that is skipped, and the second A line is
        /// ignored because the first parent wins. A non-empty line without a tab throws at temp[1];
        /// the catch reports it and entries parsed before it stay.
        /// </summary>
        private void FillAutoBooking(string strAutobooking)
        {
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.ToString())) return;
            // Replaced before parsing, so a null or empty string leaves AutoBooking empty rather
            // than holding old entries.
            AutoBooking = new Dictionary<string, cAutoBooking>();

            try
            {
                if (!string.IsNullOrEmpty(strAutobooking))
                {
                    cAutoBooking Bookitem;
                    string[] strItems;

                    string[] temp;

                    strItems = strAutobooking.Split(Environment.NewLine.ToCharArray());
                    for (int i = 0; i <= strItems.GetUpperBound(0); i++)
                    {
                        string element = strItems[i];
                        
                        if (element != "")
                        {
                            temp = element.Split("\t".ToCharArray());

                            Bookitem = new cAutoBooking();
                            Bookitem.Parent = temp[0];                           
                            Bookitem.Child = temp[1];                           
                            if (!AutoBooking.ContainsKey(Bookitem.Parent))
                            {
                                AutoBooking.Add(Bookitem.Parent, Bookitem);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var er = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Rebuilds Supply from lines of description, tab, rate and an optional tab and email. Keys
        /// are the lower-cased descriptions, so "Coffee" and "coffee" collapse to the first one
        /// met. "Coffee\t2.50" under a comma-separator culture gives Rate "2,50" and an empty
        /// Email. Only lines with exactly three fields keep the email; a line without a tab throws
        /// into the catch, keeping entries read before it.
        /// </summary>
        private void FillSupply(string strSupplyList)
        {
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.ToString())) return;
            // Replaced before parsing, so a null or empty string leaves Supply empty.
            Supply = new Dictionary<string, cSupplyItem>(); 
            try
            { 
                if (!string.IsNullOrEmpty(strSupplyList))
                {
                    cSupplyItem item;
                    int i;
                    string strRate;
                    string[] temp;
                    string[] strItems;
                    strItems = strSupplyList.Split(Environment.NewLine.ToCharArray());
                    for (i = 0; i <= strItems.GetUpperBound(0); i++)
                    {
                        string element1 = strItems[i];

                        if (element1 != "")
                        {
                            temp = element1.Split("\t".ToCharArray());

                            item = new cSupplyItem();
                            item.ItemDescription = temp[0];                            
                            strRate = temp[1];
                            strRate = GetFriendlyDecimalValueComma(strRate);
                            item.Rate = strRate;

                            if (temp.Length == 3)
                            {
                                item.Email = temp[2];
                            }
                            else
                            {
                                item.Email = "";
                            }

                            if (!Supply.ContainsKey(item.ItemDescription.ToLower()))
                            {
                                Supply.Add(item.ItemDescription.ToLower(), item);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var er = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Same line format and parsing as FillSupply, filling SupplyRemvoed. An item is skipped
        /// when its lower-cased description is already in SupplyRemvoed or in Supply, so Supply
        /// must be loaded first.
        /// </summary>
        private void FillSupplyRemoved(string strSupplyList)
        {
            if (!cCommonFunctions.LogAndCheck("FillSupply", this.ToString())) return;
            SupplyRemvoed = new Dictionary<string, cSupplyItem>();
            try
            {
                if (!string.IsNullOrEmpty(strSupplyList))
                {
                    cSupplyItem item;
                    int i;
                    string strRate;
                    string[] temp;
                    string[] strItems;
                    strItems = strSupplyList.Split(Environment.NewLine.ToCharArray());
                    for (i = 0; i <= strItems.GetUpperBound(0); i++)
                    {
                        string element1 = strItems[i];

                        if (element1 != "")
                        {
                            temp = element1.Split("\t".ToCharArray());

                            item = new cSupplyItem();
                            item.ItemDescription = temp[0];
                            strRate = temp[1];
                            strRate = GetFriendlyDecimalValueComma(strRate);
                            item.Rate = strRate;

                            if (temp.Length == 3)
                            {
                                item.Email = temp[2];
                            }
                            else
                            {
                                item.Email = "";
                            }

                            if (!SupplyRemvoed.ContainsKey(item.ItemDescription.ToLower()) && !Supply.ContainsKey(item.ItemDescription.ToLower())) 
                            {
                                SupplyRemvoed.Add(item.ItemDescription.ToLower(), item);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var er = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Replaces every dot with the current thread culture's decimal separator: "2.50" becomes
        /// "2,50" under a comma culture and stays "2.50" under a dot culture. Commas are left as
        /// they are, so an already converted rate survives another pass unchanged.
        /// </summary>
        private string GetFriendlyDecimalValueComma(string strRaw)
        {
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.ToString())) return "";
            string NewNumb = "";
            NewNumb = strRaw;

            try
            {
                string strDecSep = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToString();
                if (!string.IsNullOrEmpty(strDecSep))
                {
                    NewNumb = NewNumb.Replace(@".", strDecSep);
                }
            }
            catch (Exception ex)
            {
                var er = new cErrorHandling(new StackTrace(1, true), ex);
            }

            return NewNumb;
        }

        /// <summary>
        /// Writes every setting back to the Settings post item under the property names GetSettings
        /// reads, then saves and closes it and signals a reload through
        /// CBStatic.WriteSettingCallBack with the root folder's EntryID. Failures are shown to the
        /// user in two message boxes instead of being rethrown.
        /// </summary>
        public void SaveSettings()
        {
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.ToString())) return;
            _PostItem ouiSettings;
            var co = new cOutlookCode();

            try
            {
                ouiSettings = GetSettingsItem();
                if (ouiSettings != null)
                {
                    // Lists go out in the same tab and newline format the Fill methods parse.
                    string SupplyList = BuildSupplyList();
                    co.SetOLLongProperty(ouiSettings, "strSupply", SupplyList);

                    string strSupplyRemoved = BuildSupplyRemvoedList();
                    co.SetOLLongProperty(ouiSettings, "strSupplyRemoved", strSupplyRemoved);



                    string strHosts = Hosts.ToString();
                    co.SetOLLongProperty(ouiSettings, "Hosts", strHosts);

                    co.setOutlookItemUserPrperty(ouiSettings, "BCUPHostCaption", Hosts.HostCaption, OlUserPropertyType.olText);

                    string strAttendees = Attendees.ToString();
                    co.SetOLLongProperty(ouiSettings, "Attendees", strAttendees);

                    co.setOutlookItemUserPrperty(ouiSettings, "CBUPAttendeesCaption", Attendees.AttendeesCaption, OlUserPropertyType.olText);


                    string autobookingList = BuildAutoBookingList();
                    co.SetOLLongProperty(ouiSettings, "calAutoBooking", autobookingList);

                    co.SetOLLongProperty(ouiSettings, "strPlaceSettings", PlaceSettings.ToString());

                    // SetOLLongProperty is always handed a string here, with null turned into
                    // empty.
                    if (string.IsNullOrEmpty(NewItemTemplate)) NewItemTemplate = "";

                    co.SetOLLongProperty(ouiSettings, "strNewItemTemplate", NewItemTemplate);

                    co.SetOLLongProperty(ouiSettings, "SupplyEmailTemplate", SupplyEmailTemplate);

                    co.setOutlookItemUserPrperty(ouiSettings, "SupplyEmailSubject", SupplyEmailSubject,
                                                   OlUserPropertyType.olText);

                    co.setOutlookItemUserPrperty(ouiSettings, "ExtraBookingInformation", ExtraBookingInformation,
                                                   OlUserPropertyType.olYesNo);

                    co.setOutlookItemUserPrperty(ouiSettings, "EnableShortNotice", EnableShortNotice,
                                                   OlUserPropertyType.olYesNo);

                    co.setOutlookItemUserPrperty(ouiSettings, "ChangeLog", ChangeLog,
                                                   OlUserPropertyType.olYesNo);

                    co.setOutlookItemUserPrperty(ouiSettings, "ReservationSummaries", ReservationSummaries,
                                                   OlUserPropertyType.olYesNo);
                    co.setOutlookItemUserPrperty(ouiSettings, "ShortNoticeDays", ShortNoticeDays,
                                                   OlUserPropertyType.olNumber);
                    co.setOutlookItemUserPrperty(ouiSettings, "blnOverview", ShowOverview, OlUserPropertyType.olYesNo);
                    co.setOutlookItemUserPrperty(ouiSettings, "OverviewAutoUpdatingInterval", OverviewAutoUpdatingInterval, OlUserPropertyType.olNumber);
                    co.setOutlookItemUserPrperty(ouiSettings, "blnShowCalendarImagesInOverviewHeader", ShowCalendarImagesInOverviewHeader, OlUserPropertyType.olYesNo);
                    co.setOutlookItemUserPrperty(ouiSettings, "blnLoadOnlyFutureAppointments", LoadOnlyFutureAppointment,
                                                   OlUserPropertyType.olYesNo);
                    co.setOutlookItemUserPrperty(ouiSettings, "blnProjectCodesFromDB", blnProjectCodesFromDB,
                                                   OlUserPropertyType.olYesNo);

                    // strProjects is written in every mode, so a database created later can be
                    // seeded from it in GetSettings.
                    co.SetOLLongProperty(ouiSettings, "strProjects", Projects.ToString());
                    if (blnProjectCodesFromDB)
                    {
                        bool blnNewDB = false;
                        
                            // getConnection runs with CreateDBIfMissing true but without a connect
                            // test for a SQL Server text file; when it succeeds, all codes are
                            // pushed to the database and also written as JSON under the network
                            // path, which add-in mode reads first.
                            if (getConnection(objCBFolderInfo.NetworkPath, true, out blnNewDB))
                            {
                                cDataLayer objData = new cDataLayer(objConInfo);
                                if (objData.Connect())
                                {
                                   
                                        objData.AddAllProjects(Projects.Dic);
                                   


                                    // Save the project codes as a json string.
                                    this.Projects.SaveProjetstoJson(objCBFolderInfo.NetworkPath);
                                }
                            }
                       
                    }

               
                    co.setOutlookItemUserPrperty(ouiSettings, "blnProjectMandatory", ProjectMandatory,
                                                   OlUserPropertyType.olYesNo);

                    co.setOutlookItemUserPrperty(ouiSettings, "blnNoDoubles", NoDoubles, OlUserPropertyType.olYesNo);


                    co.setOutlookItemUserPrperty(ouiSettings, "blnManage", ShowManage, OlUserPropertyType.olYesNo);
                    co.setOutlookItemUserPrperty(ouiSettings, "blnOverview", ShowOverview, OlUserPropertyType.olYesNo);
                    co.setOutlookItemUserPrperty(ouiSettings, "blnAlwaysSearch", AlwaysSearch, OlUserPropertyType.olYesNo);

                    co.setOutlookItemUserPrperty(ouiSettings, "blnKCWithOrder", KCWithOrder,
                                                   OlUserPropertyType.olYesNo);
                    co.setOutlookItemUserPrperty(ouiSettings, "blnKCAutoEmail", KCAutoEmail,
                                                   OlUserPropertyType.olYesNo);
                    co.setOutlookItemUserPrperty(ouiSettings, "strDefaultPlaceSetting", DefaultPlaceSetting,
                                                   OlUserPropertyType.olText);
                    co.setOutlookItemUserPrperty(ouiSettings, "strKCFormat", KCFormat,
                                                   OlUserPropertyType.olText);
                    co.setOutlookItemUserPrperty(ouiSettings, "blnViewDay", ViewDay,
                                                   OlUserPropertyType.olYesNo);
                    co.setOutlookItemUserPrperty(ouiSettings, "blnViewDailyList", ViewDailyList,
                                                   OlUserPropertyType.olYesNo);
                    co.setOutlookItemUserPrperty(ouiSettings, "blnViewAppointmentReport", ViewAppointmentReport,
                                                   OlUserPropertyType.olYesNo);
                    co.setOutlookItemUserPrperty(ouiSettings, "blnViewOrdersReport", ViewOrdersReport,
                                                   OlUserPropertyType.olYesNo);
                    co.setOutlookItemUserPrperty(ouiSettings, "blnViewMonth", ViewMonth,
                                                   OlUserPropertyType.olYesNo);
                    co.setOutlookItemUserPrperty(ouiSettings, "blnViewTimeLine", ViewTimeLine,
                                                   OlUserPropertyType.olYesNo);
                    co.setOutlookItemUserPrperty(ouiSettings, "blnViewWorkWeek", ViewWorkWeek,
                                                   OlUserPropertyType.olYesNo);
                    co.setOutlookItemUserPrperty(ouiSettings, "blnViewWorkWeekII", ViewWorkWeekII,
                                                   OlUserPropertyType.olYesNo);
                    co.setOutlookItemUserPrperty(ouiSettings, "blnViewWorkWeekIII", ViewWorkWeekIII,
                                                   OlUserPropertyType.olYesNo);
                    co.setOutlookItemUserPrperty(ouiSettings, "blnNoRecurring", NoRecurring,
                                                   OlUserPropertyType.olYesNo);

                    co.setOutlookItemUserPrperty(ouiSettings, "strProjectsCaption", ProjectCaption,
                                                   OlUserPropertyType.olText);

                    co.setOutlookItemUserPrperty(ouiSettings, "blnPersonalCopy", PersonalCopy,
                                                   OlUserPropertyType.olYesNo);

                    co.setOutlookItemUserPrperty(ouiSettings, "blnMasterCopy", MasterCopy,
                                                   OlUserPropertyType.olYesNo);

                    // When a master path is set, the folder is looked up by path and the record
                    // refreshed before the four strMaster properties are written.
                    if (!string.IsNullOrEmpty(objOUMasterFolder.Path))
                    {
                        objOUMasterFolder.FromOutlookFolder(co.getFolderFromOutlookPath(objOUMasterFolder.Path));
                    }

                    co.setOutlookItemUserPrperty(ouiSettings, "strMasterPath", objOUMasterFolder.Path,
                                                        OlUserPropertyType.olText);
                    co.setOutlookItemUserPrperty(ouiSettings, "strMasterEntryID", objOUMasterFolder.EntryID,
                                                    OlUserPropertyType.olText);
                    co.setOutlookItemUserPrperty(ouiSettings, "strMasterStoreID", objOUMasterFolder.StoreID,
                                                    OlUserPropertyType.olText);
                    co.setOutlookItemUserPrperty(ouiSettings, "strMasterName", objOUMasterFolder.Name,
                                                    OlUserPropertyType.olText);

                    co.setOutlookItemUserPrperty(ouiSettings, "RegisteredKey", RegisteredKey,
                                                   OlUserPropertyType.olText);

                    // Records cCommonFunctions.CurrentUser as the last editor of the settings.
                    co.setOutlookItemUserPrperty(ouiSettings, "SettingsModifiedby", cCommonFunctions.CurrentUser,
                                                    OlUserPropertyType.olText);

                    // Saved and then closed with olSave; the item is released after this block,
                    // once the reload signal has been written.
                    ouiSettings.Save();
                    ouiSettings.Close(OlInspectorClose.olSave);
                    CBStatic.WriteSettingCallBack(_objRootFolder.EntryID, "CBSettingReload.txt");
                }

                if (ouiSettings != null)
                {
                    Marshal.ReleaseComObject(ouiSettings);
                }
            }
            catch (Exception ex)
            {
                CBStatic.ShowMessageBox(ex.Message, MessageBoxButtons.OK);
                CBStatic.ShowMessageBox(CBStatic.objLang.LNGFAILEDSAVESETTINGS + Environment.NewLine + CBStatic.objLang.LNGCHECKPERM, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Joins Supply into description, tab, rate, tab, email lines, each ending in
        /// Environment.NewLine. An item with an empty email still gets the second tab, so
        /// FillSupply sees three fields and reads an empty email. Rates are written as stored, e.g.
        /// "2,50", and FillSupply only replaces dots, so they round-trip unchanged.
        /// </summary>
        private string BuildSupplyList()
        {
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.ToString())) return "";
            cSupplyItem Item;
            string buffer = "";
            try
            {
                foreach (string key in Supply.Keys)
                {
                    Item = Supply[key];

                    buffer = buffer + Item.ItemDescription + "\t" + Item.Rate + "\t" + Item.Email
                             + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                var er = new cErrorHandling(new StackTrace(1, true), ex);
            }

            return buffer;
        }

        /// <summary>
        /// Same format as BuildSupplyList, over SupplyRemvoed, for the strSupplyRemoved property.
        /// </summary>
        private string BuildSupplyRemvoedList()
        {
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.ToString())) return "";
            cSupplyItem Item;
            string buffer = "";
            try
            {
                foreach (string key in SupplyRemvoed.Keys)
                {
                    Item = SupplyRemvoed[key];

                    buffer = buffer + Item.ItemDescription + "\t" + Item.Rate + "\t" + Item.Email
                             + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                var er = new cErrorHandling(new StackTrace(1, true), ex);
            }

            return buffer;
        }

        /// <summary>
        /// Writes each AutoBooking entry as parent, tab, child and a line break, the format
        /// FillAutoBooking reads back, keyed again by parent on load.
        /// </summary>
        private string BuildAutoBookingList()
        {
            if (!cCommonFunctions.LogAndCheck("BuildSupplyList", this.ToString())) return "";
            cAutoBooking Item;
            string buffer = "";
            try
            {
                foreach (string key in AutoBooking.Keys)
                {
                    Item = AutoBooking[key];

                    buffer = buffer + Item.Parent + "\t" + Item.Child+ Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                var er = new cErrorHandling(new StackTrace(1, true), ex);
            }

            return buffer;
        }
    }
}
