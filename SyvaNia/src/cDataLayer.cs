using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data;
using taltadex;
using Microsoft.SharePoint.Client;
namespace SyvaNia
{
    /// <summary>
    /// This cDataLayer class consists of many methods to handle the entire datalayer/databse part of the project
    /// </summary>
    public class cDataLayer
    {

        public cConnectionInfo _objConnetionInfo;
        private cDBOperations objDatabase;
        public cPhaseProperties objInComingPhase;
        public cSharePointProxy _objSPProxy;
        public cSharePointFunctions objSPFunc;
        private cSharePointHelper objSPHelper;

        /// <summary> 
        /// This is the constructor for the datalayer. We send the Connectioninfo which contains whether it is struct or sharePoint
        /// </summary>
        /// <PARAM name ="objConnetionInfo"> The connection information object</PARAM>
        public cDataLayer(cConnectionInfo objConnetionInfo)
        {
            _objConnetionInfo = objConnetionInfo;
        }

        /// <summary> 
        /// Connection method
        /// </summary>
        /// <returns>A boolean to say whether or not the connection worked</returns>
        public bool Connect()
        {
            // Every public method here first passes through LogAndCheck. When that check returns
            // false, the method returns its failure value (false, null or an empty string) without
            // touching storage.
            if (!cCommonFunctions.LogAndCheck("Connect", "SyvaNia.cDataLayer", "", "")) return false;
            try
            {

                bool Success = false;

                // Access and SQL Server share the cDBOperations path and differ only by the
                // connection type passed in. A connection type that matches no branch leaves
                // Success false.
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access)
                {

                    //If it's SQL server or MS Access. Both are using the cDBoperations class.
                    objDatabase = new cDBOperations(_objConnetionInfo.ConnectionType, _objConnetionInfo.StrConnectionDBPath);
                    Success = objDatabase.Connect();

                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    //If it's SharePoints then we use the presharePoint Functions in the cSHarePointFunctions class.                   
                    int i = 0;

                    // One ClientContext is shared by the helper and by the functions object
                    // created after a successful sign-in. Both therefore work against the same
                    // site URL and credentials.
                    ClientContext clientContext = new ClientContext(_objConnetionInfo.StrConnectionDBPath);
                    objSPHelper = new cSharePointHelper(clientContext);
                    // The SharePoint sign-in is tried at most three times, with i taking the
                    // values 0, 1 and 2. The loop stops at the first success. After the third
                    // failure the method returns false instead of looping forever.
                    while (!Success)
                    {
                        if (i <= 2)
                        {


                            Success = objSPHelper.ConnectToSP(_objConnetionInfo.StrConnectionDBPath, _objConnetionInfo.DBUserName, _objConnetionInfo.DBPassword, _objConnetionInfo.SPDomain, _objConnetionInfo.SPAuthentication);
                            i = i + 1;
                           
                        }
                        else
                        {

                            Success = false;
                            break;
                        }


                    }
                    // objSPFunc is created only after a successful sign-in. Other methods check it
                    // for null to decide whether they need to call Connect again.
                    if (Success)
                    {
                        objSPFunc = new cSharePointFunctions(clientContext, objSPHelper);
                    }

                }
                // LOGGING: Not logging result as not required
                return Success;
            }
            catch (Exception)
            {
                return false;

            }
        }
        /// <summary>
        /// This functions is for close the connection with access database which is shared among all forms
        /// </summary>
        public void CloseSqlConnection()
        {
            objDatabase.CloseSqlConnection();
        }


