/*
 * Plain data holders for search results and search field definitions: a found item carries its
 * Outlook identifiers and flags plus a dictionary of per-property results, each recording a value,
 * whether it was found and the regex groups that matched.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Outlook;
namespace taltadex
{
    class cHTMLFoundItem
    {
        public string EntryID { get; set; }
        public string StoreId { get; set; }
        public Dictionary<string, cHTMLPropertyBag> dicProptryBag { get; set; }

        public OlImportance Importance { get; set; }
        public bool HasAttachment { get; set; }
        public bool UnRead { get; set; }

        public cHTMLFoundItem()
        {
            // Created here so callers can add property results straight away without a null check.
            dicProptryBag = new Dictionary<string, cHTMLPropertyBag>();
        }
    }
    public class cHTMLPropertyBag
    {
        public string PropertyName { get; set; }
        public string PropertyValue { get; set; }
        public bool IsFound { get; set; }
        /// <summary>
        /// Left null until a caller assigns the groups of a regex match.
        /// </summary>
        public GroupCollection RegexFindGroup { get; set; }
    }
    public class cSearchFiled
    {
        public enum SearchDataType
        {
            FHString,
            FHIntOLNumber,
            FHDate,
            FHYesNo,
            FHIntOLInt,
            /// <summary>
            /// Each alias takes the value of one of the five base members, so dtDecimal and Double
            /// both equal FHIntOLNumber and compare equal to it.
            /// </summary>
            dtText = FHString, STRING = FHString, String = FHString, dtDecimal = FHIntOLNumber, Double = FHIntOLNumber,
            dtDate = FHDate, DateTime = FHDate, dtBoolean = FHYesNo, BOOLEAN = FHYesNo, Bool = FHYesNo,
            dtInteger = FHIntOLInt, INTEGER = FHIntOLInt, Int = FHIntOLInt
        }
        public string DisplayName { get; set; }
        public string ValueName { get; set; }
        public SearchDataType FieldDataType { get; set; }
        public Boolean IsCustomField { get; set; }
        public Boolean IsHiddenField { get; set; }
    }
}
