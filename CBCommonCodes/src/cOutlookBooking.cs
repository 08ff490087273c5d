/*
 * Copies the details of an Outlook appointment into plain fields, so the rest of the program can
 * work with a booking without holding the COM item. GetAppData reads the item, or its series item
 * when it recurs, and pulls custom user properties through cOutlookCode. It then works out the
 * duration in hours and whether the booking spans days. Last, it calls FillOrders to rebuild
 * Orders from a text property whose lines hold a description and a count split by a tab.
 * GetSubFolder finds or creates a calendar folder under the settings' root folder. UniqueKey joins
 * the start, end, subject and creation date into one string.
 */
using System;

using Microsoft.Office.Interop.Outlook;
using taltadex;
using System.Diagnostics;

namespace CBCommonCodes
{
    public class cOutlookBooking
    {
        public DateTime StartDate;
        public DateTime EndDate;
        public string Subject;
        public string Categories;
        public string Location;
        public bool AllDay;
        
        public string EntryID;
        public string StoreID;

        public bool IsReccurring;    //RecurrenceState = olApptOccurrence;
        public bool IsMultiDay;

        public DateTime RecurrenceStart;
        public DateTime RecurrenceEnd;
        public string BookedBy;
        public string Description;


        /// <summary>
        /// Replaced by a new cOrders on each FillOrders call; null until GetAppData gets that far.
        /// </summary>
        public cOrders Orders;
        public string PlaceSetting;
        public string OrderComment;

        public string CostCenter;
        /// <summary>
        /// The date and time the entry in outlook was created
        /// </summary>
        public DateTime CreationDate;

        OlBusyStatus FreeBusyStatus;
        
        public decimal Duration;
        
        cSettings _objCommonSettings;

