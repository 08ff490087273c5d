/*
 * Keeps a list of attendees, each a name and a company, keyed by lower-cased name. FromString
 * parses tab-separated name and company lines into the list. FromStringRemoveDeleted keeps only
 * names that are also in a master list. ToString writes the list back in the same line format, so
 * the text can round-trip, and both parsers re-sort by name so ToString emits names in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace CBCommonCodes
{
    public class cAttendee
    {
        public String Name { get; set; }
        public String Company { get; set; }
    }
    public class cAttendees
    {
        /// <summary>
        /// Keys are lower-cased names, so 'Ann' and 'ann' count as one attendee and the first
        /// occurrence wins.
        /// </summary>
        public Dictionary<string,cAttendee> DicList;
        private string _AttendeesCaption;
        public string AttendeesCaption
        {
            get
            {
                return _AttendeesCaption;
            }
            set
            {
                _AttendeesCaption = value;
            }
        }
        public cAttendees()
        {
            // The caption defaults to the language's attendees text and can be replaced through
            // the setter.
            _AttendeesCaption = CBStatic.objLang.LNGATTENDEES;
            DicList = new Dictionary<string, cAttendee>();
        }
        /// <summary>
        /// Unlike FromString, this adds to the existing list, and only names found in the master
        /// list are added. The stored object is the master's, so the master's company replaces the
        /// one in the text.
        /// </summary>
        public void FromStringRemoveDeleted(string strAttendees,cAttendees objMasterAttendees)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("FromStringRemoveDeleted", "CBCommonCodes.cAttendees"
                , "", "")) return;
            try
            {
                if(!String.IsNullOrEmpty(strAttendees))
                {
                    // Splitting on each newline character turns every CRLF into an extra empty
                    // entry between lines, and the empty check skips it.
                    string[] Attendees = strAttendees.Split(Environment.NewLine.ToCharArray());
                    cAttendee objAttendee;
                    for(int i=0;i<=Attendees.GetUpperBound(0);i++)
                    {
                        String Participent = Attendees[i];
                        if(Participent != "")
                        {
                            string[] strAttendee = Participent.Split("\t".ToCharArray());
                            objAttendee = new cAttendee();
                            objAttendee.Name = strAttendee[0];
                            // A line with no tab has no second field and throws; the catch logs it
                            // and parsing stops, keeping the entries already added and skipping
                            // the re-sort.
                            objAttendee.Company = strAttendee[1];
                            if (!DicList.ContainsKey(objAttendee.Name.ToLower()))
                            {
                                if(objMasterAttendees.DicList.ContainsKey(objAttendee.Name.ToLower()))
                                {
                                    cAttendee objMasterAttendee = objMasterAttendees.DicList[objAttendee.Name.ToLower()];
                                    DicList.Add(objAttendee.Name.ToLower(), objMasterAttendee);
                                }
                            }
                        }
                        
                    }
                    // Rebuilding the dictionary in Name order relies on the new dictionary
                    // enumerating in insertion order, which sets the output order of ToString.
                    DicList = DicList.OrderBy(k => k.Value.Name).ToDictionary(k => k.Key,k => k.Value);
                }
            }
            catch(Exception ex)
            {
                taltadex.cErrorHandling ErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);  
            }
        }
        public void FromString(string strAttendees)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("FromString", "CBCommonCodes.cAttendees"
                , "", "")) return;
            // The list is replaced first, so a parse failure leaves only the entries read before
            // it.
            DicList = new Dictionary<string, cAttendee>();
            try
            {
                if (!String.IsNullOrEmpty(strAttendees))
                {
                    string[] Attendees = strAttendees.Split(Environment.NewLine.ToCharArray());
                    cAttendee objAttendee;
                    for (int i = 0; i <= Attendees.GetUpperBound(0); i++)
                    {
                        String Participent = Attendees[i];
                        if (Participent != "")
                        {
                            string[] strAttendee = Participent.Split("\t".ToCharArray());
                            objAttendee = new cAttendee();
                            objAttendee.Name = strAttendee[0];
                            objAttendee.Company = strAttendee[1];
                            if (!DicList.ContainsKey(objAttendee.Name.ToLower()))
                            {
                                DicList.Add(objAttendee.Name.ToLower(), objAttendee);
                            }
                        }
                        
                    }
                    DicList = DicList.OrderBy(k => k.Value.Name).ToDictionary(k => k.Key, k => k.Value);
                }
            }
            catch(Exception ex)
            {
                taltadex.cErrorHandling ErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);          
            }
        }
        /// <summary>
        /// Writes each entry as name, tab, company and a newline. For 'Ann'/'Acme' and 'Bob'/'Beta'
        /// this gives two lines, and FromString reads them back to the same keys.
        /// </summary>
        public override string ToString()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("ToString", "CBCommonCodes.cAttendees"
                , "", "")) return "";
            cAttendee objAttendee;
            String strReturn = "";
            try
            {
                foreach (String strkey in DicList.Keys)
                {
                    objAttendee = DicList[strkey];
                    strReturn += objAttendee.Name + "\t" + objAttendee.Company + Environment.NewLine;
                }
            }
            catch(Exception ex)
            {
                taltadex.cErrorHandling ErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);  
            }
            return strReturn;
        }
    }
}
