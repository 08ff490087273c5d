/*
 * Searches every item of the folder open in the active Outlook explorer and shows the hits as a
 * clickable HTML table. btnSearch_Click trims and escapes the input, CheckStarSearch sets the
 * wildcard flags, and performSeach turns them into a regex, reads the configured fields through a
 * Redemption MAPITable query and each body through an RDO session, and collects hits by EntryID.
 * GenerateHTML writes those hits to one temp HTML file, with AddHighLight marking the matched
 * text, and the browser control navigates to it. Once the document completes, the form exposes
 * itself to the page script, so a row click reaches OpenSearchedItem with that row's EntryID, and
 * the form grows to fit the result count.
 */
using System;
using mshtml;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using Redemption;
using System.Runtime.InteropServices;

namespace taltadex
{
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public partial class frmHTMLSearch : Form
    {
        /// <summary>
        /// Progress indicator shown with the Searching text by SearchProgress(true) before the scan
        /// and hidden by SearchProgress(false) after it.
        /// </summary>
        cAddLoader Loader;
        /// <summary>
        /// Configured columns; the same enumeration of Values builds the SQL column list in
        /// performSeach and the header row in GenerateHTML, which keeps each header above its
        /// values.
        /// </summary>
        private Dictionary<string, cSearchFiled> objDicSearchFields;
        /// <summary>
        /// Fixed file name in the temp folder, so every search overwrites the same page.
        /// </summary>
        const string SearchHtmlFile = "OutlookSearch.htm";
        /// <summary>
        /// Caller-supplied messages; any [PARAMETER] token in NoItemfound is replaced with the
        /// quoted search text.
        /// </summary>
        private string NoSearchInput, NoItemfound, Searching;

        Icon formIcon;
        Image backgroungImage;
        private string _BodyCaption;
        /// <summary>
        /// Set only after GenerateHTML succeeds; webSearchItems_DocumentCompleted resizes the form
        /// for the results, using FindItemsCount, only while this is true.
        /// </summary>
        bool IsSearchFinished = false;
        int FindItemsCount = 0;
        /// <summary>
        /// Stores the icon and image for the load handler and replaces the placeholder designer
        /// texts of the caption and search button. The starting size of 800 by 96 shows only the
        /// input row until results arrive.
        /// </summary>
        public frmHTMLSearch(Dictionary<string, cSearchFiled> SearchFields,
            string msgNoSearchInput, string msgNoItemfound, string msgSearching,
            string FormCaption, string Search, Icon _formIcon, Image _backgroungImage, string BodyCaption)
        {
            InitializeComponent();
            formIcon = _formIcon;
            backgroungImage = _backgroungImage;
            objDicSearchFields = SearchFields;
            NoSearchInput = msgNoSearchInput; NoItemfound = msgNoItemfound; Searching = msgSearching;
            this.Text = FormCaption;
            Height = 96; Width = 800;
            Loader = new cAddLoader(this, 12);
            btnSearch.Text = Search;
            _BodyCaption = BodyCaption;
        }

        /// <summary>
        /// Wildcard flags for the current search: reset in btnSearch_Click, set by CheckStarSearch
        /// and read by performSeach. performSeach clears IsStarSearch after building its pattern,
        /// so AddHighLight sees it false and marks matches for wildcard searches too.
        /// </summary>
        bool IsStarSearch = false;
        bool LeftStar = false; bool RightStar = false;
        /// <summary>
        /// Only a leading and a trailing star count as wildcards, and both can be set, as for
        /// *abc*. Needs a non-empty string, which btnSearch_Click ensures by returning on empty
        /// input before this call.
        /// </summary>
        private void CheckStarSearch(string SearchTest)
        {
            if (SearchTest.Substring(0,1) == "*")
            { IsStarSearch = true;LeftStar = true; }
            if (SearchTest.Substring(SearchTest.Length - 1, 1) == "*")
            { IsStarSearch = true; RightStar = true; }
        }
        private void frmSearchHTMLOpenTickets_Load(object sender, EventArgs e)
        {
            // Switching TopMost on here and back off at the end brings the form in front once
            // without keeping it above other windows.
            if (!cCommonFunctions.LogAndCheck("frmSearchHTMLOpenTickets_Load", "taltadex.HTMLSearch.frmHTMLSearch", "", "")) return; TopMost = true;
            try
            {
                btnClose.Top = this.Top - 50;
                Icon = formIcon;
                BackgroundImage = backgroungImage;
                txtSearch.Focus();
                // The browser stays hidden until a search starts, leaving only the input row.
                webSearchItems.Visible = false;
            }
            catch (Exception ex)
            { cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);}
            TopMost = false;
        }
        private void btnSearch_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnSearch_Click", "taltadex.HTMLSearch.frmHTMLSearch", "", "")) return;
            try
            {
                // Flags from the previous search are cleared here because CheckStarSearch only
                // ever sets them.
                IsStarSearch = false; LeftStar = false; RightStar = false;
                IsSearchFinished = false;
                txtSearch.Text = txtSearch.Text.Trim();
                // Shrinks the form to the input row; it grows again only after the new results
                // have loaded.
                SetFormHeight(true, 0);
                // Returns before the button is disabled, so an empty query leaves the form ready
                // for another try.
                if (string.IsNullOrEmpty(txtSearch.Text))
                {
                    cCommonFunctions.ShowMessageBox(NoSearchInput, MessageBoxButtons.OK, MessageBoxIcon.Warning);return;
                }
                // Disabled during the scan because performSeach calls DoEvents, which would
                // otherwise let a second click start a nested search.
                btnSearch.Enabled = false;
                SearchProgress(true);
                webSearchItems.Visible = true; CheckStarSearch(txtSearch.Text);
                string strSearch = txtSearch.Text;
                // Escapes these regex metacharacters so they match literally, for example a.b
                // becomes a\.b. A leading or trailing star is kept so performSeach can recognize
                // it as a wildcard; any other star matches literally.
                strSearch = strSearch.Replace("\\", "\\\\");
                strSearch = strSearch.Replace("$", "\\$"); strSearch = strSearch.Replace("^", "\\^");
                strSearch = strSearch.Replace("|", "\\|"); strSearch = strSearch.Replace(".", "\\.");
                strSearch = strSearch.Replace("?", "\\?"); strSearch = strSearch.Replace("+", "\\+");
                strSearch = strSearch.Replace("(", "\\("); strSearch = strSearch.Replace(")", "\\)");
                strSearch = strSearch.Replace("[", "\\["); strSearch = strSearch.Replace("]", "\\]");
                strSearch = strSearch.Replace("{", "\\{"); strSearch = strSearch.Replace("}", "\\}");
                strSearch = strSearch.Replace("*", "\\*");
                if (LeftStar) { strSearch = "*" + strSearch.Substring(2); }
                if (RightStar && strSearch.Length > 1) { strSearch = strSearch.Substring(0, strSearch.Length - 2) + "*"; }
                // The escaped text is the pattern; the unescaped txtSearch.Text is what the
                // no-results message shows.
                Dictionary<string, cHTMLFoundItem> dicFoundItems = performSeach(strSearch);
                if (dicFoundItems == null) { SearchProgress(false); btnSearch.Enabled = true; return; }
                // Reset before GenerateHTML so a failed generation leaves no count from an earlier
                // search.
                FindItemsCount = 0;
                if (dicFoundItems.Count > 0)
                {
                    // On false nothing is navigated and the form stays at input height.
                    if (GenerateHTML(dicFoundItems, txtSearch.Text))
                    {
                        IsSearchFinished = true;
                        FindItemsCount = dicFoundItems.Count;
                        webSearchItems.Visible = true;
                        // Navigation is asynchronous; webSearchItems_DocumentCompleted finishes
                        // the work once the file has loaded.
                        webSearchItems.Navigate(getSearchHTMLFilePath());
                    }
                    SearchProgress(false);
                }
                else
                {
                    SearchProgress(false);
                    cCommonFunctions.ShowMessageBox(NoItemfound.Replace("[PARAMETER]", "'" + txtSearch.Text + "'"),
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                // Any exception in this method goes to the catch below, which only re-enables
                // the button.
                btnSearch.Enabled = true;
            }
            catch {btnSearch.Enabled = true; }
        }
        /// <summary>
        /// Returns hits keyed by EntryID, each with one property bag per configured field plus the
        /// body. An item is a hit when the pattern matches any selected field or its body, ignoring
        /// case.
        /// </summary>
        private Dictionary<string, cHTMLFoundItem> performSeach(string Search)
        {
            // Null is returned here and from the catch; the caller checks for it before reading
            // Count.
            if (!cCommonFunctions.LogAndCheck("performSeach", "taltadex.HTMLSearch.frmHTMLSearch", "", "")) return null;
            Microsoft.Office.Interop.Outlook.MAPIFolder folder = null;
            MAPITable objOutTable = null;
            RDOMail mail = null;
            try
            {
                cRedemption objRedemption = new cRedemption();
                if (IsStarSearch)
                {
                    // A lone star leaves nothing to search for, so an empty result is returned and
                    // the caller shows the no-results message.
                    if (Search.Length == 1)
                    {
                        //Hitta inget
                        return new Dictionary<string, cHTMLFoundItem>();
                    }
                    // The star becomes \w*, so *port turns into \w*port, rep* into rep\w* and *or*
                    // into \w*or\w*. Since \w* may match nothing, these still match plain port,
                    // rep and or.
                    if (LeftStar && !RightStar)
                    { Search = @"\w*" + Search.Substring(1); }
                    if (!LeftStar && RightStar)
                    { Search = Search.Substring(0, Search.Length - 1) + @"\w*"; }
                    if (LeftStar && RightStar)
                    { Search = @"\w*" + Search.Substring(1, Search.Length - 2) + @"\w*"; }
                    IsStarSearch = false;
                }
                Dictionary<string, cHTMLFoundItem> objDicFoundItems = new Dictionary<string, cHTMLFoundItem>();
                webSearchItems.Visible = false;

                // The folder is whichever one the active explorer shows when the button is
                // clicked.
                folder = cCommonFunctions.OutlookApp.ActiveExplorer().CurrentFolder;

                // Create a MAPITable from this folder
                objOutTable = RedemptionLoader.new_MAPITable();
                // Binds the table to that folder's item collection, so the query covers every item
                // in it.
                objOutTable.Item = folder.Items;
                // Run a SQL command on the MAPI table
                // Select to search from item properties that you know
                string Select = "Select EntryID, Importance, UnRead ";
                // The three fixed columns come first, EntryID, Importance and UnRead at indexes 0
                // to 2, which the row loop relies on; configured fields follow in dictionary
                // order.
                foreach (cSearchFiled objSF in objDicSearchFields.Values)
                {if (!objSF.IsCustomField) {
                    Select += "," + objSF.ValueName;
                }else{
                    // A custom field is selected by its quoted name and aliased to that same name,
                    // so the result column's Name equals ValueName, which keys the property bag.
                    Select += ",\"" + objSF.ValueName + "\" as '" + objSF.ValueName + "'";}
                }
                Select += " from Folder";
                // The rows object is used only through dynamic calls: EOF, fields and MoveNext.
                dynamic objRows = objOutTable.ExecSQL(Select);

                RDOSession mySession = objRedemption.GetRDOSession(true);
                // One pass per item row; MoveNext at the end of the body is what advances the
                // loop.
                while (objRows.EOF == false)
                {
                    // Keeps the form and loader painting during a long scan; it also processes
                    // user input, which is why the search button is disabled.
                    System.Windows.Forms.Application.DoEvents();
                    Dictionary<string, cHTMLPropertyBag> dicProptryBag = new Dictionary<
                         string, cHTMLPropertyBag>();
                    bool IsFound = false;
                    // Starts at index 3 to skip the fixed columns, so only configured fields are
                    // matched and shown.
                    for (int i = 3; i <= objRows.fields.Count - 1; i++)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        dynamic objField = objRows.fields(i);
                        cHTMLPropertyBag objPropertyBag = new cHTMLPropertyBag();
                        objPropertyBag.PropertyName = objField.Name;
                        string strValue;
                        // DBNull values are stored and matched as empty strings.
                        if (!Convert.IsDBNull(objField.Value))
                        {
                            objPropertyBag.PropertyValue = Convert.ToString(objField.Value);
                            strValue = Convert.ToString(objField.Value);
                        }
                        else { objPropertyBag.PropertyValue = ""; strValue = ""; }

                        Match theMatch;
                        // A pattern that fails to parse, such as one with an unescaped unbalanced
                        // bracket, throws here and the search ends through the outer catch.
                        try { theMatch = Regex.Match(strValue, Search, RegexOptions.IgnoreCase);
                        }catch { 
                            throw; }
                        if (theMatch.Success)
                        {
                            IsFound = true;
                            objPropertyBag.IsFound = true;
                            // Keeps the match groups so AddHighLight can locate the matched text
                            // again.
                            objPropertyBag.RegexFindGroup = theMatch.Groups;
                        }
                        // Bags are keyed by column name; a repeated name keeps the first value.
                        if (!dicProptryBag.ContainsKey(objPropertyBag.PropertyName))
                        {
                            dicProptryBag.Add(objPropertyBag.PropertyName, objPropertyBag);
                        }
                    }
                    cHTMLPropertyBag objPropertyBag1 = new cHTMLPropertyBag();
                    // The body bag starts empty so it is present, unhighlighted, even when the
                    // message cannot be opened or has no body.
                    objPropertyBag1.PropertyName = "Body"; objPropertyBag1.PropertyValue = "";

                    // Opens the full message by EntryID to read its body and attachments, which
                    // the table query did not select.
                    mail = mySession.GetMessageFromID(objRows.fields(0).Value);

                    if (mail != null)
                    {
                        if (!string.IsNullOrEmpty(mail.Body))
                        {
                            objPropertyBag1.PropertyValue = mail.Body;
                            Match theMatch;
                            try
                            { theMatch = Regex.Match(objPropertyBag1.PropertyValue, Search, RegexOptions.IgnoreCase); }
                            catch
                            {
                                throw;
                            }
                            if (theMatch.Success)
                            {
                                IsFound = true;
                                objPropertyBag1.IsFound = true;
                                objPropertyBag1.RegexFindGroup = theMatch.Groups;
                            }
                        }
                    }
                    // Added last, after the configured fields, so GenerateHTML places the body in
                    // the trailing cell; if a configured field is already named Body, that field's
                    // value keeps the slot instead.
                    if (!dicProptryBag.ContainsKey(objPropertyBag1.PropertyName))
                    {
                        dicProptryBag.Add(objPropertyBag1.PropertyName, objPropertyBag1);
                    }
                    if (IsFound)
                    {
                        // Keeps the first row seen for a given EntryID.
                        if (!objDicFoundItems.ContainsKey(objRows.fields(0).Value))
                        {
                            cHTMLFoundItem objFoundItem = new cHTMLFoundItem();
                            objFoundItem.EntryID = objRows.fields(0).Value;
                            objFoundItem.StoreId = folder.StoreID;
                            // The Importance column is cast straight to OlImportance, whose low,
                            // normal and high values GenerateHTML turns into icons.
                            objFoundItem.Importance = (Microsoft.Office.Interop.Outlook.OlImportance)
                                objRows.fields(1).Value;
                            if (mail != null)
                            {
                                // Attachment state comes from the opened message; an item that
                                // could not be opened is shown without the attachment icon.
                                if (mail.Attachments.Count > 0)
                                { objFoundItem.HasAttachment = true; } else { objFoundItem.HasAttachment = false; }
                            }
                            else { objFoundItem.HasAttachment = false; }
                            objFoundItem.UnRead = objRows.fields(2).Value;
                            objFoundItem.dicProptryBag = dicProptryBag;
                            objDicFoundItems.Add(objRows.fields(0).Value, objFoundItem);
                            
                        }

                    }
                    // Releases the message's COM wrapper at once and forces a collection, so
                    // wrappers do not pile up across the rows of a large folder.
                    if (mail != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(mail);
                        mail = null;
                        GC.Collect();
                    }
                    //Next Email
                    objRows.MoveNext();
                }
                if (folder != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(folder);
                }
                if (objOutTable != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objOutTable);
                }

                return objDicFoundItems;
            }
            catch (Exception ex)
            {
                if (mail != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(mail); }
                if (folder != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(folder); }
                if (objOutTable != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(objOutTable); }
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false); return null;
            }
        }
        /// <summary>
        /// Shows the loader with the Searching text or hides it, depending on show.
        /// </summary>
        private void SearchProgress(bool show)
        {
            if (!cCommonFunctions.LogAndCheck("SearchProgress", "taltadex.HTMLSearch.frmHTMLSearch", "", "")) return;
            try
            {
                if (show)
                {
                    Loader.ShowLoader(Searching, cCommonFunctions.ProductName);
                }
                else
                {
                    Loader.HideLoader();
                }

            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        /// <summary>
        /// Hiding the results sets a height of 100; otherwise the height is 150 plus 60 per result,
        /// so 3 results give 330, and 8 or more give a fixed 600. A maximized form keeps its size.
        /// </summary>
        private void SetFormHeight(bool blnHideWebBrowser, int itemCount)
        {
            if (!cCommonFunctions.LogAndCheck("SetFormHighet", "taltadex.HTMLSearch.frmHTMLSearch", "", "")) return;
            try
            {
                if(this.WindowState== FormWindowState.Maximized)return;

                    if (!blnHideWebBrowser)
                {
                    if (itemCount < 8)
                    { this.Height = 150 + (itemCount * 60); }
                    else { this.Height = 600; }
                }
                else { this.Height = 100; }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        /// <summary>
        /// Writes the hits as a table page to the shared temp file and returns true once at least
        /// one row was written. Every hit carries at least the Body bag, so any non-empty input
        /// yields true unless an exception occurs.
        /// </summary>
        private bool GenerateHTML(Dictionary<string, cHTMLFoundItem> dicFoundItems, string SearchText)
        {
            if (!cCommonFunctions.LogAndCheck("GenerateHTML", "taltadex.HTMLSearch.frmHTMLSearch", "", "")) return false;
            try
            {
                bool isFoundAny = false;
                string TempFilePath, htmlText;
                int z = 0;
                string strIconsPath = cCommonFunctions.ClearEndSlash(AppDomain.CurrentDomain.
                        SetupInformation.ApplicationBase);

                if (dicFoundItems != null)
                {
                    if (dicFoundItems.Count > 0)
                    {
                        TempFilePath = getSearchHTMLFilePath();
                        // The previous page is removed first, so a failed build never leaves an
                        // older result behind to navigate to.
                        if (File.Exists(TempFilePath))
                        { File.Delete(TempFilePath); }
                        //Header
                        htmlText = "<!DOCTYPE html>" + Environment.NewLine +
                            "<!-- saved from url=(0025)http://www.maker.example/ -->" + Environment.NewLine +
                            "<html xmlns='http://www.w3.org/1999/xhtml'>" + Environment.NewLine +
                            "<head>" + Environment.NewLine;

                        htmlText += @"<!--Copyright Sample Vendor http://www.maker.example/ -->";
                        // IE=edge asks the browser control for its newest document mode instead of
                        // an older default; the saved-from-url comment in the header makes the
                        // control treat the local file as coming from that web zone, which governs
                        // whether its script runs.
                        htmlText = Environment.NewLine + htmlText + "<meta http-equiv='X-UA-Compatible' content='IE=edge' />";
                        htmlText = Environment.NewLine + htmlText +
                            "<meta http-equiv='Content-Language' content='en-us' />";
                        htmlText = Environment.NewLine + htmlText +
                            "<meta content='text/html; charset=utf-8' http-equiv='Content-Type' />" + Environment.NewLine +
                            " <title></title>";
                        htmlText = Environment.NewLine + htmlText + "<style type='text/css'>";
                        htmlText += "body{padding:0px;margin:0px;}";
                        htmlText += ".tblSearch{background-color:white;width:100%;font-family:Verdana,Candara,Arial, Helvetica, sans-serif;font-size:8pt;}";
                        htmlText += "#top_row{background:#8eb2cd; padding-top:2px}";
                        htmlText += "#top_row td{ padding:2px 2px; border-right:1px solid #095495}";
                        htmlText += "#top_row td.no-border{  border-right:none;}";
                        htmlText += ".tblSearch td { width:auto;padding:2px 0px; border-right: 1px solid #fff;}";
                        htmlText += ".tblSearch tr:hover {background:#a7cdf0; }";
                        // Class of the label AddHighLight wraps around matched text.
                        htmlText += ".main_selected {background:yellow;}";
                        htmlText += ".hidden_col{width:auto;display:none;}";
                        htmlText += ".unread{Font-Weight: Bold}";
                        htmlText += ".text_center{text-align:center; }";
                        htmlText += ".tblSearch tr:hover td:hover {background:#a7cdf0; border-right: 1px solid #a7cdf0; }";
                        htmlText += ".icon{padding:2px 0px !important; text-align:center; }";
                        htmlText += ".col-01{  width: 5%;}";
                        htmlText += ".tooltip {";
                        htmlText += "cursor: help; text-decoration: none;position: relative;word-wrap: break-word;}";
                        // Tooltip spans sit far off-screen and come back on hover, giving hidden
                        // field and body cells a pop-up with the full value.
                        htmlText += ".tooltip span {margin-left: -999em;position: absolute;}";
                        htmlText += ".tooltip:hover span {";
                        htmlText += "border-radius: 10px 10px; -moz-border-radius: 10px; -webkit-border-radius: 10px;";
                        htmlText += "box-shadow: 10px 10px 10px rgba(0, 0, 0, 0.1); -webkit-box-shadow: 10px 10px rgba(0, 0, 0, 0.1); -moz-box-shadow: 10px 10px rgba(0, 0, 0, 0.1);";
                        htmlText += "font-family: Calibri, Tahoma, Geneva, sans-serif;";
                        htmlText += "position: absolute; right: 2em; top: 2em; z-index: 100;";
                        htmlText += "margin-left: 0; }";
                        htmlText += ".classic { padding: 0.8em 1em; }";
                        htmlText += ".classic {background:white; border: 1px solid blue;width:320px; display:block; }";
                        htmlText += "</style>";
                        htmlText += "<script type='text/javascript'>";
                        // window.external reaches the object set as ObjectForScripting in
                        // webSearchItems_DocumentCompleted; obj.id is the row id, which is the
                        // item's EntryID.
                        htmlText += "function OpenItem(obj) { window.external.OpenSearchedItem(obj.id);}";
                        htmlText += "</script>";
                        htmlText += "</head>";

                        //Body
                        htmlText += "<body>";
                        htmlText += "<table id = 'idtblSearch' class='tblSearch' cellpadding='0' cellspacing='0'>";
                        htmlText += "<tr id='top_row' class='tr'>";
                        //Icons
                        htmlText += "<td class='icon'><img align='middle' alt='' src='" + strIconsPath +
                            @"\images\Importance.png'></td>";
                        htmlText += "<td class='icon'><img align='middle' alt='' src='" + strIconsPath +
                            @"\images\PostItem.png'></td>";
                        htmlText += "<td class='icon'><img align='middle' alt='' src='" + strIconsPath +
                            @"\images\Attachment.png'></td>";
                        // Visible fields get a named header cell; hidden fields and the body get
                        // '...' tooltip cells, and each row's cells follow the same order.
                        foreach (cSearchFiled objSF in objDicSearchFields.Values)
                        {
                            if (!objSF.IsHiddenField)
                            {
                                htmlText += "<td class='col-01'>" + objSF.DisplayName + "</td>";
                            }
                            else { htmlText += "<td class='col-01' title = '" + objSF.DisplayName + "'>...</td>"; }
                        }
                        //Body
                        htmlText += "<td class='col-01' title = '" + _BodyCaption + "'>...</td>";
                        htmlText += "</tr>";
                        foreach (cHTMLFoundItem objFoundItem in dicFoundItems.Values)
                        {
                            string strEntryID = objFoundItem.EntryID;
                            // Unread items get the bold unread class.
                            if (!objFoundItem.UnRead)
                            {
                                htmlText += "<tr onclick='OpenItem(this);' id = '" + strEntryID + "'>";
                            }
                            else { htmlText += "<tr onclick='OpenItem(this);' id = '" + strEntryID + "' class='unread'>"; }
                            //Icons
                            if (objFoundItem.Importance == Microsoft.Office.Interop.Outlook.OlImportance.olImportanceHigh)
                            {
                                // High and low importance get an icon, normal importance an empty
                                // cell.
                                htmlText += "<td class='icon'><img align='middle' alt='' src='" + strIconsPath +
                                    @"\images\Imp-High.png'></td>";
                            }
                            else if (objFoundItem.Importance == Microsoft.Office.Interop.Outlook.OlImportance.olImportanceNormal)
                            {
                                htmlText += "<td class='icon'></td>";
                            }
                            else if (objFoundItem.Importance == Microsoft.Office.Interop.Outlook.OlImportance.olImportanceLow)
                            {
                                htmlText += "<td class='icon'><img align='middle' alt='' src='" + strIconsPath +
                                    @"\images\Imp-Low.png' ></td>";
                            }
                            // Every row uses the same item icon.
                            htmlText += "<td class='icon'><img align='middle' alt='' src='" + strIconsPath +
                                    @"\images\PostIcon.png'></td>";
                            if (objFoundItem.HasAttachment)
                            {
                                htmlText += "<td class='icon'><img align='middle' alt='' src='" + strIconsPath +
                                    @"\images\Attachment.png'></td>";
                            }
                            else { htmlText += "<td class='icon'>&nbsp;</td>"; }
                            int counter = 0;
                            if (objFoundItem.dicProptryBag.Count > 0)
                            {
                                foreach (cHTMLPropertyBag objItem in objFoundItem.dicProptryBag.Values)
                                {
                                    // Bags are enumerated in the order performSeach added them,
                                    // configured fields first and body last, so a bag fills a
                                    // plain cell when its field is visible, as in the header.
                                    if (counter < objDicSearchFields.Count && !objDicSearchFields.Values.ElementAt(counter).IsHiddenField)
                                    {
                                        if (!objItem.IsFound)
                                        {
                                            // Values are HTML-encoded so message text cannot add
                                            // markup to the page; matched values go through
                                            // AddHighLight, which encodes them too.
                                            htmlText += "<td class='col-01'>" + System.Net.WebUtility.HtmlEncode(objItem.PropertyValue) + "</a></td>";
                                        }
                                        else
                                        {
                                            htmlText += "<td class='col-01'>" + AddHighLight(objItem);
                                        }
                                    }
                                    else
                                    {
                                        if (!objItem.IsFound)
                                        {
                                            htmlText += "<td class='col-01'><a class='tooltip' href='#'>...<span class='classic'>"
                                           + System.Net.WebUtility.HtmlEncode(objItem.PropertyValue) + "</span></a></td>";
                                        }
                                        else
                                        {
                                            // A matching tooltip cell gets a yellow '...' so the
                                            // hit is visible without hovering.
                                            htmlText += "<td class='col-01'><a class='tooltip' style='background:yellow' href='#'>..." +
                                            "<span class='classic'>" + AddHighLight(objItem) + "</span></a></td>";
                                        }

                                    }
                                    counter++;
                                }
                                isFoundAny = true;

                            }
                            htmlText += "</tr>";
                            z += 1;

                        }
                        htmlText += "</table>";
                        htmlText += "</body></html>";
                        if (htmlText != "") {
                            // Writes the whole page to the temp file with Encoding.Unicode,
                            // replacing any existing file.
                            var objWriter = new StreamWriter(TempFilePath, false, Encoding.Unicode);
                            objWriter.Write(htmlText);
                            objWriter.Flush();
                            objWriter.Close();
                            objWriter = null;
                        }
                    }
                }
                return isFoundAny;

            }
            catch (Exception ex)
            { cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false); return false; }
        }
        /// <summary>
        /// Joins the user's temp folder and SearchHtmlFile; GenerateHTML writes and btnSearch_Click
        /// navigates to this same path. An empty string is returned on failure.
        /// </summary>
        private string getSearchHTMLFilePath()
        {
            if (!cCommonFunctions.LogAndCheck("getSearchHTMLFilePath", "taltadex.HTMLSearch.frmHTMLSearch", "", "")) return "";
            try
            {
                string TempPath = cCommonFunctions.ClearEndSlash(Path.GetTempPath());
                TempPath += "\\" + SearchHtmlFile; return TempPath;
            }
            catch (Exception ex)
            { cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false); return ""; }
        }
        /// <summary>
        /// Returns the value HTML-encoded with the regex match wrapped in a main_selected label.
        /// Matched text is first swapped for numbered placeholders such as #FHD#Search#1#, which
        /// hold no characters the encoder changes; after the whole value is encoded, each
        /// placeholder becomes the encoded original text inside the label, so only the inserted
        /// tags stay unescaped.
        /// </summary>
        private string AddHighLight(cHTMLPropertyBag objItem)
        {
            string strResult = objItem.PropertyValue;
            if (!cCommonFunctions.LogAndCheck("AddHighLight", "taltadex.HTMLSearch.frmHTMLSearch", "", "")) return System.Net.WebUtility.HtmlEncode(strResult);
            try
            {
                List<KeyValuePair<string, string>> lstMarks = new List<KeyValuePair<string, string>>();
                if (!IsStarSearch)
                {

                    int findTextAT; int counter = 0;
                    // Parentheses are escaped in btnSearch_Click, so the pattern has no capturing
                    // groups and only group 0, the whole match, is processed.
                    foreach (Group objGrpoup in objItem.RegexFindGroup)
                    {
                        string findText = objGrpoup.Value;
                        if (!string.IsNullOrEmpty(findText))
                        {
                            // Finds the first occurrence ignoring case and takes the text there in
                            // its stored casing. For pattern rep\w* on 'Monthly Report, report 2',
                            // the match is 'Report' at index 8, so the string to mark is 'Report'.
                            findTextAT = strResult.ToLower().IndexOf(findText.ToLower());
                            if (findTextAT >= 0)
                            {
                                counter++;
                                string strTempFind = "#FHD#Search#" + counter + "#";
                                string strRepleceText = strResult.Substring(findTextAT, findText.Length);
                                //Replace text with strTempFind
                                strResult = strResult.Replace(strRepleceText, strTempFind);
                                lstMarks.Add(new KeyValuePair<string, string>(strTempFind, strRepleceText));
                            }
                        }
                    }
                }
                strResult = System.Net.WebUtility.HtmlEncode(strResult);
                //Then Replace strTempFind <label .....
                foreach (KeyValuePair<string, string> objMark in lstMarks)
                {
                    // The stored original is encoded here because it was taken from the value
                    // before encoding.
                    strResult = strResult.Replace(objMark.Key, "<label class='main_selected'>" +
                        System.Net.WebUtility.HtmlEncode(objMark.Value) + "</label>");
                }
                return strResult;
            }
            catch { return System.Net.WebUtility.HtmlEncode(objItem.PropertyValue); }
        }
        /// <summary>
        /// Lays controls out from the form size: at width 800 the text box is 635 wide, the button
        /// starts at 673, the browser is 745 wide, and its height is the form height minus 120, or
        /// minus 100 above 1550.
        /// </summary>
        private void frmHTMLSearch_Resize(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("frmHTMLSearch_Resize", "taltadex.HTMLSearch.frmHTMLSearch", "", ""))return;
            try{
                txtSearch.Left = 20;
                txtSearch.Width = this.Width - 165;
                btnSearch.Left = txtSearch.Left + txtSearch.Width + 18;
                webSearchItems.Left = 20;
                webSearchItems.Top = 60;
                webSearchItems.Height = this.Height - 120;
                if(this.Height> 1550) { webSearchItems.Height = this.Height - 100; }
                webSearchItems.Width = this.Width - 55;
            }
            catch (Exception ex)
            { cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false); }
        }
        private void webSearchItems_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("webSearchItems_DocumentCompleted", "taltadex.HTMLSearch.frmHTMLSearch", "", "")) return;
            try
            {
                // Waits until the control is idle, then pauses 1.5 seconds on the UI thread before
                // touching the document.
                while (webSearchItems.IsBusy) { System.Windows.Forms.Application.DoEvents(); }
                System.Threading.Thread.Sleep(1500);
                // Throws into the catch when the page has no idtblSearch element; the cast result
                // serves only to confirm the results page loaded.
                HTMLTableEvents2_Event ObjTable =
                    webSearchItems.Document.GetElementById("idtblSearch").DomElement as HTMLTableEvents2_Event;
                if(ObjTable != null)
                {
                    // Exposes this form to window.external so row clicks reach OpenSearchedItem;
                    // this relies on the class's ComVisible attribute.
                    webSearchItems.ObjectForScripting= this;
                }
                // Only a completed search resizes the form, to a height based on FindItemsCount.
                if (IsSearchFinished)
                {
                    SetFormHeight(false, FindItemsCount);
                }
            }
            catch (Exception ex)
            { cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false); }
        }
        /// <summary>
        /// Called from the page script with a row's EntryID; looks the item up in the Outlook
        /// session and shows it in its own inspector window. Lookup errors are swallowed, so an
        /// empty or unknown id opens nothing.
        /// </summary>
        public void OpenSearchedItem(string EntryId)
        {
            dynamic objItem = null;
            try
            {
                if (!string.IsNullOrEmpty(EntryId))
                {
                    objItem = cCommonFunctions.OutlookApp.Session.GetItemFromID(EntryId);
                }
            }
            catch { }
            if(objItem != null)
            {
                objItem.GetInspector.Display();
                // The item's COM wrapper is released once the inspector is shown.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(objItem);
            }
        }
        private bool ObjTable_onclick(IHTMLEventObj pEvtObj)
        {
            return true;
        }
        private void ObjTable_onmousedown(IHTMLEventObj pEvtObj)
        {
        }
        /// <summary>
        /// btnClose is the form's CancelButton and has zero size in the designer, so this runs
        /// mainly when Escape is pressed.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