        public cOutlookBooking(cSettings objCommonSettings)
        {
            _objCommonSettings = objCommonSettings;
            
        }
        public void GetAppData(_AppointmentItem ouiCurrAppItem)
        {
            if (!cCommonFunctions.LogAndCheck("GetAppData", "CBCommonCodes.cOutlookBooking", taltadex.cCommonFunctions.EventLogName(_objCommonSettings.strAppPath),
                                               taltadex.cCommonFunctions.EventLogList)) return;


            _AppointmentItem objSeriesItem = null;
            bool booIsRecurring = false;
            cOutlookCode objCode = new cOutlookCode();
            try
            {
                // An item counts as recurring when its message class is RECURRENCEINSTANCE in any
                // letter case, or when Outlook flags it as recurring.
                if (ouiCurrAppItem.MessageClass.ToUpper() == "RECURRENCEINSTANCE" || ouiCurrAppItem.IsRecurring == true)
                    booIsRecurring = true;


                if (booIsRecurring)
                {

                    //get the original appointment

                    try
                    {

                        // Parent is used as the series item; if reading it throws, the occurrence
                        // itself is used instead.
                        objSeriesItem = ouiCurrAppItem.Parent;

                    }
                    catch
                    {

                        objSeriesItem = ouiCurrAppItem;
                    }
                    if (objSeriesItem != null)
                    {
                        // For recurring items only the recurrence window is filled and StartDate
                        // and EndDate are left alone, so on a fresh object both keep DateTime's
                        // default and IsMultiDay comes out false.
                        Categories = objSeriesItem.Categories;
                        IsReccurring = true;
                        RecurrenceEnd = objSeriesItem.GetRecurrencePattern().EndTime;
                        RecurrenceStart = objSeriesItem.GetRecurrencePattern().StartTime;

                    }
                }

                else
                {
                    objSeriesItem = ouiCurrAppItem;
                    Categories = objSeriesItem.Categories;
                    EndDate = objSeriesItem.End;
                    StartDate = objSeriesItem.Start;
                }
                // From here on the fields come from the series item; if it is null, this access
                // throws and the catch ends the read with the later fields unset.
                Subject = objSeriesItem.Subject;

                FreeBusyStatus = objSeriesItem.BusyStatus;
                Location = objSeriesItem.Location;
                EntryID = objSeriesItem.EntryID;

                // The third argument differs by property: the current user for SafeOrganizer and
                // an empty string for the other three.
                BookedBy = objCode.getOutlookItemUserPropety(objSeriesItem, "SafeOrganizer", cCommonFunctions.CurrentUser, OlUserPropertyType.olText);
                CostCenter = objCode.getOutlookItemUserPropety(objSeriesItem, "CostCenter", "", OlUserPropertyType.olText);
                OrderComment = objCode.getOutlookItemUserPropety(objSeriesItem, "OrderComment", "", OlUserPropertyType.olText);

                PlaceSetting = objCode.getOutlookItemUserPropety(objSeriesItem, "PlaceSetting", "", OlUserPropertyType.olText);


                // A CreationTime in year 4000 or later is ignored, and CreationDate keeps its
                // previous value, which also feeds UniqueKey.
                if (objSeriesItem.CreationTime.Year < 4000)
                {
                    CreationDate = objSeriesItem.CreationTime;
                }
                try
                {
                      // The store ID is read from the parent folder; if that throws, it is read
                      // one level higher, and a failure there goes to the outer catch.
                      StoreID = objSeriesItem.Parent.StoreID;

                }
                catch
                {
                    StoreID = objSeriesItem.Parent.Parent.StoreID;
                }
                // Outlook gives Duration in minutes, so 90 becomes 1.5 hours and 45 becomes 0.75.
                Duration = Convert.ToDecimal(objSeriesItem.Duration) / Convert.ToDecimal(60); //the duration is a property not a field | dont add a set to the code



                // Only the calendar dates are compared, so 09:00 to 17:00 on one day is
                // single-day, while 23:00 to 01:00 the next day is multi-day.
                if (StartDate.Day == EndDate.Day && StartDate.Month == EndDate.Month && StartDate.Year == EndDate.Year)
                {
                    IsMultiDay = false;
                }
                else
                {
                    IsMultiDay = true;
                }


                // Orders are rebuilt last, so if anything above throws, Orders keeps its previous
                // value or stays null.
                FillOrders(objCode.GetOLLongProperty(objSeriesItem, "strOrders"));
            }
            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        private void FillOrders(string strOrdersList)
        {
            


            if (!cCommonFunctions.LogAndCheck("FillOrders", "CBCommonCodes.cOutlookBooking", taltadex.cCommonFunctions.EventLogName(_objCommonSettings.strAppPath),
                                              taltadex.cCommonFunctions.EventLogList)) return;

            // The earlier collection is replaced before parsing, so repeated calls never stack
            // rows, and a null or empty list leaves Orders empty.
            Orders = new cOrders(_objCommonSettings);
            
            try
            {
                if (!string.IsNullOrEmpty(strOrdersList))
                {
                    cOrderRow objOrderRow;

                    // On Windows NewLine is CR LF, and splitting on each of its characters leaves
                    // an empty string between them; "Tea\t2\r\nCake\t5" gives "Tea\t2", "" and
                    // "Cake\t5", and the empty entries are skipped.
                    string[] strOrders = strOrdersList.Split(Environment.NewLine.ToCharArray());
                    string[] strLines;

                    for (int O = 0; O <= strOrders.GetUpperBound(0); O++)
                    {
                        
                        if (strOrders[O] != "")
                        {
                        
                            strLines = strOrders[O].Split("\t".ToCharArray());
                            if (strLines.Length != 0)
                            {
                                objOrderRow = new cOrderRow();
                                objOrderRow.ItemDescription = strLines[0];
                                // A line without a tab, or with a count that is not a whole
                                // number, throws here, and the catch below stops all later lines
                                // from being read.
                                objOrderRow.NumberOfItems = Convert.ToInt64(strLines[1]);

                                // Orders.Add prices the row and drops it when its description is
                                // in neither supply table.
                                Orders.Add(objOrderRow);
                            }

                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        public MAPIFolder GetSubFolder(string strFolderName)
        {
            if (!cCommonFunctions.LogAndCheck("GetSubFolder", "CBCommonCodes.cOutlookBooking", taltadex.cCommonFunctions.EventLogName(_objCommonSettings.strAppPath),
                                               taltadex.cCommonFunctions.EventLogList)) return null;

            MAPIFolder objFolder = null;

           

            try
            {



                try
                {

                    // Any error from the lookup is swallowed and treated as not found, so the
                    // create branch runs.
                    objFolder = _objCommonSettings.GetRootFolder().Folders[strFolderName];

                }
                catch
                {
                   
                }


                if (objFolder == null)
                {
                    try
                    {
                        // The new folder is created as a calendar folder and then added to public
                        // folder favorites; if creating it fails, null is returned, and if only
                        // adding it to favorites fails, the new folder is still returned.
                        objFolder = _objCommonSettings.GetRootFolder().Folders.Add(strFolderName, OlDefaultFolders.olFolderCalendar);
                        cRedemption objRed = new cRedemption();
                        objRed.AddtoPublicFolderFavorite(objFolder);

                    }

                    catch (System.Exception exAdd)
                    { 
                        cErrorHandling objAddError = new cErrorHandling(new StackTrace(1, true), exAdd);
                    }


                }
                // The caller gets null when both lookup and creation fail, or when LogAndCheck
                // returns false.
                return objFolder;
            }
            catch(System.Exception ex)
        {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
                return objFolder;

        }
    }



    public string UniqueKey()
    {
        if (!cCommonFunctions.LogAndCheck("UniqueKey", "CBCommonCodes.cOutlookBooking", taltadex.cCommonFunctions.EventLogName(_objCommonSettings.strAppPath),
                                         taltadex.cCommonFunctions.EventLogList)) return "";

        
        try
        {

            // Dates are turned into text with the current culture, so keys match only when both
            // are made under the same culture; two bookings with the same start, end, subject and
            // creation date get the same key.
            string strTemp = StartDate.ToString() + EndDate.ToString() + Subject + CreationDate.ToString();

            return strTemp;
        }

        catch(System.Exception ex)
        {
               cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
               return "";

        }

    }
   }
}
