/*
 * Holds the application's shared static state: the common settings, the data layer, language
 * constants, other settings, and int-keyed dictionaries of projects, phases, responsibles and
 * extra values. Helpers convert priority, status, colour and completion codes to and from display
 * strings, and read and write values under one per-user registry key. GetSettingsObject loads
 * settings from JSON. CreateConnection builds ObjDataLayer from those settings, and
 * GetSettingsDicFromDB then fills the dictionaries from it, sorts them and copies them back into
 * arrays on objCommonSettings. Most methods first pass the cCommonFunctions.LogAndCheck gate, and
 * on failure of the gate or an exception they return a fallback value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using taltadex;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using SyvaNia;
using SyvaNia.Properties;

namespace SyvaNia
{
    /// <summary>
    /// Static, so every caller shares one copy of each field. Methods here replace whole
    /// dictionaries and settings objects rather than editing them in place, so a reference taken
    /// before a reload keeps pointing at the old instance.
    /// </summary>
    public static class RENTERAStatic
    {
        #region Variables
        /// <summary>
        /// GetSettingsObject replaces this either with a new instance or with one deserialized from
        /// JSON. Its array properties (objProjectProp, objPhaseProp and the rest) are snapshots of
        /// the static dictionaries, refreshed by SetDictionariesInCommonSettings and
        /// GetSettingsDicFromDB.
        /// </summary>
        public static cCommonSettings objCommonSettings;
        /// <summary>
        /// Created lazily by CreateConnection from objCommonSettings.objConnectionInfo, and only
        /// while it is null. Later changes to the connection info do not rebuild it. Every method
        /// that loads or saves records dereferences it, so CreateConnection must run first.
        /// </summary>
        public static cDataLayer ObjDataLayer;
        /// <summary>
        /// Set by setLangObject. CreateConnection and ShowLicense read localized messages from it,
        /// so it must be set before they run.
        /// </summary>
        public static cLangConstants objLang;
        /// <summary>
        /// Rebuilt by FillOtherSettingsInfo from the "OtherSettings" JSON entry.
        /// GetSettingsDicFromDB reads ExtraField from it, and SetupExtraField writes ExtraField.
        /// </summary>
        public static cOtherSettings objOtherSettings;
        /// <summary>
        /// Keyed by the record id. GetSettingsObject sets this and the phase, responsible and
        /// extra-value dictionaries to null, and GetSettingsDicFromDB fills them. After
        /// SortAllDictionaries, enumeration follows ProjectName order.
        /// </summary>
        public static Dictionary<int, cProjectProperties> objDicProject;
        public static Dictionary<int, cPhaseProperties> objDicPhases;
        public static Dictionary<int, cResponsibleProperties> objDicResponsibles;
        public static Dictionary<int, cTaskProperties> objDicTasks;
        public static Dictionary<int, cExtraValue> objDicExtravalues;
        /// <summary>
        /// When true, getRENTERAWebPagesPath uses a fixed absolute folder instead of the
        /// application base folder.
        /// </summary>
        public static bool IsDebugMode = false;
        /// <summary>
        /// Changes two paths. GetSettingsDicFromDB adds a default responsible when none exist, and
        /// a failed connection in CreateConnection deletes the settings file and ends the process
        /// instead of only showing a message.
        /// </summary>
        public static bool IsSingleUser = false;

        #endregion


        #region Enum

        /// <summary>
        /// Explicit values run from 1 to 5, one for each kind of record plus settings. Any stored
        /// integer form depends on these numbers staying fixed.
        /// </summary>
        public enum InterNameDicType
        {
            Project = 1,
            Phase = 2,
            Resposible = 3,
            Task = 4,
            Settings = 5
        }
        /// <summary>
        /// The member names, via ToString, are the registry value names that RemoveUpdateTime and
        /// RemoveExtrafieldToken clear, so renaming a member changes which registry value is
        /// touched.
        /// </summary>
        public enum Tokennames
        {
            PhaseToken = 0,
            ProjectToken = 1,
            ResponsibleToken = 2,
            TaskToken = 3,
            ExtraValueToken = 4
        }

        /// <summary>
        /// Each member maps to one HTML file in getRENTERAWebPagesPath.
        /// </summary>
        public enum enRENTERAPageName
        {
            Home = 0,
            ExampleData = 1
        }
        #endregion

        #region GetRENTERAWebPagesPath
        /// <summary>
        /// Combines the Views folder under the application base with the HTML file for the
        /// requested page. A value with no case, such as a cast integer, falls to default and
        /// returns just the folder path with no file name.
        /// </summary>
        public static string getRENTERAWebPagesPath(enRENTERAPageName RENTERAPageName)
        {
            // ApplicationBase is the directory the app domain loads assemblies from, so the pages
            // are expected in a RENTERAPages\Views subfolder beside the program.
            string strRENTERAPagePath = (Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, @"RENTERAPages\Views"));
            // Debug builds read the pages straight from a fixed development folder, which must
            // exist on that machine.
            if (IsDebugMode)
            {
                strRENTERAPagePath = @"E:\VS Code\RENTERA\RENTERADynamic3\SL\RENTERAPages\Views";
            }
            switch (RENTERAPageName)
            {
                case enRENTERAPageName.Home:
                    strRENTERAPagePath = Path.Combine(strRENTERAPagePath, "KanbanTaskManager.html");
                    break;
                case enRENTERAPageName.ExampleData:
                    strRENTERAPagePath = Path.Combine(strRENTERAPagePath, "KTMOExampleData.html");
                    break;
                default:
                    break;
            }
            return strRENTERAPagePath;
        }
        #endregion

        #region Set,Get priority

        /// <summary>
        /// Maps the stored priority integer to a display label. The numbering runs opposite to the
        /// label digits: 0 gives "(3) Low" and 2 gives "(1) High". Values outside 0 to 2, a closed
        /// gate or an exception all return an empty string.
        /// </summary>
        public static string setPriority(int intpriority)
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "",""))
                return "";
            try
            {
                switch (intpriority)
                {
                    case (0):
                        return "(3) Low";
                    case (1):
                        return "(2) Normal";
                    case (2):
                        return "(1) High";
                    default:
                        return "";
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling =new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>
        /// Swaps 0 and 2 and leaves 1 alone, so applying it twice gives back the input, for example
        /// 0 becomes 2 and then 0 again. Any other value, a closed gate or an exception returns 1,
        /// the middle priority.
        /// </summary>
        public static int setintPriority(int intpriority)
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "",""))
                return 1;

            try
            {

                switch (intpriority)
                {
                    case 0:
                        return 2;
                    case 1:
                        return 1;
                    case 2:
                        return 0;
                    default:
                        return 1;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                return 1;
            }

        }

        /// <summary>
        /// Turns the bare words "High", "Normal" and "Low" into 2, 1 and 0. The match is exact and
        /// case-sensitive, so a label from setPriority such as "(1) High" returns 0. A null string
        /// matches no case and also returns 0, without throwing.
        /// </summary>
        public static int getPriority(string priority)
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "",""))
                return 0;

            try
            {
                switch (priority)
                {
                    case "High":
                        return 2;
                    case "Normal":
                        return 1;
                    case "Low":
                        return 0;
                }
                return 0;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling =new cErrorHandling(new StackTrace(1, true), ex, false);
                return 0;
            }

        }

        #endregion
        #region Set,Get Status

        /// <summary>
        /// Maps status codes 0 to 4 to their labels. Any other code, a closed gate or an exception
        /// returns an empty string.
        /// </summary>
        public static string setStatus(int intStatus)
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "",""))
                return "";

            try
            {
                switch (intStatus)
                {
                    case (0):
                        return "Not Started";
                    case (1):
                        return "In Progress";
                    case (2):
                        return "Completed";
                    case (3):
                        return "Waiting on someone else";
                    case (4):
                        return "Deferred";
                    default:
                        return "";
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>
        /// Swaps codes 3 and 4 and returns 0, 1 and 2 unchanged, so 3 becomes 4 and 4 becomes 3.
        /// Unknown codes, a closed gate or an exception give 0.
        /// </summary>
        public static int setintStatus(int intStatus)
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "",""))
                return 0;

            try
            {
                switch (intStatus)
                {
                    case (0):
                        return 0;
                    case (1):
                        return 1;
                    case (2):
                        return 2;
                    case (3):
                        return 4;
                    case (4):
                        return 3;
                    default:
                        return 0;
 
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                return 0;
            }
        }
        

        /// <summary>
        /// Exact inverse of setStatus: each of its five labels returns the code that produced it,
        /// for example "Deferred" returns 4. An unmatched or null string returns 0, the same as
        /// "Not Started".
        /// </summary>
        public static int getStatus(string Status)
        {

            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "",""))
                return 0;

            try
            {
                switch (Status)
                {
                    case "Not Started":
                        return 0;
                    case "In Progress":
                        return 1;
                    case "Completed":
                        return 2;
                    case "Waiting on someone else":
                        return 3;
                    case "Deferred":
                        return 4;
                }
                return 0;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                return 0;
            }
        }

        #endregion
        #region Colors
        /// <summary>
        /// Converts lower-case colour names to 0 to 5. An unknown name, a capitalized name such as
        /// "Red", or null falls to default and returns 0, which cannot be told apart from "yellow".
        /// </summary>
        public static int getColor(string color)
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "",""))
                return 0;

            try
            {

                switch (color)
                {
                    case "yellow":
                        return 0;
                    case "red":
                        return 1;
                    case "blue":
                        return 2;
                    case "purple":
                        return 3;
                    case "orange":
                        return 4;
                    case "green":
                        return 5;
                    default:
                        return 0;
                }
            }
            catch(Exception ex)
            {
                cErrorHandling objErrorHandling =new cErrorHandling(new StackTrace(1, true), ex, false);
                return 0;
            }
            
        }
        #endregion
        #region Completed
        /// <summary>
        /// Only 0 maps to "False". Every other integer, including negatives, maps to "True". An
        /// empty string comes back only from a closed gate or an exception.
        /// </summary>
        public static string getCompleted(int Completed)
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "",""))
                return "";

            try
            {
                switch (Completed)
                {
                    case (0):
                        return "False"; 
                    case (1):
                        return "True";
                    default:
                        return "True";
 
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling =new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        
        }
        #endregion
        #region SetLastSyncTimeinReg
        /// <summary>
        /// Stores the current local time as text using the current culture's DateTime.ToString
        /// format. GetLastSyncTime parses it back with Convert.ToDateTime under the current
        /// culture, so both must run with the same culture settings.
        /// </summary>
        public static void SetLastSyncTimeinReg()
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "",""))
                return;

            try
            {
                RegistryKey ourKey;
                // OpenSubKey with writable set to true returns null when the key does not exist
                // yet, and CreateSubKey then makes it. Every registry helper below repeats this
                // open-or-create step.
                ourKey = Registry.CurrentUser.OpenSubKey(@"Software\Taltadex.nu\KanbanTaskManager",true);
                if (ourKey==null)
                {
                    ourKey = Registry.CurrentUser.CreateSubKey(@"Software\Taltadex.nu\KanbanTaskManager", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }

                // The key must be closed after writing. Each call opens its own handle and closes
                // it before returning on the normal path.
                ourKey.SetValue("LastModifiedTime", System.DateTime.Now.ToString());
                ourKey.Close();
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        #endregion

        #region RemoveUpdateTime
        /// <summary>
        /// Sets LastModifiedTime and the five token values to empty strings rather than deleting
        /// them. GetLastSyncTime treats an empty value like a missing one, so the next sync reports
        /// IsFirstTimeSync as true.
        /// </summary>
        public static void RemoveUpdateTime()
        {

            if (!cCommonFunctions.LogAndCheck("RemoveUpdatTime", "SyvaNia.RENTERAStatic", "",""))
                return;

            try
            {
                string StringValue = string.Empty;
                object obj = null;
                RegistryKey ourKey;
                ourKey = Registry.CurrentUser.OpenSubKey(@"Software\Taltadex.nu\KanbanTaskManager",true);

                if (ourKey == null)
                {
                    ourKey = Registry.CurrentUser.CreateSubKey(@"Software\Taltadex.nu\KanbanTaskManager", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }

                obj = ourKey.GetValue("LastModifiedTime", null);
                if (obj != null)
                    StringValue = obj.ToString();

                if (string.IsNullOrEmpty(StringValue))
                {
                    DateTime dtmstrt = new DateTime();
                    StringValue = dtmstrt.ToString();
                }

                ourKey.SetValue("LastModifiedTime", "");
                // Each value name is the enum member's name, for example "PhaseToken", so these
                // lines clear exactly the values named in Tokennames.
                ourKey.SetValue(RENTERAStatic.Tokennames.PhaseToken.ToString(), "");
                ourKey.SetValue(RENTERAStatic.Tokennames.ProjectToken.ToString(), "");
                ourKey.SetValue(RENTERAStatic.Tokennames.ResponsibleToken.ToString(), "");
                ourKey.SetValue(RENTERAStatic.Tokennames.TaskToken.ToString(), "");
                ourKey.SetValue(RENTERAStatic.Tokennames.ExtraValueToken.ToString(), "");

                ourKey.Close();
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        #endregion

        #region RemoveExtrafieldToken
        /// <summary>
        /// Clears only the ExtraValueToken value and leaves the sync time and the other tokens in
        /// place.
        /// </summary>
        public static void RemoveExtrafieldToken()
        {

            if (!cCommonFunctions.LogAndCheck("RemoveUpdatTime", "SyvaNia.RENTERAStatic", "", ""))
                return;

            try
            {
                RegistryKey ourKey;
                ourKey = Registry.CurrentUser.OpenSubKey(@"Software\Taltadex.nu\KanbanTaskManager", true);

                if (ourKey == null)
                {
                    ourKey = Registry.CurrentUser.CreateSubKey(@"Software\Taltadex.nu\KanbanTaskManager", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }

                ourKey.SetValue(RENTERAStatic.Tokennames.ExtraValueToken.ToString(), "");

                ourKey.Close();
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        #endregion

        #region GetLastSyncTime
        /// <summary>
        /// Returns the time written by SetLastSyncTimeinReg, and flags a first-time sync when the
        /// key was missing or the value is missing or empty. In that case LastSyncDate is the
        /// default DateTime, produced by formatting and parsing it back.
        /// </summary>
        public static void GetLastSyncTime(out DateTime LastSyncDate, out bool IsFirstTimeSync)
        {
            // Out parameters must be assigned before any return, so the closed-gate path returns
            // false and the default DateTime.
            IsFirstTimeSync = false;
            LastSyncDate = new DateTime();
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return;

            try
            {
                string StringValue = string.Empty;
                object obj = null;
                RegistryKey ourKey;
                bool blanktime = false;
                // A missing key already marks the sync as first-time, even though the key is
                // created immediately afterwards.
                ourKey = Registry.CurrentUser.OpenSubKey(@"Software\Taltadex.nu\KanbanTaskManager",true);

                if (ourKey == null)
                {
                    blanktime = true;
                    ourKey = Registry.CurrentUser.CreateSubKey(@"Software\Taltadex.nu\KanbanTaskManager", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }

                obj = ourKey.GetValue("LastModifiedTime", null);
                // The handle is closed as soon as the value is read. The parsing below needs only
                // the copied object.
                ourKey.Close();
                if (obj != null)
                    StringValue = obj.ToString();

                if (string.IsNullOrEmpty(StringValue))
                {
                    DateTime dtmstrt = new DateTime();
                    blanktime = true;
                    StringValue = dtmstrt.ToString();
                }
                // If parsing throws, the catch leaves IsFirstTimeSync false, because the blanktime
                // flag is copied out only after a successful parse, and LastSyncDate keeps its
                // default.
                LastSyncDate = Convert.ToDateTime(StringValue);
                IsFirstTimeSync = blanktime;

            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        #endregion
        #region GetValuesFromReg
        /// <summary>
        /// Returns the named value as text via ToString, so a DWORD value comes back as its decimal
        /// digits. A missing value, a closed gate or an exception returns an empty string. Reading
        /// creates the key if it is absent.
        /// </summary>
        public static string GetValuesFromReg(string RegKey)
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return "";

            try
            {
                RegistryKey ourKey;
                object oregvalue = null;
                string strregvalue = "";

                ourKey = Registry.CurrentUser.OpenSubKey(@"Software\Taltadex.nu\KanbanTaskManager",true);
                if (ourKey == null)
                {
                    ourKey = Registry.CurrentUser.CreateSubKey(@"Software\Taltadex.nu\KanbanTaskManager", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                oregvalue = ourKey.GetValue(RegKey, null);
                ourKey.Close();
                if (oregvalue != null)
                    strregvalue = oregvalue.ToString();
                return strregvalue;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
           
        }
        #endregion

        #region SetValuesToReg
        /// <summary>
        /// RegistryKey.SetValue with an object picks the registry type from the runtime type: an
        /// int becomes a DWORD, a string becomes a string value, and other types are stored as
        /// their ToString text. A null value throws, and the catch handles it.
        /// </summary>
        public static void SetValuesToReg(string RegistryKey, object RegistryValue)
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return;

            try
            {
                RegistryKey ourKey;
                ourKey = Registry.CurrentUser.OpenSubKey(@"Software\Taltadex.nu\KanbanTaskManager",true);
                if (ourKey == null)
                {
                    ourKey = Registry.CurrentUser.CreateSubKey(@"Software\Taltadex.nu\KanbanTaskManager", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                ourKey.SetValue(RegistryKey, RegistryValue);
                ourKey.Close();
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        #endregion

        #region GetSettingsObject
        /// <summary>
        /// Builds the language constants from the RENTERA resource string, passing 0 as the second
        /// argument.
        /// </summary>
        public static void setLangObject()
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return;

            try
            {
                string lng  = Resources.RENTERA.ToString();
                objLang = new cLangConstants(lng, 0);

            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        #endregion
        #region GetSettingsObject
        /// <summary>
        /// Resets the settings object and the four dictionaries before checking the gate, so a
        /// closed gate still leaves fresh settings and null dictionaries. The JSON from
        /// GetJSonSettings, when present, replaces the whole settings object. Other settings are
        /// then rebuilt, SetDictionariesfromArray is called, and SortAllDictionaries orders
        /// whichever static dictionaries are now set.
        /// </summary>
        public static void GetSettingsObject()
        {
            objCommonSettings = new cCommonSettings();
            objDicProject = null;
            objDicPhases = null;
            objDicResponsibles = null;
            objDicExtravalues = null;
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return;

            try
            {
                // Seeding an empty dictionary makes the empty-JSON path go through
                // FillOtherSettingsInfo. There it finds no "OtherSettings" key and leaves a
                // default cOtherSettings.
                objCommonSettings.objDicRegistration = new Dictionary<string, string>();
                string strsett = objCommonSettings.GetJSonSettings();
                // A value that is only a line break is treated the same as no settings at all.
                if (!string.IsNullOrEmpty (strsett) && strsett != "\r\n")
                {
                    System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    // Deserializing replaces the instance, discarding the dictionary seeded above.
                    // If the JSON carries no registration dictionary, objDicRegistration is null
                    // and the branch below recreates it.
                    objCommonSettings = serializer.Deserialize<cCommonSettings>(strsett);
                    if (objCommonSettings.objConnectionInfo != null)
                    {
                        cCryptographer objCryptographer = new cCryptographer(RENTERAConst.ToolbarName());
                        // The JSON holds the database password encrypted. After this line the
                        // in-memory settings hold it decrypted, using a cCryptographer keyed by
                        // the toolbar name.
                        objCommonSettings.objConnectionInfo.DBPassword = objCryptographer.Decrypt(objCommonSettings.objConnectionInfo.DBPassword);
                    }
                }
                if (objCommonSettings.objDicRegistration == null)
                {
                    objCommonSettings.objDicRegistration = new Dictionary<string, string>();
                    objOtherSettings = new cOtherSettings();
                }
                else
                {
                    FillOtherSettingsInfo(objCommonSettings);
                }
                if (objCommonSettings != null)
                {
                    objCommonSettings.SetDictionariesfromArray();
                    SortAllDictionaries();
                }

            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
            }


        }
        #endregion

        /// <summary>
        /// Orders phases by PhaseOrder, projects by ProjectName, responsibles by ResponsibleName
        /// and extra values by Name. Null dictionaries are skipped and objDicTasks is left alone.
        /// Each dictionary is rebuilt with ToDictionary rather than sorted in place, so callers
        /// holding the old instance do not see the new order.
        /// </summary>
        public static void SortAllDictionaries()
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return;

            try
            {
                if (objDicPhases != null)
                {
                    // OrderBy is a stable sort, so phases with equal PhaseOrder keep their
                    // previous relative order.
                    objDicPhases = objDicPhases.OrderBy(k => k.Value.PhaseOrder).ToDictionary(k => k.Key, k => k.Value);
                }

                if (objDicProject != null)
                {
                    objDicProject = objDicProject.OrderBy(k => k.Value.ProjectName).ToDictionary(k => k.Key, k => k.Value);
                }

                if (objDicResponsibles != null)
                {
                    objDicResponsibles = objDicResponsibles.OrderBy(k => k.Value.ResponsibleName).ToDictionary(k => k.Key, k => k.Value);
                }
                if (objDicExtravalues != null)
                {
                    objDicExtravalues = objDicExtravalues.OrderBy(k => k.Value.Name).ToDictionary(k => k.Key, k => k.Value);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Ensures objDicRegistration exists and holds a non-empty "ColorAssociation", defaulting
        /// it to "Project". Unlike the ByDB variant, it touches only memory and never assigns
        /// colours.
        /// </summary>
        public static void SetDefaultColorAssociationbySettings()
        {
            if (!cCommonFunctions.LogAndCheck("SetDefaultColorAssociationbyDB", "SyvaNia.RENTERAStatic", "", ""))
                return;

            try
            {
                if (objCommonSettings.objDicRegistration == null)
                    objCommonSettings.objDicRegistration = new Dictionary<string, string>();
                if (!objCommonSettings.objDicRegistration.ContainsKey("ColorAssociation"))
                    objCommonSettings.objDicRegistration.Add("ColorAssociation", "");
                if (string.IsNullOrEmpty(objCommonSettings.objDicRegistration["ColorAssociation"]))
                {
                    if (string.IsNullOrEmpty(objCommonSettings.objDicRegistration["ColorAssociation"]))
                    {
                        objCommonSettings.objDicRegistration["ColorAssociation"] = "Project";
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        /// <summary>
        /// When "ColorAssociation" is missing or empty in memory, replaces the whole registration
        /// dictionary with the data layer's copy, then defaults the key to "Project" if it is still
        /// absent or empty. Either way it finishes by assigning missing colours through
        /// SetDefaultColorsInDictionaryAndDB.
        /// </summary>
        public static void SetDefaultColorAssociationbyDB()
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return;

            try
            {
                if (objCommonSettings.objDicRegistration == null)
                    objCommonSettings.objDicRegistration = new Dictionary<string, string>();
                if (!objCommonSettings.objDicRegistration.ContainsKey("ColorAssociation"))
                    objCommonSettings.objDicRegistration.Add("ColorAssociation", "");
                if (string.IsNullOrEmpty(objCommonSettings.objDicRegistration["ColorAssociation"]))
                {
                    // This swaps out every in-memory registration entry, not just the colour one,
                    // so unsaved in-memory entries are replaced by the stored ones.
                    objCommonSettings.objDicRegistration = ObjDataLayer.GetSettingsDic();
                    if (objCommonSettings.objDicRegistration.ContainsKey("ColorAssociation"))
                    {
                        if (string.IsNullOrEmpty(objCommonSettings.objDicRegistration["ColorAssociation"]))
                        {
                            objCommonSettings.objDicRegistration["ColorAssociation"] = "Project";
                        }
                    }
                    else
                    {
                        objCommonSettings.objDicRegistration.Add("ColorAssociation", "Project");
                    }
                }
                SetDefaultColorsInDictionaryAndDB();
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        #region SetDefaultColorForResponsibles
        /// <summary>
        /// Runs only the reload-and-save path when at least one responsible has no colour. It then
        /// reloads all responsibles from the data layer, gives each one still lacking a colour a
        /// value from GetRGBofTopColors, saves it, and refreshes the settings array. There is no
        /// try block, so exceptions, including a null dictionary, reach the caller's catch.
        /// </summary>
        public static void SetDefaultColorForResponsibles()
        {
            bool blnNeedreaload = false;
            bool blnNeedSavingDictionary = false;
            cColorCode objcolor = new cColorCode();
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return;

            foreach (var k in objDicResponsibles)
            {
                if (string.IsNullOrEmpty(k.Value.ColorCode))
                {
                    // The fresh copy from the data layer replaces the in-memory dictionary, so
                    // edits not yet saved are dropped.
                    objDicResponsibles = ObjDataLayer.GetLatestResponsibles( DateTime.Now, true);
                    blnNeedreaload = true;
                    blnNeedSavingDictionary = true;
                    // The loop must stop here, because the foreach enumerator still belongs to the
                    // dictionary just replaced.
                    break;
                }
            }
            if (blnNeedreaload)
            {
                foreach (var k in objDicResponsibles)
                {
                    if (string.IsNullOrEmpty(k.Value.ColorCode))
                    {
                        // Changing a property on the value object does not change the dictionary's
                        // structure, so the enumeration stays valid while colours are assigned.
                        k.Value.ColorCode = objcolor.GetRGBofTopColors();
                        ObjDataLayer.AddEditResponsible(objDicResponsibles[k.Key]);
                    }
                }
            }
            if (blnNeedSavingDictionary)
            {
                // Keeps objResponsibleProp in step with the reloaded dictionary. When no colour
                // was missing, neither the dictionary nor the array is touched.
                objCommonSettings.objResponsibleProp = objDicResponsibles.Values.ToArray();
            }
        }
        #endregion
        #region SetDefaultColorForProjects
        /// <summary>
        /// Same flow as SetDefaultColorForResponsibles, applied to projects through
        /// GetLatestProjects and AddEditProject, ending with the refreshed objProjectProp.
        /// </summary>
        public static void SetDefaultColorForProjects()
        {
            bool blnNeedreaload = false;
            Random clsRandom = new Random();
            bool blnNeedSavingDictionary = false;
            cColorCode objcolor = new cColorCode();
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return;

            foreach (var k in objDicProject)
            {
                if (string.IsNullOrEmpty (k.Value.ColorCode))
                {
                    // The reload replaces the dictionary being enumerated, so the break that
                    // follows is required.
                    objDicProject = ObjDataLayer.GetLatestProjects(DateTime.Now, true);
                    blnNeedSavingDictionary = true;
                    blnNeedreaload = true;
                    break;
                }
            }

            if (blnNeedreaload)
            {
                foreach (var k in objDicProject)
                {
                    if (string.IsNullOrEmpty(k.Value.ColorCode))
                    {
                        k.Value.ColorCode = objcolor.GetRGBofTopColors();
                        ObjDataLayer.AddEditProject(objDicProject[k.Key]);
                    }
                }
            }
            if (blnNeedSavingDictionary)
            {
                objCommonSettings.objProjectProp = objDicProject.Values.ToArray();
            }
        }
        #endregion
        #region SetDefaultColorsInDictionaryAndDB
        /// <summary>
        /// Chooses which records get default colours. Only the exact string "Project" selects
        /// projects, and any other value, such as "Responsible" or a different case, selects
        /// responsibles. A missing "ColorAssociation" key throws KeyNotFoundException, which the
        /// catch handles, so callers add the key first.
        /// </summary>
        public static void SetDefaultColorsInDictionaryAndDB()
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return;

            try
            {
                string strColorAssociation = objCommonSettings.objDicRegistration["ColorAssociation"];

                if (strColorAssociation == "Project")
                {
                    SetDefaultColorForProjects();
                }
                else
                {
                    SetDefaultColorForResponsibles();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                return;
            }
        }

        #endregion

        #region SetDictionariesInCommonSettings
        /// <summary>
        /// Sorts the dictionaries, then copies each one's values into the matching array on
        /// objCommonSettings, so the arrays follow the sorted order. A null dictionary becomes a
        /// null array. objDicTasks has no array here.
        /// </summary>
        public static void SetDictionariesInCommonSettings()
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return;

            try
            {
                SortAllDictionaries();
                if (objCommonSettings != null)
                {
                    if (objDicProject != null)
                    {
                        objCommonSettings.objProjectProp = objDicProject.Values.ToArray();
                    }
                    else
                    {
                        objCommonSettings.objProjectProp = null;
                    }

                    if (objDicPhases != null)
                    {
                        objCommonSettings.objPhaseProp = objDicPhases.Values.ToArray();
                    }
                    else
                    {
                        objCommonSettings.objPhaseProp = null;
                    }

                    if (objDicResponsibles != null)
                    {
                        objCommonSettings.objResponsibleProp = objDicResponsibles.Values.ToArray();
                    }
                    else
                    {
                        objCommonSettings.objResponsibleProp = null;
                    }

                    if (objDicExtravalues != null)
                    {
                        objCommonSettings.objExtravalues = objDicExtravalues.Values.ToArray();
                    }
                    else
                    {
                        objCommonSettings.objExtravalues = null;
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling =new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        #endregion

        #region GetSettingsDicFromDB
        /// <summary>
        /// Reloads phases, projects and responsibles from the data layer and renumbers the phase
        /// order. It then refreshes the registration dictionary and other settings, loads extra
        /// values only when an extra field is configured, and finally applies colour defaults. A
        /// closed gate leaves all four dictionaries empty rather than null.
        /// </summary>
        public static void GetSettingsDicFromDB()
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
            {
                objDicPhases = new Dictionary<int, cPhaseProperties>();
                objDicProject = new Dictionary<int, cProjectProperties>();
                objDicResponsibles = new Dictionary<int, cResponsibleProperties>();
                objDicExtravalues = new Dictionary<int, cExtraValue>();
                return;
            }

            try
            {
                objDicPhases = ObjDataLayer.GetLatestPhases(DateTime.Now, true);
                // Renumbering happens right after loading, so the phase array copied below already
                // holds consecutive orders.
                ResetPhaseOrder();
                objDicProject = ObjDataLayer.GetLatestProjects(DateTime.Now, true);
                objDicResponsibles = ObjDataLayer.GetLatestResponsibles(DateTime.Now, true);
                // In single-user mode an empty responsible list gets one default entry, so task
                // assignment always has a target.
                if (IsSingleUser && objDicResponsibles.Count == 0)
                {
                    AddDefaultResponsibleForSU();
                }

                if (objCommonSettings != null)
                {
                    // Only the phase, project and responsible arrays are refreshed here.
                    // objExtravalues is not updated by this method.
                    objCommonSettings.objDicRegistration = ObjDataLayer.GetSettingsDic();
                    objCommonSettings.objPhaseProp = objDicPhases.Values.ToArray();
                    objCommonSettings.objProjectProp = objDicProject.Values.ToArray();
                    objCommonSettings.objResponsibleProp = objDicResponsibles.Values.ToArray();
                }

                if (objCommonSettings.objDicRegistration == null)
                {
                    objCommonSettings.objDicRegistration = new Dictionary<string, string>();
                    objOtherSettings = new cOtherSettings();
                }
                else
                {
                    FillOtherSettingsInfo(objCommonSettings);
                }

                // This check needs objOtherSettings, which the branch above has just rebuilt.
                // Without an extra field, objDicExtravalues keeps whatever it held before, which
                // can be null after GetSettingsObject.
                if (!string.IsNullOrEmpty(objOtherSettings.ExtraField))
                {
                    objDicExtravalues = ObjDataLayer.GetLatestExtraField(DateTime.Now, true);
                }

                SetDefaultColorAssociationbyDB();
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                // On failure the three main dictionaries become empty so later code can enumerate
                // them. objDicExtravalues keeps its previous value.
                objDicPhases = new Dictionary<int, cPhaseProperties>();
                objDicProject = new Dictionary<int, cProjectProperties>();
                objDicResponsibles = new Dictionary<int, cResponsibleProperties>();
            }
        }
        #endregion

        /// <summary>
        /// Builds a responsible with an empty email and id 0, named after the current user or
        /// "Unknown" when that is empty. It saves the responsible and adds the returned object
        /// under the id it comes back with. There is no gate or try, so exceptions go to
        /// GetSettingsDicFromDB's catch.
        /// </summary>
        private static void AddDefaultResponsibleForSU()
        {
            cResponsibleProperties objResponsibleProp = new cResponsibleProperties();
            objResponsibleProp.ResponsibleEmail = "";
            objResponsibleProp.ResponsibleId = 0;
            if (string.IsNullOrEmpty(cCommonFunctions.CurrentUser))
            {
                objResponsibleProp.ResponsibleName = "Unknown";
            }
            else
            {
                objResponsibleProp.ResponsibleName = cCommonFunctions.CurrentUser;
            }
            objResponsibleProp = ObjDataLayer.AddEditResponsible(objResponsibleProp);
            objDicResponsibles.Add(objResponsibleProp.ResponsibleId, objResponsibleProp);
        }

        #region ResetPhaseOrder
        /// <summary>
        /// Sorts phases by PhaseOrder and renumbers them consecutively from 1, saving only phases
        /// whose number changes. For example, orders 2, 5, 9 become 1, 2, 3 with all three saved,
        /// while orders 1, 2, 4 save only the last phase, as 3.
        /// </summary>
        private static void ResetPhaseOrder()
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return;

            try
            {
                if (objDicPhases != null)
                {
                    objDicPhases = objDicPhases.OrderBy(k => k.Value.PhaseOrder).ToDictionary(k => k.Key, k => k.Value);
                    int intphaseorder = 1;
                    foreach (int intphaseid in objDicPhases.Keys)
                    {
                        if (objDicPhases[intphaseid].PhaseOrder != intphaseorder)
                        {
                            // This sets a property on the stored object rather than assigning
                            // through the indexer, so iterating Keys is not invalidated.
                            objDicPhases[intphaseid].PhaseOrder = intphaseorder;
                            ObjDataLayer.AddEditPhase(objDicPhases[intphaseid]);
                        }
                        intphaseorder += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling =new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        #endregion
        #region CreateConnection
        /// <summary>
        /// Returns whether the data layer connected. The data layer is created on the first call
        /// only. For SharePoint 2010 connections, internal field names and choice lists are fetched
        /// once, cached on objCommonSettings and pushed to objSPFunc. A closed gate or any
        /// exception returns false, and exceptions are not passed to cErrorHandling.
        /// </summary>
        public static bool CreateConnection(bool IgnoreConnectionFailedMessage)
        {
            bool blnconnected = false;
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "KanbanTaskManager.AddinModule", "", ""))
                return false;

            try
            {

                if (ObjDataLayer == null)
                {
                    ObjDataLayer = new cDataLayer(objCommonSettings.objConnectionInfo );

                }
                if (ObjDataLayer.Connect())
                {
                    blnconnected = true;
                }
                else
                {
                    blnconnected = false;
                }
                if (blnconnected)
                {
                    if (objCommonSettings.objConnectionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint2010)
                    {
                        // An empty or missing phase-name dictionary is the only signal used to
                        // decide that all seven lookups need fetching. If it is filled, the cached
                        // six others are pushed as they are, even if some are null.
                        if (objCommonSettings.objDicInternalPhaseName == null || objCommonSettings.objDicInternalPhaseName.Count == 0)
                        {
                            objCommonSettings.objDicInternalProjectName = ObjDataLayer.FillProjectFiledsInterNameDictionaries();
                            objCommonSettings.objDicInternalPhaseName = ObjDataLayer.FillPhaseFiledsInterNameDictionaries();
                            objCommonSettings.objDicInternalResponsibleName = ObjDataLayer.FillResponsibleFiledsInterNameDictionaries();
                            objCommonSettings.objDicInternalTaskName = ObjDataLayer.FillTaskFiledsInterNameDictionaries();
                            objCommonSettings.objDicInternalRegistrationName = ObjDataLayer.FillSettingsFiledsInterNameDictionaries();
                            objCommonSettings.objDicPriorityChoices = ObjDataLayer.GetSPPriorityFieldChoices();
                            objCommonSettings.objDicStatusChoices = ObjDataLayer.GetSPStatusFieldChoices();
                            ObjDataLayer.objSPFunc.SetFieldItnernalNameDic(objCommonSettings.objDicInternalProjectName
                                , objCommonSettings.objDicInternalPhaseName, objCommonSettings.objDicInternalResponsibleName,
                                objCommonSettings.objDicInternalTaskName, objCommonSettings.objDicInternalRegistrationName
                                , objCommonSettings.objDicPriorityChoices, objCommonSettings.objDicStatusChoices);
                        }
                        else
                        {
                            ObjDataLayer.objSPFunc.SetFieldItnernalNameDic(objCommonSettings.objDicInternalProjectName
                                , objCommonSettings.objDicInternalPhaseName, objCommonSettings.objDicInternalResponsibleName,
                                objCommonSettings.objDicInternalTaskName, objCommonSettings.objDicInternalRegistrationName
                                , objCommonSettings.objDicPriorityChoices, objCommonSettings.objDicStatusChoices);
                        }
                    }
                }
                else
                {
                    // Failure messages appear only when the caller allows them and the data layer
                    // holds connection info.
                    if (!IgnoreConnectionFailedMessage)
                    {
                        if (ObjDataLayer._objConnetionInfo != null)
                        {
                            if (!IsSingleUser)
                            {
                                cCommonFunctions.ShowMessageBox(objLang.LNGERRCONNECTIONFAILED, MessageBoxButtons.OK);
                                blnconnected = false;
                            }
                            else
                            {
                                cCommonFunctions.ShowMessageBox("Kanban Task Manager Single cannot find the database." + Environment.NewLine + "Please re-start Outlook and press the Kanban Task Manager Configure button. You will now be asked to create a new Kanban Task Manager folder, and after that a new database will be created automatically. A new settings dialog will open, and you can enter your settings again.", MessageBoxButtons.OK);
                                // The settings file sits under the roaming application data
                                // folder, in a fixed vendor folder, then RENTERA, then
                                // KanbanTaskManagerSettings.txt.
                                string settingfile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "taltadex.com");

                                settingfile = Path.Combine(settingfile, "RENTERA");
                                settingfile = Path.Combine(settingfile, "KanbanTaskManagerSettings.txt");

                                // File.Delete does not throw for a missing file, but File.Move
                                // throws when the reports workbook is absent. The empty catch lets
                                // the process exit regardless.
                                try
                                {
                                    System.IO.File.Delete(settingfile);
                                    string strpath = System.IO.Path.Combine(GetRENTERAMyDocumentsFolder(), "KanbanTaskManagerReports.xlsx");
                                    // The renamed workbook gets a suffix of 17 digits from the
                                    // current local time, running from year down to milliseconds,
                                    // so repeated resets keep separate copies.
                                    System.IO.File.Move(strpath, System.IO.Path.Combine(GetRENTERAMyDocumentsFolder(), "KanbanTaskManagerReports - " + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xlsx"));
                                }
                                catch
                                {
                                }
                                // Ends the whole process with exit code 0, so the return below is
                                // never reached on this path.
                                Environment.Exit(0);
                            }
                        }
                    }
                }
                return blnconnected;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #region ShowLicense
        /// <summary>
        /// Shows the licence dialog modally and returns the registration status. The status the
        /// caller passed in is returned when the dialog is cancelled or an exception occurs before
        /// the status is replaced. This method has no LogAndCheck gate, and it needs objLang and
        /// ObjDataLayer to be set.
        /// </summary>
        public static cCommonFunctions.RegStatus ShowLicense(string strClientDateTime, cCommonFunctions.RegStatus objCurrentStatus)
        {
            cCommonFunctions.RegStatus RegFormStatus = objCurrentStatus;
            try
            {
                // Shown to the user as the expected voucher format hint, six groups of four
                // characters.
                string strVoucher = "(Format: XXXX-XXXX-XXXX-XXXX-XXXX-XXXX)";
                frmLicense objfrmLicense = new frmLicense(Resources.key, Resources._1024X768,
                                                Resources.LICENCELOGO, Resources.RENTERA_OL_logo_200X50, objLang.LNGENTERBOTHFIELDS,
                                                   objLang.LNGPROVIDEVALIDEMAILADDRESS, "RENTERA1", objLang.LNGINVALIDKEY, strClientDateTime, cCommonFunctions.RegStatus.NotRegistered,
                                                   objLang.LNGNOSERVERCONNECTION.Replace("<BR>", Environment.NewLine),objLang.LNGONEYEAROLD , strVoucher, objLang.THANKYOUFORBUYING);
                objLang.objMultiLang.SetFormCaptions(objfrmLicense);
                // The localized text uses "<BR>" markers for line breaks and a "[PRODUCT]"
                // placeholder, which are replaced with newlines and the toolbar name.
                objfrmLicense.lblDescription.Text = objLang.LNGENTEREMAILIDOFORGANIZATION.Replace("<BR>", Environment.NewLine).Replace("[PRODUCT]", RENTERAConst.ToolbarName());
                objfrmLicense.ShowDialog();
                if (objfrmLicense.IsOK)
                {
                    RegFormStatus = objfrmLicense.objRegStatus;
                    // The client date-time from the completed registration is stored under the key
                    // "Idtt", then the registration dictionary is reloaded so it includes the new
                    // entry.
                    ObjDataLayer.AddKey("Idtt", objfrmLicense.objRegister.Clientdatetime); 
                
                    objCommonSettings.objDicRegistration = ObjDataLayer.GetSettingsDic();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1,true), ex, false);
            }
            return RegFormStatus;
        }
        #endregion
        /// <summary>
        /// Converts four task dates in place with DateTime.ToLocalTime. A value of kind Unspecified
        /// is treated as UTC and comes back as Local, and a value already Local is unchanged, so
        /// repeating the call does not shift the dates again.
        /// </summary>
        public static void ChangeToLocalTime(cTaskProperties ObjTask)
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return;

            try
            {
                ObjTask.DateCompleted = ObjTask.DateCompleted.ToLocalTime();
                ObjTask.DueDate = ObjTask.DueDate.ToLocalTime();
                ObjTask.ModifiedDate = ObjTask.ModifiedDate.ToLocalTime();
                ObjTask.StartDate = ObjTask.StartDate.ToLocalTime();
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        /// <summary>
        /// Sets the shared product name used by cCommonFunctions.
        /// </summary>
        public static void InitializeGlobalVariblesAndObjects()
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return;

            try
            {
                cCommonFunctions.ProductName = "Kanban Task Manager";
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Compares the integer with the numeric value of enumTaskSize.small. A match returns
        /// small, and every other value, a closed gate or an exception returns large.
        /// </summary>
        public static cCommonSettings.enumTaskSize GetTaskSizeForEnum(int strTaskSize)
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return cCommonSettings.enumTaskSize.large;
            try
            {
                if (strTaskSize == Convert.ToInt16(cCommonSettings.enumTaskSize.small))
                {
                    return cCommonSettings.enumTaskSize.small;
                }
                else
                {
                    return cCommonSettings.enumTaskSize.large;
                }
            }
            catch
            {
                return cCommonSettings.enumTaskSize.large;
            }
        }

        
        #region Fill OtherSettings Info
        /// <summary>
        /// Passes the registration dictionary to the overload below. A null settings object throws
        /// here and is passed to cErrorHandling, leaving objOtherSettings unchanged.
        /// </summary>
        public static void FillOtherSettingsInfo(cCommonSettings objCommonSettings)
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return;

            try
            {
                FillOtherSettingsInfo(objCommonSettings.objDicRegistration);
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        /// <summary>
        /// Resets objOtherSettings to defaults before anything else, then replaces it with the
        /// deserialized "OtherSettings" JSON when that entry exists and is non-empty. A missing
        /// key, an empty value, bad JSON or a null dictionary all leave the defaults.
        /// </summary>
        public static void FillOtherSettingsInfo(Dictionary<string, string> objDicRegistration)
        {
            objOtherSettings = new cOtherSettings();
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return;

            try
            {
                if (objDicRegistration.ContainsKey("OtherSettings"))
                {
                    string strjsonstring;
                    System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    try
                    {
                        strjsonstring = objDicRegistration["OtherSettings"];
                        if (!string.IsNullOrEmpty(strjsonstring))
                        {
                            objOtherSettings = serializer.Deserialize<cOtherSettings>(strjsonstring);
                        }

                    }
                    catch
                    {
                        objOtherSettings = new cOtherSettings();
                    }

                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        #endregion

        #region GetOutlookMyDocumentsFolder
        /// <summary>
        /// Creates the "My RENTERA" folder under Documents if needed; returns an empty string on
        /// failure.
        /// </summary>
        public static string GetRENTERAMyDocumentsFolder()
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return "";

            try
            {
                // SpecialFolder.Personal is the user's Documents folder. The folder is created on
                // demand, and creating an existing folder is not attempted.
                string strpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My RENTERA");
                if (!Directory.Exists(strpath))
                {
                    Directory.CreateDirectory(strpath);
                }
                return strpath;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }
        #endregion
        /// <summary>
        /// Trims the new name and stores it in objOtherSettings.ExtraField, in memory only, before
        /// acting. An empty old name with a new name enables the field. An old name with an empty
        /// new name disables the field and clears the extra values. Names that differ ignoring case
        /// and surrounding spaces rename the field. Equal names return false. For example, old
        /// "Cost " and new "cost" return false, yet ExtraField still becomes "cost".
        /// </summary>
        public static bool SetupExtraField(string strOldExtraField,string strNewExtraField)
        {
            if (!cCommonFunctions.LogAndCheck(MethodBase.GetCurrentMethod().Name, "SyvaNia.RENTERAStatic", "", ""))
                return false;

            try
            {
                if (!string.IsNullOrEmpty (strNewExtraField))
                {
                    strNewExtraField = strNewExtraField.Trim();
                }
                // The assignment happens before any branch, so even the false result and the case
                // where both names are empty update ExtraField.
                objOtherSettings.ExtraField = strNewExtraField;
                if (string.IsNullOrEmpty(strOldExtraField))
                {
                    if (!string.IsNullOrEmpty(strNewExtraField))
                    {
                        //add Extra field
                        ObjDataLayer.EnableExtraField();
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(strNewExtraField))
                    {
                        //delete Exrta field
                        ObjDataLayer.DisableExtraField(strOldExtraField);
                        if (objDicExtravalues != null)
                        {
                            // Only the in-memory values are cleared.
                            // objCommonSettings.objExtravalues keeps its array until
                            // SetDictionariesInCommonSettings runs.
                            objDicExtravalues.Clear();
                        }
                    }
                    else
                    {
                        if (strOldExtraField.Trim().ToLower() != strNewExtraField.Trim().ToLower())
                        {
                            //Change extrafield to new name
                            ObjDataLayer.RenameExtraField(strOldExtraField, strNewExtraField);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                
                // Also reached when both names are empty, so true does not always mean the data
                // layer was changed.
                return true;

            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }
    }
}
