namespace CBCommonCodes
{
    /// <summary>
    /// Define all Outlook Property Name
    /// </summary>
    public static class CBUserPro
    {
        /// <summary>
        /// blnViewDay
        /// </summary>
        public const string blnViewDay = "blnViewDay";
        /// <summary>
        /// blnViewDayII
        /// </summary>
        public const string blnViewDayII = "blnViewDayII";
        /// <summary>
        /// blnViewList
        /// </summary>
        public const string blnViewList = "blnViewList";
        /// <summary>
        /// blnViewOrders
        /// </summary>
        public const string blnViewOrders = "blnViewOrders";
        /// <summary>
        /// blnViewMonth
        /// </summary>
        public const string blnViewMonth = "blnViewMonth";
        /// <summary>
        /// blnViewWeek
        /// </summary>
        public const string blnViewWeek = "blnViewWeek";
        /// <summary>
        /// blnViewWorkWeek
        /// </summary>
        public const string blnViewWorkWeek = "blnViewWorkWeek";
        /// <summary>
        /// blnViewWorkWeekII
        /// </summary>
        public const string blnViewWorkWeekII = "blnViewWorkWeekII";
        /// <summary>
        /// blnNoDoubles
        /// </summary>
        public const string blnNoDoubles = "blnNoDoubles";
        /// <summary>
        /// blnManage
        /// </summary>
        public const string blnManage = "blnManage";
        /// <summary>
        /// blnShortCut
        /// </summary>
        public const string blnShortCut = "blnShortCut";
        /// <summary>
        /// blnAlwaysSearch
        /// </summary>
        public const string blnAlwaysSearch = "blnAlwaysSearch";
        /// <summary>
        /// blnKCWithOrder
        /// </summary>
        public const string blnKCWithOrder = "blnKCWithOrder";
        /// <summary>
        /// blnKCAutoEmail
        /// </summary>
        public const string blnKCAutoEmail = "blnKCAutoEmail";
        /// <summary>
        /// blnLoadOnlyFutureAppointments
        /// </summary>
        public const string blnLoadOnlyFutureAppointments = "blnLoadOnlyFutureAppointments";
        /// <summary>
        /// blnProjectCodesFromDB
        /// </summary>
        public const string blnProjectCodesFromDB = "blnProjectCodesFromDB";
        /// <summary>
        /// Settings
        /// </summary>
        public const string Settings = "Settings";
        /// <summary>
        /// strKCFormat
        /// </summary>
        public const string strKCFormat = "strKCFormat";
        /// <summary>
        /// blnProjectMandatory
        /// </summary>
        public const string blnProjectMandatory = "blnProjectMandatory";
        /// <summary>
        /// Folders
        /// </summary>
        public const string Folders = "Folders";
        /// <summary>
        /// CalendarType
        /// </summary>
        public const string CalendarType = "CalendarType";
        /// <summary>
        /// strSupply
        /// </summary>
        public const string strSupply = "strSupply";
        /// <summary>
        /// strSupplyRemoved
        /// </summary>
        public const string strSupplyRemoved = "strSupplyRemoved";
        /// <summary>
        /// Hosts
        /// </summary>
        public const string Hosts = "Hosts";
        /// <summary>
        /// Attendees
        /// </summary>
        public const string Attendees = "Attendees";
        /// <summary>
        /// calAutoBooking
        /// </summary>
        public const string calAutoBooking = "calAutoBooking";
        /// <summary>
        /// strPlaceSettings
        /// </summary>
        public const string strPlaceSettings = "strPlaceSettings";
        /// <summary>
        /// strNewItemTemplate
        /// </summary>
        public const string strNewItemTemplate = "strNewItemTemplate";
        /// <summary>
        /// SupplyEmailSubject
        /// </summary>
        public const string SupplyEmailSubject = "SupplyEmailSubject";
        /// <summary>
        /// SupplyEmailTemplate
        /// </summary>
        public const string SupplyEmailTemplate = "SupplyEmailTemplate";
        /// <summary>
        /// blnOverview
        /// </summary>
        public const string blnOverview = "blnOverview";
        /// <summary>
        /// ExtraBookingInformation
        /// </summary>
        public const string ExtraBookingInformation = "ExtraBookingInformation";
        /// <summary>
        /// EnableShortNotice
        /// </summary>
        public const string EnableShortNotice = "EnableShortNotice";
        /// <summary>
        /// ChangeLog
        /// </summary>
        public const string ChangeLog = "ChangeLog";
        /// <summary>
        /// ReservationSummaries
        /// </summary>
        public const string ReservationSummaries = "ReservationSummaries";
        /// <summary>
        /// ShortNoticeDays
        /// </summary>
        public const string ShortNoticeDays = "ShortNoticeDays";
        /// <summary>
        /// OverviewAutoUpdatingInterval
        /// </summary>
        public const string OverviewAutoUpdatingInterval = "OverviewAutoUpdatingInterval";
        /// <summary>
        /// blnNoRecurring
        /// </summary>
        public const string blnNoRecurring = "blnNoRecurring";
        /// <summary>
        /// strProjects
        /// </summary>
        public const string strProjects = "strProjects";
        /// <summary>
        /// strDefaultPlaceSetting
        /// </summary>
        public const string strDefaultPlaceSetting = "strDefaultPlaceSetting";
        /// <summary>
        /// blnShowCalendarImagesInOverviewHeader
        /// </summary>
        public const string blnShowCalendarImagesInOverviewHeader = "blnShowCalendarImagesInOverviewHeader";
        /// <summary>
        /// blnViewTimeLine
        /// </summary>
        public const string blnViewTimeLine = "blnViewTimeLine";
        /// <summary>
        /// blnViewWorkWeekIII
        /// </summary>
        public const string blnViewWorkWeekIII = "blnViewWorkWeekIII";
        /// <summary>
        /// blnViewDailyList
        /// </summary>
        public const string blnViewDailyList = "blnViewDailyList";
        /// <summary>
        /// blnViewAppointmentReport
        /// </summary>
        public const string blnViewAppointmentReport = "blnViewAppointmentReport";
        /// <summary>
        /// blnViewOrdersReport
        /// </summary>
        public const string blnViewOrdersReport = "blnViewOrdersReport";
        /// <summary>
        /// strProjectsCaption
        /// </summary>
        public const string strProjectsCaption = "strProjectsCaption";
        /// <summary>
        /// blnPersonalCopy
        /// </summary>
        public const string blnPersonalCopy = "blnPersonalCopy";
        /// <summary>
        /// blnMasterCopy
        /// </summary>
        public const string blnMasterCopy = "blnMasterCopy";
        /// <summary>
        /// RegisteredKey
        /// </summary>
        public const string RegisteredKey = "RegisteredKey";
        /// <summary>
        /// strMasterEntryID
        /// </summary>
        public const string strMasterEntryID = "strMasterEntryID";
        /// <summary>
        /// strMasterStoreID
        /// </summary>
        public const string strMasterStoreID = "strMasterStoreID";
        /// <summary>
        /// strMasterPath
        /// </summary>
        public const string strMasterPath = "strMasterPath";
        /// <summary>
        /// strMasterName
        /// </summary>
        public const string strMasterName = "strMasterName";
        /// <summary>
        /// strClientDateTime
        /// </summary>
        public const string strClientDateTime = "strClientDateTime";
        /// <summary>
        /// RegistrationStatus
        /// </summary>
        public const string RegistrationStatus = "RegistrationStatus";
        /// <summary>
        /// strSupply0
        /// </summary>
        public const string strSupply0 = "strSupply0";
        /// <summary>
        /// strSupplyCount
        /// </summary>
        public const string strSupplyCount = "strSupplyCount";
        /// <summary>
        /// strProjects0
        /// </summary>
        public const string strProjects0 = "strProjects0";
        /// <summary>
        /// strProjectsCount
        /// </summary>
        public const string strProjectsCount = "strProjectsCount";
        /// <summary>
        /// SafeOrganizer
        /// </summary>
        public const string SafeOrganizer = "SafeOrganizer";
        /// <summary>
        /// CostCenter
        /// </summary>
        public const string CostCenter = "CostCenter";
        /// <summary>
        /// OrderComment
        /// </summary>
        public const string OrderComment = "OrderComment";
        /// <summary>
        /// PlaceSetting
        /// </summary>
        public const string PlaceSetting = "PlaceSetting";
        /// <summary>
        /// strOrders
        /// </summary>
        public const string strOrders = "strOrders";
        /// <summary>
        /// cbStoreID
        /// </summary>
        public const string cbStoreID = "cbStoreID";
        /// <summary>
        /// cbOutlookPath
        /// </summary>
        public const string cbOutlookPath = "cbOutlookPath";
        /// <summary>
        /// CreationTime
        /// </summary>
        public const string CreationTime = "CreationTime";
        /// <summary>
        /// cbEntryID
        /// </summary>
        public const string cbEntryID = "cbEntryID";
        /// <summary>
        /// strHTMLDesc
        /// </summary>
        public const string strHTMLDesc = "strHTMLDesc";
        /// <summary>
        /// intSeats
        /// </summary>
        public const string intSeats = "intSeats";
        /// <summary>
        /// curRate2
        /// </summary>
        public const string curRate2 = "curRate2";
        /// <summary>
        /// strImagePath
        /// </summary>
        public const string strImagePath = "strImagePath";
        /// <summary>
        /// strDescrType
        /// </summary>
        public const string strDescrType = "strDescrType";
        /// <summary>
        /// strHTMLDesc0
        /// </summary>
        public const string strHTMLDesc0 = "strHTMLDesc0";
        /// <summary>
        /// strHTMLDescCount
        /// </summary>
        public const string strHTMLDescCount = "strHTMLDescCount";
        /// <summary>
        /// strDescrData0
        /// </summary>
        public const string strDescrData0 = "strDescrData0";
        /// <summary>
        /// strDescrDataCount
        /// </summary>
        public const string strDescrDataCount = "strDescrDataCount";
        /// <summary>
        /// ouiDesc
        /// </summary>
        public const string ouiDesc = "ouiDesc";
        /// <summary>
        /// strOrders0
        /// </summary>
        public const string strOrders0 = "strOrders0";
        /// <summary>
        /// strOrdersCount
        /// </summary>
        public const string strOrdersCount = "strOrdersCount";
        /// <summary>
        /// OriginalStartDate
        /// </summary>
        public const string OriginalStartDate = "OriginalStartDate";
        /// <summary>
        /// OriginalDuration
        /// </summary>
        public const string OriginalDuration = "OriginalDuration";
        /// <summary>
        /// OCID
        /// </summary>
        public const string OCID = "OCID";
        /// <summary>
        /// OldSubject
        /// </summary>
        public const string OldSubject = "OldSubject";
        /// <summary>
        /// CBUPHOST
        /// </summary>
        public const string CBUPHOST = "CBUPHOST";
        /// <summary>
        /// CBUPHOSTEmail
        /// </summary>
        public const string CBUPHOSTEmail = "CBUPHOSTEmail";
        /// <summary>
        /// CBUPPARTICIPENTS
        /// </summary>
        public const string CBUPPARTICIPENTS = "CBUPPARTICIPENTS";
        /// <summary>
        /// CBUP NumberOfParticipants
        /// </summary>
        public const string CBUPNUMBERPARTICIPENTS = "CBUPNumberOfParticipants";
        /// <summary>
        /// CBUP IsSuppyEmail Sent
        /// </summary>
        public const string CBUPISEMAILSENT = "IsSuppyEmailSent";
        /// <summary>
        /// ShortDuration
        /// </summary>
        public const string ShortDuration = "IsShortDuration";
        /// <summary>
        /// strCTUP
        /// </summary>
        public const string strCTUP = "strCTUP";
        /// <summary>
        /// HostCaption
        /// </summary>
        public const string HostCaption = "BCUPHostCaption";
        /// <summary>
        /// Attendees Caption
        /// </summary>
        public const string AttendeesCaption = "CBUPAttendeesCaption";
        /// <summary>
        /// Settings Modified by Name
        /// </summary>
        public const string SettingsModifiedby = "SettingsModifiedby";
        /// <summary>
        /// strOverViewUP
        /// </summary>
        public const string strOverViewUP = "strOverViewUP";
        /// <summary>
        /// ResourceName UserProperty
        /// </summary>
        public const string strResourceName = "ResourceName";
    }
}
