using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace CBCommonCodes
{
    /// <summary>
    /// Holds one resource's description data, kept in a post item under the root folder whose
    /// Subject equals the resource name. Setting ResourceName loads the fields from that item,
    /// SaveResourceDesc writes them back, and GetOutlookFolder finds the resource's calendar
    /// according to cbCalendarType.
    /// </summary>
    public class cResourceDescription
    {
        /// <summary>
        /// Backing field for ResourceName; SaveResourceDesc looks up the description item by this
        /// value, so the name must be set before saving.
        /// </summary>
        private string strResourceName;
        /// <summary>
        /// Loaded from the long property "strHTMLDesc" when ResourceName is set, and compared in
        /// the ResourceDescHTML setter to decide HTMLChanged.
        /// </summary>
        private string strHTML;
        private CBStatic.cbCalendarType _cbCalendarType;
        /// <summary>
        /// Set only by the folder constructor; with the parameterless constructor it stays null, so
        /// fncGetDescItem returns null and setting ResourceName only stores the name.
        /// </summary>
        private Outlook.MAPIFolder oufCBRoot;
        /// <summary>
        /// Typed as object because the ResourceName setter stores either a rounded decimal string
        /// or the int 0 here, so readers must handle both types.
        /// </summary>
        private object _HourlyRate;

        /// <summary>
        /// Holds only text that passed IsNumeric, or "0", because every write goes through the
        /// HourlyRateII setter.
        /// </summary>
        private string _HourlyRateII;
        public List<cAppItemProperties> Appointments { get; set; }

        public cResourceDescription(Outlook.MAPIFolder CBRootFolder)
        {
            oufCBRoot = CBRootFolder;

            // Create colleciton
            Appointments = new List<cAppItemProperties>();
        }

        public cResourceDescription()
        {
            // Create colleciton
            Appointments = new List<cAppItemProperties>();
        }

        public cSettings objCurrCommonSettings { get; set; }

        public object HourlyRate
        {
            get { return _HourlyRate; }
            set { _HourlyRate = value; }
        }

        public string HourlyRateII
        {
            get { return _HourlyRateII; }
            set
            {
                taltadex.cValidationClient objValidation = new taltadex.cValidationClient();
                // Any value IsNumeric rejects is replaced by "0" rather than refused, so the
                // getter never returns the rejected text.
                if (objValidation.IsNumeric(value))
                {
                    // Set value
                    _HourlyRateII = value;
                }
                else
                {
                    _HourlyRateII = "0";
                }
            }
        }

        public string EntryId { get; set; }
        public string StoreID { get; set; }

        public CBStatic.cbCalendarType cbCalendarType
        {
            get { return _cbCalendarType; }
            set { _cbCalendarType = value; }
        }

        public int Seats { get; set; }
        public bool HTMLChanged { get; set; }
        public string strDescriptionType { get; set; }
        public string strImagePath { get; set; }

        public string ResourceName
        {
            get { return strResourceName; }
            set
            {

                // Setting a name may create and post a new description item, because
                // fncGetDescItem creates one when none matches. When no item comes back, the
                // fields below keep their previous values.
                Outlook._PostItem currDescItem = fncGetDescItem(value, oufCBRoot);
                if (currDescItem != null)
                {
                    taltadex.cOutlookCode objOLCode = new taltadex.cOutlookCode();
                    // Writes the field directly rather than through ResourceDescHTML, so loading
                    // never sets HTMLChanged.
                    strHTML = objOLCode.GetOLLongProperty(currDescItem, "strHTMLDesc");
                    taltadex.cValidationClient objValidation = new taltadex.cValidationClient();
                    if (objValidation.IsNumeric(currDescItem.BillingInformation))
                    {
                        // Decimal Math.Round uses round-half-to-even by default, so
                        // BillingInformation "12.345" becomes "12.34" and "12.355" becomes
                        // "12.36".
                        HourlyRate = Math.Round(Convert.ToDecimal(currDescItem.BillingInformation), 2).ToString();
                    }
                    else
                    {
                        HourlyRate = 0;
                    }
                    Seats = (int)objOLCode.getOutlookItemUserPropety(currDescItem, "intSeats", 0, Outlook.OlUserPropertyType.olNumber);
                    // The value goes through the HourlyRateII setter, so non-numeric results
                    // collapse to "0".
                    HourlyRateII = Math.Round(Convert.ToDecimal(objOLCode.getOutlookItemUserPropety(currDescItem, "curRate2", "0", Outlook.OlUserPropertyType.olCurrency)), 2).ToString();
                    // A stored rate of "0.00" keeps its scale through Math.Round and would read
                    // "0.00"; this turns any zero value into the plain "0".
                    if (Convert.ToDecimal(HourlyRateII) == 0)
                    {
                        HourlyRateII = "0";
                    }
                    strImagePath = objOLCode.getOutlookItemUserPropety(currDescItem, "strImagePath", "", Outlook.OlUserPropertyType.olText);
                    strDescriptionType = objOLCode.getOutlookItemUserPropety(currDescItem, "strDescrType", "", Outlook.OlUserPropertyType.olCurrency);
                    // Items created by AddDescFields have no CalendarType property, so they read
                    // as the default 1 until SaveResourceDesc writes one.
                    cbCalendarType = (CBStatic.cbCalendarType)objOLCode.getOutlookItemUserPropety(currDescItem, "CalendarType", 1, Outlook.OlUserPropertyType.olInteger);
                    // The item is released once its values are copied; no reference to it is kept.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(currDescItem);
                }
                // Stored only after loading, so during the load above strResourceName still holds
                // the previous name.
                strResourceName = value;
            }
        }

        /// <summary>
        /// Scans the root folder's items, sorted by creation time, and returns the first post item
        /// whose Subject equals the name, so with duplicates the earliest one wins. If none
        /// matches, it adds an "IPM.Post" item, declares its fields, sets the Subject and posts it.
        /// The caller owns the returned COM object and must release it.
        /// </summary>
        private Outlook._PostItem fncGetDescItem(string strResourceName, Outlook.MAPIFolder oufCBRoot)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("fncGetDescItem", "CBCommonCodes.cResourceDescription", "", "")) return null;

            // Define variables
            Outlook._PostItem currPostItem = null;
            Outlook._Items oufItems = null;
            try
            {
                if (oufCBRoot == null)
                {
                    return null;
                }
                oufItems = oufCBRoot.Items;
                oufItems.Sort("CreationTime");
                try
                {
                    // Outlook collections are indexed from 1, hence the 1..Count bounds.
                    for (int i = 1; i <= oufItems.Count; i++)
                    {

                        if (oufItems[i] is Outlook._PostItem)
                        {
                            // Check description
                            if (oufItems[i].Subject == strResourceName)
                            {
                                // Found the item
                                currPostItem = oufItems[i];
                                break;
                            }
                        }
                    }
                }
                catch { }

                // Creation uses a fresh Items collection from the folder rather than the sorted
                // oufItems.
                if (currPostItem == null)
                {
                    // Need to create
                    try
                    {

                        // Create new descripton item
                        currPostItem = oufCBRoot.Items.Add("IPM.Post");

                        // Add fields
                        AddDescFields(currPostItem);

                        // Strore the name
                        currPostItem.Subject = strResourceName;

                        // Save the item
                        currPostItem.Post();
                    }
                    catch (Exception objError)
                    {
                        // If Add succeeded but a later step failed, the partly built item is still
                        // returned after the message.
                        CBStatic.ShowMessageBox(CBStatic.objLang.LNGFAILEDSAVEINFO + Environment.NewLine + CBStatic.objLang.LNGCHECKPERM + Environment.NewLine + objError.Message, MessageBoxButtons.OK);
                    }
                }
            }
            catch (Exception objError)
            {
                // Errors are only logged, and the method still returns whatever item it already
                // holds.
                taltadex.cErrorHandling objErrHandle = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), objError, false);
            }
            // Only the collection is released here; the returned item stays alive for the caller.
            if (oufItems != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(oufItems);
            }
            return currPostItem;
        }

        /// <summary>
        /// Declares the user properties a new description item starts with. All the adds share one
        /// try, so if one fails, the later ones are skipped silently.
        /// </summary>
        private void AddDescFields(Outlook._PostItem ouiCurrItem)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("AddDescFields", "CBCommonCodes.cResourceDescription", "", "")) return;

            // Add all fields
            try
            {
                ouiCurrItem.UserProperties.Add("strHTMLDesc0", Outlook.OlUserPropertyType.olText);
                ouiCurrItem.UserProperties.Add("strHTMLDescCount", Outlook.OlUserPropertyType.olNumber);
                ouiCurrItem.UserProperties.Add("intSeats", Outlook.OlUserPropertyType.olNumber);
                ouiCurrItem.UserProperties.Add("curRate2", Outlook.OlUserPropertyType.olCurrency);
                ouiCurrItem.UserProperties.Add("strDescrType", Outlook.OlUserPropertyType.olText);
                ouiCurrItem.UserProperties.Add("strDescrData0", Outlook.OlUserPropertyType.olText);
                ouiCurrItem.UserProperties.Add("strDescrDataCount", Outlook.OlUserPropertyType.olNumber);
            }
            catch { }
        }

        /// <summary>
        /// Resolves the resource's calendar folder according to _cbCalendarType. PublicFolder takes
        /// the root subfolder named ResourceName; MailBoxCalendar opens the shared default calendar
        /// of the recipient named ResourceName; ExistingCalendar reads stored IDs and a path from
        /// the root item named ResourceName. Any other type returns null. On success it also
        /// updates EntryId and StoreID.
        /// </summary>
        public Outlook.MAPIFolder GetOutlookFolder(bool ShowNoCalendarMessageforRoomMailbox)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("GetOutlookFolder", "CBCommonCodes.cResourceDescription", "", "")) return null;

            // Initiate variables
            Outlook.Recipient currRecipient = null;
            Outlook.MAPIFolder oufFolder = null;
            Outlook._PostItem currAppItem = null;

            try
            {
                switch (_cbCalendarType)
                {
                    case CBStatic.cbCalendarType.PublicFolder:
                        try
                        {
                            // A failing lookup is swallowed and leaves oufFolder null.
                            oufFolder = (Outlook.MAPIFolder)taltadex.cCommonFunctions.GetSubFolder(oufCBRoot, ResourceName, false);
                        }
                        catch { }
                        break;
                    case CBStatic.cbCalendarType.MailBoxCalendar:
                        try
                        {

                            // Show Mailbox calendar
                            // Get recipient
                            currRecipient = taltadex.cCommonFunctions.OutlookApp.GetNamespace("MAPI").CreateRecipient(ResourceName);

                            // Open mailbox
                            oufFolder = taltadex.cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetSharedDefaultFolder(currRecipient, Outlook.OlDefaultFolders.olFolderCalendar);
                            // Release the recipient
                            if (currRecipient != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(currRecipient);
                            // Cleared after release so the release after the switch cannot run on
                            // the same object again.
                            currRecipient = null;
                        }
                        catch
                        {
                            // The message appears only when the caller asks for it; either way
                            // null is returned.
                            if (ShowNoCalendarMessageforRoomMailbox) CBStatic.ShowMessageBox(CBStatic.objLang.LNGUNABLEOPENMAILBOX + " " + ResourceName + Environment.NewLine + CBStatic.objLang.LNGCHECKPERM, MessageBoxButtons.OK);
                            // Release the recipient
                            if (currRecipient != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(currRecipient);
                            currRecipient = null;
                        }
                        break;
                    case CBStatic.cbCalendarType.ExistingCalendar:
                        // Get current item
                        try
                        {
                            // If the lookup throws (for example when oufCBRoot is null),
                            // currAppItem stays null and the else branch below returns null.
                            currAppItem = oufCBRoot.Items[ResourceName];
                        }
                        catch { }

                        if (currAppItem != null)
                        {
                            // Found the item, Create CBOutlook Folder class
                            CBOutlookFolder objCBFolder = new CBOutlookFolder();

                            // Retrieve the folder
                            taltadex.cOutlookCode objOLCode = new taltadex.cOutlookCode();
                            // The three properties default to "" when absent, and LoadCBFolder
                            // receives them as they are.
                            string cbEntryID = objOLCode.getOutlookItemUserPropety(currAppItem, "cbEntryID", "", Outlook.OlUserPropertyType.olText);
                            string cbStoreID = objOLCode.getOutlookItemUserPropety(currAppItem, "cbStoreID", "", Outlook.OlUserPropertyType.olText);
                            string cbOutlookPath = objOLCode.getOutlookItemUserPropety(currAppItem, "cbOutlookPath", "", Outlook.OlUserPropertyType.olText);

                            // Store the props
                            objCBFolder.FolderName = ResourceName;
                            objCBFolder.EntryID = cbEntryID;
                            objCBFolder.StoreID = cbStoreID;
                            objCBFolder.FolderPath = cbOutlookPath;

                            // Load the folder to use
                            cCBOutlookCode objCode = new cCBOutlookCode();
                            oufFolder = objCode.LoadCBFolder(objCBFolder, true);
                        }
                        else
                        {
                            oufFolder = null;
                        }
                        break;
                }
                // The switch only clears currAppItem on paths that never set it, so this releases
                // the item read in the ExistingCalendar case.
                if (currAppItem != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(currAppItem);
                }
                if (currRecipient != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(currRecipient);
                }
                // Check folder
                if (oufFolder != null)
                {
                    // EntryId and StoreID change only when a folder is found; otherwise they keep
                    // earlier values.
                    try
                    {
                        EntryId = oufFolder.EntryID;
                        StoreID = oufFolder.StoreID;
                    }
                    catch { }
                }
                return oufFolder;
            }
            catch (Exception objError)
            {
                taltadex.cErrorHandling objErrHandle = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), objError, false);
                return null;
            }
        }

        /// <summary>
        /// Exposes the description HTML; loading assigns strHTML directly, so only callers go
        /// through this setter.
        /// </summary>
        public string ResourceDescHTML
        {
            get { return strHTML; }
            set
            {
                // HTMLChanged becomes true only when the old HTML was null or empty and the new
                // value differs. For example, "" to "<p>a</p>" sets it, while "<p>a</p>" to
                // "<p>b</p>" updates the text but leaves the flag as it was. Nothing here resets
                // it to false.
                if (value != strHTML)
                {
                    // Check if first time to save
                    if (string.IsNullOrEmpty(strHTML))
                    {
                        HTMLChanged = true;
                    }
                    strHTML = value;
                }
            }
        }

        /// <summary>
        /// The parameters HourlyRate, HourlyRateII and oufCBRoot hide the members with the same
        /// names, so the values passed in are written and the passed folder is searched. The image
        /// path, description type and calendar type come from the object's own properties. The
        /// object's cached HTML and rates are not updated. Returns true only when Save succeeds.
        /// </summary>
        public bool SaveResourceDesc(string HTMLDesc, string HourlyRate, string HourlyRateII, int intSeats, bool blnShowSuccess, Outlook.MAPIFolder oufCBRoot)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("SaveResourceDesc", "CBCommonCodes.cResourceDescription", "", "")) return false;

            // Define variables
            try
            {
                Outlook._PostItem currDescItem = null;

                taltadex.cOutlookCode objOLCode = new taltadex.cOutlookCode();

                // Get resource item
                try
                {
                    // The lookup creates the description item if it does not exist yet, so saving
                    // a new resource works on the first call.
                    currDescItem = fncGetDescItem(strResourceName, oufCBRoot);
                }
                catch { }

                if (currDescItem != null)
                {
                    // Update all fields
                    objOLCode.SetOLLongProperty(currDescItem, "strHTMLDesc", HTMLDesc);

                    objOLCode.setOutlookItemUserPrperty(currDescItem, "strImagePath", strImagePath, Outlook.OlUserPropertyType.olText);
                    objOLCode.setOutlookItemUserPrperty(currDescItem, "strDescrType", strDescriptionType, Outlook.OlUserPropertyType.olText);

                    // A null HourlyRate or HourlyRateII throws here or two lines below, and the
                    // outer handler turns that into false.
                    currDescItem.BillingInformation = HourlyRate.ToString();
                    objOLCode.setOutlookItemUserPrperty(currDescItem, "intSeats", intSeats, Outlook.OlUserPropertyType.olNumber);
                    objOLCode.setOutlookItemUserPrperty(currDescItem, "curRate2", HourlyRateII.Trim(), Outlook.OlUserPropertyType.olCurrency);

                    // Stored as an int so the ResourceName setter can cast it back to the enum on
                    // the next load.
                    objOLCode.setOutlookItemUserPrperty(currDescItem, "CalendarType", Convert.ToInt32(cbCalendarType), Outlook.OlUserPropertyType.olInteger);

                    // Save
                    try
                    {
                        // The item is released on both the success and failure paths, since it is
                        // not kept after saving.
                        currDescItem.Save();
                        if (currDescItem != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(currDescItem);
                        }
                        return true;
                    }
                    catch
                    {
                        if (currDescItem != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(currDescItem);
                        }
                        CBStatic.ShowMessageBox(CBStatic.objLang.LNGFAILEDSAVEINFO + Environment.NewLine + CBStatic.objLang.LNGCHECKPERM, MessageBoxButtons.OK);
                        return false;
                    }
                }
                // Reached when no description item could be found or created.
                return false;
            }
            catch (Exception objError)
            {
                taltadex.cErrorHandling objErrHandle = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), objError, false);
                return false;
            }
        }
    }
}
