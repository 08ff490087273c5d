/*
 * Drives the CB menu entries of an Outlook add-in. When the user moves to a folder,
 * LoadCBGroupSettings decides whether it is a CB calendar, stores its settings, display flags and
 * folder monitor in shared fields, and then calls ShowHideMenu. ShowHideMenu uses the ribbon path
 * for every Outlook version except 2007 and the command bar path for 2007; both set visibility
 * from the size of dicCBFolders, IsCBFolder, the current settings and the per-group settings in
 * dicCBRootFolders. The click handlers resolve a root folder EntryID and then open the search
 * form, start a program from the group's network path, or show the calendar description. Each
 * method except LoadCBGroupSettings starts with a LogAndCheck call that can end it at once, and
 * each except ShowHideMenu catches its exceptions into cErrorHandling.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using AddinExpress.MSO;
using taltadex; // General namespace
using CBCommonCodes;
using Microsoft.Office.Interop.Outlook;

namespace CBClientTool {
    public partial class AddinModule  {

        #region LoadCBGroupSettings

        /// <summary>
        /// Rebuilds all per-folder state for the newly selected folder, then refreshes the menus.
        /// The shared fields are reset first, so that a folder that is not a CB calendar (or a null
        /// folder) leaves objCBGroupSettings null, IsCBFolder false and no folder monitor attached.
        /// The menu code reads this reset state later.
        /// </summary>
        private void LoadCBGroupSettings(Microsoft.Office.Interop.Outlook.MAPIFolder objCurrentFolder) {
            try {
                if (objCurrentFolder != null) {
                    // The EntryID is recorded only for a non-null folder, so a null folder keeps
                    // the previous LastExplorerEntryID while everything else below is cleared.
                    LastExplorerEntryID = objCurrentFolder.EntryID;
                }

                // IMPORTANT, this object is used to see if the selected calendar is not a CB Calendar
                objCBGroupSettings = null;
                // Clear when a new calendar is selected
                IsCBFolder = false;
                // Clear the CB Monitor if it exist
                if (objCBMonitorFolder != null) {
                    // The old monitor is detached before its reference is dropped, so the
                    // previously selected folder's item events stop reaching it when the user
                    // switches folders.
                    objCBMonitorFolder.DetachEvent();
                }
                // Cleanup, object is set to null
                objCBMonitorFolder = null;
                // Default CB Calendars is in the Users own mailbox
                IsSharedFOlder = false;
                // This forced collection runs on every call, including when the folder is null,
                // right after the old monitor reference is released.
                GC.Collect();
                // Start proceesing the CB folder
                if (objCurrentFolder != null) {
                    // Holds the CB Calendar settings
                    if (objCurrentFolder.DefaultItemType == Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem) {
                        // Only covers appointment folders
                        if (objCB2010 == null) {
                            // cCB2010 is created lazily on the first appointment folder and then
                            // reused for every later folder.
                            objCB2010 = new cCB2010();
                        }
                        // A fresh settings object is created for every appointment folder and
                        // passed by ref to IsCBFolder, which may fill in or replace it. That is
                        // why it is created before the check rather than only when the folder
                        // turns out to be a CB folder.
                        objCBGroupSettings = new cPerCBGroupSettings();
                        // The room-mailbox result is kept in IsSharedFOlder and passed on to
                        // IsCBFolder, GetCurrentCalendarName and the cAppItems monitor, so all
                        // three see the same shared-folder answer.
                        IsSharedFOlder = taltadex.cCommonFunctions.IsRoomMailBox(objCurrentFolder);
                        // Is this appointments in a CB folder
                        IsCBFolder = objCB2010.IsCBFolder(objCurrentFolder, true, IsSharedFOlder, ref objCBGroupSettings, dicCBRootFolders);
                        // Current calendar is a CB Calendar
                        if (IsCBFolder) {
                            // blnShowManage and blnShowOverview are updated only here, for CB
                            // folders. For any other folder they keep the values of the last CB
                            // folder loaded, and ShowHideMenu2010 and ShowHideMenu2007 read them
                            // in their non-CB branches.
                            if (!objCBGroupSettings.objCurrCommonSettings.ShowManage) {
                                blnShowManage = false;
                            } else {
                                blnShowManage = true;
                            }
                            if (!objCBGroupSettings.objCurrCommonSettings.ShowOverview) {
                                blnShowOverview = false;
                            } else {
                                blnShowOverview = true;
                            }
                            // Check if Monitor Calendar or Calendar.txt is missing
                            string strCurrCBCaption = objCB2010.GetCurrentCalendarName(objCBGroupSettings, objCurrentFolder, IsSharedFOlder);

                            // Create the Folder event for the CB calendar
                            objCBMonitorFolder = new cAppItems(objCurrentFolder.Items, IsCBFolder, objCBGroupSettings, strCurrCBCaption, IsSharedFOlder);

                            // Only create the changed log if a name could be extraced from Calendar.txt
                            if (!string.IsNullOrEmpty(strCurrCBCaption)) {
                                // This replaces the static CBStatic.objChangedLog that other code
                                // uses. When the caption is empty, the log from the previously
                                // selected CB calendar stays in place.
                                CBCommonCodes.CBStatic.objChangedLog = new cAddChangedLog(strCurrCBCaption, objCBGroupSettings.objCurrCommonSettings.objCBFolderInfo.NetworkPath, objCBGroupSettings.objCurrCommonSettings);
                            }
                        }
                    } else {
                        // Folders whose default item type is not appointments are never treated as
                        // CB folders, whatever their content.
                        IsCBFolder = false;
                    }

                    // The project combo is emptied for every non-null folder, but captions are set
                    // only for CB folders, so a non-CB folder keeps the previous captions on an
                    // empty list.
                    cmbCBProjects.Items.Clear();

                    if (IsCBFolder) {
                        
                        // The same ProjectCaption value serves as caption and super tip on both
                        // the combo box and the project button.
                        cmbCBProjects.Caption = objCBGroupSettings.objCurrCommonSettings.ProjectCaption;
                        cmbCBProjects.SuperTip = objCBGroupSettings.objCurrCommonSettings.ProjectCaption;
                        ibtnProject.Caption = objCBGroupSettings.objCurrCommonSettings.ProjectCaption;
                        ibtnProject.SuperTip = objCBGroupSettings.objCurrCommonSettings.ProjectCaption;
                    }
                }
                // Calendar did not exist, clear old CB Menu Settings

                ShowHideMenu();
            } catch (System.Exception exc) {
                // Any exception is logged and swallowed. An exception raised before the
                // ShowHideMenu call skips the menu refresh, so the menus keep showing the previous
                // folder's state while the fields are partly reset.
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }
        #endregion

        #region ShowHideMenu, determine wich Menus should be visible
        /// <summary>
        /// Dispatches on the Outlook version and passes the IsCBFolder field as an argument. Both
        /// targets shadow the field with a parameter of the same name.
        /// </summary>
        private void ShowHideMenu() {
            // When LogAndCheck returns false, no menu is refreshed at all.
            if (!taltadex.cCommonFunctions.LogAndCheck("ShowHideMenu", "CBClientTool.AddinModule", "", "")) {
                return;
            }
            // Only Outlook2007 takes the command bar path; any other version value, including
            // newer ones, takes the ribbon path.
            if (taltadex.cCommonFunctions.ObjOutlookVersion != taltadex.cCommonFunctions.OutlookVersion.Outlook2007) {
                // Outlook 2010 wil use the ribbon menu
                ShowHideMenu2010(IsCBFolder);
            } else {
                // Outlook 2007, Use the CommandBar menu
                ShowHideMenu2007(IsCBFolder);
            }
        }
        #endregion

        #region ShowHideMenu2010
        // Will show and hide the Ribbon Menu Tab
        private void ShowHideMenu2010(bool IsCBFolder) {
            // The visibility state is built in order: a reset of the command bar items, then the
            // case with no folders, then exactly one folder, then more than one, and finally the
            // network menu. Later steps overwrite earlier ones, so the order matters. The
            // IsCBFolder parameter here is the field passed in by ShowHideMenu.
            if (!taltadex.cCommonFunctions.LogAndCheck("ShowHideMenu2010", "CBClientTool.AddinModule", "", "")) {
                return;
            }
            try {
                // Hide popup menus
                olCMDBarbtnCBAddCBGrp.Visible = false;
                // The command bar controls belong to the 2007 menu; on the ribbon path they are
                // always hidden first so they never show next to the ribbon.
                olCMDBarbtnCBSearch.Visible = false;
                olCMDBarbtnCBManage.Visible = false;
                olCMDBarbtnCBOverview.Visible = false;
                olCMDBarbtnCBDescription.Visible = false;
                olCMDBarPopUPCBSearch.Visible = false;
                olCMDBarPopUPCBManage.Visible = false;
                olCMDBarPopUPCBOverview.Visible = false;
                olCMDBarPopUPCBBrowseNW.Visible = false;
                adxRibbonBtnPDF.Visible = false;

                // With no known CB folders (null or empty), only the button to add a CB group is
                // offered. Because the later blocks test Count == 1 and Count > 1, an empty
                // dictionary stops here.
                if (dicCBFolders == null || dicCBFolders.Count == 0) {
                    adxRbnBtnAddCbGrp.Visible = true;
                    adxRbnBtnSearch.Visible = false;
                    adxRbnBtnOverview.Visible = false;
                    adxRbnBtnManage.Visible = false;
                    adxRbnBtnDiscription.Visible = false;
                    adxRMenuSelCBGrp.Visible = false;
                    adxRibbonBtnPDF.Visible = false;
                }

                if (dicCBFolders != null) {
                    // With exactly one known CB group, Search is shown in both branches below,
                    // because SearchSingleCBGroup can reach the only root folder even when the
                    // selected folder is not a CB folder.
                    if (dicCBFolders.Count == 1) {
                        adxRbnBtnSearch.Visible = true;
                        if (IsCBFolder) {
                            // Add PDF menu
                            adxRibbonBtnPDF.Visible = true;
                            // Hide the Add new CB folder menu
                            adxRbnBtnAddCbGrp.Visible = false;
                            // If objCBGroupSettings is null while IsCBFolder is true, Manage and
                            // Overview keep whatever visibility they had before this call.
                            if (objCBGroupSettings != null) {
                                // Show search button
                                adxRbnBtnSearch.Visible = true;

                                // This branch uses the copied flags, while the multi-group branch
                                // reads objCurrCommonSettings directly; both come from the same
                                // settings of the current CB folder.
                                if (blnShowManage) {
                                    adxRbnBtnManage.Visible = true;
                                } else {
                                    adxRbnBtnManage.Visible = false;
                                }

                                if (blnShowOverview) {
                                    adxRbnBtnOverview.Visible = true;
                                } else {
                                    adxRbnBtnOverview.Visible = false;
                                }
                            }

                            // Description is offered only when a CB folder is selected, because
                            // ShowDescription works on the active folder.
                            adxRbnBtnDiscription.Visible = true;
                            // Selected popup folders (group if calendars) menu not visible
                            adxRMenuSelCBGrp.Visible = false;
                        } else {
                            // Remove PDF menu
                            adxRibbonBtnPDF.Visible = false;
                            // no active calendar selected
                            adxRbnBtnAddCbGrp.Visible = true;
                            // Show Manage &open on Network
                            if (blnShowManage) {
                                // In this non-CB branch the flags still hold the last CB folder's
                                // values, and with only one group that folder is the group that
                                // Manage and Overview will open.
                                adxRbnBtnManage.Visible = true;
                            } else {
                                adxRbnBtnManage.Visible = false;
                            }
                            if (blnShowOverview) {
                                adxRbnBtnOverview.Visible = true;
                            } else {
                                adxRbnBtnOverview.Visible = false;
                            }
                            // Hide the description button
                            adxRbnBtnDiscription.Visible = false;
                            // Selected popup folders (group if calendars) menu not visible
                            adxRMenuSelCBGrp.Visible = false;
                        }
                    }

                    // With several groups the action cannot be tied to one group unless a CB
                    // folder is selected. Otherwise the per-group popup menu takes over from the
                    // single buttons.
                    if (dicCBFolders.Count > 1) {
                        if (IsCBFolder) {
                            // Add PDF menu
                            adxRibbonBtnPDF.Visible = true;
                            // Hide the Add new CB folder menu
                            adxRbnBtnAddCbGrp.Visible = false;
                            if (objCBGroupSettings != null) {
                                // Show search button
                                adxRbnBtnSearch.Visible = true;

                                // When a CB folder is selected, its own ShowManage and
                                // ShowOverview settings decide the buttons.
                                if (objCBGroupSettings.objCurrCommonSettings.ShowManage) {
                                    adxRbnBtnManage.Visible = true;
                                } else {
                                    adxRbnBtnManage.Visible = false;
                                }
                                if (objCBGroupSettings.objCurrCommonSettings.ShowOverview) {
                                    adxRbnBtnOverview.Visible = true;
                                } else {
                                    adxRbnBtnOverview.Visible = false;
                                }
                            }
                            adxRbnBtnDiscription.Visible = true;
                            // Hide popup folders (group if calendars) menu 
                            adxRMenuSelCBGrp.Visible = false;
                        } else {
                            // Remove PDF menu
                            adxRibbonBtnPDF.Visible = false;
                            // Show the Add new CB folder menu
                            adxRbnBtnAddCbGrp.Visible = true;
                            // Hide Search button
                            adxRbnBtnSearch.Visible = false;
                            // Hide the description button
                            adxRbnBtnDiscription.Visible = false;
                            // Hide Manage and Overview        
                            adxRbnBtnManage.Visible = false;
                            // Every single-target button is hidden here, because with several
                            // groups and no CB folder selected the handlers (for example
                            // SearchSingleCBGroup) would find more than one root folder and do
                            // nothing.
                            adxRbnBtnOverview.Visible = false;

                            // Show popup folders (group if calendars) menu 
                            adxRMenuSelCBGrp.Visible = true;
                            cPerCBGroupSettings cpcTempCBGroup;
                            // Walks each submenu of the group popup and each button in it. The tag
                            // is removed from the button Id with Replace, and the remaining text
                            // is used as the dicCBRootFolders key. For example, an Id made of
                            // TagRibExpManage followed by a root EntryID yields that EntryID. If
                            // the remaining key is not in the dictionary, the indexer throws, the
                            // catch logs it, and the remaining buttons and the network menu are
                            // left as they were.
                            foreach (ADXRibbonMenu rMenu in adxRMenuSelCBGrp.Controls) {
                                foreach (ADXRibbonButton rButton in rMenu.Controls) {
                                    // Set Manage buttons
                                    if (rButton.Id.Contains(TagRibExpManage)) {
                                        string key = rButton.Id.Replace(TagRibExpManage, "");
                                        cpcTempCBGroup = dicCBRootFolders[key];
                                        if (cpcTempCBGroup.objCurrCommonSettings.ShowManage) {
                                            rButton.Visible = true;
                                        } else {
                                            rButton.Visible = false;
                                        }
                                    }
                                    // Set Overview buttons
                                    if (rButton.Id.Contains(TagRibExpOverview)) {
                                        string key = rButton.Id.Replace(TagRibExpOverview, "");
                                        cpcTempCBGroup = dicCBRootFolders[key];
                                        if (cpcTempCBGroup.objCurrCommonSettings.ShowOverview) {
                                            rButton.Visible = true;
                                        } else {
                                            rButton.Visible = false;
                                        }
                                    }
                                    // Each button and then its menu is invalidated so the ribbon
                                    // picks up the new Visible values.
                                    rButton.Invalidate();
                                }
                                rMenu.Invalidate();
                            }
                        }
                    }
                }

                // A null dictionary leaves the network menu untouched; otherwise it is shown
                // exactly when at least one entry is present.
                if (dicCBMissingNW != null) {
                    if (dicCBMissingNW.Count == 0) {
                        adxRMenuNetwork.Visible = false;
                    }

                    if (dicCBMissingNW.Count > 0) {
                        adxRMenuNetwork.Visible = true;
                    }
                }
            } catch (System.Exception exc) {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }
        #endregion

        #region ShowHideMenu2007
        // Will show and hide the CommandBar menu
        private void ShowHideMenu2007(bool IsCBFolder) {
            // The CommandBar counterpart of ShowHideMenu2010 for Outlook 2007. It uses the same
            // order: no folders, one folder, several folders, then the network popup. Later
            // assignments overwrite earlier ones. The ribbon controls are not touched here.
            if (!taltadex.cCommonFunctions.LogAndCheck("ShowHideMenu2007", "CBClientTool.AddinModule", "", "")) {
                return;
            }
            try {
                // Before any CB folder is known, only the add button is shown and every other CB
                // button and popup is hidden.
                if (dicCBFolders == null || dicCBFolders.Count == 0) {
                    // before user selected a calendar
                    olCMDBarbtnCBAddCBGrp.Visible = true;
                    olCMDBarbtnCBSearch.Visible = false;
                    olCMDBarbtnCBManage.Visible = false;
                    olCMDBarbtnCBOverview.Visible = false;
                    olCMDBarbtnCBDescription.Visible = false;
                    // Hide popup menus
                    olCMDBarPopUPCBSearch.Visible = false;
                    olCMDBarPopUPCBManage.Visible = false;
                    olCMDBarPopUPCBOverview.Visible = false;
                    adxCommandBarBtnPDF.Visible = false;
                }
                if (dicCBFolders != null) {
                    // With one group the popups are hidden, because the single buttons can reach
                    // the only root folder directly.
                    if (dicCBFolders.Count == 1) {
                        olCMDBarPopUPCBSearch.Visible = false;
                        olCMDBarPopUPCBManage.Visible = false;
                        olCMDBarPopUPCBOverview.Visible = false;


                        // When settings exist but objCurrCommonSettings is null, Manage and
                        // Overview are both shown by default. This branch runs before the
                        // IsCBFolder branch, which can still change these buttons.
                        if (objCBGroupSettings != null) {
                            olCMDBarbtnCBSearch.Visible = true;
                            if (objCBGroupSettings.objCurrCommonSettings != null) {
                                if (objCBGroupSettings.objCurrCommonSettings.ShowManage) {
                                    olCMDBarbtnCBManage.Visible = true;
                                } else {
                                    olCMDBarbtnCBManage.Visible = false;
                                }

                                if (objCBGroupSettings.objCurrCommonSettings.ShowOverview) {
                                    olCMDBarbtnCBOverview.Visible = true;
                                } else {
                                    olCMDBarbtnCBOverview.Visible = false;
                                }
                            } else {
                                olCMDBarbtnCBManage.Visible = true;
                                olCMDBarbtnCBOverview.Visible = true;
                            }
                        }
                        // In the non-CB branch below, Manage and Overview are reset from
                        // blnShowManage and blnShowOverview, overriding the values set just above.
                        // Those flags keep the last CB folder's values.
                        if (IsCBFolder) {
                            // Add PDF menu
                            adxCommandBarBtnPDF.Visible = true;
                            // Show Description button
                            olCMDBarbtnCBDescription.Visible = true;
                            // Hide the Add new CB group menu
                            olCMDBarbtnCBAddCBGrp.Visible = false;
                        } else {
                            // Remove PDF menu
                            adxCommandBarBtnPDF.Visible = false;
                            // Show Add menu
                            olCMDBarbtnCBAddCBGrp.Visible = true;
                            // Show Search button
                            olCMDBarbtnCBSearch.Visible = true;
                            // Hide Description button
                            olCMDBarbtnCBDescription.Visible = false;
                            if (blnShowManage) {
                                olCMDBarbtnCBManage.Visible = true;
                            } else {
                                olCMDBarbtnCBManage.Visible = false;
                            }
                            if (blnShowOverview) {
                                olCMDBarbtnCBOverview.Visible = true;
                            } else {
                                olCMDBarbtnCBOverview.Visible = false;
                            }
                        }
                    }

                    if (dicCBFolders.Count > 1) {
                        // With several groups and a CB folder selected, the popup menus end up
                        // hidden because the last three assignments in this block set them to
                        // false. This overrides the earlier Search popup assignment, and the
                        // single buttons act on the selected folder's group.
                        if (IsCBFolder) {
                            // Add PDF menu
                            adxCommandBarBtnPDF.Visible = true;
                            // Hide the Add new Folder Folder menu
                            olCMDBarbtnCBAddCBGrp.Visible = false;
                            if (objCBGroupSettings != null) {
                                // Show search button
                                olCMDBarPopUPCBSearch.Visible = true;

                                if (objCBGroupSettings.objCurrCommonSettings.ShowManage) {
                                    olCMDBarbtnCBManage.Visible = true;
                                } else {
                                    olCMDBarbtnCBManage.Visible = false;
                                }
                                if (objCBGroupSettings.objCurrCommonSettings.ShowOverview) {
                                    olCMDBarbtnCBOverview.Visible = true;
                                } else {
                                    olCMDBarbtnCBOverview.Visible = false;
                                }
                            }
                            olCMDBarbtnCBDescription.Visible = true;

                            // Show Search button
                            olCMDBarbtnCBSearch.Visible = true;

                            olCMDBarPopUPCBSearch.Visible = false;
                            olCMDBarPopUPCBManage.Visible = false;
                            olCMDBarPopUPCBOverview.Visible = false;
                        } else {
                            // Remove PDF menu
                            adxCommandBarBtnPDF.Visible = false;
                            // Show the Add new Folder Folder menu
                            olCMDBarbtnCBAddCBGrp.Visible = true;
                            // Hide Search button
                            olCMDBarbtnCBSearch.Visible = false;
                            // Hide Manage and Overview
                            olCMDBarbtnCBManage.Visible = false;
                            // Without a selected CB folder, all single-target buttons are hidden
                            // and the three popups, one entry per group, are shown instead.
                            olCMDBarbtnCBOverview.Visible = false;
                            olCMDBarbtnCBDescription.Visible = false;

                            // Show popup folders (group if calendars) menu 
                            olCMDBarPopUPCBSearch.Visible = true;
                            olCMDBarPopUPCBManage.Visible = true;
                            olCMDBarPopUPCBOverview.Visible = true;

                            cPerCBGroupSettings cpcTempCBGroup;
                            // Each popup button's ControlTag has the tag text removed to get its
                            // dicCBRootFolders key. A button whose tag leaves an empty key is
                            // skipped and keeps its current visibility. A non-empty key that is
                            // not in the dictionary throws, and the catch ends the refresh early.
                            foreach (ADXCommandBarButton rButton in olCMDBarPopUPCBManage.Controls) {
                                string key = rButton.ControlTag.Replace(TagRibCmdManage, "");
                                if (!string.IsNullOrEmpty(key)) {
                                    cpcTempCBGroup = dicCBRootFolders[key];
                                    if (cpcTempCBGroup.objCurrCommonSettings.ShowManage) {
                                        rButton.Visible = true;
                                    } else {
                                        rButton.Visible = false;
                                    }
                                }
                            }
                            // The same rule as for Manage is applied to the Overview popup, using
                            // ShowOverview and its own tag constant.
                            foreach (ADXCommandBarButton rButton in olCMDBarPopUPCBOverview.Controls) {
                                string key = rButton.ControlTag.Replace(TagRibCmdOverview, "");
                                if (!string.IsNullOrEmpty(key)) {
                                    cpcTempCBGroup = dicCBRootFolders[key];
                                    if (cpcTempCBGroup.objCurrCommonSettings.ShowOverview) {
                                        rButton.Visible = true;
                                    } else {
                                        rButton.Visible = false;
                                    }
                                }
                            }
                        }
                    }
                }
                // The browse-network popup follows the same rule as on the ribbon: hidden when the
                // dictionary is empty, shown when it has entries, and untouched when it is null.
                if (dicCBMissingNW != null) {
                    if (dicCBMissingNW.Count == 0) {
                        olCMDBarPopUPCBBrowseNW.Visible = false;
                    }

                    if (dicCBMissingNW.Count > 0) {
                        olCMDBarPopUPCBBrowseNW.Visible = true;
                    }
                }
            } catch (System.Exception exc) {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        #endregion  

        #region Click events

        // Execute Add new CB Folder
        private void adxRbnBtnAddCbGrp_OnClick(object sender, IRibbonControl control, bool pressed) {
            // The ribbon click handlers below only delegate, after the LogAndCheck gate, and wrap
            // the call so that an exception is logged instead of reaching the ribbon.
            if (!taltadex.cCommonFunctions.LogAndCheck("adxRbnBtnAddCbGrp_OnClick", "CBClientTool.AddinModule", "", "")) {
                return;
            }

            try {
                // SelectCBFolderandLoadSettings is called with no check of the current folder; the
                // add button is offered whenever no CB folder is selected.
                SelectCBFolderandLoadSettings();
            } catch (System.Exception exc) {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        // Execute Search, single CB folder selected
        private void adxRbnBtnSearch_OnClick(object sender, IRibbonControl control, bool pressed) {
            if (!taltadex.cCommonFunctions.LogAndCheck("adxRbnBtnSearch_OnClick", "CBClientTool.AddinModule", "", "")) {
                return;
            }

            try {
                // The single-target search is used for both the one-group and the
                // selected-CB-folder cases; the target is resolved inside SearchSingleCBGroup.
                SearchSingleCBGroup();
            } catch (System.Exception exc) {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        // Search a single folder, triggered by adxRbnBtnSearch_OnClick
        private void SearchSingleCBGroup() {
            // Resolves which group to search. A selected CB folder uses its own objEntryID.
            // Otherwise a target exists only when dicCBRootFolders holds exactly one entry; with
            // zero or several entries, or a null dictionary, nothing happens.
            if (!taltadex.cCommonFunctions.LogAndCheck("SearchSingleCBGroup", "CBClientTool.AddinModule", "", "")) {
                return;
            }

            try {
                // There is only one folder that is shown
                if (IsCBFolder) {
                    if (objCBGroupSettings != null) {
                        // objEntryID is used as a dicCBRootFolders key by ShowSearch, so it must
                        // equal the group's root folder EntryID; a value that is not a key makes
                        // ShowSearch do nothing.
                        ShowSearch(objCBGroupSettings.objEntryID);
                    }
                } else {
                    if (dicCBRootFolders != null) {
                        if (dicCBRootFolders.Count == 1) {
                            // locate root folder for the CB group
                            foreach (string strRoot in dicCBRootFolders.Keys) {
                                // The loop only extracts the single key, because dictionary keys
                                // cannot be indexed; the break makes it run once.
                                ShowSearch(strRoot);
                                break;
                            }
                        }
                    }
                }
            } catch (System.Exception exc) {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        // Execute Manage
        private void adxRbnBtnManage_OnClick(object sender, IRibbonControl control, bool pressed) {
            if (!taltadex.cCommonFunctions.LogAndCheck("adxRbnBtnManage_OnClick", "CBClientTool.AddinModule", "", "")) {
                return;
            }

            try {
                // The same routing as Search, ending in ShowManage.
                ManageSingleCB();
            } catch (System.Exception exc) {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }
        // Opens the CB Manage program

        private void ManageSingleCB() {
            // Picks the group exactly as SearchSingleCBGroup does: the selected CB folder's
            // objEntryID, or else the only key in dicCBRootFolders; in any other case nothing is
            // started.
            if (!taltadex.cCommonFunctions.LogAndCheck("ManageSingleCB", "CBClientTool.AddinModule", "", "")) {
                return;
            }
            try {
                // There is only one folder that is shown
                if (IsCBFolder) {
                    if (objCBGroupSettings != null) {
                        ShowManage(objCBGroupSettings.objEntryID);
                    }
                } else {
                    if (dicCBRootFolders != null) {
                        if (dicCBRootFolders.Count == 1) {
                            // locate root folder for the CB group
                            foreach (string strRoot in dicCBRootFolders.Keys) {
                                ShowManage(strRoot);
                                break;
                            }
                        }
                    }
                }
            } catch (System.Exception exc) {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        // Execute Overview
        private void adxRbnBtnOverview_OnClick(object sender, IRibbonControl control, bool pressed) {
            if (!taltadex.cCommonFunctions.LogAndCheck("adxRbnBtnOverview_OnClick", "CBClientTool.AddinModule", "", "")) {
                return;
            }

            try {
                // The same routing as Search and Manage, ending in ShowOverView.
                OverviewSingleCBGroup();
            } catch (System.Exception exc) {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        // Show overview singe calendar group
        private void OverviewSingleCBGroup() {
            if (!taltadex.cCommonFunctions.LogAndCheck("OverviewSingleCBGroup", "CBClientTool.AddinModule", "", "")) {
                return;
            }

            try {
                // There is only one folder that is shown
                if (IsCBFolder) {
                    if (objCBGroupSettings != null) {
                        // Unlike Search and Manage, an empty or null objEntryID is filtered out
                        // here before the lookup.
                        if (!string.IsNullOrEmpty(objCBGroupSettings.objEntryID)) {
                            ShowOverView(objCBGroupSettings.objEntryID);
                        }
                    }
                } else {
                    if (dicCBRootFolders != null) {
                        if (dicCBRootFolders.Count == 1) {
                            // locate root folder for the CB group
                            foreach (string strRoot in dicCBRootFolders.Keys) {
                                // With exactly one group, its key is used even when the selected
                                // folder is not a CB folder.
                                ShowOverView(strRoot);
                                break;
                            }
                        }
                    }
                }
            } catch (System.Exception exc) {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        // Execute Description
        private void adxRbnBtnDiscription_OnClick(object sender, IRibbonControl control, bool pressed) {
            if (!taltadex.cCommonFunctions.LogAndCheck("adxRbnBtnDiscription_OnClick", "CBClientTool.AddinModule", "", "")) {
                return;
            }

            try {
                // ShowDescription checks IsCBFolder itself and shows a message when no CB folder
                // is selected.
                ShowDescription();
            } catch (System.Exception exc) {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }
        #endregion

        #region ShowSearch
        /// <summary>
        /// Opens the search dialog for the group stored under entryID. If the user confirms and the
        /// form returns a target folder in CreateAppIN, a new appointment is created there with the
        /// chosen times and the group's template, and it is shown to the user. An entryID that is
        /// not a key, or a group without common settings, does nothing.
        /// </summary>
        private void ShowSearch(string entryID) {
            if (!taltadex.cCommonFunctions.LogAndCheck("ShowSearch", "CBClientTool.AddinModule", "", "")) {
                return;
            }

            try {
                if (dicCBRootFolders.ContainsKey(entryID)) {
                    cPerCBGroupSettings objTempCBGroup = dicCBRootFolders[entryID];
                    if (objTempCBGroup.objCurrCommonSettings != null) {
                        // The using block disposes the form after the dialog closes, and the
                        // results are read before that.
                        using (frmSearch objfrmSearch = new frmSearch(objTempCBGroup.objCurrCommonSettings)) {
                        objfrmSearch.ShowDialog();
                        if (objfrmSearch.IsOKPressed) {
                            if (objfrmSearch.CreateAppIN != null) {
                                // Only on Outlook 2007 is the active explorer moved to the target
                                // folder before the item is created.
                                if (cCommonFunctions.ObjOutlookVersion == taltadex.cCommonFunctions.OutlookVersion.Outlook2007) {
                                    // Set a new active folder
                                    cCommonFunctions.OutlookApp.ActiveExplorer().CurrentFolder = objfrmSearch.CreateAppIN;
                                }
                                // Make this appointment appear as non CB related
                                AppointmentItem objNewAppitem1 = objfrmSearch.CreateAppIN.Items.Add(OlItemType.olAppointmentItem) as AppointmentItem;
                                // BillingInformation holds the marker string while Start, End and
                                // Body are set and while the item is displayed. It is reset to
                                // empty afterwards, and only when common settings are present.
                                objNewAppitem1.BillingInformation = "ignorewriteevent";
                                // Set Start and End Times
                                objNewAppitem1.Start = objfrmSearch.dteStartTime;
                                objNewAppitem1.End = objfrmSearch.dteEndTime;
                                if (objTempCBGroup.objCurrCommonSettings != null) {
                                    // The new item's body is filled from the group's
                                    // NewItemTemplate before Display opens it.
                                    objNewAppitem1.Body = objTempCBGroup.objCurrCommonSettings.NewItemTemplate;
                                    objNewAppitem1.Display();
                                    objNewAppitem1.BillingInformation = "";
                                }
                                // The COM wrappers for the item and then the target folder are
                                // released explicitly once the item is displayed. After this the
                                // form's CreateAppIN folder object must not be used again.
                                if (objNewAppitem1 != null) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objNewAppitem1);
                                }
                                if (objfrmSearch.CreateAppIN != null) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objfrmSearch.CreateAppIN);
                                }
                            }
                        }
                        }
                    }
                }
            } catch (System.Exception exc) {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }
        #endregion

        #region ShowManage
        /// <summary>
        /// Starts the group's Manage program from its network share. The lookup key is the root
        /// folder EntryID. Nothing runs when the key is unknown, when common settings are missing,
        /// or when NetworkPath is not an existing directory.
        /// </summary>
        private void ShowManage(string entryID) {
            if (!taltadex.cCommonFunctions.LogAndCheck("ShowManage", "CBClientTool.AddinModule", "", "")) {
                return;
            }

            try {
                string networkpath = "";
                // key is the default calendar root folder entryID
                if (dicCBRootFolders.ContainsKey(entryID)) {
                    cPerCBGroupSettings objTempCBGroup = dicCBRootFolders[entryID];
                    if (objTempCBGroup.objCurrCommonSettings != null) {
                        // Directory.Exists returns false for a null, empty or unreachable path, so
                        // an offline share quietly does nothing instead of trying to start a
                        // missing program.
                        if (Directory.Exists(objTempCBGroup.objCurrCommonSettings.objCBFolderInfo.NetworkPath)) {
                            // The path goes through ClearEndSlash before one backslash and the
                            // CBManage name are appended, so the program path is the share folder
                            // joined with that name.
                            networkpath = cCommonFunctions.ClearEndSlash(objTempCBGroup.objCurrCommonSettings.objCBFolderInfo.NetworkPath);
                            cCommonFunctions.ExecuteApplication(networkpath + @"\" + CBCommonCodes.CBStatic.CBManage, "", false);
                        }
                    }
                }
            } catch (System.Exception exc) {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }
        #endregion

        #region ShowOverView
        /// <summary>
        /// Works the same way as ShowManage but starts the CBOverView program. It has the same
        /// checks for an unknown key, missing settings and a missing network directory.
        /// </summary>
        private void ShowOverView(string entryID) {
            if (!taltadex.cCommonFunctions.LogAndCheck("ShowOverView", "CBClientTool.AddinModule", "", "")) {
                return;
            }

            try {
                string networkpath = "";
                // key is the default calendar root folder entryID
                if (dicCBRootFolders.ContainsKey(entryID)) {
                    cPerCBGroupSettings objTempCBGroup = dicCBRootFolders[entryID];
                    if (objTempCBGroup.objCurrCommonSettings != null) {
                        if (Directory.Exists(objTempCBGroup.objCurrCommonSettings.objCBFolderInfo.NetworkPath)) {
                            // The program path is built the same way as for Manage: the cleaned
                            // NetworkPath, one backslash, then CBStatic.CBOverView.
                            networkpath = cCommonFunctions.ClearEndSlash(objTempCBGroup.objCurrCommonSettings.objCBFolderInfo.NetworkPath);
                            cCommonFunctions.ExecuteApplication(networkpath + @"\" + CBCommonCodes.CBStatic.CBOverView, "", false);
                        }
                    }
                }
            } catch (System.Exception exc) {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }
        #endregion

        #region ShowDescription
        /// <summary>
        /// Shows the description of the selected CB calendar, and otherwise tells the user to
        /// select a CB folder. The calendar name is read from the explorer's current folder, not
        /// from the folder given to LoadCBGroupSettings, so the two can differ if the selection
        /// changed without a reload.
        /// </summary>
        private void ShowDescription() {
            if (!taltadex.cCommonFunctions.LogAndCheck("ShowDescription", "CBClientTool.AddinModule", "", "")) {
                return;
            }

            try {
                if (IsCBFolder) {
                    cCBOutlookCode objSS = new cCBOutlookCode();
                    // Check if Monitor Calendar or Calendar.txt is missing
                    if (this.objCBGroupSettings != null) {
                        // A new folder reference is fetched from the active explorer here; it is
                        // released further down once the description has been shown.
                        MAPIFolder objTempFolder = cCommonFunctions.OutlookApp.ActiveExplorer().CurrentFolder;
                        // This GetCurrentCalendarName overload takes no shared-folder flag, unlike
                        // the call in LoadCBGroupSettings.
                        string strCurrCBCaption = objCB2010.GetCurrentCalendarName(objCBGroupSettings, objTempFolder);

                        // Make sure to run in CB Calendar mode
                        objSS.ShowCalendarDescription(strCurrCBCaption, objCBGroupSettings.objRootFolder, objCBGroupSettings.objCurrCommonSettings.objCBFolderInfo.NetworkPath);
                        // Only the folder wrapper fetched here is released. objCBGroupSettings and
                        // its root folder stay in use by the rest of the add-in.
                        if (objTempFolder != null) {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(objTempFolder);
                        }
                    }
                } else {
                    // The message text comes from the language object in CBStatic, so it follows
                    // the user's language setting.
                    cCommonFunctions.ShowMessageBox(CBStatic.objLang.LNGDESCSELECTCBFOLDER, MessageBoxButtons.OK);
                }
            } catch (System.Exception exc) {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }
        #endregion
    }
}
