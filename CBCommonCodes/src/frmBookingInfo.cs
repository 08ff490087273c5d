/*
 * Shows the supplies ordering page in an embedded browser and lets that page's script read and
 * save supply data on the appointment open in the active Outlook inspector. Load hides the browser
 * and starts a one-shot timer. The timer tick shows a wait loader, makes this form the script
 * object and navigates to CBSuppliesBooking.html under the network path from settings.
 * DocumentCompleted then hides the loader and reveals the page. The public methods are what page
 * script can reach, and the class is COM-visible as WebBrowser.ObjectForScripting requires.
 * LoadSettings("LoadSetting") must run before GetParameters or SaveSupply, because both use fields
 * that only that call fills.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Permissions;

using CBCommonCodes;
using taltadex;
using System.Diagnostics;
using System.Web.Script.Serialization;
using System.IO;
using System.Security.Principal;

namespace CBCommonCodes
{
    [ComVisibleAttribute(true)]
    [PermissionSet(SecurityAction.Demand, Name="FullTrust")]  
    

    public partial class frmBookingInfo : Form
    {
        /// <summary>
        /// Settings from the constructor: serialized whole to the page by LoadSettings, and the
        /// source of the default place setting and the network path.
        /// </summary>
        cSettings objCommonSetting;
        private cAddLoader objLoader = null;
        /// <summary>
        /// Booking fields cached by LoadSettings("LoadSetting") for GetParameters. They stay null
        /// until that call, and txtBookedBy is also what SaveSupply writes back as SafeOrganizer.
        /// </summary>
        string txtBookedBy;
        string txtCostCenter;
        string txtComments;
        string strOrder;
        string cboPlaceSettings;
        string txtCreatedDate;
        StringBuilder strOrderss = new StringBuilder();
        /// <summary>
        /// Folder under which the HTML page is found, copied once from settings in the constructor.
        /// </summary>
        string strNetworkPath = "";

        public frmBookingInfo(cSettings _objCommonSetting)
        {
            InitializeComponent();
            objCommonSetting = _objCommonSetting;
            strNetworkPath = _objCommonSetting.objCBFolderInfo.NetworkPath;
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            if (taltadex.cCommonFunctions.LogAndCheck("cmdCancel_Click", "CBCommonCodes.frmBookingInfo"))
            {
                try
                {
                    Close();
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new StackTrace(true), ex);
                }
            }
        }

        private void SetCaptions()
        {
            if (taltadex.cCommonFunctions.LogAndCheck("SetCaptions", "CBCommonCodes.frmBookingInfo"))
            {
                try
                {
                    CBStatic.objLang.objMultiLang.SetFormCaptions(this);
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new StackTrace(true), ex);
                }
            }
        }

        /// <summary>
        /// Starts no navigation itself; it only enables timStartUp, so page loading begins from the
        /// timer tick after Load has returned.
        /// </summary>
        private void frmBookingInfo_Load(object sender, EventArgs e)
        {
            
            webBrowserSupply.Visible = false;
            CBStatic.setLangObject();
            SetCaptions();
            this.BringToFront();
            timStartUp.Enabled = true;
        }

        /// <summary>
        /// The loader is created on the first request to show it and reused after that. A request
        /// to hide before any show finds objLoader null and does nothing.
        /// </summary>
        private void Loader(bool ShowLoader)
        {
            if (taltadex.cCommonFunctions.LogAndCheck("Loader", "CBOverviewNETLoader.Forms.frmMain"))
            {
                try
                {
                    if (objLoader == null & ShowLoader)
                    {
                        objLoader = new cAddLoader(this);
                    }

                    if (ShowLoader == true)
                    {
                        objLoader.ShowLoader(CBStatic.objLang.LNGPLEASEWAIT, cCommonFunctions.ProductName);
                    }

                    if (ShowLoader == false & objLoader != null)
                    {
                        objLoader.HideLoader();
                    }
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new StackTrace(true), ex);
                }
            }
        }


        /// <summary>
        /// Builds NetworkPath\CBPages\Views\PageName with Path.Combine. A rooted PageName replaces
        /// the whole prefix, and an empty NetworkPath gives the relative path
        /// CBPages\Views\PageName. Returns an empty string when LogAndCheck fails or an exception
        /// occurs.
        /// </summary>
        public string GetSearchHTMLForm(string PageName)
        {
            string GetSearchHTMLForm = "";
            if (taltadex.cCommonFunctions.LogAndCheck("IsCBNetwokFolder", "CBStatic.cCommonVariables"))
            {
                try
                {
                    bool result = false;
                    GetSearchHTMLForm = strNetworkPath;


                    GetSearchHTMLForm = System.IO.Path.Combine(GetSearchHTMLForm, "CBPages\\Views");
                    GetSearchHTMLForm = System.IO.Path.Combine(GetSearchHTMLForm, PageName);

                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new StackTrace(true), ex);
                }
            }
            return GetSearchHTMLForm;
        }


        /// <summary>
        /// "Close" closes the form but does not return. The method goes on to read the item and
        /// then returns an empty string, as it does for every message other than "LoadSetting".
        /// </summary>
        public string LoadSettings(string message)
        {
            if (taltadex.cCommonFunctions.LogAndCheck("LoadSettings", "CBCommonCodes.frmBookinginfo"))
            {

                try
                {
                    if (message == "Close")
                    {
                       
                        this.Close();
                    }
                    cOutlookBooking outlookBook = new cOutlookBooking(objCommonSetting);
                    // The as cast gives null when the open item is not an appointment; then no
                    // item is read and the orders stay empty.
                    Microsoft.Office.Interop.Outlook._AppointmentItem olItem = cCommonFunctions.OutlookApp.ActiveInspector().CurrentItem as                   Microsoft.Office.Interop.Outlook._AppointmentItem;
                    outlookBook.Orders = new cOrders(objCommonSetting);
                    if (olItem != null) outlookBook.GetAppData(olItem);


                    string message_ = "";
                    System.Web.Script.Serialization.JavaScriptSerializer oSerializer =
                    new System.Web.Script.Serialization.JavaScriptSerializer();
                   if (message == "LoadSetting")
                    {
                        // The reply is the settings JSON, then the marker @TALTADEXSEPERATOR@,
                        // then the order rows JSON, so the page has to split on that exact marker.
                        message_ = oSerializer.Serialize(objCommonSetting); //Json type
                        Boolean falsevalue = false;
                        strOrder = oSerializer.Serialize(outlookBook.Orders.OrderRows);  //Order Json type


                        txtCostCenter = outlookBook.CostCenter;
                        txtBookedBy = outlookBook.BookedBy;
                        // An empty or missing place setting on the item falls back to the default
                        // from settings.
                        if (string.IsNullOrEmpty(outlookBook.PlaceSetting))
                        {
                            cboPlaceSettings = objCommonSetting.DefaultPlaceSetting;
                        }
                        else
                        {
                            cboPlaceSettings = outlookBook.PlaceSetting;
                        }
                       
                        txtComments = outlookBook.OrderComment;
                        // Outlook reports an unset date as 1 January 4501, as with the
                        // CreationTime of an unsaved item; in that case the current time is used
                        // as the created date.
                        if (olItem != null && olItem.CreationTime.Year != 4501)
                        {
                            txtCreatedDate = olItem.CreationTime.ToString();
                        }
                        else txtCreatedDate = DateTime.Now.ToString();
                        // Releasing the COM reference and forcing a collection stops this form
                        // from holding Outlook's item after the call.
                        if (olItem != null)
                        {
                            Marshal.ReleaseComObject(olItem);
                        }
                        GC.Collect();
                        return message_ + "@TALTADEXSEPERATOR@" + strOrder;
                    }
                    else
                    {

                        if (olItem != null)
                        {
                            Marshal.ReleaseComObject(olItem);
                            GC.Collect();
                        }

                        return "";
                    }
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new StackTrace(true), ex);

                    return "";
                }
            }

            return "";
        }

        public string GetParameters()
        {
            return txtBookedBy + "@TALTADEXSEPERATOR@" + txtCreatedDate + "@TALTADEXSEPERATOR@" + cboPlaceSettings + "@TALTADEXSEPERATOR@" + txtComments + "@TALTADEXSEPERATOR@" + txtCostCenter;
        }


        /// <summary>
        /// Writes the page's values onto the open appointment: four text user properties, with
        /// SafeOrganizer taken from the cached txtBookedBy, plus the orders stored through
        /// SetOLLongProperty as strOrders. With no appointment open nothing is written, but the
        /// form still closes; an exception leaves it open.
        /// </summary>
        public void SaveSupply(string CostCenter, string Comments, string PlaceSetting, string Orders)
        {
            if (taltadex.cCommonFunctions.LogAndCheck("cmdOK_Click", "CBCommonCodes.frmBookingInfo"))
            {
                try
                {
                    // Reaches Outlook through CBStatic.objOlApp, while LoadSettings uses
                    // cCommonFunctions.OutlookApp.
                    Microsoft.Office.Interop.Outlook._AppointmentItem olItem =              CBStatic.objOlApp.ActiveInspector().CurrentItem as Microsoft.Office.Interop.Outlook._AppointmentItem;

                    if (olItem != null)
                    {
                        cOutlookCode objOlCode = new cOutlookCode();
                        objOlCode.setOutlookItemUserPrperty(olItem, "SafeOrganizer", txtBookedBy, Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText);
                        objOlCode.setOutlookItemUserPrperty(olItem, "CostCenter", CostCenter, Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText);
                        objOlCode.setOutlookItemUserPrperty(olItem, "OrderComment", Comments, Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText);
                        objOlCode.setOutlookItemUserPrperty(olItem, "PlaceSetting", PlaceSetting, Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText);

                       objOlCode.SetOLLongProperty(olItem, "strOrders", Orders);
                  

                        Marshal.ReleaseComObject(olItem);
                        GC.Collect();
                    }
                    Close();
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new StackTrace(true), ex);
                }
            }
        }

        private void frmBookingInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Once the page has loaded, hides the loader and shows the browser, which has stayed
        /// hidden since Load.
        /// </summary>
        private void webBrowserSupply_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            Loader(false);
            webBrowserSupply.Visible = true;
        }

        /// <summary>
        /// btnCancel is a transparent 1 by 1 pixel button set as the form's CancelButton, so this
        /// handler closes the form on Escape.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The timer disables itself first so this runs only once. ObjectForScripting is set before
        /// Navigate so the page's script can reach this form's public methods from the start.
        /// </summary>
        private void timStartUp_Tick(object sender, EventArgs e)
        {
            timStartUp.Enabled = false;
            Loader(true);
            webBrowserSupply.ObjectForScripting = this;
           webBrowserSupply.Navigate(GetSearchHTMLForm("CBSuppliesBooking.html"));
        }

        /// <summary>
        /// Gives page script the decimal format from cCommonFunctions, or an empty string when
        /// LogAndCheck fails or the call throws.
        /// </summary>
        public String GetDecimalFormat()
        {
            if (taltadex.cCommonFunctions.LogAndCheck("GetDecimalFormat", "CBCommonCodes.frmBookingInfo"))
            {
                try
                {
                    return taltadex.cCommonFunctions.GetDecimalFormat();
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new StackTrace(true), ex);
                    return "";
                }
            }
            return "";
        }

        /// <summary>
        /// Gives page script the LCID of the current language object.
        /// </summary>
        public int LngPhraseLCID()
        {
            return CBStatic.objLang.objMultiLang.GetLCID();
        }
    }
}
