/*
 * Where a product keeps its shared data: an Access file, a SQL Server database, a SharePoint site or
 * web services. Saved as JSON by the settings (JavaScriptSerializer) and read from older XML settings.
 * The folders name the store types differently; names of one store share one value.
 */
using System;
using System.Diagnostics;
using System.Xml;

namespace taltadex
{
    public class cConnectionInfo
    {
        public enum DBConnectionType
        {
            AccessConnection = 0, Access = 0, MSAccess = 0, AccessMDB = 0, Accsess = 0, OLEDB = 0, MSAccess2003 = 0,
            SQLConnection = 1, SQL = 1, SQLServer = 1, MSSqlServer = 1, MSSQLServer = 1, Sqlserver = 1, SQLDB = 1, MSAccess2007 = 1,
            SPConnection = 2, SP = 2, SharePoint = 2, SharePoint2010 = 2,
            WebServices = 3
        }

        public DBConnectionType ConnectionType { get; set; }
        /// <summary>Connection string, Access file path or SharePoint site URL.</summary>
        public string StrConnectionDBPath { get; set; }
        public string DatabaseName { get; set; }
        public string DBUserName { get; set; }
        public string DBPassword { get; set; }
        public string SPDomain { get; set; }
        public cCommonFunctions.enmSPAuthType SPAuthentication { get; set; }
        public bool IsNewDataBase { get; set; }

        /// <summary>
        /// Fills the properties from the child elements (named like the properties) of the first
        /// ConnectionInfo element; DBPassword is stored encrypted with strCryptoKey.
        /// </summary>
        public void FromXML(XmlNodeList objNodes, string strCryptoKey)
        {
            if (!cCommonFunctions.LogAndCheck("FromXML", "taltadex.cConnectionInfo", "", "")) return;
            try
            {
                if (objNodes == null || objNodes.Count == 0) return;
                foreach (XmlNode objNode in objNodes.Item(0).ChildNodes)
                {
                    string strValue = objNode.InnerText;
                    switch (objNode.Name)
                    {
                        case "ConnectionType": ConnectionType = (DBConnectionType)Enum.Parse(typeof(DBConnectionType), strValue, true); break;
                        case "StrConnectionDBPath": StrConnectionDBPath = strValue; break;
                        case "DatabaseName": DatabaseName = strValue; break;
                        case "DBUserName": DBUserName = strValue; break;
                        case "DBPassword": DBPassword = new cCryptographer(strCryptoKey).Decrypt(strValue); break;
                        case "SPDomain": SPDomain = strValue; break;
                        case "SPAuthentication": SPAuthentication = (cCommonFunctions.enmSPAuthType)Enum.Parse(typeof(cCommonFunctions.enmSPAuthType), strValue, true); break;
                        case "IsNewDataBase": IsNewDataBase = Convert.ToBoolean(strValue); break;
                    }
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
