/*
 * Holds the settings shared by every RENTERA computer: folder, proxy, database connection, projects,
 * phases, responsibles and extra values. The whole object is written to a JSON text file by
 * SaveJSonSettings, and the older XML file is read by GetSettings. GetJSonSettings reads the JSON
 * file, and when only the XML file exists it loads the XML and saves it as JSON first.
 * SetDictionariesfromArray copies the project, phase, responsible and extra-value arrays into the
 * id-keyed dictionaries on RENTERAStatic, so it must run after the arrays are loaded or sorted. Every
 * method first asks cCommonFunctions.LogAndCheck and returns a default when it answers false, and
 * it hands any exception to cErrorHandling instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Xml;
using taltadex;
namespace SyvaNia
{
    /// <summary>
    /// These Settings are common for all RENTERA computers
    /// They are stored in Program Data folder
    /// </summary>
    public class cCommonSettings
    {
        /// <summary>
        /// SaveJSonSettings maps RENTERAStatic.objOtherSettings.TaskSize 1 to small and any other
        /// number to large, so only these two values are ever set there.
        /// </summary>
        public enum enumTaskSize
        {
            small = 1,
            large = 2,
            tsSmall = 1, tsLarge = 2,
        }

        /// <summary>
        /// Public fields are serialized by JavaScriptSerializer together with the public
        /// properties, so objRegStatus and objDicRegistration also end up in the JSON file.
        /// </summary>
        public taltadex.cCommonFunctions.RegStatus objRegStatus;
        /// <summary>
        /// GetSettings replaces this with a new instance filled from the XML ConnectionInfo
        /// element. SaveJSonSettings encrypts its DBPassword just for the write and decrypts it
        /// afterwards.
        /// </summary>
        public taltadex.cConnectionInfo objConnectionInfo;
        /// <summary>
        /// Being private, this is not serialized; it holds the XmlDocument loaded by GetSettings
        /// and is read only there.
        /// </summary>
        private XmlDocument objSettings;
        public Dictionary<string, string> objDicRegistration;

        /// <summary>
        /// The constructor sets this to large, and SaveJSonSettings overwrites it from
        /// RENTERAStatic.objOtherSettings before each save.
        /// </summary>
        public enumTaskSize TaskSize { get; set; }
        public bool ShowPriority { get; set; }
        public bool Showextravalue { get; set; }

        /// <summary>
        /// Folder that will be part of ProjectID
        /// </summary>
        public string strfolderStoreId { get; set; }
        /// <summary>
        /// Folder Path
        /// </summary>
        public string strfolderPath { get; set; }
        /// <summary>
        /// Folder id for folder
        /// </summary>
        public string strfolderEntryId { get; set; }

        /// <summary>
        /// Values match the registry ProxyEnable number and the XML ProxyStatus number, and both
        /// are cast straight to this enum.
        /// </summary>
        public enum ProxyEnabled
        {
            ProxyDisable = 0,
            ProxyEnable = 1,
        }

        /// <summary>
        /// Proxy Host
        /// </summary>
        public string ProxyHOST { get; set; }
        /// <summary>
        /// Proxy Port
        /// </summary>
        public string ProxyPort { get; set; }
        /// <summary>
        /// if ProxyUseIE is set to Yes, then the next settings will be ignored.
        /// Set to 1 if you are bothered by the next setting are not working
        /// </summary>
        public int ProxyUseIE { get; set; }
        /// <summary>
        /// Proxy On or Off
        /// </summary>
        public ProxyEnabled ProxyStatus { get; set; }
        /// <summary>
        /// Contains Project Level Arrays
        /// </summary>
        public cProjectProperties[] objProjectProp { get; set; }
        /// <summary>
        /// Contains Phase Level Arrays
        /// </summary>
        public cPhaseProperties[] objPhaseProp { get; set; }
        /// <summary>
        /// Contains Responsible level Array
        /// </summary>
        public cResponsibleProperties[] objResponsibleProp { get; set; }
        /// <summary>
        /// Extra Values
        /// </summary>
        public cExtraValue[] objExtravalues { get; set; }

        /// <summary>
        /// Contains Project Level Array. Create from objProjectProp in SetDictionariesFromArray
        /// </summary>
        public Dictionary<string, string> objDicInternalProjectName { get; set; }
        /// <summary>
        /// Contains Phase Level Array. Create from objPhaseProp in SetDictionariesFromArray
        /// </summary>
        public Dictionary<string, string> objDicInternalPhaseName { get; set; }
        /// <summary>
        /// Contains Responsible level Array. Create from objResponsibleProp in SetDictionariesFromArray
        /// </summary>
        public Dictionary<string, string> objDicInternalResponsibleName { get; set; }
        /// <summary>
        /// Contains Task Item Array. Create from objTaskItems in SendQuery
        /// </summary>
        public Dictionary<string, string> objDicInternalTaskName { get; set; }

        /// <summary>
        /// Information about registration
        /// </summary>
        public Dictionary<string, string> objDicInternalRegistrationName { get; set; }

        /// <summary>
        /// Used for Priority
        /// </summary>
        public Dictionary<string, string> objDicPriorityChoices { get; set; }

        /// <summary>
        /// Used for Status
        /// </summary>
        public Dictionary<string, string> objDicStatusChoices { get; set; }

       
        /// <summary>
        /// Version for the last updated program
        /// </summary>
        public string LastUpdatedVersion { get; set; }
        /// <summary>
        /// True if the setup is for single user
        /// </summary>
        public string RENTERASingleUser { get; set; }

        /// <summary>
        /// Only the display options get defaults; the arrays stay null until loaded, and the
        /// Set...Dic methods turn a null array into an empty one.
        /// </summary>
        public cCommonSettings()
        {
            TaskSize = enumTaskSize.large;
            ShowPriority = false;
            Showextravalue = false;
        }

        #region Summary

        /// <summary>
        /// Sort the value in the array
        /// </summary>
        #endregion
        public void SortArray()
        {
           // When LogAndCheck returns false the arrays keep their current order.
           if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodInfo.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType.ToString()))
                return;

            try
            {
                if (objProjectProp != null)
                {
                    // OrderBy is a stable sort, so projects with equal names keep their relative
                    // order; with the default string comparer a null ProjectName sorts first.
                    // ToArray replaces the property with a new array.
                    objProjectProp = objProjectProp.OrderBy(k => k.ProjectName).ToArray();
                }
                if (objPhaseProp != null)
                {
                    // Phases are ordered by PhaseOrder, not by PhaseID or caption, so the board
                    // shows columns in their configured order.
                    objPhaseProp = objPhaseProp.OrderBy(k => k.PhaseOrder).ToArray();
                }
                if (objResponsibleProp != null)
                {
                    objResponsibleProp = objResponsibleProp.OrderBy(k => k.ResponsibleName).ToArray();
                }
                if (objExtravalues != null)
                {
                    objExtravalues = objExtravalues.OrderBy(k => k.Name).ToArray();
                }

            }
            catch (Exception ex)
            {
                // If one sort throws, any arrays already sorted above keep their new order and the
                // rest keep the old one.
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex,false);
            }
        }

        #region Summary

        /// <summary>
        /// Set the dictionarias from the array
        /// </summary>
        #endregion
        public void SetDictionariesfromArray()
        {
            // Each call has its own LogAndCheck gate and catch, so a failure in one dictionary
            // does not stop the others from being built.
            SetProjectDic();
            SetPhaseDic();
            SetResponsibleDic();
            SetExtraValueDic();

        }

        #region Summary

        /// <summary>
        /// Set Project Dictionary
        /// </summary>
        #endregion
        public void SetProjectDic()
        {
           if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodInfo.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType.ToString()))
                return;
            try
            {
                if (objProjectProp != null)
                {
                    // ToDictionary throws on a repeated ProjectId; the catch below then leaves
                    // RENTERAStatic.objDicProject as it was before this call.
                    RENTERAStatic.objDicProject = objProjectProp.ToDictionary(v => v.ProjectId, v => v);
                }
                else
                {
                    // A null array becomes an empty dictionary and an empty array, so later code
                    // can use both without null checks.
                    RENTERAStatic.objDicProject = new Dictionary<int, cProjectProperties>();
                    objProjectProp = RENTERAStatic.objDicProject.Values.ToArray();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }

        }
        #region Summary

        /// <summary>
        /// Set Phase Dictionary
        /// </summary>
        #endregion
        public void SetPhaseDic()
        {
            if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodInfo.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType.ToString()))
                return;

            try
            {
                // Reset to "0" first so that "0" remains when no phase is flagged. If several are
                // flagged, the last one in array order wins: with flagged phases 3 then 7, the
                // value ends as "7".
                RENTERAStatic.objOtherSettings.PhaseToDeleteTo = "0";
                if (objPhaseProp != null)
                {
                    // Indexer assignment instead of ToDictionary, so a repeated PhaseID replaces
                    // the earlier phase rather than throwing.
                    RENTERAStatic.objDicPhases = new Dictionary<int, cPhaseProperties>();
                    foreach (cPhaseProperties ob in objPhaseProp)
                    {
                        RENTERAStatic.objDicPhases[ob.PhaseID] = ob;
                        if (ob.PhasetoDelete)
                        {
                            RENTERAStatic.objOtherSettings.PhaseToDeleteTo = ob.PhaseID.ToString();
                        }
                    }
                }
                else
                {
                    RENTERAStatic.objDicPhases = new Dictionary<int, cPhaseProperties>();
                    objPhaseProp = RENTERAStatic.objDicPhases.Values.ToArray();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        #region Summary

        /// <summary>
        /// Set Responsible Dictionary
        /// </summary>
        #endregion
        public void SetResponsibleDic()
        {
            if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodInfo.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType.ToString()))
                return;

            try
            {
                if (objResponsibleProp != null)
                {
                    // As with projects, a repeated ResponsibleId throws and the catch keeps the
                    // previous RENTERAStatic.objDicResponsibles.
                    RENTERAStatic.objDicResponsibles = objResponsibleProp.ToDictionary(v => v.ResponsibleId, v => v);
                }
                else
                {
                    RENTERAStatic.objDicResponsibles = new Dictionary<int, cResponsibleProperties>();
                    objResponsibleProp = RENTERAStatic.objDicResponsibles.Values.ToArray();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        #region Summary

        /// <summary>
        /// Set Extra Value Dictionary
        /// </summary>
        #endregion
        public void SetExtraValueDic()
        {
            if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodInfo.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType.ToString()))
                return;

            try
            {
                if (objExtravalues != null)
                {
                    // A repeated ID throws and is caught, leaving RENTERAStatic.objDicExtravalues
                    // unchanged.
                    RENTERAStatic.objDicExtravalues = objExtravalues.ToDictionary(v => v.ID, v => v);
                }
                else
                {
                    RENTERAStatic.objDicExtravalues = new Dictionary<int, cExtraValue>();
                    objExtravalues = RENTERAStatic.objDicExtravalues.Values.ToArray();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        #region Summary

        /// <summary>
        /// Save the settings as JSON in the settings file
        /// </summary>
        #endregion
        public string SaveJSonSettings()
        {
            if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodInfo.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType.ToString()))
                return "";

            string strPlainPassword = null;
            bool blnPasswordEncrypted = false;
            try
            {
                // Built from RENTERAConst.ToolbarName(), the same value GetSettings passes to
                // cConnectionInfo.FromXML.
                cCryptographer objcry = new cCryptographer(RENTERAConst.ToolbarName());
                if (objConnectionInfo != null)
                {
                    // Encrypted in place so the serialized text holds the encrypted password; the
                    // lines after the write turn it back into plain text for the running program.
                    strPlainPassword = objConnectionInfo.DBPassword;
                    objConnectionInfo.DBPassword = objcry.Encrypt(objConnectionInfo.DBPassword);
                    blnPasswordEncrypted = true;
                }
                string strPath = cCommonFunctions.GetFilePath("RENTERA", "KanbanTaskManagerSettings.txt");

                // FillOtherSettingsInfo is given this object before objOtherSettings is read, so
                // the task size and priority flag below come from it after it has run.
                RENTERAStatic.FillOtherSettingsInfo(this);
                if (RENTERAStatic.objOtherSettings != null)
                {
                    // Example: TaskSize 1 saves small; 2, 0 or any other number saves large.
                    if (RENTERAStatic.objOtherSettings.TaskSize == 1)
                    {
                        TaskSize = enumTaskSize.small;

                    }
                    else
                    {
                        TaskSize = enumTaskSize.large;
                    }
                    ShowPriority = RENTERAStatic.objOtherSettings.ShowPriority;
                }
                // Stored as the bool's text, "True" or "False".
                RENTERASingleUser = RENTERAStatic.IsSingleUser.ToString();



                System.Web.Script.Serialization.JavaScriptSerializer jsonSerial = new System.Web.Script.Serialization.JavaScriptSerializer();
                // The serializer's default limit is about two million characters; raising it to
                // Int32.MaxValue keeps large project or phase arrays from throwing on Serialize.
                jsonSerial.MaxJsonLength = Int32.MaxValue;
                // Serializes this whole object, including every dictionary and array property as
                // it stands at this moment.
                String jsonDocumentString = jsonSerial.Serialize(this);


                // CreateText overwrites an existing file and writes UTF-8 text.
                System.IO.StreamWriter objStrWrite = System.IO.File.CreateText(strPath);
                objStrWrite.Write(jsonDocumentString);
                objStrWrite.Flush();
                objStrWrite.Close();
                objStrWrite = null;

                if (objConnectionInfo != null)
                {
                    objConnectionInfo.DBPassword = objcry.Decrypt(objConnectionInfo.DBPassword);
                    blnPasswordEncrypted = false;
                }
              
                // The returned text is the same as the file, so it holds the encrypted password
                // even though the object now holds the plain one.
                return jsonDocumentString;
            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);
                if (blnPasswordEncrypted && objConnectionInfo != null)
                {
                    objConnectionInfo.DBPassword = strPlainPassword;
                }
                // Any failure while building or writing returns an empty string.
                return "";
            }
        }

        /// <summary>
        /// Returns the JSON text from the settings file, or an empty string when neither the JSON
        /// nor the XML file exists or reading fails.
        /// </summary>
        public string GetJSonSettings()
        {
            if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodInfo.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType.ToString()))
                return "";

            try
            {
                string strPath = cCommonFunctions.GetFilePath("RENTERA", "KanbanTaskManagerSettings.txt");
                if (System.IO.File.Exists(strPath))
                {
                    return System.IO.File.ReadAllText(strPath);
                }
                else
                {
                    // The XML file is looked up through GetPath, while the JSON file uses
                    // GetFilePath.
                    if (System.IO.File.Exists(cCommonFunctions.GetPath("RENTERA", "KanbanTaskManagerSettings.xml")))
                    {
                        // GetSettings fills this object from XML and SaveJSonSettings writes it as
                        // JSON, so the next call finds the JSON file and takes the first branch.
                        // Reading the file back returns exactly what was saved.
                        GetSettings();
                        SaveJSonSettings();

                        return System.IO.File.ReadAllText(strPath);

                    }
                    // Neither file exists: empty string, and this object is left unchanged.
                    return "";
                }

            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>
        /// Builds an empty settings document: a KanbanSettings root with namespace attributes and
        /// one empty element for each setting group. GetSettings passes it to GetSettingsFile as
        /// the template document.
        /// </summary>
        public XmlDocument subSetUpNodes()
        {
            if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodInfo.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType.ToString()))
                return null;

            try
            {
                XmlDocument doc = new XmlDocument();

                doc.AppendChild(doc.CreateProcessingInstruction("xml", "version=\"1.0\""));

                XmlElement stuRoot;
                XmlAttribute newAtt;

                stuRoot = doc.CreateElement("KanbanSettings");

                newAtt = doc.CreateAttribute("xmlns");
                XmlAttribute instAtt = doc.CreateAttribute("xmlns:xsi");
                XmlAttribute schemaLocation = doc.CreateAttribute("xsi:schemaLocation");
                // The namespace declarations are set as plain attributes on the root; the child
                // elements below are created with no namespace URI.
                stuRoot.SetAttribute("xmlns", "http://www.settings.example/xml");
                stuRoot.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                stuRoot.SetAttribute("xsi:schemaLocation", "http://www.settings.example/xml KANBANSETTINGS.xsd");

                // GetSettings finds these elements by tag name, so their order here does not
                // affect loading.
                XmlElement tempnode = doc.CreateElement("FolderPath");
                stuRoot.AppendChild(tempnode);

                tempnode = doc.CreateElement("FolderEntryId");
                stuRoot.AppendChild(tempnode);

                tempnode = doc.CreateElement("FolderStoreId");
                stuRoot.AppendChild(tempnode);

                tempnode = doc.CreateElement("ProxyUseIE");
                stuRoot.AppendChild(tempnode);

                tempnode = doc.CreateElement("ProxyStatus");
                stuRoot.AppendChild(tempnode);

                tempnode = doc.CreateElement("ProxyHost");
                stuRoot.AppendChild(tempnode);

                tempnode = doc.CreateElement("ProxyPort");
                stuRoot.AppendChild(tempnode);

                //Connection Info
                XmlNode ConnectionInfo = stuRoot.AppendChild(doc.CreateElement("ConnectionInfo"));

                tempnode = doc.CreateElement("Projects");

                stuRoot.AppendChild(tempnode);

                tempnode = doc.CreateElement("Phases");

                stuRoot.AppendChild(tempnode);

                tempnode = doc.CreateElement("Responsibles");

                stuRoot.AppendChild(tempnode);

                // A deep clone of the root is appended, so the returned document holds its own
                // copy of the whole tree.
                doc.AppendChild(stuRoot.CloneNode(true));

                stuRoot = null;
                newAtt = null;
                instAtt = null;
                schemaLocation = null;

                return doc;
            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// Loads the XML settings file. Folder, host and port values overwrite the properties only
        /// when their element exists and has non-empty text, so earlier values survive missing or
        /// empty elements.
        /// </summary>
        public void GetSettings()
        {
            if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodInfo.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType.ToString()))
                return;

            try
            {
                // GetSettingsFile gets false, the subSetUpNodes template, the "RENTERA" folder name
                // and the XML file name.
                objSettings = cCommonFunctions.GetSettingsFile(false, subSetUpNodes(), "RENTERA", "KanbanTaskManagerSettings.xml");

                XmlNode folderPathnode = objSettings.GetElementsByTagName("FolderPath").Item(0);
                if (folderPathnode != null)
                {
                    if (!String.IsNullOrEmpty(folderPathnode.InnerText))
                    {
                        this.strfolderPath = folderPathnode.InnerText;
                    }
                }

                //store/entryid
                XmlNode refnode = objSettings.GetElementsByTagName("FolderEntryId").Item(0);
                if (refnode != null)
                {
                    if (!String.IsNullOrEmpty(refnode.InnerText))
                    {
                        this.strfolderEntryId = refnode.InnerText;
                    }
                }

                XmlNode storenode = objSettings.GetElementsByTagName("FolderStoreId").Item(0);
                if (storenode != null)
                {
                    if (!String.IsNullOrEmpty(storenode.InnerText))
                    {
                        this.strfolderStoreId = storenode.InnerText;
                    }
                }

                //Proxy
                XmlNode ProxyUseIEnode = objSettings.GetElementsByTagName("ProxyUseIE").Item(0);
                if (ProxyUseIEnode != null)
                {
                    if (!String.IsNullOrEmpty(ProxyUseIEnode.InnerText))
                    {
                        // Non-numeric text makes Convert.ToInt32 throw; the catch at the end then
                        // skips all later steps, including connection info and the three lists.
                        this.ProxyUseIE = Convert.ToInt32(ProxyUseIEnode.InnerText);
                    }
                    else
                    {
                        // An empty ProxyUseIE element counts as 1, the same as a missing one.
                        this.ProxyUseIE = 1;
                    }
                }
                else
                {
                    this.ProxyUseIE = 1;
                }
                // Only 0 reads proxy settings from the file; 1 or any other number takes the
                // system proxy from the registry at the else branch.
                if (this.ProxyUseIE == 0)
                {

                    XmlNode ProxyStatusnode = objSettings.GetElementsByTagName("ProxyStatus").Item(0);

                    if (ProxyStatusnode != null)
                    {
                        if (!String.IsNullOrEmpty(ProxyStatusnode.InnerText))
                        {
                            // The number is cast without a range check, so "5" gives a
                            // ProxyEnabled value of 5 that matches neither named member.
                            this.ProxyStatus = (ProxyEnabled)Convert.ToInt32(ProxyStatusnode.InnerText);
                        }
                        else
                        {
                            // An empty status is filled from the registry, together with host and
                            // port; non-empty ProxyHost or ProxyPort elements below then replace
                            // the registry host and port.
                            GetProxyFromReg();
                        }
                        XmlNode ProxyHodtnode = objSettings.GetElementsByTagName("ProxyHost").Item(0);
                        if (ProxyHodtnode != null)
                        {
                            if (!String.IsNullOrEmpty(ProxyHodtnode.InnerText))
                            {
                                this.ProxyHOST = ProxyHodtnode.InnerText;
                            }
                        }
                        XmlNode ProxyPortnode = objSettings.GetElementsByTagName("ProxyPort").Item(0);
                        if (ProxyPortnode != null)
                        {
                            if (!String.IsNullOrEmpty(ProxyPortnode.InnerText))
                            {
                                this.ProxyPort = ProxyPortnode.InnerText;
                            }
                        }
                    }
                    else
                    {
                        // With no ProxyStatus element, host and port also come only from the
                        // registry; the ProxyHost and ProxyPort elements are not read.
                        GetProxyFromReg();
                    }
                }
                else
                {
                    GetProxyFromReg();
                }

                //SQl INFO
                objConnectionInfo = new cConnectionInfo();
                // The whole list of ConnectionInfo elements is passed, and the toolbar name goes
                // in the same way as when SaveJSonSettings builds its cCryptographer.
                XmlNodeList ConnectionInfo_List = objSettings.GetElementsByTagName("ConnectionInfo");
                objConnectionInfo.FromXML(ConnectionInfo_List, RENTERAConst.ToolbarName());

                // The three lists are read last, and each loader uses only the first matching
                // element.
                ProjectsFromXML(objSettings.GetElementsByTagName("Projects"));
                PhasesFromXML(objSettings.GetElementsByTagName("Phases"));
                ResposiblesFromXML(objSettings.GetElementsByTagName("Responsibles"));
            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        #region Summary

        /// <summary>
        /// Get Proxy Setting in registration
        /// </summary>
        #endregion
        private void GetProxyFromReg()
        {
           // When LogAndCheck returns false, the proxy properties keep their current values.
           if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodInfo.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType.ToString()))
                return;
            try
            {
                Microsoft.Win32.RegistryKey regKey = null;
                int intnumber = 0;
                string[] stringSplit;
                string strProxy = null;
                // Opened read-only under the current user; if the key is absent OpenSubKey returns
                // null and the next line throws into the catch.
                regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings", false);
                // A missing ProxyEnable value reads as 0, which is ProxyDisable.
                intnumber = Convert.ToInt32(regKey.GetValue("ProxyEnable", 0));
                ProxyStatus = (ProxyEnabled)intnumber;
                // A missing ProxyServer value gives the default 0, whose text "0" splits into one
                // part, so host and port become empty.
                strProxy = regKey.GetValue("ProxyServer", 0).ToString();
                stringSplit = strProxy.Split(":".ToCharArray());
                // Only a single host:port pair is taken apart: "host:8080" gives host "host" and
                // port "8080". A per-protocol list such as "http=a:80;https=b:443" splits into
                // three parts and clears both.
                if (stringSplit.Length == 2)
                {
                    ProxyHOST = stringSplit[0];
                    ProxyPort = stringSplit[1];
                }
                else
                {
                    ProxyHOST = "";
                    ProxyPort = "";
                }
                regKey.Close();
            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);

            }
        }

        /// <summary>
        /// Reads every child of the first Projects element as one project, taking ID, ProjectName,
        /// ProjectDesc, the two dates and ColorCode, and ignores child elements with any other
        /// name.
        /// </summary>
        public void ProjectsFromXML(XmlNodeList Projects)
        {
            if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodInfo.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType.ToString()))
                return;
            Dictionary<int, cProjectProperties> ProjectsDic = new Dictionary<int, cProjectProperties>();
            cXMLHelper objXMLHelper = new cXMLHelper();

            try
            {
                // With no Projects element, Item(0) is null and the loop throws into the catch,
                // leaving objProjectProp as it was.
                foreach (XmlNode nodeProjects in Projects.Item(0).ChildNodes)
                {
                    cProjectProperties objProject = new cProjectProperties();

                    foreach (XmlNode node_projectchildren in nodeProjects.ChildNodes)
                    {
                        switch (node_projectchildren.Name)
                        {
                            case "ID":
                                // Non-numeric ID text throws and stops the whole loop; projects
                                // read before it are already in objProjectProp.
                                objProject.ProjectId = Convert.ToInt32(node_projectchildren.InnerXml);
                                break;
                            case "ProjectName":
                                // Only the name goes through XMLDecode; description and color code
                                // keep the raw inner XML text.
                                objProject.ProjectName = objXMLHelper.XMLDecode(node_projectchildren.InnerXml);
                                break;
                            case "ProjectDesc":
                                objProject.ProjectDescription = node_projectchildren.InnerXml;
                                break;
                            case "ProjectStartDate":
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture, and an
                                    // unreadable date falls back to the current time instead of
                                    // ending the load.
                                    objProject.ProjectStartDate = Convert.ToDateTime(node_projectchildren.InnerXml);
                                }
                                catch
                                {
                                    objProject.ProjectStartDate = DateTime.Now;
                                }
                                break;
                            case "ProjectENDDate":
                                try
                                {
                                    objProject.ProjectCompletedDate = Convert.ToDateTime(node_projectchildren.InnerXml);
                                }
                                catch
                                {
                                    objProject.ProjectCompletedDate = DateTime.Now;
                                }
                                break;
                            case "ColorCode":
                                objProject.ColorCode = node_projectchildren.InnerXml;
                                break;
                        }


                    }

                    // With a repeated ID only the first project is kept: two nodes with ID 4 leave
                    // the first one in the dictionary.
                    if (!ProjectsDic.ContainsKey(objProject.ProjectId))
                    {
                        ProjectsDic.Add(objProject.ProjectId, objProject);
                    }

                    // The array is rebuilt after each node, so an exception later in the list
                    // keeps the projects read so far. An empty Projects element never enters the
                    // loop and leaves the previous array in place.
                    this.objProjectProp = ProjectsDic.Values.ToArray();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Reads each child of the first Phases element, taking only ID, PhasetName and PhaseDesc,
        /// so other phase fields such as PhaseOrder keep their constructed values.
        /// </summary>
        public void PhasesFromXML(XmlNodeList Phases)
        {
            if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodInfo.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType.ToString()))
                return;

            Dictionary<int, cPhaseProperties> PhaseDic = new Dictionary<int, cPhaseProperties>();
            cXMLHelper objXMLHelper = new cXMLHelper();

            try
            {
                foreach (XmlNode nodePhase in Phases.Item(0).ChildNodes)
                {
                    cPhaseProperties objPhase = new cPhaseProperties();

                    foreach (XmlNode node_Phasechildren in nodePhase.ChildNodes)
                    {
                        switch (node_Phasechildren.Name)
                        {
                            case "ID":
                                // Non-numeric ID text throws and ends the loop; the phases already
                                // read stay in objPhaseProp.
                                objPhase.PhaseID = Convert.ToInt32(node_Phasechildren.InnerXml);
                                break;
                            case "PhasetName":
                                // The tag is matched as "PhasetName", the spelling written in the
                                // settings file; only this value is decoded.
                                objPhase.PhaseCaption = objXMLHelper.XMLDecode(node_Phasechildren.InnerXml);
                                break;
                            case "PhaseDesc":
                                objPhase.PhaseDesc = node_Phasechildren.InnerXml;
                                break;
                        }
                    }

                    // The first phase with a given ID is kept and later repeats are dropped.
                    if (!PhaseDic.ContainsKey(objPhase.PhaseID))
                    {
                        PhaseDic.Add(objPhase.PhaseID, objPhase);
                    }

                    // Rebuilt on every pass, so a later exception keeps the phases read so far,
                    // and an empty Phases element leaves the previous array in place.
                    objPhaseProp = PhaseDic.Values.ToArray();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        /// <summary>
        /// Reads each child of the first Responsibles element as one person, taking ID,
        /// ResponsibleName and ResponsibleEmail, with the same per-node rebuild and first-ID-wins
        /// rules as the project loader.
        /// </summary>
        public void ResposiblesFromXML(XmlNodeList Responsibles)
        {
            if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodInfo.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType.ToString()))
                return;

            Dictionary<int, cResponsibleProperties> ResponsibleDic = new Dictionary<int, cResponsibleProperties>();
            cXMLHelper objXMLHelper = new cXMLHelper();

            try
            {
                foreach (XmlNode nodeResponsible in Responsibles.Item(0).ChildNodes)
                {
                    cResponsibleProperties objResponsible = new cResponsibleProperties();

                    foreach (XmlNode node_Responsiblechildren in nodeResponsible.ChildNodes)
                    {
                        switch (node_Responsiblechildren.Name)
                        {
                            case "ID":
                                // Non-numeric ID text throws and stops the loop; the entries
                                // already read stay in objResponsibleProp.
                                objResponsible.ResponsibleId = Convert.ToInt32(node_Responsiblechildren.InnerXml);
                                break;
                            case "ResponsibleName":
                                // The name is decoded with XMLDecode, while the email keeps its
                                // raw inner XML text.
                                objResponsible.ResponsibleName = objXMLHelper.XMLDecode(node_Responsiblechildren.InnerXml);
                                break;
                            case "ResponsibleEmail":
                                objResponsible.ResponsibleEmail = node_Responsiblechildren.InnerXml;
                                break;
                        }
                    }

                    // A repeated ResponsibleId keeps the first entry read.
                    if (!ResponsibleDic.ContainsKey(objResponsible.ResponsibleId))
                    {
                        ResponsibleDic.Add(objResponsible.ResponsibleId, objResponsible);
                    }

                    // Rebuilt after each node, so an empty Responsibles element leaves the
                    // previous array unchanged.
                    objResponsibleProp = ResponsibleDic.Values.ToArray();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

    }
}
