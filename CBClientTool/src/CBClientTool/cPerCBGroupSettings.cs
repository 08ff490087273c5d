/*
 * Holds the per-group state for a CB group: the group's settings object and a root Outlook folder
 * whose items are watched. Setting objRootFolder caches that folder's Items collection and
 * subscribes to its ItemChange event. When a changed post titled "Settings" was last modified by
 * another user, the settings are reloaded. If the calendar count then differs, the group load runs
 * again; errors are swallowed.
 */
using System;
using System.Linq;
using Outlook = Microsoft.Office.Interop.Outlook;
using taltadex;
using CBCommonCodes;

namespace CBClientTool
{
    public partial class cPerCBGroupSettings
    {
        /// <summary>
        /// Held in a field so the Items object carrying the ItemChange subscription stays
        /// referenced; a COM event source kept only in a local can be collected and stop raising
        /// events.
        /// </summary>
        Outlook.Items objRootItems;
        Outlook.MAPIFolder _objRootFolder;

        public string objEntryID { get; set; } // This allow to identify the user folder configed by the grp manager

        /// <summary>
        /// The settings of the CB group
        /// </summary>
        public cSettings objCurrCommonSettings { get; set; }

        public Outlook.MAPIFolder objRootFolder
        {
            get
            {
                return _objRootFolder;
            }
            set
            {
                _objRootFolder = value;
                objRootItems = value.Items;
                objRootItems.ItemChange += objRootItems_ItemChange;
            }
        }

        private void objRootItems_ItemChange(object Item)
        {
            try
            {
                if (Item != null)
                {
                    if (Item is Outlook._PostItem)
                    {
                        cOutlookCode objOLCode;
                        string strByGrpSettings;

                        Outlook._PostItem objPost;

                        objPost = Item as Outlook._PostItem;
                        
                        if (objPost.Subject == "Settings") // This may be a Setting item!
                        {
                            objOLCode = new cOutlookCode();

                            strByGrpSettings = objOLCode.getOutlookItemUserPropety(objPost, "SettingsModifiedby", "", Outlook.OlUserPropertyType.olText);
                            // Changes saved by the current user are ignored, so a user's own
                            // settings edit does not reload the group.
                            if (strByGrpSettings != cCommonFunctions.CurrentUser)
                            {
                                int intPrevCalendars;

                                // The count is read before the reload so the two counts can be
                                // compared: for example, 3 calendars before and 4 after reruns the
                                // group load, while an edit that leaves 3 does not.
                                intPrevCalendars = objCurrCommonSettings.Calendars.Count;
                                objCurrCommonSettings.GetSettings(false, false, true); // Group manager only item.

                                // This should change whenever a calendar in the group is added deleted or in any case changed.
                                if (intPrevCalendars != objCurrCommonSettings.Calendars.Count)
                                {
                                    CBStatic.RunCBLoadGroup(AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
                                }

                            }
                        }
                        
                        
                    }
                }
            }
            catch
            {
            }
        }



    }
}