        /// <summary>
        /// Returns the connection info from the class response 
        /// </summary>
        /// <returns>Object of cConnectionInfo </returns>
        public cConnectionInfo getConnctionInfo()
        {
            if (!cCommonFunctions.LogAndCheck("getConnctionInfo", "SyvaNia.cDataLayer", "", "")) return null;

            try
            {
                return _objConnetionInfo;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// This method adds the fields when the solution gets upgraded, that means the Fields are newly added in the latest version of the solution
        /// </summary>
        /// <param name="fieldName"> Name of the field that is to be added </param>
        /// <param name="IsSequenceAdded"> boolean value to check whethe the  field is added at the proper position in the DPR</param>
        /// <param name="strListName">Name of the SP list</param>
        /// <returns> returns boolena value, true if success else false</returns>
        public bool AddNewFieldInSPWhileUpgrade(string fieldName, out bool IsSequenceAdded, string strListName)
        {
            bool IsAdded = false;
            IsSequenceAdded = false;
            if (!cCommonFunctions.LogAndCheck("AddNewFieldInSPWhileUpgrade", "SyvaNia.cDataLayer", "", "")) return false;
            try
            {

                // objSPFunc is not created lazily here, unlike in most methods. This call needs a
                // prior successful SharePoint Connect, otherwise the exception is caught and false
                // is returned.
                IsAdded = objSPFunc.AddNewFieldWhileUpgrade(fieldName, out IsSequenceAdded, strListName);


            }
            catch
            {
                IsAdded = false;
            }
            return IsAdded;
        }

        /// <summary>
        /// This method hides a field when the solution gets upgraded
        /// </summary>
        /// <param name="fieldName"> Name of the field that is to be hidden </param>
        /// <returns> returns boolena value, true if success else false</returns>
        public bool HideFieldInSPWhileUpgrade(string fieldName)
        {
            if (!cCommonFunctions.LogAndCheck("HideFieldInSPWhileUpgrade", "SyvaNia.cDataLayer", "", "")) return false;
            bool IsAdded = false;
            // A failure inside the SharePoint call is swallowed and reported as false, with no
            // error record.
            try
            {

                IsAdded = objSPFunc.HideFieldWhileUpgrade(fieldName);


            }
            catch
            {
            }
            return IsAdded;
        }

        /// <summary>
        /// This method changes the name of a field when the solution gets upgraded
        /// </summary>
        /// <param name="fieldName"> Name of the field that is to be changed </param>
        /// <returns> returns boolena value, true if success else false</returns>
        public bool ChangeFieldNameInSPWhileUpgrade(string fieldName)
        {
            if (!cCommonFunctions.LogAndCheck("ChangeFieldNameInSPWhileUpgrade", "SyvaNia.cDataLayer", "", "")) return false;
            bool IsAdded = false;
            try
            {

                IsAdded = objSPFunc.ChangeFieldNameWhileUpgrade(fieldName);


            }
            catch
            {
            }
            return IsAdded;
        }

        /// <summary>
        /// This method hides the settings field when the solution gets upgraded
        /// </summary>
        /// <returns> returns boolena value, true if success else false</returns>
        public bool HideSettingsField()
        {
            if (!cCommonFunctions.LogAndCheck("HideSettingsField", "SyvaNia.cDataLayer", "", "")) return false;
            bool IsAdded = false;
            try
            {

                IsAdded = objSPFunc.HideSettingsField();


            }
            catch
            {
            }
            return IsAdded;
        }
        /// <summary>
        /// This method changes the list name when the solution gets upgraded, that means the names are newly updated in the latest version of the solution
        /// </summary>
        /// <param name="oldListName"> Old name of the lists </param>
        /// <param name="newListName"> New name of the lists </param>
        /// <returns> returns boolena value, true if success else false</returns>
        public bool ChangeListnameWhileUpgrade(string oldListName, string newListName)
        {
            if (!cCommonFunctions.LogAndCheck("ChangeListnameWhileUpgrade", "SyvaNia.cDataLayer", "", "")) return false;
            bool IsAdded = false;
            try
            {

                IsAdded = objSPFunc.ChangeListNamesWhileUpgrade(oldListName, newListName);


            }
            catch
            {
            }
            return IsAdded;
        }

        /// <summary>
        /// This method checks existance of old lists while upgrading the solution, therefore column addition and deletion can be taken care
        /// </summary>
        /// <param name="listname">Name of the lists to check</param>
        /// <returns>returns boolean value, true if success else returns false</returns>
        public bool CheckOldSPListExist(string listname)
        {

            if (!cCommonFunctions.LogAndCheck("CheckOldSPListExist", "SyvaNia.cDataLayer", "", "")) return false;
            bool IsExists = false;
            try
            {
                // Connects on demand. If the connection fails, objSPFunc stays null, the next call
                // throws, and the list is reported as not existing.
                if (objSPFunc == null)
                {
                    Connect();
                }
                IsExists = objSPFunc.CheckOldSPList(listname);
            }
            catch
            {
                IsExists = false;
            }
            return IsExists;
        }


        /// <summary>
        /// This function used to create SP List while using share SP services
        /// </summary>
        ///  <param name="IsCreateSPList">Boolean to say whether the list should be created or not</param>
        /// <param name="IsNewInstallation">Boolean to say whether it's a new installation or just an upgrade</param>
        /// <returns> returns true for creation of lists</returns>
        public bool CreateSPList(bool IsCreateSPList, out bool IsNewInstallation)
        {
            IsNewInstallation = false;
            if (!cCommonFunctions.LogAndCheck("CreateSPList", "SyvaNia.cDataLayer", "", "")) return false;
            try
            {
                bool Success = false;

                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (IsCreateSPList)
                    {
                        bool PhaseList = false, ProjectList = false, ResponsibleList = false, SettingsList = false, TaskList = false;

                        if (objSPFunc == null)
                        {
                            Connect();
                        }

                        bool IsExeistProject = false;         //Table Exists or not
                        bool IsExeistPhase = false;
                        bool IsExeistResponsible = false;
                        bool IsExeistSettings = false;
                        bool IsExeistTask = false;

                        // Each creator reports through its ref flag whether the list already
                        // existed. The five lists are always attempted in this order, even when an
                        // earlier one fails.
                        ProjectList = objSPFunc.CreateProjectSPList(ref IsExeistProject);
                        PhaseList = objSPFunc.CreatePhaseSPList(ref IsExeistPhase);
                        ResponsibleList = objSPFunc.CreateResponsibleSPList(ref IsExeistResponsible);
                        SettingsList = objSPFunc.CreateSettingsSPList(ref IsExeistSettings);
                        TaskList = objSPFunc.CreateTaskSPList(ref IsExeistTask);

                        // It counts as a new installation only when none of the five lists existed
                        // beforehand. If even one list existed, the run is treated as an upgrade.
                        if (IsExeistTask == false && IsExeistSettings == false &&
                            IsExeistResponsible == false && IsExeistPhase == false &&
                            IsExeistProject == false)
                        {
                            IsNewInstallation = true;
                        }

                        // Success needs all five creators to succeed. A partial creation still
                        // sets IsNewInstallation from the existence flags above.
                        if (PhaseList && (ProjectList != false && ResponsibleList != false && SettingsList != false) && TaskList)
                        {
                            Success = true;
                        }
                        else
                        {
                            Success = false;
                        }

                    }
                    else
                    {
                        Success = true;
                    }


                }
                else
                {
                    return Success;
                }
                return Success;
            }
            catch (Exception ex)
            {
                cErrorHandling obErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;

            }


        }
        /// <summary>
        /// This function is to fill the Project's internal Name Dictionaries
        /// </summary>
        /// <returns>Returns a Dictionary where key = Internal Name & Value = SP Field Name</returns>
        public Dictionary<string, string> FillProjectFiledsInterNameDictionaries()
        {
            if (!cCommonFunctions.LogAndCheck("FillProjectFiledsInterNameDictionaries", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                // objSPHelper exists only after a SharePoint Connect. On other connection types
                // this throws, and the caught error yields an empty dictionary rather than null.
                // Null is returned only when the gate check fails.
                return objSPHelper.GetInternalname("RENTERA Projects");

            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return new Dictionary<string, string>();

            }
        }

        /// <summary>
        /// This function is to fill the Phase's internal Name Dictionaries
        /// </summary>
        /// <returns>Returns a Dictionary where key = Internal Name & Value = SP Field Name</returns>
        public Dictionary<string, string> FillPhaseFiledsInterNameDictionaries()
        {

            if (!cCommonFunctions.LogAndCheck("FillPhaseFiledsInterNameDictionaries", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                return objSPHelper.GetInternalname("RENTERA Phases");
            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// This function is to fill the Reponsibles's internal Name Dictionaries
        /// </summary>
        /// <returns>Returns a Dictionary where key = Internal Name & Value = SP Field Name</returns>
        public Dictionary<string, string> FillResponsibleFiledsInterNameDictionaries()
        {
            if (!cCommonFunctions.LogAndCheck("FillResponsibleFiledsInterNameDictionaries", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                return objSPHelper.GetInternalname("RENTERA Responsibles");

            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return new Dictionary<string, string>();
            }


        }

        /// <summary>
        /// This function is to fill the Task's internal Name Dictionaries
        /// </summary>
        /// <returns>Returns a Dictionary where key = Internal Name & Value = SP Field Name</returns>
        public Dictionary<string, string> FillTaskFiledsInterNameDictionaries()
        {
            if (!cCommonFunctions.LogAndCheck("FillTaskFiledsInterNameDictionaries", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                return objSPHelper.GetInternalname("RENTERA Tasks");

            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return new Dictionary<string, string>();
            }



        }

        /// <summary>
        /// This function is to fill the Setting's internal Name Dictionaries
        /// </summary>
        /// <returns>Returns a Dictionary where key = Internal Name & Value = SP Field Name</returns>
        public Dictionary<string, string> FillSettingsFiledsInterNameDictionaries()
        {
            if (!cCommonFunctions.LogAndCheck("FillSettingsFiledsInterNameDictionaries", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                return objSPHelper.GetInternalname("RENTERA Settings");

            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return new Dictionary<string, string>();
            }


        }

        /// <summary>
        /// This function to fetch SP Priority Field Choices info
        /// </summary>
        /// <returns>Returns Dictionary where Key = Priority Weitghs & Value = SharePoint Priority field Values</returns>
        public Dictionary<string, string> GetSPPriorityFieldChoices()
        {
            if (!cCommonFunctions.LogAndCheck("GetSPPriorityFieldChoices", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                // The choices come from the "Priority" field of the "RENTERA Tasks" list. The list and
                // field names must match what the list creation methods produce.
                return objSPFunc.GetFieldChoices("Priority", "RENTERA Tasks");

            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// This function to fetch SP Status Field Choices info
        /// </summary>
        /// <returns>Returns Dictionary where Key = Status Weitghs & Value = SharePoint Status field Values</returns>
        public Dictionary<string, string> GetSPStatusFieldChoices()
        {
            if (!cCommonFunctions.LogAndCheck("GetSPStatusFieldChoices", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                return objSPFunc.GetFieldChoices("Status", "RENTERA Tasks");
            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return new Dictionary<string, string>();
            }


        }

        /// <summary>
        /// This function to get Settings Dictionary
        /// </summary>
        /// <returns>Setting Dictionarys</returns>
        public Dictionary<string, string> GetSettingsDic()
        {
            if (!cCommonFunctions.LogAndCheck("GetSettingsDic", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                // Connects on demand. If Connect fails, objDatabase stays null, the call throws,
                // and the catch block returns null.
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }

                    return objDatabase.GetSettings();
                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    return objSPFunc.GetSPSettingsItems();

                }
                // Returns null for a connection type outside the three known ones.
                return null;
            }
            catch (Exception ex)
            {

                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }


        }

        /// <summary> 
        /// This method returns the sorted Phase Dictionaries sorted depending on its phase order in the database
        /// </summary>
        /// ///<param name="phaseorder">The "phaseorder" string which need to sort the Phases</param>
        /// ///<param name="ObjDicPhase">Dictionary of Phases</param>
        ///<returns> Sorted Phase Dictionaries which need to be shown in the reminder window</returns>

        public Dictionary<int, cPhaseProperties> GetSortedPhaseByPhaseOrder(string phaseorder, Dictionary<int, cPhaseProperties> objDicPhase)
        {
            if (!cCommonFunctions.LogAndCheck("GetSortedPhaseByPhaseOrder", "SyvaNia.cDataLayer", "", "")) return null;
            Dictionary<int, cPhaseProperties> objNewDicPhase = new Dictionary<int, cPhaseProperties>();
            Dictionary<int, int> objDicPhaseOrder = new Dictionary<int, int>();
            List<int> objListPhaseOrder = new List<int>();

            int PhaseMaxOrder = 0;

            try
            {
                // An empty order string falls through to the alphabetical branch below. A null
                // string throws on the comparison's later use and the method returns null from the
                // catch block.
                if (phaseorder != "")
                {
                    // The stored order string has the form "caption:order;caption:order". It may
                    // begin with a separator, which is stripped here so the first split entry is
                    // not empty. For example, ";3:2;5:0;7:1" becomes "3:2;5:0;7:1".
                    string fcharacter = phaseorder.Substring(0, 1);

                    if (fcharacter == ";")
                    {
                        phaseorder = phaseorder.Remove(0, 1);
                    }

                    // Trimming happens after the leading separator is removed. A string that
                    // starts with a space and then ";" therefore keeps its separator, and that
                    // empty entry makes the conversion below throw.
                    phaseorder = phaseorder.Trim();

                    // Each entry must hold exactly two integers around a colon. An empty entry,
                    // such as one left by a trailing ";", or a non-numeric part makes
                    // Convert.ToInt32 throw. The whole method then returns null instead of a
                    // partial result.
                    string[] _phaseOder = phaseorder.Split(';');
                    int arrlength = _phaseOder.Length;

                    foreach (var phaseOrder in _phaseOder)
                    {
                        string[] _caption = phaseOrder.Split(':');

                        int caption = Convert.ToInt32(_caption[0]);
                        int Order = Convert.ToInt32(_caption[1]);
                        // A phase key listed twice makes Add throw, so a duplicated caption also
                        // ends in a null result.
                        objDicPhaseOrder.Add(caption, Order);

                        // The highest stored order is tracked so that phases without a usable
                        // order can be numbered after it. With "3:2;5:0;7:1" the maximum is 2.
                        if (PhaseMaxOrder < Order)
                        {
                            PhaseMaxOrder = Order;
                        }
                    }

                    // Every phase in the dictionary gets an order, including phases absent from
                    // the string. PhaseOrder is written onto the same cPhaseProperties objects the
                    // caller passed in, so the caller's objects change even though a new
                    // dictionary is returned.
                    foreach (var values in objDicPhase)
                    {
                       
                        if (objDicPhaseOrder.ContainsKey(values.Key))
                        {
                            // An order of 0 counts as "not placed". Such a phase is appended after
                            // the current maximum instead of sorting before every placed phase.
                            if (objDicPhaseOrder[values.Key] != 0)
                            {
                                objDicPhase[values.Key].PhaseOrder = objDicPhaseOrder[values.Key];
                            }
                            else
                            {
                                // Continuing the example with phases 3, 5, 7 and 9: phase 3 keeps
                                // 2, phase 5 (order 0) gets 3, phase 7 keeps 1, and phase 9 (not
                                // in the string) gets 4. The final order is therefore 7, 3, 5, 9.
                                PhaseMaxOrder++;
                                objDicPhase[values.Key].PhaseOrder = PhaseMaxOrder;
                            }
                        }
                        else
                        {
                            // Phases missing from the order string are numbered in the order the
                            // dictionary enumerates them, continuing after the largest stored
                            // order.
                            PhaseMaxOrder++;
                            objDicPhase[values.Key].PhaseOrder = PhaseMaxOrder;
                        }

                    }
                }
                else
                {
                    //sort by value name
                    if (objDicPhase != null)
                    {
                        // With no stored order, phases are ranked alphabetically by caption and
                        // then numbered 1, 2, 3 and so on in that sequence. If the dictionary is
                        // null, the loop below throws and the method returns null.
                        objDicPhase = objDicPhase.OrderBy(k => k.Value.PhaseCaption).ToDictionary(k => k.Key, v => v.Value);
                    }
                    int num = 1;

                    foreach (var values in objDicPhase)
                    {
                       

                        objDicPhase[values.Key].PhaseOrder = num;
                        num++;

                    }
                }
                // The final sort is by the assigned PhaseOrder, so the returned dictionary
                // enumerates phases in display order. Equal orders, which can come from the
                // string, keep their relative enumeration order, because OrderBy is a stable sort.
                objDicPhase = objDicPhase.OrderBy(k => k.Value.PhaseOrder).ToDictionary(k => k.Key, v => v.Value);

                return objDicPhase;
            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }


        }

        /// <summary>
        /// This function to add and edit the phases
        /// </summary>
        /// <param name="objPhase">Phase object need to  be added/edited</param>
        /// <returns>Returns updated object of the added/edited phase, else returns null</returns>
        public cPhaseProperties AddEditPhase(cPhaseProperties objPhase)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditPhase", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                // The caption is passed through TrimtoFirst255 before it is stored, for every
                // backend. The change is written back onto the caller's object.
                objPhase.PhaseCaption = cCommonFunctions.TrimtoFirst255(objPhase.PhaseCaption);
                cPhaseProperties objUpdatedPhase = null;

                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {

                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    objUpdatedPhase = objDatabase.AddEditPhaseEntries(objPhase);

                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    objUpdatedPhase = objSPFunc.AddEditPhaseToSPList(objPhase);
                }
                else
                {
                    // Unknown connection types return null, the same value as a failure.
                    return objUpdatedPhase;
                }

                return objUpdatedPhase;
            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;

            }
        }


        /// <summary>
        /// This function to add and edit the extra value
        /// </summary>
        /// <param name="objPhase">extravlaue object need to  be added/edited</param>
        /// <returns>Returns updated object of the added/edited extra value, else returns null</returns>
        public cExtraValue AddEditExtraValue(cExtraValue objExtraValue)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditExtraValue", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                // The name is passed through TrimtoFirst255 on the caller's object before it is
                // stored.
                objExtraValue.Name = cCommonFunctions.TrimtoFirst255(objExtraValue.Name);
                cExtraValue objExtraAdded = null;

                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {

                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    objExtraAdded = objDatabase.AddEditExtraFieldEntry(objExtraValue);


                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    objExtraAdded = objSPFunc.AddEditExtravalueToSPList(objExtraValue);
                }
                else
                {
                    return objExtraAdded;
                }


                return objExtraAdded;
            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }


        /// <summary>
        /// This function to add and edit the projects
        /// </summary>
        /// <param name="objProject">Project Object need to  be added/edited</param>
        /// <returns>Returns updated object of the added/edited project, else returns null</returns>
        public cProjectProperties AddEditProject(cProjectProperties objProject)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditProject", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                objProject.ProjectName = cCommonFunctions.TrimtoFirst255(objProject.ProjectName);
                cProjectProperties objUpdatedProject = null;
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    objUpdatedProject = objDatabase.AddEditProjectEntries(objProject);

                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    objUpdatedProject = objSPFunc.AddEditProjectToSPList(objProject);
                }
                else
                {
                    return objUpdatedProject;
                }


                return objUpdatedProject;
            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// This function to add and edit the Responsible
        /// </summary>
        /// <param name="objResponsible">Phase object need to  be added/edited</param>
        /// <returns>Returns updated object of the added/edited Responsible, else returns null</returns>
        public cResponsibleProperties AddEditResponsible(cResponsibleProperties objResponsible)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditResponsible", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                // Both the name and the e-mail are passed through TrimtoFirst255 on the caller's
                // object before they are stored.
                objResponsible.ResponsibleName = cCommonFunctions.TrimtoFirst255(objResponsible.ResponsibleName);

                objResponsible.ResponsibleEmail = cCommonFunctions.TrimtoFirst255(objResponsible.ResponsibleEmail);

                cResponsibleProperties objUpdatedResponsible = null;
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    objUpdatedResponsible = objDatabase.AddEditResponsibleEntry(objResponsible);

                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    objUpdatedResponsible = objSPFunc.AddEditResponsibleToSPList(objResponsible);
                }
                else
                {
                    return objUpdatedResponsible;
                }


                return objUpdatedResponsible;
            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// This function to add and edit the Task
        /// </summary>
        /// <param name="objTask">Task object need to  be added/edited</param>
        /// <returns>Returns updated object of the added/edited task, else returns null</returns>
        public cTaskProperties AddEditTask(cTaskProperties objTask)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditTask", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {

                // The task name and the creator are passed through TrimtoFirst255 on the caller's
                // object before they are stored.
                objTask.Task_Name = cCommonFunctions.TrimtoFirst255(objTask.Task_Name);
                objTask.Createdby = cCommonFunctions.TrimtoFirst255(objTask.Createdby);

                cTaskProperties objUpdatedTask = null;
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    objUpdatedTask = objDatabase.AddEditTaskEntries(objTask);

                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    objUpdatedTask = null;
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    objUpdatedTask = objSPFunc.AddEditTaskToSPList(objTask);



                }
                else
                {
                    objUpdatedTask = null;
                    return objUpdatedTask;
                }

                return objUpdatedTask;

            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }

        }

        ///<summary>
        /// This function for deleting a project
        /// </summary>
        /// <param name="ObjProject">Project object need to  be deleted</param>
        /// <returns>Returns whether the delete operation succeded or not, true if success else false</returns>
        public bool DeleteProject(cProjectProperties ObjProject)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteProject", "SyvaNia.cDataLayer", "", "")) return false;
            try
            {

                bool Success = false;
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    Success = objDatabase.DeleteProjectEntries(ObjProject);

                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    Success = objSPFunc.DeleteSPProject(ObjProject);
                }
                else
                {
                    return Success;
                }

                return Success;

            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }


        }

        ///<summary>
        /// This function for deleting a Reponsible
        /// </summary>
        /// <param name="ObjResposible">Resposible object need to  be deleted</param>
        /// <returns>Returns whether the delete operation succeded or not BOOL</returns>
        public bool DeleteResponsible(cResponsibleProperties ObjResposible)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteResponsible", "SyvaNia.cDataLayer", "", "")) return false;
            try
            {

                bool Success = false;
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    Success = objDatabase.DeleteResponsibleEntry(ObjResposible);

                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    Success = objSPFunc.DeleteSPResponsible(ObjResposible);
                }
                else
                {
                    return Success;
                }


                return Success;



            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }


