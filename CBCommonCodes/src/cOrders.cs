/*
 * Collects the order rows of one booking and keeps a running total of their cost. Add looks up the
 * row's lowercased item description first in the settings' Supply table and then in SupplyRemvoed.
 * Only a match in either table is stored and priced, so an item in neither is dropped without
 * notice. Rows are keyed by their position as a string, "1", "2" and so on. OrdersString turns the
 * rows back into tab-separated lines. Both methods first call LogAndCheck and return early when it
 * gives false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using taltadex;

namespace CBCommonCodes
{
    public class cOrders
    {
        cSettings _objCommonSettings;
        /// <summary>
        /// Running total of NumberOfItems times the item's Rate for each row accepted by Add;
        /// replacing OrderRows through its setter leaves it unchanged.
        /// </summary>
        public decimal OrderSum;
        private Dictionary<string, cOrderRow> objOrderRows;

        public cOrders(cSettings objCommonSettings)
        {
            objOrderRows = new Dictionary<string, cOrderRow>();
            _objCommonSettings = objCommonSettings;
        }
        public Dictionary<string, cOrderRow> OrderRows
        {
            get { return objOrderRows; }
            set { objOrderRows = value; }

        }
        public void Add(cOrderRow OrderRow)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("Add", "CBCommonCodes.cOrders", taltadex.cCommonFunctions.EventLogName(_objCommonSettings.strAppPath), taltadex.cCommonFunctions.EventLogList)) return;

            try
            {
                cSupplyItem objSupplyItem = null;

                if (_objCommonSettings.Supply.ContainsKey(OrderRow.ItemDescription.ToLower()))
                {

                    objSupplyItem = _objCommonSettings.Supply[OrderRow.ItemDescription.ToLower()];
                    // The key is the current count plus one, so the first row gets "1" and the
                    // third gets "3".
                    objOrderRows.Add(Convert.ToString(objOrderRows.Count + 1), OrderRow);
                    // The row is stored before Rate is parsed, so if parsing throws, the row stays
                    // in OrderRows without adding to OrderSum; for example, 3 items at a Rate of
                    // "2.50" add 7.50.
                    OrderSum = OrderSum + ((decimal)OrderRow.NumberOfItems * decimal.Parse(objSupplyItem.Rate));
                }
                else if (_objCommonSettings.SupplyRemvoed.ContainsKey(OrderRow.ItemDescription.ToLower()))
                {
                    objSupplyItem = _objCommonSettings.SupplyRemvoed[OrderRow.ItemDescription.ToLower()];
                    objOrderRows.Add(Convert.ToString(objOrderRows.Count + 1), OrderRow);
                    OrderSum = OrderSum + ((decimal)OrderRow.NumberOfItems * decimal.Parse(objSupplyItem.Rate));
                }
            }
            catch (Exception ex)
            {
                // The error is passed to cErrorHandling and not rethrown, so the caller gets no
                // sign that the row was skipped.
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);

            }

        }
        public string OrdersString()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("OrdersString", "CBCommonCodes.cOrders", taltadex.cCommonFunctions.EventLogName(_objCommonSettings.strAppPath),
                                                taltadex.cCommonFunctions.EventLogList))
                return "";

            try
            {
                string strTemp = "";

                cOrderRow objOrderRow = null;
                foreach (string objKey in objOrderRows.Keys)
                {
                    objOrderRow = objOrderRows[objKey];
                    // Each line is the description, a tab, the count and a newline; for example, a
                    // row for "Tea" with 2 items gives "Tea", a tab, "2", then NewLine.
                    strTemp = strTemp + objOrderRow.ItemDescription + "\t" + objOrderRow.NumberOfItems + System.Environment.NewLine;
                }
                return strTemp;
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);

                return "";
            }

        }
    }
}
