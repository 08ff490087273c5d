/*
 * Holds a snapshot of one Outlook appointment, adding booking, host, participant and audit fields
 * to the shared appointment type. ReadFromOutlookAppItem fills it from a live item, pulling in the
 * booking text, the notes and custom user properties. cAddChangedLog compares two such snapshots
 * to find edits.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
namespace CBCommonCodes
{
    public class cAppItemProperties : taltadex.cKAppointment
    {
        public int ParentID { get; set; }   
        public String Project { get; set; }
        public String Booking { get; set; }
        public String ModifiedBy { get; set; }
        public String CreatedBy { get; set; }
        public String Host { get; set; }
        public String HostEmail { get; set; }
        public Int64 NumberOfParticipants { get; set; }
        public String Participants { get; set; }
        public bool IsShortDuration { get; set; }
        public string BookedBy { get; set; }
        public int color { get; set; }
        public List<cRecurringException> lstExeptions { get; set; }
        public cAppItemProperties()
        {
            // Created here so the exception list is never null on a new instance.
            lstExeptions = new List<cRecurringException>();
        }
        /// <summary>
        /// Fills the properties from the item. It returns without changes when the LogAndCheck gate
        /// fails; any exception is logged and swallowed, and the fields already set stay in place.
        /// </summary>
        public void ReadFromOutlookAppItem(ref _AppointmentItem ouiAppItem,cSettings objCommonSettig)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("ReadFromOutlookAppItem", "CBCommonCodes.cAppItemProperties"
                , "", "")) return;
            try
            {
            
                taltadex.cOutlookCode ouoCode = new taltadex.cOutlookCode();
                cOutlookBooking objOrders = new cOutlookBooking(objCommonSettig);
                objOrders.GetAppData(ouiAppItem);
                Booking = objOrders.Orders.OrdersString();
                EntryID = ouiAppItem.EntryID;
                taltadex.cRedemption objRedemption = new taltadex.cRedemption();
                Body = objRedemption.GetAppointmentnotes(ouiAppItem); 
                // Null Subject, Body, Project and Location become empty strings, so the trimmed
                // comparisons in cAddChangedLog do not throw on snapshots read here.
                if (String.IsNullOrEmpty(Body))
                {
                    Body = "";
                }
                EndDate = ouiAppItem.End;
                // ModifiedBy is set to the current user, not to a value read from the item.
                ModifiedBy = taltadex.cCommonFunctions.CurrentUser;
                Start = ouiAppItem.Start;
                if (!String.IsNullOrEmpty(ouiAppItem.Subject))
                {
                    Subject = ouiAppItem.Subject;
                }
                else
                {
                    Subject = "";
                }
                if (!String.IsNullOrEmpty(ouiAppItem.Categories))
                {
                    this.Project = ouiAppItem.Categories;
                }
                else Project = "";
                ModifiedDate = ouiAppItem.LastModificationTime;
                CreatedDate = ouiAppItem.CreationTime;

                // The third argument is passed as the default for each custom property: the
                // current user for the creator, empty text for the host and 0 for the participant
                // count.
                CreatedBy = ouoCode.getOutlookItemUserPropety(ouiAppItem, "SafeOrganizer", taltadex.cCommonFunctions.CurrentUser, OlUserPropertyType.olText);
                Host = ouoCode.getOutlookItemUserPropety(ouiAppItem, "CBUPHOST", "", OlUserPropertyType.olText);
                NumberOfParticipants = ouoCode.getOutlookItemUserPropety(ouiAppItem, "CBUPNumberOfParticipants", 0, OlUserPropertyType.olInteger);
                if (!String.IsNullOrEmpty(ouiAppItem.Location))
                {
                    Location = ouiAppItem.Location;
                }
                else
                {
                    Location = "";
                }
               
           
            }
            catch (System.Exception ex)
            {
                taltadex.cErrorHandling ErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }
    }
}
