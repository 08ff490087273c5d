/*
 * Writes a readable change log for appointments. CreateChangeLog compares two cAppItemProperties
 * snapshots and collects the captions of the fields that differ into shared instance state. When
 * any field differs it calls WriteText, which formats one entry and passes it to AddChanges to
 * append to a monthly file under the network path. The constructor fixes the calendar name,
 * network path and settings; ChangedProperties is filled by CreateChangeLog and cleared by
 * WriteText, so one instance can log successive edits.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Web.Script.Serialization;
namespace CBCommonCodes
{
    public class cAddChangedLog
    {
        private string strCalendarName;
        private string strNetworkPath;
        /// <summary>
        /// Header values taken from the current snapshot by CreateChangeLog and read by WriteText;
        /// they hold only the latest comparison.
        /// </summary>
        private string Subject;
        private string CreateDate;
        private string StartDate;
        private string CreatedBy;
        private string ModifiedBy;
        private string ModifiedDate;
        /// <summary>
        /// Semicolon-separated captions of the changed fields; it builds up across the checks in
        /// CreateChangeLog and WriteText resets it to empty after use.
        /// </summary>
        private string ChangedProperties;
        private cSettings _ObjCommonSettings;
        private String strSaperator = ";";
        public cAddChangedLog(string CurrentCalendarName,string _strNetworkPath,cSettings CommonSettings)
        {
            strCalendarName = CurrentCalendarName;
            strNetworkPath = _strNetworkPath;
            _ObjCommonSettings = CommonSettings;
        }
        /// <summary>
        /// Appends text to the log file and returns true only when something was written; an empty
        /// network path, empty text or any I/O exception gives false.
        /// </summary>
        public bool AddChanges(String Lines)
        {
            try
            {
                Boolean Succeeded = false;
                if (String.IsNullOrEmpty(strNetworkPath))
                {
                    return false;
                }
                String Folder = strNetworkPath+"\\Change log";
                // The Change log subfolder is created on first use so that the writer below does
                // not fail on a missing directory.
                if (!System.IO.Directory.Exists(Folder))
                {
                    System.IO.Directory.CreateDirectory(Folder);
                }
                // One file per calendar per month: for calendar Room1 in the third month the name
                // is Room1_3_ followed by the year, and the month is not zero-padded.
                String StrFilePath = Folder + "\\" + strCalendarName +"_"+System.DateTime.Now.Month.ToString()+"_"+System.DateTime.Now.Year.ToString() +".log";
                if(!String.IsNullOrEmpty(Lines))
                {
                    // Opens in append mode with UTF-16 encoding, so each call adds to the month's
                    // file instead of replacing it.
                    using (System.IO.StreamWriter f1 = new System.IO.StreamWriter(StrFilePath, true,System.Text.Encoding.Unicode))
                    {
                        f1.Write(Lines);
                    }
                    Succeeded = true;
                }               
                else
                {
                    return false;
                }
                return Succeeded;
            }
            catch 
            {
                return false;
            }
        }
        /// <summary>
        /// Returns true when the snapshots differ in at least one tracked field, after a log entry
        /// has been attempted.
        /// </summary>
        public bool CreateChangeLog(cAppItemProperties objCurrent,cAppItemProperties objOld)
        {
            try
            {
                bool Changes = false;
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // Identical JSON serialisations mean nothing changed, so the method returns before
                // it touches the captured state.
                if(serializer.Serialize(objCurrent) == serializer.Serialize(objOld))
                {
                    return false;
                }

                CreatedBy = objCurrent.CreatedBy;
                ModifiedBy = objCurrent.ModifiedBy;
                Subject = objCurrent.Subject;
                CreateDate = objCurrent.CreatedDate.ToString();
                StartDate = objCurrent.Start.ToString();
                // The logged modification time is the moment of logging, not the item's own
                // ModifiedDate.
                ModifiedDate = DateTime.Now.ToString();

                // Text fields are compared case-insensitively after trimming, so 'Team Meeting '
                // against 'team meeting' is not a change; a null field throws, the catch handles
                // it and the method returns false.
                if(objCurrent.Subject.ToLower().Trim() != objOld.Subject.ToLower().Trim())
                {
                    ChangedProperties += CBStatic.objLang.LNGSUBJECT+strSaperator;
                }
                if(objCurrent.Body.ToLower().Trim() != objOld.Body.ToLower().Trim())
                {
                    ChangedProperties += CBStatic.objLang.LNGBODY+strSaperator;
                }
                if(objCurrent.Project.ToLower().Trim() != objOld.Project.ToLower().Trim())
                {
                    ChangedProperties += _ObjCommonSettings.ProjectCaption+strSaperator;
                }
                if(objCurrent.Booking.ToLower().Trim() != objOld.Booking.ToLower().Trim())
                {
                    ChangedProperties += CBStatic.objLang.LNGSUPPLY+strSaperator;
                }             
                if(objCurrent.Location.ToLower().Trim() != objOld.Location.ToLower().Trim())
                {
                    ChangedProperties += CBStatic.objLang.LNGLOCATION+strSaperator;
                }               
                // Times, host and participant count are compared exactly, and the Host comparison
                // is case-sensitive.
                if(objCurrent.Start != objOld.Start)
                {
                    ChangedProperties += CBStatic.objLang.LNGSTARTTIME+strSaperator;
                }
                if(objCurrent.EndDate != objOld.EndDate)
                {
                    ChangedProperties += CBStatic.objLang.LNGENDTIME+strSaperator;
                }
                if(objCurrent.Host != objOld.Host)
                {
                    ChangedProperties += _ObjCommonSettings.Hosts.HostCaption +strSaperator;
                }
                if(objCurrent.NumberOfParticipants != objOld.NumberOfParticipants)
                {
                    // The [ATTENDEES] token in the language text is replaced by the configured
                    // attendee caption, so the logged name follows the settings.
                    ChangedProperties += CBStatic.objLang.LNGNUMBEROFPARTICIPANTS.Replace("[ATTENDEES]",_ObjCommonSettings.Attendees.AttendeesCaption);
                }
               

                // If the serialisations differ only in untracked fields, ChangedProperties stays
                // empty, nothing is written and false is returned.
                if(!String.IsNullOrEmpty(ChangedProperties))
                {
                    WriteText();
                    // Set whether or not the file write succeeds, because the result of WriteText
                    // is not checked.
                    Changes = true;
                }
                return Changes;
            }
            catch(Exception ex)
            {
                taltadex.cErrorHandling ErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return false;
            }
        }
        /// <summary>
        /// Formats one entry between two dashed lines that carry the modification time. It lists
        /// the subject, creator, creation time, start, modifier and changed fields, then returns
        /// the result of AddChanges.
        /// </summary>
        private bool WriteText()
        {
            try
            {
                StringBuilder Message = new StringBuilder();
                String strWriteText = "";
                Message.Append("----------------------------- "+CBStatic.objLang.LNGMODIFIEDDATE+": " + ModifiedDate+" -----------------------------" + Environment.NewLine);
                Message.Append("" +CBStatic.objLang.LNGSUBJECT+": " + Subject + Environment.NewLine);
                Message.Append("" +CBStatic.objLang.LNGCREATEDBY+": " + CreatedBy + Environment.NewLine);
                Message.Append("" +CBStatic.objLang.LNGCREATEDAT+": " + CreateDate + Environment.NewLine);
                Message.Append("" +CBStatic.objLang.LNGSTARTDATE+": " + StartDate + Environment.NewLine);
                Message.Append("" +CBStatic.objLang.LNGMODIFIEDBY+": " + ModifiedBy + Environment.NewLine);
                Message.Append("" +CBStatic.objLang.LNGMODIFIEDDATE+": " + ModifiedDate + Environment.NewLine);      
                if(!String.IsNullOrEmpty(ChangedProperties)) Message.Append(""+CBStatic.objLang.LNGCHANGEDPROPERTIES+": " + ChangedProperties + Environment.NewLine);
                // Cleared here so that the next CreateChangeLog on this instance starts with no
                // changes.
                ChangedProperties = "";
                Message.Append("----------------------------- "+CBStatic.objLang.LNGMODIFIEDDATE+": " + ModifiedDate+" -----------------------------" + Environment.NewLine);
                Message.Append(Environment.NewLine);
                strWriteText = Message.ToString();
                Message = null;
                return AddChanges(strWriteText);
            }
            catch(Exception ex)
            {
                taltadex.cErrorHandling ErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return false;
            }
        }
    }
    }
