/*
 * Static helpers for Calendar Browser code: converting the result and calendar-type enums to and
 * from numbers, copying Outlook appointments, building date-range filter strings, reading and
 * writing values under one CalendarBrowser registry subkey, building launch and file paths, and
 * writing small output files. The main appointment path is FixAppCopy. It calls FixUserProperties
 * on the target folder, finds or creates a copy by its OCID user property, and may call
 * MarkShortNotice. setLangObject must fill objLang before FixAppCopy runs. Most methods first call
 * LogAndCheck and return a fallback when it is false, and they pass caught exceptions to
 * cErrorHandling instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;
using System.Windows.Forms;

namespace CBCommonCodes
{
    /// <summary>
    /// Being static, every field here is process-wide shared state, so objLang, objChangedLog,
    /// objNewResource, objDicAppointments and HostWriteEvent are the same values for every caller
    /// in the process.
    /// </summary>
    public static class CBStatic
    {
	#region "ENUMERACIONES"
        /// <summary>Enumeración Codigos de Proyecto</summary>
		public enum ProjectCodes
		{
			PROJECT_FROM_DB = -1,
			PROJECT_FROM_SETTING_ITEM = 0
		}

        public enum ResultState : int
        {
            rsUndefined = 0, //Antiguo cbohResultUndefined
            /// <summary>
            /// All four names share the value 1, so they are one enum value: comparing against any
            /// of them matches the others, and ToString may show any of the four names.
            /// </summary>
            rsOk = 1, Success = 1, Process_Completed = 1, RESULTOK = 1,
            rsFailed = 2,
            rsError = 3,
            rsCommandNotRecognized = 4
        }
		//Tipo de CalendarioAT: Public Folders, Mail Box Calendar ó Existing Calendar
		public enum cbCalendarType : int
		{
			/// <summary>
			/// Each alias equals the first name on its line: CALENDAR is PublicFolder (1), PUBLIC
			/// and SHARED_DIRECT_BOOKING are MailBoxCalendar (2), and SHARE is ExistingCalendar
			/// (3). The conversion methods below therefore treat each alias exactly like the member
			/// it equals.
			/// </summary>
			PublicFolder = 1, CALENDAR = 1,
			MailBoxCalendar = 2, PUBLIC = 2, SHARED_DIRECT_BOOKING = 2,
			ExistingCalendar = 3, SHARE = 3
		}
		#endregion "ENUMERACIONES"

        public const bool IsPremium = false;
        public const bool IsDebug = false;
        private const string DebugStarupPath = @"C:\Users\DevUser\Desktop\1111";
        /// <summary>
        /// Stays null until setLangObject runs; FixAppCopy reads LNGINSTALLAPPAGAIN from it.
        /// </summary>
        public static cLangConstants objLang;

        public static cAddChangedLog objChangedLog;
        /// <summary>The Outlook application: the same one as taltadex.cCommonFunctions.OutlookApp.</summary>
        public static Microsoft.Office.Interop.Outlook._Application objOlApp { get { return taltadex.cCommonFunctions.OutlookApp; } }
        public static cResourceDescription objNewResource;

        public static bool HostWriteEvent = false;

        public enum enReportTo
        {
            ReportNoChoice = 0,
            ReportToASP = 1,
            ReportToAccess = 2,
            ReportToSQL = 3,
            ReportToTimeRewards = 4,
            ReportTOSQLAzure = 5,

        }
        public enum enmSPAuthType
        {
            Windows = 0,
            Forms = 1,
            ClaimsBased = 2
        }

        /// <summary>Contiene la cita que la reserva será generada</summary>
        public static Dictionary<string, cAppItemProperties> objDicAppointments;

        /// <summary>
        /// Maps a result state to the number stored in the registry. Named members return their own
        /// value, while an integer cast to ResultState that matches no member, such as
        /// (ResultState)7, reaches the last branch and is stored as 1 (rsOk). It returns 0 when
        /// LogAndCheck refuses or an exception is caught.
        /// </summary>
        private static int CbohResultStatetoInt(ResultState objState)
        {
            // As in most methods here, a false result from LogAndCheck ends the call at once with
            // a fallback value, here rsUndefined.
            if (!taltadex.cCommonFunctions.LogAndCheck("CbohResultStatetoInt", "CBStatic.cCommonVariables", "", "")) return (int)ResultState.rsUndefined;
            try
            {
                if (objState == ResultState.rsUndefined)
                {
                    return (int)ResultState.rsUndefined;
                }
                else if (objState == ResultState.rsOk)
                {
                    return (int)ResultState.rsOk;
                }
                else if (objState == ResultState.rsFailed)
                {
                    return (int)ResultState.rsFailed;
                }
                else if (objState == ResultState.rsError)
                {
                    return (int)ResultState.rsError;
                }
                else if (objState == ResultState.rsCommandNotRecognized)
                {
                    return (int)ResultState.rsCommandNotRecognized;
                }

                else
                {
                    return (int)ResultState.rsOk;
                }
            }
            catch (Exception ex)
            {
                // The error goes to cErrorHandling with a stack trace that skips one frame and
                // carries file and line data, and a default is returned instead of rethrowing; the
                // other catch blocks in this class follow the same pattern.
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return (int)ResultState.rsUndefined;
            }
        }
		/// <summary>Establece los valores del objeto idioma a mostrar</summary>
        public static void setLangObject()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("setLangObject", "CBStatic.cCommonVariables", "", "")) return;
            try
            {
                

                // The CB resource string is passed to cLangConstants with 0 as the second
                // argument; if construction throws, objLang keeps its previous value, which is
                // null on the first call.
                string strLangParam = CBCommonCodes.Properties.Resources.CB.ToString();
                
                objLang = new cLangConstants(strLangParam, 0);                
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }


        #region " Escribir en el Reg "

        //Convertir un enmTipoCalendario en Integer
        public static int CalendarTypetoInt(cbCalendarType objCalType)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("CalendarTypetoInt", "CBStatic.cCommonVariables", "", "")) return 1;
            try
            {
                // Aliases land in the same case as the member they equal, so SHARE gives 3. Any
                // other value, such as (cbCalendarType)9, takes the default of 1, the same value
                // returned when LogAndCheck refuses or an exception is caught.
                switch (objCalType)
                {
                    case cbCalendarType.PublicFolder:
                        return 1;
                    case cbCalendarType.MailBoxCalendar:
                        return 2;
                    case cbCalendarType.ExistingCalendar:
                        return 3;
                    default:
                        return 1;
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return 1;
            }
        }
        //Convertir de Integer a enmTipoCalendario
        public static CBStatic.cbCalendarType ConvertintTocbCalendarType(int intType)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("ConvertintTocbCalendarType", "CBStatic.cCommonVariables", "", "")) return cbCalendarType.PublicFolder;
            try
            {
                // This is the inverse of CalendarTypetoInt: 1, 2 and 3 map back to the three
                // types, while 0, negative or larger numbers map to PublicFolder, so a missing or
                // unexpected stored number still yields a valid type.
                switch (intType)
                {
                    case 1:
                        return cbCalendarType.PublicFolder;
                    case 2:
                        return cbCalendarType.MailBoxCalendar;
                    case 3:
                        return cbCalendarType.ExistingCalendar;
                    default:
                        return cbCalendarType.PublicFolder;
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return cbCalendarType.PublicFolder;
            }
        }
        #endregion

        #region "UserProperty"
        //Fix Fields
        public static bool FixFields(Microsoft.Office.Interop.Outlook._AppointmentItem ObjApp)
        {
            // Adds seven user properties to the appointment, each in its own try block so that one
            // failure does not skip the rest. The result is true only when every Add succeeded,
            // and false if any one of them threw.
            if (!taltadex.cCommonFunctions.LogAndCheck("FixFields", "CBStatic.cCommonVariables", "", "")) return false;
            // Starts true and is cleared by any failed Add; nothing sets it back to true
            // afterwards.
            bool blnNeedToSaveApp = true;
            /*Predefino que el caso de exito, si falla se representa con blnNeedToSaveApp deberá ser falso */
            try
            {
                try { 
                    // Type.Missing fills the two optional COM arguments so that Outlook applies
                    // its own defaults for them.
                    ObjApp.UserProperties.Add("SafeOrganizer", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText, Type.Missing, Type.Missing);
                }
                catch { blnNeedToSaveApp = false; }
                try{ 
                    ObjApp.UserProperties.Add("OriginalStartDate", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olDateTime, Type.Missing, Type.Missing);
                }
                catch { blnNeedToSaveApp = false; }
                try{
                    ObjApp.UserProperties.Add("OriginalDuration", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olNumber, Type.Missing, Type.Missing);
                }
                catch { blnNeedToSaveApp = false; }
                try{
                    ObjApp.UserProperties.Add("OrderComment", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText, Type.Missing, Type.Missing);
                }
                catch { blnNeedToSaveApp = false; }
                try{ 
                    ObjApp.UserProperties.Add("PlaceSetting", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText, Type.Missing, Type.Missing);
                }catch { blnNeedToSaveApp = false; }
                try{
                    ObjApp.UserProperties.Add("CostCenter", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText, Type.Missing, Type.Missing);
                }
                catch { blnNeedToSaveApp = false; }
                try{
                    ObjApp.UserProperties.Add("OCID", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText, Type.Missing, Type.Missing);
                }
                catch { blnNeedToSaveApp = false; }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return blnNeedToSaveApp;
        }
        /// <summary>
        /// Mirrors an appointment into oufFolder as a separate item linked by the OCID user
        /// property. It stops when the inputs are empty or the appointment already lives in that
        /// folder. Otherwise it reuses an earlier copy with the same OCID or creates one, then
        /// overwrites subject, categories, start, duration, location and body and saves. Calling it
        /// again for the same OCID updates the same copy instead of adding another.
        /// </summary>
        public static void FixAppCopy(Microsoft.Office.Interop.Outlook._AppointmentItem ouiApp, string strOCID, string strLocation, Microsoft.Office.Interop.Outlook.MAPIFolder oufFolder, bool blnCats, string LNGCOPIEDAPPOINTMENT, bool AutoBooking, cSettings objSetting)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("FixAppCopy", "CBStatic.cCommonVariables", "", "")) return;
            Microsoft.Office.Interop.Outlook._AppointmentItem ouiItem = null;
            Microsoft.Office.Interop.Outlook.MAPIFolder ouiprfFolder = null;
            taltadex.cOutlookCode objOLCode = new taltadex.cOutlookCode();

            try
            {
                // The OCID is the lookup key and the location fills the copy's Location and body,
                // so an empty value for either ends the call before any Outlook object is touched.
                if (string.IsNullOrEmpty(strLocation) || string.IsNullOrEmpty(strOCID))
                {
                    taltadex.cCommonFunctions.LogAndCheck("ouisItems_ItemAdd", "CBClientTool.cAppItems",
                        "strLocation or strOCID is null return", "");
                    return;
                }
                // With a null target folder every copy step is skipped, and the method only
                // releases what it holds, which at this point is nothing.
                if (oufFolder != null)
                {
                    try
                    {
                        // If reading Parent or the cast throws, the empty catch leaves
                        // ouiprfFolder null, which skips the same-folder check and lets copying go
                        // on.
                        ouiprfFolder = (Microsoft.Office.Interop.Outlook.MAPIFolder)ouiApp.Parent;
                    }
                    catch { }
                    if (ouiprfFolder != null)
                    {
                        // Matching EntryIDs mean the source already sits in the target folder, so
                        // the folder reference is released and nothing is copied.
                        if (ouiprfFolder.EntryID == oufFolder.EntryID)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(ouiprfFolder);
                            taltadex.cCommonFunctions.LogAndCheck("ouisItems_ItemAdd", "CBClientTool.cAppItems",
                                "same folder return", "");
                            return;
                        }
                    }
                    try
                    {
                        // FixUserProperties gets a one-entry list with "OCID" also as its marker,
                        // so on a folder that already defines OCID it returns at once; otherwise
                        // it adds OCID as a text field before the lookup searches for it.
                        List<taltadex.cSearchFiled> prdFixUserProperties = new List<taltadex.cSearchFiled>();
                        taltadex.cSearchFiled prdFixOCID = new taltadex.cSearchFiled();
                        prdFixOCID.ValueName = "OCID";
                        prdFixOCID.FieldDataType = taltadex.cSearchFiled.SearchDataType.dtText;
                        prdFixUserProperties.Add(prdFixOCID);
                        FixUserProperties(oufFolder, prdFixUserProperties, "OCID");
                        taltadex.cCommonFunctions.LogAndCheck("ouisItems_ItemAdd", "CBClientTool.cAppItems",
                            "finding if item already present", "");
                        // This line reads objLang, so setLangObject must have run first. If
                        // objLang is null or the lookup throws, the empty catch leaves ouiItem
                        // null and a new item is created below. The language text, with [APP]
                        // replaced, is passed into the lookup call.
                        ouiItem = objOLCode.GetOutlookItemFromUserProperty("OCID", strOCID, oufFolder, objLang.LNGINSTALLAPPAGAIN.Replace("[APP]", "Calendar Browser"));
                    }
                    catch { }
                    if (ouiItem == null)
                    {
                        taltadex.cCommonFunctions.LogAndCheck("ouisItems_ItemAdd", "CBClientTool.cAppItems",
                            "no item now adding", "");
                        // A new appointment is stamped with the OCID immediately, so the next call
                        // for the same OCID finds it instead of adding a duplicate.
                        ouiItem = oufFolder.Items.Add(Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem);
                        objOLCode.setOutlookItemUserPrperty(ouiItem, "OCID", strOCID, Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText);
                    }


                    // Without blnCats, a source subject "Meeting" becomes "BC: Meeting" and the
                    // categories become only "Calendar Browser". With blnCats, the source's
                    // subject and categories are copied unchanged.
                    if (!blnCats)
                    {
                        ouiItem.Subject = "BC: " + ouiApp.Subject;
                        ouiItem.Categories = "Calendar Browser";
                    }
                    else
                    {
                        ouiItem.Subject = ouiApp.Subject;
                        ouiItem.Categories = ouiApp.Categories;
                    }
                    // Start and Duration are copied rather than End, so the copy's end time
                    // follows from these two values.
                    ouiItem.Start = ouiApp.Start;
                    ouiItem.Duration = ouiApp.Duration;
                    ouiItem.Location = strLocation;

                    // Manual copies get LNGCOPIEDAPPOINTMENT with every "XXX" replaced by the
                    // location. Auto-booked copies take the source's notes through cRedemption and
                    // then pass through MarkShortNotice, which may set the short-notice flag on
                    // the copy.
                    if (!AutoBooking)
                    {
                        ouiItem.Body = LNGCOPIEDAPPOINTMENT.Replace("XXX", strLocation);
                    }
                    else
                    {
                        taltadex.cRedemption objRedemption = new taltadex.cRedemption();
                        ouiItem.Body = objRedemption.GetAppointmentnotes(ouiApp);
                        MarkShortNotice(objSetting, ref ouiItem, false);
                    }

                    taltadex.cCommonFunctions.LogAndCheck("ouisItems_ItemAdd", "CBClientTool.cAppItems",
                        "item saved", "");
                    // Save writes the changes, and Close with olSave keeps them when the item is
                    // closed.
                    ouiItem.Save();
                    ouiItem.Close(Microsoft.Office.Interop.Outlook.OlInspectorClose.olSave);
                }
                // The copy and the source's parent folder are COM references held by this method,
                // so they are released before it returns.
                if (ouiItem != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(ouiItem);
                }
                if (ouiprfFolder != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(ouiprfFolder);
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }
        #endregion

        #region "ID"
        //Crear OCID
        public static string CreateOCID(string bookerName)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("CreateOCID", "CBStatic.cCommonVariables", "", "")) return "";
            string strOcId = "";
            try
            {
                System.DateTime dteNow = System.DateTime.Now;
                // Builds year-month-day:hour.minute.second_bookerName from the local clock with no
                // zero padding, so 9:05:07 appears as "9.5.7". Two calls in the same second with
                // the same bookerName give the same ID, and an empty bookerName leaves the ID
                // ending in "_".
                strOcId = dteNow.Year.ToString() + "-" + dteNow.Month.ToString() + "-" + dteNow.Day.ToString() + ":" + dteNow.Hour.ToString() + "." + dteNow.Minute.ToString() + "." + dteNow.Second.ToString() + "_" + bookerName;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return strOcId;
        }
        #endregion

        #region "Datetime Y Filtros"
        /// <summary>
        /// Builds a filter matching items that overlap the range; the three clauses catch an item
        /// that starts inside it, ends inside it, or covers it entirely. With a 09:00 to 10:00
        /// range, an 08:30 to 09:30 item passes the second clause and an 08:00 to 11:00 item passes
        /// the third. An item ending exactly at 09:00 or starting exactly at 10:00 fails all three.
        /// </summary>
        public static string BuildRedemptionFilterSQL(System.DateTime dteStartTime, System.DateTime dteEndTime)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("BuildRedemptionFilterSQL", "CBStatic.cCommonVariables", "", "")) return "";
            string strStartDate, strEndDate, strStartTime, strEndTime;
            string strResult = "";
            try
            {
                strStartDate = FixDate(dteStartTime);
                strEndDate = FixDate(dteEndTime);
                // The quoted values use the yyyy-MM-dd format with two-digit 24-hour time, so
                // month 3, day 5 at 14:07 is written as year-03-05 14:07 inside single quotes.
                strStartDate = dteStartTime.ToString("yyyy-MM-dd");
                strEndDate = dteEndTime.ToString("yyyy-MM-dd");
                strStartTime = "'" + strStartDate + " " + taltadex.cCommonFunctions.TwoDigits (dteStartTime.Hour) + ":" + taltadex.cCommonFunctions.TwoDigits (dteStartTime.Minute) + "'";
                strEndTime = "'" + strEndDate + " " + taltadex.cCommonFunctions.TwoDigits (dteEndTime.Hour) + ":" + taltadex.cCommonFunctions.TwoDigits (dteEndTime.Minute) + "'";
                strResult = "(Start >= " + strStartTime + " and Start < " + strEndTime + ") or (End > " + strStartTime + " and End <= " + strEndTime + ")  or (Start < " + strStartTime + " and End >= " + strEndTime + ")";

            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return strResult;
        }
        //Filto de fecha a ser utlizado
        public static string BuildFilter(System.DateTime dteStartTime, System.DateTime dteEndTime)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("BuildFilter", "CBStatic.cCommonVariables", "", "")) return "";
            string strStartDate, strEndDate, strStartTime, strEndTime;
            string strResult = "";
            try
            {
                /*Crear los string para el Filtro y almacenar en una Colleccion*/
                strStartDate = FixDate(dteStartTime);
                strEndDate = FixDate(dteEndTime);
                // Uses the same three overlap clauses as BuildRedemptionFilterSQL, but with
                // bracketed property names and values wrapped in quotes and # marks. The date
                // comes from FixDate unpadded, the hour is the unpadded 24-hour hour, and the AMPM
                // suffix follows the minutes, so 9:05 in the morning ends as "9:05 AM #".
                strStartTime = "\"#" + strStartDate + " " + dteStartTime.Hour + ":" + taltadex.cCommonFunctions.TwoDigits (dteStartTime.Minute) + AMPM(dteStartTime) + "#\"";
                strEndTime = "\"#" + strEndDate + " " + dteEndTime.Hour + ":" + taltadex.cCommonFunctions.TwoDigits (dteEndTime.Minute) + AMPM(dteEndTime) + "#\"";
                /*Control para ver si la cita deberá de aparecer es un filtro correcto OR logic*/
                strResult = "([Start] >= " + strStartTime + " and [Start] < " + strEndTime + ") or ([End] > " + strStartTime + " and [End] <= " + strEndTime + ")  or ([Start] < " + strStartTime + " and [End] >= " + strEndTime + ")";
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling err = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return strResult;
        }
        /// <summary>
        /// Returns year-month-day with no zero padding, so month 3, day 5 ends in "-3-5"; every
        /// case of the switch builds the same text. An empty string comes back when LogAndCheck
        /// refuses or an exception is caught, and that empty string then appears in the filter.
        /// </summary>
        private static string FixDate (System.DateTime dteDate)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("FixDate", "CBStatic.cCommonVariables", "", "")) return "";
            System.DateTime dteTTDate;
            string strDate = "";
            try
            {
                /*  Som tidigare, Datumet och Tiden i filtret bör skrivas MM/DD/YYYY HH:MM alt. M/D/YYYY H:MM (Eller AM/PM)
                    anges tiden 10:30 ska det skrivas "AM", på eftermiddagen "PM". Följande behöver eventuellt göras
                    lokaliserings (Regional) kontrollera tid och datum,
                    lokaliseringen för datum varierar mellan olika länder, ñmiljöerna som används bör vid testtillfället ha
                    exakt samma datum och tidsformat som REDEMPTION har eller motsvarande, TIMESTAMP can&#39;t vara i en annan
                    format */
                dteTTDate = new System.DateTime (2001, 2, 1);
                switch (dteTTDate.Day)
                {
                    case 1:
                        /*Svenska inställningar (YYYY-MM-DD)*/
                        strDate = dteDate.Year + "-" + dteDate.Month + "-" + dteDate.Day;
                        break;
                    case 2: /*Värden som följer webinar standard*/
                        strDate = dteDate.Year + "-" + dteDate.Month + "-" + dteDate.Day;
                        break;
                    case 20:
                        strDate = dteDate.Year + "-" + dteDate.Month + "-" + dteDate.Day;
                        break;
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return strDate;
        }
        /// <summary>
        /// Hours 0 to 11 give " AM " and hours 12 to 23 give " PM ", so noon counts as PM and
        /// midnight as AM; the leading and trailing spaces are part of the returned text.
        /// </summary>
        private static string AMPM (System.DateTime dteDate)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("AMPM", "CBStatic.cCommonVariables", "", "")) return "";
            string strReturnValue = "";
            try
            {
                if (dteDate.Hour < 12)
                {
                    strReturnValue = " AM ";
                }
                else
                {
                    strReturnValue = " PM ";
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return strReturnValue;
        }
        #endregion

        //Leer los valores del registro
        public static CBOutlookFolder readRegSettings()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("readRegSettings", "CBStatic.cCommonVariables", "", "")) return null;
            // Reads the folder EntryID, StoreID, path and network path from the CalendarBrowser
            // subkey into a new CBOutlookFolder. Null comes back when LogAndCheck refuses or any
            // read throws, so callers need a null check.
            CBOutlookFolder objFolder = new CBOutlookFolder();
            try
            {
                objFolder.EntryID = taltadex.cCommonFunctions.GetValuesFromReg("Folder EntryID","Software\\taltadex.nu\\CalendarBrowser");
                objFolder.StoreID = taltadex.cCommonFunctions.GetValuesFromReg("Folder StoreID", "Software\\taltadex.nu\\CalendarBrowser");
                objFolder.FolderPath = taltadex.cCommonFunctions.GetValuesFromReg("Folder Path", "Software\\taltadex.nu\\CalendarBrowser");
                objFolder.NetworkPath = taltadex.cCommonFunctions.GetValuesFromReg("NetworkPath", "Software\\taltadex.nu\\CalendarBrowser");
                return objFolder;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return null;
            }
        }

        #region " Obtener Paths "
		/// <summary>Devuelve la ruta del directorio de instalación del programa</summary>
		/// <returns>Ruta de instalación. Ej: C:\\Program Files\\\\taltadex.nu - Calendar Browser</returns>
		public static string GetAppFolder ()
        {
            try
            {
                // Unlike most methods here, there is no LogAndCheck gate; an exception yields an
                // empty string, which WriteSettingCallBack then uses as its path prefix.
                return taltadex.cCommonFunctions.getAppFolderPath("CB"); 
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return "";
            }
        }
        #endregion


        #region " subs "
        //Establecer el estado en el reg
        public static void SetResultStatus(ResultState objStatus)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("SetResultStatus", "CBStatic.cCommonVariables", "", "")) return;
            try
            {
                try
                {
                    // Stores the numeric state under LastCBohResultState. The inner empty catch
                    // swallows any error from the conversion or the write, so a failed write is
                    // neither logged nor reported.
                    taltadex.cCommonFunctions.SetValuesToReg("LastCBohResultState", CbohResultStatetoInt(objStatus), "Software\\taltadex.nu\\CalendarBrowser");                    
                }
                catch 
                {
                }

            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }



        public static DialogResult ShowMessageBox(string strMessageBody, MessageBoxButtons objButtons)
        {
            // Returns OK when MessageBox.Show throws, so a caller cannot tell a failed display
            // apart from the user pressing OK; the caption is always "Calendar Browser".
            DialogResult Result = DialogResult.OK;
            try
            { 
                Result = MessageBox.Show(strMessageBody,"Calendar Browser", objButtons);
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
           return Result;
        }

        public static DialogResult ShowMessageBox(string strMessageTitle, string strMessageBody, MessageBoxButtons objButtons, MessageBoxIcon messageBoxIcon)
        {
            // Same fallback to OK as the overload above; this overload takes the caption and icon
            // from the caller.
            DialogResult Result = DialogResult.OK;
            try
            {
                Result = MessageBox.Show(strMessageBody,strMessageTitle,  objButtons, messageBoxIcon);
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return Result;
        }

        #endregion

        #region " Funciones Registro / Config File "
		//Get the values from the registry
		//If there's no value it returns an empty ""
		public static string GetValuesFromReg (string RegistryKey)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("GetValuesFromReg", "CBStatic.cCommonVariables", "", "")) return "";
            try
            {
                // Every read is scoped to the CalendarBrowser subkey; an exception or a refused
                // LogAndCheck gives an empty string.
                return taltadex.cCommonFunctions.GetValuesFromReg(RegistryKey, "Software\\taltadex.nu\\CalendarBrowser"); 
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return "";
            }
        }
        //Graba los Valores en el Registro        
        public static void SetValuesToReg(string RegistryKey, object RegistryValue)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("SetValuesToReg", "CBStatic.cCommonVariables", "", "")) return;
            try
            {
                // Writes under the same subkey that GetValuesFromReg reads, so a value stored here
                // is read back with the same RegistryKey name.
                taltadex.cCommonFunctions.SetValuesToReg(RegistryKey, RegistryValue, "Software\\taltadex.nu\\CalendarBrowser");
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }
        #endregion

        #region " Funciones de configuración en los archivos "
        //Es el folder de Program Files taltadex.nu\Calendar Browser Client Tool

        public static string GetCBProgramFilesFolder()
        {
            String strFolder = "";
            try
            {
                // If getProgramFilesx86 throws, the append is never reached and an empty string is
                // returned rather than a partial path.
                strFolder = taltadex.cCommonFunctions.getProgramFilesx86();
                strFolder += @"\taltadex.com\Calendar Browser Client Tool";
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return strFolder;
        }
        #endregion
        #region " Code Subs and Functions "


        //Ejecután el Program Load Groups pero pasandole el Directorio de Trabajo
        public static void RunCBLoadGroup(string Path)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("RunCBLoadGroup", "CBStatic.cCommonVariables", "", "")) return;
            try
            {
                string strPath;
                // A null or empty Path falls back to GetCBProgramFilesFolder. A given Path goes
                // through ClearEndSlash before the executable name, which begins with a backslash,
                // is appended.
                if (string.IsNullOrEmpty(Path))
                {
                    strPath = GetCBProgramFilesFolder();
                }
                else
                {
                    strPath = taltadex.cCommonFunctions.ClearEndSlash(Path);
                }
                string strExe;
                // Is64Bit picks the name, so a folder named Tools becomes Tools\CBLoadGroups64.exe
                // on a 64-bit check and Tools\CBLoadGroups.exe otherwise.
                if (taltadex.cCommonFunctions.Is64Bit)
                {
                    strExe = @"\CBLoadGroups64.exe";
                }
                else
                {
                    strExe = @"\CBLoadGroups.exe";
                }
                string strFullPath = strPath + strExe;
                // When the executable is missing, nothing is launched and nothing is logged.
                if (File.Exists(strFullPath))
                {
                    taltadex.cCommonFunctions.ExecuteApplication(strFullPath, "", false);

                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }
        
        #endregion
        #region "Validación de Ruta"
        /// <summary>
        /// Verefica si una ruta de red, es correcta!
        /// </summary>
        /// <param name="strPath">Ruta de red a validar</param>
        /// <returns>True/False dependiendo si existe o no, y si tambien los dll del Calendar Browser</returns>
        public static bool IsCBNetwokFolder(string strPath)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("IsCBNetwokFolder", "CBStatic.cCommonVariables", "", "")) return false;
            try
            {
                DirectoryInfo objDirInfo;
                bool blnResult = false;
                bool blnIsCalendarBrowserDLL = false;
                bool blnIsCBArchiveEXE = false;

                /*Si no existe el path, no seguir haciendo chequeos*/
                if (!Directory.Exists(strPath))
                {
                    // A missing directory ends the check with false, and so does a null or empty
                    // strPath, for which Directory.Exists returns false.
                    return false;
                    /*Muere Function, ya no hay nada por chequear*/
                }

                // Only the files directly inside strPath are examined, because GetFiles without
                // arguments does not search subfolders.
                objDirInfo = new DirectoryInfo(strPath);
                /*Se lee todo los Files del Folder, y se busca estrictamente los archivos que se deberían estar en el Folder
                 del servidor Network*/
                foreach (FileInfo objFileInfo in objDirInfo.GetFiles())
                {
                    // Names are upper-cased before comparison, so matching ignores case and
                    // cbarchive.exe counts the same as CBArchive.exe.
                    switch (objFileInfo.Name.ToUpper())
                    {
                        case "CBCOMMONCODES.DLL":
                            blnIsCalendarBrowserDLL = true;
                            break;
                        case "CBARCHIVE.EXE":
                            blnIsCBArchiveEXE = true;
                            break;
                    }
                }

                /*Si existe los dos archivos devuelvo true*/
                if ((blnIsCalendarBrowserDLL & blnIsCBArchiveEXE))
                {
                    // Both flags must be set; a folder holding only one of the two files returns
                    // false.
                    blnResult = true;
                }
                return blnResult;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Instrumentado para la creación del nuevo buzón de correo o calendario
        /// </summary>
        /// <param name="strOutput"></param>
        /// <param name="CalendarType"></param>
        /// <param name="CalName"></param>
        /// <returns></returns>
        public static bool CreateMailbox(string strOutput, CBStatic.cbCalendarType CalendarType, string CalName)
        {
            // Writes the new-calendar request as a small XML document to strOutput, encoded as
            // UTF-16. It returns true after both writers close, and false on any error, including
            // a null CalName.
            FileStream fsWrite = null;
            StreamWriter swWrite = null;
            /* Escribir el archivo Temporal*/
            try
            {
                string strTextToWrite = "";

                // FileMode.Create truncates an existing file, so an earlier request at the same
                // path is replaced.
                fsWrite = new FileStream(strOutput, System.IO.FileMode.Create, FileAccess.Write);
                swWrite = new System.IO.StreamWriter(fsWrite, System.Text.Encoding.Unicode);

                /* Se genera el archivo XML*/
                strTextToWrite = strTextToWrite + "<NewCalendarOptions>";
                // The calendar type is written as its number through CalendarTypetoInt, so an
                // alias such as SHARE is written as 3.
                strTextToWrite = strTextToWrite + "<CalendarType>" + CalendarTypetoInt(CalendarType) + "</CalendarType>";
                // The characters <, > and & are each swapped for a fixed token before the name
                // goes into the Name element, so the name's own characters cannot form markup; a
                // null CalName throws here and the method returns false.
                strTextToWrite = strTextToWrite + "<Name>" + CalName.Replace("<", "gJgYmNzZ").Replace(">", "NHmSpQ5c").Replace("&", "JLPejjky") + "</Name>";
                strTextToWrite = strTextToWrite + "</NewCalendarOptions>";
                /* Escribir Unicode */
                swWrite.Write(strTextToWrite);
                
                // Closing the writer flushes its buffered text before the stream it wraps is
                // closed.
                swWrite.Close();
                fsWrite.Close();

                return true;
            }
            catch
            {
                // Closing in the catch frees the file handle when writing fails part-way; errors
                // from closing are ignored so that false is still returned.
                try
                {
                    if (swWrite != null) swWrite.Close();
                    if (fsWrite != null) fsWrite.Close();
                }
                catch { }
                return false;
            }
        }

        //Escribe el nombre del archivo creado para leer desde la llamada externa. Usado en BookingTool
        public static void WriteSettingCallBack(string strTextToWrite, string FileName)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("WriteSettingCallBack", "CBStatic.cCommonVariables", "", "")) return;
            try
            {
                //get document path
                string strfile = GetAppFolder() + "\\" + FileName;
                // The file goes into GetAppFolder, and any earlier file with the same name is
                // deleted first, so only strTextToWrite remains afterwards.
                if (File.Exists(strfile))
                {
                    File.Delete(strfile);
                }
                // File.CreateText writes UTF-8 text; every failure in this method is swallowed by
                // the empty catch without logging.
                StreamWriter fs1 = File.CreateText(strfile);

                fs1.Write(strTextToWrite);

                fs1.Flush();
                fs1.Close();
                fs1 = null;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Flags an appointment with the IsShortDuration yes/no user property when short notice is
        /// enabled and the item starts within ShortNoticeDays calendar days of today. Null items
        /// are ignored, and a flag that is already set is left alone.
        /// </summary>
        public static void MarkShortNotice(cSettings objCommonSetting, ref  Microsoft.Office.Interop.Outlook._AppointmentItem ouiAppointmentItem, bool ReleaseObject)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("MarkShortNotice", "CBStatic.cCommonVariables", "", "")) return;
            try
            {
                if (ouiAppointmentItem != null)
                {
                    if (objCommonSetting.EnableShortNotice)
                    {
                        taltadex.cOutlookCode clsOutlookCode = new taltadex.cOutlookCode();
                        /* Comparar la fecha de inicio de la cita con la fecha actual a las 00:00 */
                        System.DateTime dteStartDate = ouiAppointmentItem.Start.Date;
                        System.DateTime dteTodayDate = System.DateTime.Now.Date;
                        // Both dates are taken at midnight, so only whole days count. With
                        // ShortNoticeDays at 2, an item two days out at 23:00 gives Days 2 and is
                        // marked, while one three days out gives 3 and is not. Past start dates
                        // give negative Days and are marked too.
                        System.TimeSpan objTimeSpan = dteStartDate - dteTodayDate;
                        if (objTimeSpan.Days <= objCommonSetting.ShortNoticeDays)
                        {
                            /* Si la fecha de Inicio menos la fecha de hoy no supera los Short Notice Days. Marcar*/
                            bool AllreadyMarkedShortNotice = clsOutlookCode.getOutlookItemUserPropety(ouiAppointmentItem, "IsShortDuration", false, Microsoft.Office.Interop.Outlook.OlUserPropertyType.olYesNo);
                            // The flag is written only when it is not yet true, so a repeat call
                            // leaves the item unchanged.
                            if (AllreadyMarkedShortNotice == false)
                            {
                                clsOutlookCode.setOutlookItemUserPrperty(ouiAppointmentItem, "IsShortDuration", true, Microsoft.Office.Interop.Outlook.OlUserPropertyType.olYesNo);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }
        #region Termina Aplicación
        /// <summary>
        /// Después de leer los datos necesarios desde la linea de comandos, finaliza o termina la aplicación
        /// </summary>
        public static void ApplicationEnd()
        {
            try
            {
                // Releases the shared Outlook application COM object, which objOlApp also returns,
                // then ends the process with exit code 0, so nothing after this call runs. If the
                // release throws, the catch swallows it and Environment.Exit is skipped.
                if (taltadex.cCommonFunctions.OutlookApp != null)
                {
                    /*Liberar la memoria de variables globales importantes*/
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(taltadex.cCommonFunctions.OutlookApp);
                }
                Environment.Exit(0);
            }
            catch
            {
            }
        }
        #endregion

        ///<summary>Determina la ruta de la página de HTML</summary>
        public static string GetCBHTMLPath(string PageName)
        {
            string blnResult = "";
            if (!taltadex.cCommonFunctions.LogAndCheck("IsCBNetwokFolder", "CBStatic.cCommonVariables", "", ""))
            {
                return blnResult;
            }

            try
            {
                // Builds the path as startup folder, then CBPages\Views, then PageName. If
                // PageName is an absolute path, Path.Combine returns it unchanged instead of a
                // path under Views. An empty string is returned when LogAndCheck refuses.
                blnResult = Application.StartupPath;
                blnResult =  Path.Combine(blnResult, @"CBPages\Views");
                blnResult = Path.Combine(blnResult, PageName);

            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return blnResult;
        }

        /// <summary>Convierte un string en decimal para el Hourly Rate.</summary>
        /// <returns>Retorna el valor de tipo decimal</returns>
        public static decimal decHourlyRate(string HourlyRate)
        {/*Internacional Check Resueto*/
            decimal dcmReturn = 0;
            if (!taltadex.cCommonFunctions.LogAndCheck("decDuration", "CBStatic.cCommonVariables", "", "")) return dcmReturn;
            try
            {
                // Null or empty input gives 0. Other text is parsed with Convert.ToDecimal using
                // the current culture's separators, and text that fails to parse is logged and
                // also gives 0.
                if (string.IsNullOrEmpty(HourlyRate))
                {/*Si no hay valor no buscar error*/
                    dcmReturn = 0;
                }
                else
                {
                    dcmReturn = Convert.ToDecimal(HourlyRate);
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            // Math.Round rounds half to even by default, so "12.345" gives 12.34 and "12.355"
            // gives 12.36 where "." is the decimal separator.
            return Math.Round(dcmReturn, 2);
        }
/// <summary>
/// Corrige y valida los campos de User Properties incluidos en la lista que se pasa
/// </summary>
/// <param name="objOLFol">Carpeta a la que se pondran los campos</param>
/// <param name="FixUserProperties">Lista de campos que son uds</param>
/// <param name="strPropertyCheck">Campo que asegura que la fixupsueprpieties fue corrida</param>
        public static void FixUserProperties(Microsoft.Office.Interop.Outlook.MAPIFolder objOLFol, List<taltadex.cSearchFiled> FixUserProperties, string strPropertyCheck)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("decDuration", "TCCommoncode.cTCAppointment", "", "")) return;
            try
            {
                // If the folder already defines strPropertyCheck, the whole list is skipped, so
                // the presence of that one field ends the call. Otherwise each missing field is
                // added to the folder and each one found is released.
                Microsoft.Office.Interop.Outlook.UserDefinedProperty objUserDefFind = objOLFol.UserDefinedProperties.Find(strPropertyCheck);
                if (objUserDefFind != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objUserDefFind);
                    return;
                }

                /*Verificar que existen los UserFields necesarios y si no agregar*/
                foreach (taltadex.cSearchFiled c in FixUserProperties)
                {
                    Microsoft.Office.Interop.Outlook.UserDefinedProperty objUserDef = objOLFol.UserDefinedProperties.Find(c.ValueName);
                    if (objUserDef == null)
                    {
                        // Decimal maps to olNumber, date to olDateTime, boolean to olYesNo and
                        // integer to olInteger; text and any other type fall back to olText.
                        Microsoft.Office.Interop.Outlook.OlUserPropertyType Dtype = Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText;
                        if (c.FieldDataType == taltadex.cSearchFiled.SearchDataType.dtDecimal)
                        {
                            Dtype = Microsoft.Office.Interop.Outlook.OlUserPropertyType.olNumber;
                        }
                        else if (c.FieldDataType == taltadex.cSearchFiled.SearchDataType.dtDate)
                        {
                            Dtype = Microsoft.Office.Interop.Outlook.OlUserPropertyType.olDateTime;
                        }
                        else if (c.FieldDataType == taltadex.cSearchFiled.SearchDataType.dtBoolean)
                        {
                            Dtype = Microsoft.Office.Interop.Outlook.OlUserPropertyType.olYesNo;
                        }
                        else if (c.FieldDataType == taltadex.cSearchFiled.SearchDataType.dtInteger)
                        {
                            Dtype = Microsoft.Office.Interop.Outlook.OlUserPropertyType.olInteger;
                        }
                        objOLFol.UserDefinedProperties.Add(c.ValueName, Dtype, Type.Missing, Type.Missing);
                    }
                    else
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objUserDef);
                    }
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling error = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }


        #region "INSTRUMENTACIÓN"


        public static string CBManage
        {
            get
            {
                // Returns only a file name, with no folder: the 64-bit executable when Is64Bit is
                // true, the 32-bit one otherwise.
                if (!taltadex.cCommonFunctions.Is64Bit)
                {
                    return "CBAdminNET.exe";
                }
                else
                {
                    return "CBAdminNET64.exe";
                }
            }
        }
        public static string CBOverView
        {
            get
            {
                // Same choice as CBManage, for the overview executable.
                if (!taltadex.cCommonFunctions.Is64Bit)
                {
                    return "CBOverviewNET.exe";
                }
                else
                {
                    return "CBOverviewNET64.exe";
                }
            }
        }
        public static void AddCBNwPathinHiddenField(Microsoft.Office.Interop.Outlook.MAPIFolder CurrentFolder, string strNWPath)
        {
            // A new cCBOutlookCode is created for each call and does all the work; this wrapper
            // adds no gate or error handling.
            cCBOutlookCode objCBOLCode = new cCBOutlookCode();
            objCBOLCode.AddCBNwPathinHiddenField(CurrentFolder, strNWPath);
        }
        #endregion

        public static string GetStartupPath()
        {
            string strStartupPath = "";
            // The AppDomain base directory is passed through ClearEndSlash. Unlike GetCBHTMLPath,
            // which starts from Application.StartupPath, this method has no LogAndCheck gate and
            // no catch.
            strStartupPath = taltadex.cCommonFunctions.ClearEndSlash(AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
            

            return strStartupPath;
        }
    }
}
