/*
 * Turns BeforeItemMove notifications from the watched folder objFol into two events. A move whose
 * target has the same EntryID as objFol counts as a drag and drop within that folder: the item's
 * EntryID is stored, and a 500 ms Windows Forms timer later raises ItemDragDroped with it. Any
 * other move, including one with a null target, raises ItemDeleted, and its handlers may cancel
 * the move.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;
using System.Diagnostics;
using System.Windows.Forms;

namespace taltadex
{
    public partial class cDeleteMonitor
    {
        ~cDeleteMonitor()
        {
            DetechDeleteItemEvent();
        }

        public delegate void ItemDeleteCallBack(object Item, ref bool CancleDelete);
        public event ItemDeleteCallBack ItemDeleted;

        public delegate void ItemDragDropedInSameFolder(String ItemEntryID);
        public event ItemDragDropedInSameFolder ItemDragDroped;

        Folder objFol;
        Timer objDragGropItem;
        String DragDropObjectEntryID;

        private void objFol_BeforeItemMove(object Item, MAPIFolder MoveTo, ref bool Cancel)
        {
            // When cCommonFunctions.LogAndCheck returns false, the move goes ahead without either
            // event.
            if (!cCommonFunctions.LogAndCheck("objFol_BeforeItemMove", "taltadex.cDeleteMonitor", "", "")) return;
            try
            {
                DragDropObjectEntryID = "";

                if (MoveTo != null)
                {
                    if (objFol.EntryID == MoveTo.EntryID)
                    {
                        DragDropObjectEntryID = Convert.ToString(
                                                            Item.GetType().InvokeMember(
                                                            "EntryID",
                                                            System.Reflection.BindingFlags.GetProperty, null,
                                                            Item, null));
                        
                        // Any earlier timer is disposed so only one tick is pending; a second
                        // same-folder move within 500 ms replaces the stored EntryID and starts
                        // the timing again.
                        if (objDragGropItem != null) objDragGropItem.Dispose();
                        objDragGropItem = null;
                        objDragGropItem = new Timer();
                        objDragGropItem.Interval = 500;
                        objDragGropItem.Tick += new EventHandler(objDragGropItem_Tick);
                        objDragGropItem.Enabled = true ;
                        // Same-folder moves never reach ItemDeleted and are never cancelled.
                        return;
                    }
                }

                Boolean CancleDelete = false;
                if (ItemDeleted != null)
                {
                    ItemDeleted(Item, ref CancleDelete);
                    // Cancel changes only when a handler asks to cancel; otherwise it keeps the
                    // value it came in with.
                    if (CancleDelete)
                    {
                      Cancel = CancleDelete;

                    }
                }
            }
            catch (Exception e)
            {
                // Errors go to cErrorHandling and are not rethrown, so the move is not cancelled
                // by a failure.
                cErrorHandling myError = new cErrorHandling(new StackTrace(1, true), e, false);
            }
         
        }

        void objDragGropItem_Tick(object sender, EventArgs e)
        {
            try
            {
                // Disabling first makes the timer fire once per move. The stored EntryID is then
                // cleared, so a later tick with nothing pending raises no event, and any exception
                // is swallowed.
                objDragGropItem.Enabled = false;
                if (!String.IsNullOrEmpty(DragDropObjectEntryID))
                    if (ItemDragDroped != null)
                    {
                        ItemDragDroped(DragDropObjectEntryID);
                    }
                DragDropObjectEntryID = "";
            }
            catch
            { }
        }
    }
}