        ///<summary>
        /// This function for deleting a Phase
        /// </summary>
        /// <param name="ObjPhase">Phase object need to  be deleted</param>
        /// <returns>Returns whether the delete operation succeded or not BOOL</returns>
        public bool DeletePhase(cPhaseProperties ObjPhase)
        {

            if (!cCommonFunctions.LogAndCheck("DeletePhase", "SyvaNia.cDataLayer", "", "")) return false;
            try
            {
                bool Success = false;
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    Success = objDatabase.DeletePhaseEntries(ObjPhase);

                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    Success = objSPFunc.DeleteSPPhase(ObjPhase);
                }
                else
                {
                    return Success;
                }


                return Success;

            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }




        }
        /// <summary>
        /// This function for deleting an extra value
        /// </summary>
        /// <param name="ObjExtraValue">ExtraValue object need to  be deleted</param>
        /// <returns>Returns whether the delete operation succeded or not BOOL</returns>
        public bool DeleteExtraField(cExtraValue ObjExtraValue)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteExtraField", "SyvaNia.cDataLayer", "", "")) return false;
            try
            {
                // An extra value without a name is rejected before any connection is made, and the
                // method returns false. A null ObjExtraValue throws here and returns false from
                // the catch block.
                if (String.IsNullOrEmpty(ObjExtraValue.Name))
                {
                    return false;
                }
                bool Success = false;
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    Success = objDatabase.DeleteExtraFieldEntries(ObjExtraValue);

                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    Success = objSPFunc.DeleteSPExtravalue(ObjExtraValue);
                }
                else
                {
                    return Success;
                }


                return Success;

            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }


        ///<summary>
        /// This function for for deleting a task
        /// </summary>
        /// <param name="objTask">Task object need to  be deleted</param>
        /// <returns>Returns whether the delete operation succeded or not BOOL</returns>
        public bool DeleteTask(cTaskProperties objTask)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteTask", "SyvaNia.cDataLayer", "", "")) return false;
            try
            {
                bool Success = false;
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    Success = objDatabase.DeleteTaskEntries(objTask);

                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    Success = objSPFunc.DeleteSPTask(objTask);
                }
                else
                {
                    return Success;
                }


                return Success;

            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }



        /// <summary>
        /// This function used to execute the SQL commands passed in the parameter while upgrading the solution
        /// </summary>
        /// <param name="SQLCommand">array of SQL commands</param>
        /// <returns>Returns whther the command executed or not</returns>
        public bool excuteSQLCommands(string[] SQLCommand)
        {
            if (!cCommonFunctions.LogAndCheck("excuteSQLCommands", "SyvaNia.cDataLayer", "", "")) return false;
            try
            {
                // Raw SQL commands are executed only against SQL Server. Access and SharePoint
                // connections return false without running anything.
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }

                    return objDatabase.excuteSQLCommands(SQLCommand);
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {

                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }


        }

        /// <summary>
        /// This function used to add general key/settings data in the Database
        /// </summary>
        /// <param name="key">Setting Key/Internal Name</param>
        /// <param name="ID">settings Value </param>
        /// <returns>Returns whether it was a success/failure</returns>
        public bool AddKey(string key, string ID)
        {

            if (!cCommonFunctions.LogAndCheck("AddKey", "SyvaNia.cDataLayer", "", "")) return false;
            try
            {
                // The key and the value are passed through TrimtoFirst255 before they are written.
                key = cCommonFunctions.TrimtoFirst255(key);
                ID = cCommonFunctions.TrimtoFirst255(ID);
                bool Success = false;
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    // For the database backends the key comes first and the value second. The same
                    // order is passed to the SharePoint settings call below.
                    Success = objDatabase.AddSettings(key, ID);

                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    Success = objSPFunc.AddEditSettingsToSPList(key, ID);
                }
                else
                {
                    return Success;
                }
                return Success;
            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// This function used to update key/settings data in the Database
        /// </summary>
        /// <param name="ID">ID of the row need to be updated </param>
        /// <param name="key">settings value</param>
        /// <returns>Returns whether it was a success/failure</returns>
        public bool EditKey(string ID, string key)
        {
            if (!cCommonFunctions.LogAndCheck("EditKey", "SyvaNia.cDataLayer", "", "")) return false;
            try
            {
                key = cCommonFunctions.TrimtoFirst255(key);
                // Both arguments are passed through TrimtoFirst255 before they are written.
                ID = cCommonFunctions.TrimtoFirst255(ID);
                bool Success = false;
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    // Here ID is passed first and key second, to both backends. The SharePoint
                    // call receives them in the same positional order that AddKey uses for key and
                    // value.
                    Success = objDatabase.EditSettings(ID, key);

                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    Success = objSPFunc.AddEditSettingsToSPList(ID, key);
                }
                else
                {
                    return Success;
                }

                return Success;


            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }


        /// <summary>
        /// Verifies the database and the tables that are necessary to run the program correctly.
        /// </summary>
        /// <returns>Succesful if Database looks OK</returns>
        public bool VerifyDataBase()
        {
            if (!cCommonFunctions.LogAndCheck("VerifyDataBase", "SyvaNia.cDataLayer", "", "")) return false;
            try
            {
                bool Success = false;
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    Success = objDatabase.VerifyDataBase();
                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    //This method is not for share points. 
                    Success = false;
                }
                else
                {
                    Success = false;
                }

                // LOGGING: Not logging returns as too many

                return Success;

            }
            catch (Exception ex)
            { 
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// This function to get latest updated/created tasks from specific project, phaseID
        /// </summary>
        /// <param name="FirstProjectId">The project id for which you want to synchronize</param>
        /// <param name="FirstReponsibleId">The responsible id for which you want to synchronize</param>
        /// <param name="FirstPhase">The phase id for which you want to synchronize</param>
        /// <param name="lastSyncTime">The DateTime at which the last sync was performed</param>
        /// <param name="IsFirstTimeSync">Is this the first time RENTERA is synchronizing with Outlook</param>
        /// <returns>Return a dictionary of modied/Added tasks where key = task id and Value = Task object</returns>
        public Dictionary<int, cTaskProperties> GetLatestTasks(int FirstProjectId, int FirstReponsibleId, int FirstPhaseID, DateTime lastSyncTime, bool IsFirstTimeSync)
        {
            if (!cCommonFunctions.LogAndCheck("GetLatestTasks", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                Dictionary<int, cTaskProperties> Tasks = null;
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    // The database path filters by lastSyncTime. The SharePoint path ignores
                    // lastSyncTime and uses the first project, responsible and phase ids instead.
                    // The two backends therefore select changed tasks by different criteria.
                    Tasks = objDatabase.GetLatestTaskEntries(lastSyncTime, IsFirstTimeSync);

                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    // An empty change-item dictionary is passed in and is not read afterwards. Any
                    // change items the call records are discarded.
                    Dictionary<int, cSharePointChangeItem> objChangeditems = new Dictionary<int, cSharePointChangeItem>();

                    Tasks = objSPFunc.GetSyncTaskItem(FirstProjectId, FirstReponsibleId, FirstPhaseID, objChangeditems, IsFirstTimeSync);
                }
                else
                {

                    return Tasks;
                }
                return Tasks;

            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;

            }

        }


        /// <summary>
        /// This function to get latest updated/created Project from the database
        /// </summary>
        /// <param name="lastSyncTime">The DateTime at which the last sync was performed</param>
        /// <param name="IsFirstTimeSync">Is this the first time RENTERA is synchronizing with Outlook</param>
        /// <returns>Return a dictionary of modied/Added Projects where key = task id and Value = Project object</returns>
        public Dictionary<int, cProjectProperties> GetLatestProjects(DateTime lastSyncTime, bool IsFirstTimeSync)
        {
            if (!cCommonFunctions.LogAndCheck("GetLatestProjects", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                Dictionary<int, cProjectProperties> objProjects = null;
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    objProjects = objDatabase.GetLatestProjectEntries(lastSyncTime, IsFirstTimeSync);

                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    Dictionary<int, cSharePointChangeItem> objChangeditems = new Dictionary<int, cSharePointChangeItem>();

                    // lastSyncTime is not passed on SharePoint. Only IsFirstTimeSync influences
                    // which project items are returned.
                    objProjects = objSPFunc.GetSyncProjectItems(objChangeditems, IsFirstTimeSync);
                }
                else
                {
                    return objProjects;
                }
                return objProjects;

            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;

            }


        }


        /// <summary>
        /// This function to get latest updated/created Responsible from the database
        /// </summary>
        /// <param name="lastSyncTime">The DateTime at which the last sync was performed</param>
        /// <param name="IsFirstTimeSync">Is this the first time RENTERA is synchronizing with Outlook</param>
        /// <returns>Return a dictionary of modied/Added Responsible where key = task id and Value = Responsible object</returns>
        public Dictionary<int, cResponsibleProperties> GetLatestResponsibles(DateTime lastSyncTime, bool IsFirstTimeSync)
        {
            if (!cCommonFunctions.LogAndCheck("GetLatestResponsibles", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                Dictionary<int, cResponsibleProperties> objResponsibles = null;
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    objResponsibles = objDatabase.GetLatestResponsibleEntries(lastSyncTime, IsFirstTimeSync);

                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    Dictionary<int, cSharePointChangeItem> objChangeditems = new Dictionary<int, cSharePointChangeItem>();

                    // lastSyncTime is not passed on SharePoint. Only IsFirstTimeSync influences
                    // which responsible items are returned.
                    objResponsibles = objSPFunc.GetSyncResponsibleItems(objChangeditems, IsFirstTimeSync);
                }
                else
                {
                    return objResponsibles;
                }

                return objResponsibles;
            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;

            }


        }
        /// <summary>
        /// This function to get latest updated/created Phases from the database
        /// </summary>
        /// <param name="lastSyncTime">The DateTime at which the last sync was performed</param>
        /// <param name="IsFirstTimeSync">Is this the first time RENTERA is synchronizing with Outlook</param>
        /// <returns>Return a dictionary of modied/Added Phases where key = task id and Value = Phase object</returns>
        public Dictionary<int, cPhaseProperties> GetLatestPhases(DateTime lastSyncTime, bool IsFirstTimeSync)
        {
            if (!cCommonFunctions.LogAndCheck("GetLatestPhases", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                Dictionary<int, cPhaseProperties> objPhases = null;
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    objPhases = objDatabase.GetLatestPhaseEntries(lastSyncTime, IsFirstTimeSync);

                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    Dictionary<int, cSharePointChangeItem> objChangeditems = new Dictionary<int, cSharePointChangeItem>();

                    // lastSyncTime is not passed on SharePoint. Only IsFirstTimeSync influences
                    // which phase items are returned.
                    objPhases = objSPFunc.GetSyncPhaseItems(objChangeditems, IsFirstTimeSync);
                }
                else
                {
                    return objPhases;
                }
                return objPhases;


            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;

            }


        }


        /// <summary>
        /// This function to get latest updated/created extra value from the database
        /// </summary>
        /// <param name="lastSyncTime">The DateTime at which the last sync was performed</param>
        /// <param name="IsFirstTimeSync">Is this the first time RENTERA is synchronizing with Outlook</param>
        /// <returns>Return a dictionary of modied/Added value where key = task id and Value = cExtraValue object</returns>
        public Dictionary<int, cExtraValue> GetLatestExtraField(DateTime lastSyncTime, bool IsFirstTimeSync)
        {
            if (!cCommonFunctions.LogAndCheck("GetLatestExtraField", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                Dictionary<int, cExtraValue> objExtraValues = null;
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    if (objDatabase == null)
                    {
                        Connect();
                    }
                    objExtraValues = objDatabase.GetLatestExtraFieldEntries(lastSyncTime, IsFirstTimeSync);

                }
                else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (objSPFunc == null)
                    {
                        Connect();
                    }
                    Dictionary<int, cSharePointChangeItem> objChangeditems = new Dictionary<int, cSharePointChangeItem>();

                    // lastSyncTime is not passed on SharePoint. Only IsFirstTimeSync influences
                    // which extra value items are returned.
                    objExtraValues = objSPFunc.GetSyncExtraValueItems(objChangeditems, IsFirstTimeSync);
                }
                else
                {
                    return objExtraValues;
                }
                return objExtraValues;


            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;

            }


        }

        /// <summary>
        /// This method should bring back all the task tasks from sharepoints which are stored with creator = RENTERA
        /// </summary>
        /// <returns>Returns a dictionary of TaskID and a cReportTaskProperties object</returns>
        public Dictionary<int, cReportTaskProperties> GetReportSharePointTask()
        {
            if (!cCommonFunctions.LogAndCheck("GetReportSharePointTask", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                // This method always goes through the SharePoint functions, whatever the
                // connection type. On a database connection, Connect leaves objSPFunc null and the
                // method returns null.
                if (objSPFunc == null)
                {
                    Connect();
                }
                Dictionary<int, cReportTaskProperties> objReportSPTask;

                return objReportSPTask = objSPFunc.GetSPReportTaskItems();
            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }

        }

        ///<summary>
        /// This function to Get the internal Tasks which are deleted in RENTERA
        /// </summary>
        /// <param name="objDicOutlooTask">A dictionary of all the tasks from RENTERA</param>
        /// <param name="FirstProjectId">First project id selected for synchronization</param>
        /// <param name="FirstReponsibleId">First Person id selected for synchronization</param>
        /// <param name="FirstPhaseID">First Phase if selected for synchronization</param>
        /// <returns>Return a Dictionary of deleted tasks</returns>
        public Dictionary<int, cTaskProperties> GetIsDeleted(Dictionary<int, cTaskProperties> objDicOutlooTask, int FirstProjectId, int FirstReponsibleId, int FirstPhaseID)
        {
            if (!cCommonFunctions.LogAndCheck("GetIsDeleted", "SyvaNia.cDataLayer", "", "")) return null;
            try
            {
                Dictionary<int, cTaskProperties> objDicProjectRENTERATask = new Dictionary<int, cTaskProperties>();
                Dictionary<int, cTaskProperties> objDicDeletedTasks = new Dictionary<int, cTaskProperties>();

                // A null input means there is nothing to compare, so an empty dictionary is
                // returned, not null.
                if (objDicOutlooTask == null)
                {
                    return objDicDeletedTasks;
                }

                try
                {
                    if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)

                    {
                        if (objDatabase == null)
                        {
                            Connect();
                        }
                        objDicProjectRENTERATask = objDatabase.GetallTasksEntries();

                    }
                    else if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                    {
                        if (objSPFunc == null)
                        {
                            Connect();
                        }
                        objDicProjectRENTERATask = objSPFunc.GetSPTaskItems();
                    }



                    // If the stored tasks could not be read (null), no task is reported as
                    // deleted. This avoids marking every task deleted when a read fails.
                    if (objDicProjectRENTERATask != null)
                    {
                        foreach (int id in objDicOutlooTask.Keys)
                        {
                            cTaskProperties objOutlookTask = objDicOutlooTask[id];

                            // A task is treated as deleted when its id from the input is missing
                            // from storage. The IsDeleted flag is set on the caller's own task
                            // object. Tasks that exist only in storage are ignored.
                            if (!objDicProjectRENTERATask.ContainsKey(id))
                            {
                                objOutlookTask.IsDeleted = true;
                                objDicDeletedTasks.Add(id, objOutlookTask);
                            }
                        }

                    }
                    return objDicDeletedTasks;
                }
                catch (Exception ex)
                {
                    // Failures in the comparison are logged, and the tasks found deleted so far
                    // are still returned. Only failures outside this inner block return null.
                    cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                }
                return objDicDeletedTasks;
            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;

            }
        }


        /// <summary>
        /// This function to enable the Extra fields after setting button is clicked
        /// </summary>

        public void EnableExtraField()
        {
            if (!cCommonFunctions.LogAndCheck("EnableExtraField", "SyvaNia.cDataLayer", "", "")) return;

            try
            {
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {

                    // Unlike the other database methods, there is no on-demand Connect here.
                    // objDatabase must already exist, otherwise the error is only logged.
                    if (!objDatabase.VerifyTable("tblExtraField"))
                    {
                        objDatabase.CreateTable(ExtrafiledSQL());
                    }

                    // This select works as a probe for the Extravalue column. If the command
                    // fails, the column is assumed missing and is added.
                    String sqlcmd = "Select Extravalue from tblTasks";
                    if (!objDatabase.excuteSQLCommand(sqlcmd))
                    {
                        objDatabase.AddExtraValueField();
                    }

                }
                else
                {
                    objSPFunc.CreateExtraFilesSPList();
                    // Adding the extra value list changes the task list's fields, so the cached
                    // internal-name map is rebuilt afterwards.
                    RENTERAStatic.objCommonSettings.objDicInternalTaskName = FillTaskFiledsInterNameDictionaries();
                }

            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);

            }

        }


        /// <summary>
        /// This function to disable the Extra fields after setting button is clicked when a specified checkbox is unticked
        /// </summary>

        public void DisableExtraField(string OLdExtrafieldValue)
        {
            if (!cCommonFunctions.LogAndCheck("DisableExtraField", "SyvaNia.cDataLayer", "", "")) return;
            try
            {
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access || _objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {

                    // The extra field table is dropped first. The same select probe on tblTasks
                    // then decides whether DeleteExtraValueField is called.
                    if (objDatabase.VerifyTable("tblExtraField"))
                    {
                        objDatabase.excuteSQLCommand("DROP TABLE tblExtraField");
                    }
                    String sqlcmd = "Select Extravalue from tblTasks";
                    if (objDatabase.excuteSQLCommand(sqlcmd))
                    {
                        objDatabase.DeleteExtraValueField();
                    }

                }
                else
                {

                    // Without the old field name there is nothing to remove on SharePoint. The
                    // token and internal-name cache are still refreshed.
                    if (!String.IsNullOrEmpty(OLdExtrafieldValue))
                    {
                        // The lookup in the task list is removed before the list it points to is
                        // deleted.
                        objSPFunc.DeleteExtraValueLookUP(OLdExtrafieldValue);
                        objSPFunc.DeleteExtraValueList(OLdExtrafieldValue);
                    }
                    RENTERAStatic.RemoveExtrafieldToken();
                    RENTERAStatic.objCommonSettings.objDicInternalTaskName = FillTaskFiledsInterNameDictionaries();
                }

            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);

            }

        }


        /// <summary>
        /// This function to Rename the Extra fields when the title of a specified checkbox gets changed
        /// Only SharePoint lists are renamed
        /// </summary>
        public void RenameExtraField(string oldvalue, string newvalue)
        {
            if (!cCommonFunctions.LogAndCheck("RenameExtraField", "SyvaNia.cDataLayer", "", "")) return;

            try
            {
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    // Extra value lists are named "RENTERA " followed by the field title, so renaming
                    // a field renames the list "RENTERA " + oldvalue. Database backends are left
                    // unchanged.
                    ChangeListnameWhileUpgrade("RENTERA " + oldvalue, "RENTERA " + newvalue);
                    objSPFunc.RenameExtraValueinTasklist(oldvalue, newvalue);
                    // The task list's field names change with the rename, so the internal-name map
                    // is rebuilt.
                    RENTERAStatic.objCommonSettings.objDicInternalTaskName = FillTaskFiledsInterNameDictionaries();

                }

            }
            catch (Exception ex)
            {
                cErrorHandling Ob = new cErrorHandling(new StackTrace(1, true), ex, false);

            }

        }


        /// <summary>
        /// This function to get SQL command to create new table for Extra fields
        /// </summary>

        public string ExtrafiledSQL()
        {
            String sql = "";
            // When the gate check fails, an empty string is returned. A caller that passes it to
            // CreateTable runs an empty command.
            if (!cCommonFunctions.LogAndCheck("ExtrafiledSQL", "SyvaNia.cDataLayer", "", "")) return "";
            try
            {
                // Any connection type other than SQL Server gets the Access form of the statement,
                // including SharePoint. Both forms create an ID key plus Name, ModifiedDate and
                // IsDeleted columns.
                if (_objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    sql = "CREATE TABLE [dbo].[tblExtraField](" +
                                    "[ID] [int] IDENTITY(1,1) NoT NULL," +
                                    "[Name] [nvarchar](255), ModifiedDate DATETIME, IsDeleted bit ," +
                                    "PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX  = oFF, STATISTICS_NoRECoMPUTE  = oFF, IgNoRE_DUP_KEY = oFF, ALLoW_RoW_LoCKS  = oN, ALLoW_PAgE_LoCKS  = oN) oN [PRIMARY]" +
                                ") oN [PRIMARY]";

                }
                else
                {
                    sql = "CREATE TABLE tblExtraField(" +
                                   "ID AUTOINCREMENT PRIMARY KEY ," +
                                   "Name CHAR(255)," +
                                   "ModifiedDate DateTime," +
                                   "IsDeleted bit NULL" +
                               ")";

                }
            }
            catch
            {
            }
            return sql.ToString();
        }
    }

}
