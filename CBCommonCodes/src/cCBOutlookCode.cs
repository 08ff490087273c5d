/*
 * Outlook-side helpers for the CB root folder and its calendars. LoadCBFolder finds the root
 * folder from stored IDs or its path. FixOutlookViewandPath then makes sure the folder has the
 * view that CreateCB7View builds from GetViewXML, and stores the network path in a hidden item.
 * FilledOut checks an appointment against the booking rules in cSettings, and
 * ShowCalendarDescription finds a calendar's description post in the root folder and shows it
 * through a temporary XML file. The navigation-pane methods put calendars into a group of the
 * Calendar module. Most methods start with LogAndCheck and send exceptions to cErrorHandling,
 * returning an empty value instead of throwing, and many COM objects are released with
 * Marshal.ReleaseComObject right after use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Outlook = Microsoft.Office.Interop.Outlook;
using taltadex;
namespace CBCommonCodes
{
    public class cCBOutlookCode
    {
        #region NormalCode
        public Outlook.MAPIFolder LoadCBFolder(CBOutlookFolder objCBType, bool CheckPath)
        {
            if (!cCommonFunctions.LogAndCheck("LoadCBFolder", "CBCommonCodes.cCBOutlookCode", "", "")) return default(Outlook.MAPIFolder);
            Outlook.MAPIFolder oufCBRootProject = null;
            cOutlookCode objOutlook = new cOutlookCode();
            try
            {
                // The stored IDs and path go to trytoLoadFolderbyIDorPath first; only when that
                // yields nothing is the path resolved alone by getFolderFromOutlookPath.
                oufCBRootProject = objOutlook.trytoLoadFolderbyIDorPath(objCBType.EntryID, objCBType.StoreID, objCBType.FolderPath);
                if (oufCBRootProject == null)
                {
                    oufCBRootProject = objOutlook.getFolderFromOutlookPath(objCBType.FolderPath);
                }
                if (oufCBRootProject != null)
                {
                    // A folder that IsInDeletedFolderorDiffentUserProfile reports is refused with
                    // null, the same result as not found; if that check throws, the catch below
                    // lets the already loaded folder be returned.
                    if (objOutlook.IsInDeletedFolderorDiffentUserProfile(oufCBRootProject))
                    {
                        return null;
                    }
                }
            }
            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return oufCBRootProject;
        }
        public string FilledOut(Outlook._AppointmentItem ouaCurrApp, cSettings objSettings, string MessageDoubleBooking, string MessageProject, string MessageRecurring)
        {
            // Returns an empty string when the appointment passes every enabled rule, else the
            // message of the first rule it breaks, checked in the order double booking, project,
            // recurrence.
            if (!cCommonFunctions.LogAndCheck("FilledOut", "CBCommonCodes.cCBOutlookCode", "", "")) return "";
                try
                {
                    string strReturnString = "";
                    // Only the project message gets its [PROJECT] token filled with the caption
                    // from settings; the other two messages are returned as given.
                    MessageProject = MessageProject.Replace("[PROJECT]", objSettings.ProjectCaption);
                    // An item with this fixed subject passes without any check.
                    if (ouaCurrApp.Subject == "CBTEMPITEMADD111")
                    {
                        return "";
                    }
                    if (objSettings.NoDoubles)
                    {
                        cCBRedemption objRed = new cCBRedemption();
                        try
                        {
                            // A non-empty booking-info result for the item's own span in its
                            // parent folder means a clash; if the call throws, the empty string
                            // stays and the item passes this check.
                            strReturnString = objRed.TimeBookingInfoSQL(ouaCurrApp.EntryID, ouaCurrApp.Start, ouaCurrApp.End, (Outlook.MAPIFolder)ouaCurrApp.Parent);
                        }
                        catch { } //must be an event that cannot be redeemed...
                        if (!string.IsNullOrEmpty(strReturnString))
                        {
                            return MessageDoubleBooking;
                        }
                    }
                    string strMask;
                    if (objSettings.ProjectMandatory)
                    {
                        strMask = ouaCurrApp.Categories;
                         if (string.IsNullOrEmpty(strMask))
                            {
                                return MessageProject;
                            }
                            // Categories text is decoded before the lookup, ~'~ back to a comma
                            // and ~{~ back to a semicolon, then lower-cased: Build~'~Phase 1 is
                            // looked up as build,phase 1. An empty category list fails at once.
                            strMask = strMask.Replace("~'~", ",");
                            strMask = strMask.Replace("~{~", ";");
                            if (!objSettings.Projects.Dic.ContainsKey(strMask.ToLower()))
                            {
                                return MessageProject;
                            }
      
                    }
                    if (objSettings.NoRecurring)
                    {
                        
                            if (ouaCurrApp.IsRecurring)
                            {
                                return MessageRecurring;
                            }
                    
                    }
                    return "";
                }
                catch (System.Exception ex)
                {
                    // An exception makes the method report the item as filled out.
                    cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                    return "";
                }

        }
        public void FixOutlookViewandPath(Outlook.MAPIFolder oufCBRootFolder, string strNetworkPath)
        {
            if (!cCommonFunctions.LogAndCheck("FixOutlookViewandPath", "CBCommonCodes.cCBOutlookCode", "", "strNetworkPath - " + strNetworkPath)) return;
            bool blHasView = false;
            try
            {
                CCBHiddenFields CBhiddenfield = new CCBHiddenFields();

                //first checking why calendar browser folder has Go to ... folder message
                foreach (Outlook.View o in oufCBRootFolder.Views)
                {
                    // Views are matched by exact name against CBViewName, and the first hit ends
                    // the search.
                    if (o.Name == cCBOutlookCode.CBViewName)
                    {
                        blHasView = true;
                        break;
                    }
                }

                // Without a view of that name CreateCB7View adds one; an existing view is left as
                // it is, even if its XML differs from GetViewXML.
                if (!blHasView)
                {
                    //creating calendar browser view
                    this.CreateCB7View(oufCBRootFolder);
                }
                Outlook._PostItem objPost = CBhiddenfield.GetDisplayPostItem(oufCBRootFolder);
                if (objPost != null)
                    Marshal.ReleaseComObject(objPost);
                //always update the path and fix any stupid path typing error

                CBStatic.AddCBNwPathinHiddenField(oufCBRootFolder, strNetworkPath);
            }
            catch (System.Exception ex2)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex2, false);
            }
        }
        public void ShowCalendarDescription(string strFolderName, Outlook.MAPIFolder objRootFolder, string strNetwrokPath)
        {
            if (!cCommonFunctions.LogAndCheck("ShowCalendarDescription", "CBCommonCodes.cCBOutlookCode", "", "")) return;
            // The temp file is opened before any check, so the writer is declared outside the try
            // and disposed in finally on every path, the early returns included.
            StreamWriter objFSw = null;
                try
                {
                    string strxmlfile = cCommonFunctions.GetTempFile();
                    string strToLocate = CBStatic.objLang.LNGNOTABLETOLOCATOUTLOOKFOLDER.Replace("[PRODUCT]", "Calendar Browser");
                    objFSw = new System.IO.StreamWriter(strxmlfile,
                          false, System.Text.Encoding.Unicode);

                    string strDescType = "";
                    string strDescription = "";


                    //getting the description
                    bool blCalendarFound = false;
                    string strAddressAndName;
                    string[] arrAddessAndName;

                    if (objRootFolder == null)
                    {
                        return;
                    }

                    //show publci calendar descriptions
                    for (int i = 1; i <= objRootFolder.Items.Count; i++)
                    {
                        // Outlook item collections are 1-based and Items is read again on each
                        // access; only post items are looked at, and this first pass needs the
                        // whole subject to equal the folder name, case ignored.
                        if (objRootFolder.Items[i] is Outlook._PostItem)
                        {
                            Outlook._PostItem objpi = (Outlook._PostItem)objRootFolder.Items[i];
                            if (objpi != null)
                                if (objpi.Subject.ToLower() == strFolderName.ToLower())
                                {
                                    cOutlookCode objOut = new cOutlookCode();
                                    strDescType = objOut.getOutlookItemUserPropety(objpi, "strDescrType", "", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText)as String;
                                    strDescription = objOut.GetOLLongProperty(objpi, "strHTMLDesc");
                                    // Each post item is released as soon as it has been read,
                                    // match or not, before GC.Collect runs.
                                    Marshal.ReleaseComObject(objpi);
                                    objpi = null;
                                    GC.Collect();
                                    blCalendarFound = true;
                                    break;
                                }
                                else
                                {
                                    Marshal.ReleaseComObject(objpi);
                                    objpi = null;
                                    GC.Collect();
                                }
                        }
                    }


                    /// not public calendar descripts         
                    if (!blCalendarFound)
                    {
                        // The second pass compares with spaces removed from the folder name: a
                        // subject with an @ is cut to the part before it, any other subject is
                        // compared whole. E.g. Room 101 becomes Room101, which matches a subject
                        // of Room101 followed by @ and a domain. The stripped name is also what
                        // the message and the Name element show from here on.
                        strFolderName = strFolderName.Replace(" ", "");
                        for (int j = 1; j <= objRootFolder.Items.Count; j++)
                        {
                            if (objRootFolder.Items[j] is Outlook._PostItem)
                            {
                                Outlook._PostItem objpiall = (Outlook._PostItem)objRootFolder.Items[j];
                                if (objpiall != null)
                                {
                                    strAddressAndName = objpiall.Subject;
                                    if (strAddressAndName.Contains('@'))
                                    {
                                        arrAddessAndName = strAddressAndName.Split("@".ToCharArray());
                                        strAddressAndName = arrAddessAndName[0];
                                        if (strAddressAndName.ToLower() == strFolderName.ToLower())
                                        {
                                            cOutlookCode objOut = new cOutlookCode();
                                            strDescType = objOut.getOutlookItemUserPropety(objpiall, "strDescrType", "", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText) as String;
                                            strDescription = objOut.GetOLLongProperty(objpiall, "strHTMLDesc");
                                            Marshal.ReleaseComObject(objpiall);
                                            objpiall = null;
                                            GC.Collect();
                                            blCalendarFound = true;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (objpiall.Subject.ToLower() == strFolderName.ToLower())
                                        {
                                            cOutlookCode objOut = new cOutlookCode();
                                            strDescType = objOut.getOutlookItemUserPropety(objpiall, "strDescrType", "", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText) as String;
                                            strDescription = objOut.GetOLLongProperty(objpiall, "strHTMLDesc");
                                            Marshal.ReleaseComObject(objpiall);
                                            objpiall = null;
                                            GC.Collect();
                                            blCalendarFound = true;
                                            break;
                                        }
                                    }
                                    // Non-matching items are released here; a match breaks out
                                    // earlier after releasing its item in its own branch.
                                    Marshal.ReleaseComObject(objpiall);
                                    objpiall = null;
                                    GC.Collect();
                                }
                            }
                        }
                    }


                    // With no match in either pass, a translated message naming the folder is
                    // shown and no form opens.
                    if (!blCalendarFound)
                    {
                        CBStatic.ShowMessageBox(strToLocate + " '" + strFolderName + "'", MessageBoxButtons.OK);
                        return;
                    }

                    cXMLHelper objXMLHelper = new cXMLHelper();
                    objFSw.WriteLine("<?xml version='1.0'?>");
                    objFSw.WriteLine("<CalendarBrowser>");
                    objFSw.WriteLine("<Operation>Display Calendar Description</Operation>");
                    // In the name, <, > and & are swapped for fixed strings rather than
                    // XML-encoded, while Format and Description go through XMLEncode.
                    objFSw.WriteLine("<Name>" + strFolderName.Replace("<", "gJgYmNzZ").Replace(">",
                        "NHmSpQ5c").Replace("&", "JLPejjky") + "</Name>");
                    objFSw.WriteLine("<EntryID></EntryID>");
                    objFSw.WriteLine("<Calendar>");
                    objFSw.WriteLine("<Format>" + objXMLHelper.XMLEncode(strDescType) + "</Format>");
                    // Relative upload links are made absolute on the network path with forward
                    // slashes: a path \\srv\cb\ becomes //srv/cb after ClearEndSlash and the swap,
                    // so ../UploadFiles turns into //srv/cb/CBPages/UploadFiles.
                    objFSw.WriteLine("<Description>" + objXMLHelper.XMLEncode(strDescription.Replace("../UploadFiles",
                         cCommonFunctions.ClearEndSlash(strNetwrokPath).Replace("\\", "/") + "/CBPages/UploadFiles")) + "</Description>");
                    objFSw.WriteLine("</Calendar>");
                    objFSw.WriteLine("</CalendarBrowser>");
                    // The file is flushed and closed before frmDescription gets its path, so the
                    // form reads complete content; the form is shown modally.
                    objFSw.Flush();
                    objFSw.Close();
                    strNetwrokPath = cCommonFunctions.ClearEndSlash(strNetwrokPath);
                    frmDescription objDescriptionForm = new frmDescription(strxmlfile);
                    objDescriptionForm.ShowDialog();
                }
                catch (System.Exception ex)
                {
                    cErrorHandling objErrorHandler = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                }
                finally
                {
                    if (objFSw != null)
                        objFSw.Dispose();
                }
        }
        public void CreateCB7View(Outlook.MAPIFolder oufCBRootFolder)
        {
            if (!cCommonFunctions.LogAndCheck("CreateCB7View", "CBCommonCodes.cCBOutlookCode", "", "")) return;
                try
                {
                    Outlook.View oufViewCB;
                    Outlook.Views oufViews = oufCBRootFolder.Views;
                    if (oufViews != null)
                    {
                        // A view is added only when the name lookup gives null; it is saved for
                        // everyone on this folder only, then gets the XML from GetViewXML, is
                        // saved and applied.
                        oufViewCB = oufViews[CBViewName];
                        if (oufViewCB == null)
                        {
                            oufViewCB = oufViews.Add(CBViewName, Microsoft.Office.Interop.Outlook.OlViewType.olTableView, Microsoft.Office.Interop.Outlook.OlViewSaveOption.olViewSaveOptionThisFolderEveryone);
                            if (oufViewCB != null)
                            {
                                string strViewXML = this.GetViewXML();
                                oufViewCB.XML = strViewXML;
                                oufViewCB.Save();
                                oufViewCB.Apply();
                            }
                        }
                    }

                    oufViews = null;
                    oufViewCB = null;
                }
                catch (System.Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
                }
        }
        public string GetViewXML()
        {
            if (!cCommonFunctions.LogAndCheck("GetViewXML", "CBCommonCodes.cCBOutlookCode", "", "")) return "";
                try
                {
                    string ret = "";



                    // A one-column table view on Subject whose filter keeps only items with the
                    // fixed notice subject, so the folder shows just that notice in this view.
                    // CBViewName is joined in without encoding, so it must not hold XML special
                    // characters.
                    ret = ret + "<?xml version='1.0'?><view type='table'><viewname>" + CBViewName + "</viewname><viewstyle>table-layout:fixed;width:100%;font-family:SegoeUI;font-style:normal;font-weight:normal;font-size:8pt;color:Black;font-charset:0</viewstyle>";
                    ret = ret + "<viewtime>216119967</viewtime><linecolor>8421504</linecolor><linestyle>3</linestyle><ensuredcategoriesfield>1</ensuredcategoriesfield><collapsestate/>";
                    ret = ret + "<rowstyle>background-color:White;color:Black</rowstyle><headerstyle>background-color:#D3D3D3</headerstyle><previewstyle/>";
                    ret = ret + "<arrangement><autogroup>1</autogroup><enablexfc>1</enablexfc><collapseclient>01000000</collapseclient><collapseconv/><upgradetoconvchangenum>1</upgradetoconvchangenum></arrangement>";
                    ret = ret + "<multiline><gridlines>0</gridlines><linestyle>0</linestyle></multiline>";
                    ret = ret + "<column><heading>Subject</heading><prop>urn:schemas:httpmail:subject</prop><type>string</type><width>872</width><style>padding-left:3px;;text-align:left</style><editable>1</editable><userheading>Calendar Browser</userheading></column>";
                    ret = ret + "<filter>&quot;urn:schemas:httpmail:subject&quot; = 'Go to the Outlook Calendar view to use Calendar Browser'</filter>";
                    ret = ret + "<groupbydefault>2</groupbydefault><previewpane><markasread>0</markasread></previewpane></view>";

                    return ret;
                }
                catch (System.Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                    return "";
                }
        }
        public Outlook.MAPIFolder PickOutlookFolder(Form frmReactive)
        {
            // Thin wrapper over cOutlookCode.PickOutlookFolder that turns an exception into null.
            if (!cCommonFunctions.LogAndCheck("PickOutlookFolder", "CBCommonCodes.cCBOutlookCode", "", "")) return default(Outlook.MAPIFolder);
                try
                {
                    cOutlookCode objOut = new cOutlookCode();
                    return objOut.PickOutlookFolder(frmReactive);
                }
                catch (System.Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                    return null;
                }
        }
        public void AddCBGroupInNevigationPane(Outlook.MAPIFolder CBRootFolder, cSettings objCommonSettings)
        {
            if (!cCommonFunctions.LogAndCheck("AddCBGroupInNevigationPane", "CBCommonCodes.cCBOutlookCode", "", "")) return;
                try
                {
                    Outlook._NavigationPane objNaviPane;
                    Outlook._CalendarModule objNaviModule;
                    Outlook._NavigationGroup objGroup = null;

                    cRedemption objRed = new cRedemption();
                    // Does nothing without an active explorer, a root folder and settings. The
                    // group carries the root folder's name; each calendar in settings is then
                    // added to it unless already present.
                    if (cCommonFunctions.OutlookApp.ActiveExplorer() == null)
                    {
                        return;
                    }

                    if (CBRootFolder == null)
                    {
                        return;
                    }

                    if (objCommonSettings == null)
                    {
                        return;
                    }

                    objNaviPane = cCommonFunctions.OutlookApp.ActiveExplorer().NavigationPane;
                    objNaviModule = objNaviPane.Modules.GetNavigationModule(Outlook.OlNavigationModuleType.olModuleCalendar) as Outlook._CalendarModule;
                    try
                    {
                        // Any error from this lookup is ignored and leaves objGroup null, which
                        // leads to creating the group below.
                        objGroup = objNaviModule.NavigationGroups[CBRootFolder.Name];
                    }
                    catch
                    {
                    }
                    if (objGroup == null)
                    {
                        objGroup = objNaviModule.NavigationGroups.Create(CBRootFolder.Name);
                    }



                    bool blexists;
                    bool isItNotFavorite;

                    foreach (KeyValuePair<string, cResourceDescription> kv in objCommonSettings.Calendars)
                    {
                        cResourceDescription objr = kv.Value;
                        Outlook.MAPIFolder objOriginal = objr.GetOutlookFolder(false);
                        try
                        {
                            // Adding to public folder favorites is tried for every calendar and
                            // failures are ignored; getFavoriteCopy then decides what stands for
                            // the calendar: the favorite copy when one exists, else the original
                            // folder.
                            objRed.AddtoPublicFolderFavorite(objOriginal);
                        }
                        catch
                        {
                        }
                        Outlook.MAPIFolder objFavorite = objRed.getFavoriteCopy(objOriginal, false);
                        if (objFavorite != null)
                        {
                            isItNotFavorite = false;
                        }
                        else
                        {
                            isItNotFavorite = true;
                        }
                        blexists = false;
                        // Presence is tested by EntryID against each navigation folder, using the
                        // favorite's ID when there is one and the original's otherwise; a
                        // navigation folder whose Folder can't be read counts as no match. E.g. a
                        // favorite copy already in the group ends the loop and nothing is added.
                        if (objGroup.NavigationFolders.Count > 0)
                        {
                            Outlook.MAPIFolder objF;
                            foreach (Outlook.NavigationFolder obj in objGroup.NavigationFolders)
                            {
                                try
                                {
                                    objF = obj.Folder;
                                }
                                catch
                                {
                                    objF = null;
                                }
                                if (objF != null)
                                {
                                    if (!isItNotFavorite)
                                    {
                                        if (objFavorite.EntryID == objF.EntryID)
                                        {
                                            blexists = true;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (objOriginal.EntryID == objF.EntryID)
                                        {
                                            blexists = true;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    blexists = false;
                                }
                                // Each navigation folder wrapper is released after its check; on a
                                // match the break skips this release.
                                Marshal.ReleaseComObject(obj);
                            }
                        }

                        if (!blexists)
                        {
                            //crashing quite often
                            //System Error &H80047039&
                            //Outlook.Folder does not belong to specified Namespace
                            //just ignore if it crashes then
                            try
                            {
                                // Same choice as in the check: the favorite copy goes in when it
                                // exists, the original otherwise.
                                if (!isItNotFavorite)
                                {
                                    objGroup.NavigationFolders.Add(objFavorite);
                                }
                                else
                                {
                                    //adding calendar anyway
                                    objGroup.NavigationFolders.Add(objOriginal);
                                }
                            }
                            catch
                            {
                            }
                        }
                        // Per-calendar folders are released inside the loop, so COM references
                        // aren't held until all calendars are done.
                        if (objFavorite != null)
                        {
                            Marshal.ReleaseComObject(objFavorite);
                        }
                        if (objOriginal != null)
                        {
                            Marshal.ReleaseComObject(objOriginal);
                        }
                        GC.Collect();
                    }

                    // The pane, module and group are released only on the normal path; an
                    // exception skips these lines.
                    if (objNaviPane != null)
                    {
                        Marshal.ReleaseComObject(objNaviPane);
                    }
                    if (objNaviModule != null)
                    {
                        Marshal.ReleaseComObject(objNaviModule);
                    }
                    if (objGroup != null)
                    {
                        Marshal.ReleaseComObject(objGroup);
                    }
                }
                catch (System.Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
                }
        }
        public void AddNewCalendarinNavigationGroup(Outlook.MAPIFolder newCalendar, string CBGroupName)
        {
            if (!cCommonFunctions.LogAndCheck("AddNewCalendarinNavigationGroup", "CBCommonCodes.cCBOutlookCode", "", "")) return;
            Outlook._NavigationPane objNaviPane = null;
            Outlook._CalendarModule objNaviModule = null;
            Outlook._NavigationGroup targetGroup = null;
            Outlook.MAPIFolder objChidFolder = null;
            Outlook._NavigationGroups objGroups = null;

            bool newGroup = false;
            try
            {
                // The explorer is released as soon as its NavigationPane has been read; the pane
                // is kept until the end.
                Outlook._Explorer objOutlookExplorer = cCommonFunctions.OutlookApp.ActiveExplorer();
                objNaviPane = objOutlookExplorer.NavigationPane;
                Marshal.ReleaseComObject(objOutlookExplorer);
                if (objNaviPane == null)
                {
                    return;
                }

                objNaviModule = objNaviPane.Modules.GetNavigationModule(Outlook.OlNavigationModuleType.olModuleCalendar) as Outlook._CalendarModule;

                objGroups = objNaviModule.NavigationGroups;



                // Groups are scanned 1-based with a case-insensitive name match; newGroup turns
                // true on a match and targetGroup then holds that group. Without a match
                // targetGroup holds the last group seen, used only to tell whether the module had
                // any group.
                for (int i = 1; i <= objNaviModule.NavigationGroups.Count; i++)
                {
                    targetGroup = objNaviModule.NavigationGroups[i];

                    if (targetGroup.Name.ToLower() == CBGroupName.ToLower())
                    {
                        newGroup = true;
                        break;
                    }
                }

                // With no match a group named CBGroupName is created, unless the module has no
                // groups at all, in which case the method returns without adding; a failed
                // creation also ends the method.
                if (!newGroup)
                {
                    if (targetGroup != null)
                    {
                        try
                        {
                            targetGroup = objNaviModule.NavigationGroups.Create(CBGroupName);
                        }
                        catch
                        {
                            targetGroup = null;
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                if (targetGroup == null)
                {
                    return;
                }

                bool blalreadyAdded = false;
                cRedemption objRedemption = new cRedemption();
                // The calendar is swapped for its favorite copy, with true as second argument,
                // before the check and the add, so the group gets that copy.
                newCalendar = objRedemption.getFavoriteCopy(newCalendar,true);

                // Already added means a navigation folder whose display name equals the calendar's
                // name, case ignored; EntryIDs aren't compared, so two calendars with the same
                // name count as one.
                foreach (Outlook._NavigationFolder objF in targetGroup.NavigationFolders)
                {
                    if (objF.DisplayName.ToLower() == newCalendar.Name.ToLower())
                    {
                        blalreadyAdded = true;
                        break;
                    }
                }

                if (!blalreadyAdded)
                {
                    targetGroup.NavigationFolders.Add(newCalendar);
                }
                // COM objects are released only on the normal path; the catch only logs.
                if (objNaviPane != null)
                {
                    Marshal.ReleaseComObject(objNaviPane);
                }
                if (objNaviModule != null)
                {
                    Marshal.ReleaseComObject(objNaviModule);
                }
                if (targetGroup != null)
                {
                    Marshal.ReleaseComObject(targetGroup);
                }
                if (objChidFolder != null)
                {
                    Marshal.ReleaseComObject(objChidFolder);
                }
                if (objGroups != null)
                {
                    Marshal.ReleaseComObject(objGroups);
                }
            }
            catch(Exception ex)
            {
                cErrorHandling newError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        #endregion
        /// <summary>
        /// Writes the network path into the folder's hidden settings item through cRedemption,
        /// using the constants below for item name, message class and property name. It has no
        /// LogAndCheck or try, so errors reach the caller.
        /// </summary>
        public void AddCBNwPathinHiddenField(Outlook.MAPIFolder CurrentFolder, string strNWPath)
        {
            cRedemption objPDO=new cRedemption();
            objPDO.AddPropertyInOutlookHiddenField(CurrentFolder.EntryID, strNWPath, cCBOutlookCode.CBHIDDENOBJECTNAME, cCBOutlookCode.CBHIDDENOBJECTCLASS,cCBOutlookCode.CBHiddenUSerPropertyName);
            
        }
        /// <summary>
        /// Public static, not const, so it can change at run time; GetViewXML writes it into the
        /// view and FixOutlookViewandPath and CreateCB7View look views up by it, so all three agree
        /// only if it isn't changed between their calls.
        /// </summary>
        public static string CBViewName = "CB";
        /// <summary>
        /// Name of the user property in the hidden item that holds the network path.
        /// </summary>
        public const string CBHiddenUSerPropertyName = "CBNWPATH";
        public const string CBHIDDENOBJECTNAME = "CB Hidden Settings object";
        public const string CBHIDDENOBJECTCLASS = "IPM.Note.CB.Config";
    }
}
