/*
 * Keeps the list of CB folders in two XML files with the same layout: a CBFolders root holding
 * CBFolder elements, each with FolderName, NetworkPath, OLFolderPath, OLEntryID and OLStoreID
 * children. CBFOLDERSETTINGS.xml sits in each folder's network path and describes only that
 * folder. CBGLOBALSETTINGS.xml sits in the app folder and lists every known folder.
 * ReadXMLSettings loads the global file, first migrating an upgrade copy if needed, and adds the
 * folder stored in the registry. It resolves each entry to an Outlook root folder and splits the
 * results into folders whose network path is reachable and those whose path is not. It then calls
 * SaveXMLSettings, which rewrites the global file and, through SaveSettinginNetworkFolder, each
 * reachable network file. ReadXMLNWSettings reads one network file and returns the folder it
 * describes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using System.IO;
using Microsoft.Office.Interop.Outlook;
using taltadex;
namespace CBCommonCodes
{
    /// <summary>
    /// This class is resposible for the read and write the xml settings.
    /// </summary>
    public class cXMLSettings
    {
        /// <summary>
        /// This is the xml document inside the network folder with the CBFolder.
        /// All cb systems from all pcs will be updated on this.
        /// </summary>
        const string CBNWSETTINGSXML = "CBFOLDERSETTINGS.xml";
        /// <summary>
        /// This is the xml document inside the app folder that will track
        /// where all CB folders are inclueding not connected ones.
        /// </summary>
        public const string CBGlobalSETTINGSXML = "CBGLOBALSETTINGS.xml";
        /// <summary>
        /// Name of a file in the app folder. ReadXMLSettings renames it to the global settings file
        /// when that file is absent.
        /// </summary>
        public const string CBGlobalSETTINGSUpgradeXML = "UpgradeCBGLOBALSETTINGS.xml";
        /// <summary>
        /// This function will return true if the file exists, the cbfolder parameterobject will also be filled with
        /// the xmlsettings
        /// </summary>
        /// <param name="NetworkPath"></param>
        /// <param name="objCBOLFolder"></param>
        /// <param name="objRoot"></param>
        /// <returns></returns>
        public bool ReadXMLNWSettings(string NetworkPath, ref cCBFolders objCBOLFolder,
            ref MAPIFolder objRoot)
        {
            if(!cCommonFunctions.LogAndCheck("ReadXMLNWSettings","CBCommonCodes.cXMLSettings",""))
            {
                return false;
            }
            // Stays false unless at least one CBFolder entry resolves to an Outlook root folder.
            // The ref arguments are changed only in that case.
            bool blnReturn=false;
            try
            {
                //------------------------------------------
                //Read the Cb folder settings from the network path
                //------------------------------------------
                XmlDocument objXMLDoc = null;
                XmlNodeList objXMLNodeLst = null;
                XmlNode node = null;
                int i = 0;
                MAPIFolder objTempRoot = null;
                cCBFolders objTempCBFolder = null;
                //Get the network path for the CB folder
                string strPath = cCommonFunctions.ClearEndSlash(NetworkPath) + "\\" + CBNWSETTINGSXML;
                // A missing network file returns false before anything else is read, leaving both
                // ref arguments untouched.
                if(!File.Exists(strPath))
                {
                    return false;
                }
                objXMLDoc = new XmlDocument();
                // With no resolver, no external resources such as DTDs are fetched while the file
                // loads.
                objXMLDoc.XmlResolver = null;
                objXMLDoc.Load(strPath);
                if(objXMLDoc!=null)
                {
                    objXMLNodeLst = objXMLDoc.GetElementsByTagName("CBFolder");
                    for(i=0;i<=objXMLNodeLst.Count-1;i++)
                    {
                        node = objXMLNodeLst.Item(i);
                        objTempCBFolder = new cCBFolders();

                        foreach (XmlNode xmlNdChild in node.ChildNodes)
                        {
                            // Child elements are matched by exact name. Unknown children are
                            // ignored, and missing ones leave that property at its default.
                            switch (xmlNdChild.Name)
                            {
                                case "FolderName":
                                    objTempCBFolder.OLFolderName = xmlNdChild.InnerText;
                                    break;
                                case "NetworkPath":
                                    objTempCBFolder.NetworkPath = xmlNdChild.InnerText;
                                    break;
                                case "OLFolderPath":
                                    objTempCBFolder.OLFolderPath = xmlNdChild.InnerText;
                                    break;
                                case "OLEntryID":
                                    objTempCBFolder.OlFolderEntryID = xmlNdChild.InnerText;
                                    break;
                                case "OLStoreID":
                                    objTempCBFolder.OLFolderStoreID = xmlNdChild.InnerText;
                                    break;
                            }
                        }
                        //------------------------------------------
                        //Get the outlook folder derived the settings
                        //------------------------------------------
                        objTempRoot=objTempCBFolder.GetRootFOlder();
                        // GetRootFOlder turns the stored identifiers into a live Outlook folder.
                        // Entries that do not resolve are skipped.
                        if(objTempRoot!=null)
                        {
                            // Each resolvable entry overwrites the outputs, so if the file held
                            // several CBFolder elements the last resolvable one would be returned.
                            // SaveSettinginNetworkFolder writes only one.
                            objRoot = objTempRoot;
                            objCBOLFolder = objTempCBFolder;
                            blnReturn = true;
                        }
                    }
                }
                objXMLDoc = null;
                objXMLNodeLst = null;
                node = null;
            }
            catch
            {
                blnReturn = false;
            }
            return blnReturn;
        }
        /// <summary>
        /// This function will save the settings in the network folder
        /// </summary>
        /// <param name="NetworkPath"></param>
        /// <param name="objCBFolder"></param>
        public void SaveSettinginNetworkFolder(string NetworkPath,cCBFolders objCBFolder)
        {
            if(!cCommonFunctions.LogAndCheck("SaveSettinginNetworkFolder","CBCommonCodes.cXMLSettings",""))
            {
                return;
            }
            string strFilePathName = null;
            try
            {

                // The cleaned path is used both to locate the file and as the NetworkPath value
                // written into it. The NetworkPath property of objCBFolder is not used here.
                NetworkPath =  cCommonFunctions.ClearEndSlash(NetworkPath);
                strFilePathName = NetworkPath + "\\" + CBNWSETTINGSXML;
                //----------------------------
                //Check to see if the file alraedy exists
                //if it does delete it
                //----------------------------
                if(File.Exists(strFilePathName))
                {
                    try
                    {
                        File.Delete(strFilePathName);
                    }
                    catch
                    {
                        // If the old file cannot be deleted, the method returns without writing,
                        // so the previous contents stay in place.
                        return;
                    }
                }
                //----------------------------
                //Check that the folder exists
                //----------------------------
                if(Directory.Exists(NetworkPath))
                {
                    // The file is written only when the network directory exists. A folder whose
                    // share is unreachable gets no network file, and no error is raised.
                    XmlDocument objXMLDoc = new XmlDocument();
                    objXMLDoc.AppendChild(objXMLDoc.CreateProcessingInstruction("xml", "version=\"1.0\""));

                    XmlElement objOLFinancialsRoot = objXMLDoc.CreateElement("CBFolders");

                    //Create the folder xml element
                    //and add the info that is required to be able to find
                    //the folder from another windows
                    //add it to the object
                    XmlElement oLFolderNode = objXMLDoc.CreateElement("CBFolder");

                    XmlNode adjAttr = oLFolderNode.AppendChild(objXMLDoc.CreateElement("FolderName"));
                    adjAttr.InnerText = objCBFolder.OLFolderName;

                    adjAttr = oLFolderNode.AppendChild(objXMLDoc.CreateElement("NetworkPath"));
                    // This writes the cleaned parameter, so a trailing slash on the caller's path
                    // does not carry into the stored value.
                    adjAttr.InnerText = NetworkPath;

                    adjAttr = oLFolderNode.AppendChild(objXMLDoc.CreateElement("OLFolderPath"));
                    adjAttr.InnerText = objCBFolder.OLFolderPath;

                    adjAttr = oLFolderNode.AppendChild(objXMLDoc.CreateElement("OLEntryID"));
                    adjAttr.InnerText = objCBFolder.OlFolderEntryID;

                    adjAttr = oLFolderNode.AppendChild(objXMLDoc.CreateElement("OLStoreID"));
                    adjAttr.InnerText = objCBFolder.OLFolderStoreID;

                    objOLFinancialsRoot.AppendChild(oLFolderNode);

                    // The root element is appended after the processing instruction, giving a
                    // document that ReadXMLNWSettings can read back through
                    // GetElementsByTagName("CBFolder").
                    objXMLDoc.AppendChild(objOLFinancialsRoot);

                    objXMLDoc.Save(strFilePathName);

                    adjAttr = null;
                    oLFolderNode = null;
                    objOLFinancialsRoot = null;
                    objXMLDoc = null;
                }
            }
            catch(System.Exception exc)
            {
                cErrorHandling objErr=new cErrorHandling(new StackTrace(1,true),exc,false);
                return;
            }
        }
        /// <summary>
        /// save the xml for the CB Folders and the ones whose network folder can't be reached now
        /// </summary>
        public void SaveXMLSettings(Dictionary<string,cCBFolders> dicCBFolders,Dictionary<string,cCBFolders> dicCBMissingNW)
        {
            // A copy is built so the caller's dictionaries are not modified. Missing-network
            // entries are added only under keys not already present, so a reachable entry wins
            // over a missing one with the same entry ID.
            Dictionary<string,cCBFolders> dicAllCBFolders = new Dictionary<string,cCBFolders>(dicCBFolders);
            if(dicCBMissingNW != null)
            {
                foreach(KeyValuePair<string,cCBFolders> kvpMissing in dicCBMissingNW)
                {
                    if(!dicAllCBFolders.ContainsKey(kvpMissing.Key))
                    {
                        dicAllCBFolders.Add(kvpMissing.Key,kvpMissing.Value);
                    }
                }
            }
            // The merged set goes to the one-argument overload, so folders that cannot be reached
            // right now still stay listed in the global file.
            SaveXMLSettings(dicAllCBFolders);
        }
        /// <summary>
        /// save the xml for all the CB Folder
        /// </summary>
        /// <param name="dicCBFolders"></param>
        public void SaveXMLSettings(Dictionary<string,cCBFolders> dicCBFolders)
        {
            if(!cCommonFunctions.LogAndCheck("SaveXMLSettings","CBCommonCodes.cXMLSettings",""))
            {
                return;
            }
            // Null or empty input leaves the existing global file as it is, so an empty list never
            // wipes it.
            if(dicCBFolders==null || dicCBFolders.Count==0)
            {
                return;
            }
            string strPath = null;
            XmlDocument objXMLDoc = null;
            try
            {
                // The global file lives in the folder returned by CBStatic.GetAppFolder, not under
                // any network path.
                strPath = CBStatic.GetAppFolder();
        
                if(dicCBFolders!=null)
                {
                    if(File.Exists(strPath + "\\" + CBGlobalSETTINGSXML))
                    {
                        try
                        {
                            File.Delete(strPath + "\\" + CBGlobalSETTINGSXML);
                        }
                        catch
                        {
                            // If the old global file cannot be deleted, nothing is written,
                            // including the network files. Once the delete succeeds, the global
                            // file is back only after the Save below completes.
                            return;
                        }
                    }
                    try
                    {
                        objXMLDoc = new XmlDocument();
                    }
                    catch
                    {
                    }
				
                    objXMLDoc.AppendChild(objXMLDoc.CreateProcessingInstruction("xml", "version=\"1.0\""));
			
                    XmlElement objCBFinancialsRoot = objXMLDoc.CreateElement("CBFolders");
                    XmlElement CBFolderNode=null;
                    XmlNode CBAttr=null;
                    // Each folder gets the same five child elements as the network file, in the
                    // same order, so both files are read by the same switch.
                    foreach(cCBFolders objTemp in dicCBFolders.Values)
                    {
                        CBFolderNode = objXMLDoc.CreateElement("CBFolder");

                        CBAttr = CBFolderNode.AppendChild(objXMLDoc.CreateElement("FolderName"));
                        CBAttr.InnerText=  objTemp.OLFolderName;

                        CBAttr = CBFolderNode.AppendChild(objXMLDoc.CreateElement("NetworkPath"));
                        CBAttr.InnerText = objTemp.NetworkPath;
				
                        CBAttr = CBFolderNode.AppendChild(objXMLDoc.CreateElement("OLFolderPath"));
                        CBAttr.InnerText = objTemp.OLFolderPath;

                        CBAttr = CBFolderNode.AppendChild(objXMLDoc.CreateElement("OLEntryID"));
                        CBAttr.InnerText = objTemp.OlFolderEntryID;

                        CBAttr = CBFolderNode.AppendChild(objXMLDoc.CreateElement("OLStoreID"));
                        CBAttr.InnerText = objTemp.OLFolderStoreID;

                        objCBFinancialsRoot.AppendChild(CBFolderNode);

                        // Each folder's network file is rewritten while the global document is
                        // built. For an unreachable network path, SaveSettinginNetworkFolder finds
                        // no directory and writes nothing.
                        SaveSettinginNetworkFolder(objTemp.NetworkPath,objTemp);
                    }
                    objXMLDoc.AppendChild(objCBFinancialsRoot);

                    //Save the XML document
                    objXMLDoc.Save(strPath + "\\" + CBGlobalSETTINGSXML);
                    // The global document has been saved by this point, with one CBFolder element
                    // for each dictionary value.
                    CBAttr=null;
                    CBFolderNode=null;
                    objCBFinancialsRoot=null;
                    objXMLDoc=null;
                    GC.Collect();
                }
            }
            catch(System.Exception exc)
            {
                cErrorHandling objErr=new cErrorHandling(new StackTrace(1,true),exc,false);
                
            }
        }
        /// <summary>
        /// This function will return a dictionry with folders
        /// also retunring a dic ctionary form folders that cant be found
        /// </summary>
        /// <param name="dicCBFolders"></param>
        /// <param name="dicCBMissingNW"></param>
        /// <returns></returns>
        public bool ReadXMLSettings(ref Dictionary<string,cCBFolders> dicCBFolders,ref Dictionary<string, cCBFolders> dicCBMissingNW)
        {
            if(!cCommonFunctions.LogAndCheck("ReadXMLSettings","CBCommonCodes.cXMLSettings",""))
            {
                return false;
            }
            // Becomes true as soon as the global file yields at least one CBFolder element,
            // whether or not that entry resolves in Outlook. It is not affected by the registry
            // step.
            bool success = false;
            string path=null;
            XmlDocument xmlDoc=null;
            XmlNodeList cbNodeList=null;
            XmlNode node=null;
            int i = 0;
            try
            {
                success = false;
                cCBFolders objCBFolder=null;
                MAPIFolder objRoot=null;
                objCBFolder=new cCBFolders();
                path = CBStatic.GetAppFolder();
                // Both ref dictionaries are replaced with new ones, so any entries the caller
                // passed in are discarded.
                dicCBFolders = new Dictionary<string,cCBFolders>();
                dicCBMissingNW = new Dictionary<string,cCBFolders>();
                CBOutlookFolder objOlCBFolder = new CBOutlookFolder();
                try
                {
                    // Migration step. If only the upgrade file exists, it is copied to the global
                    // name and then deleted. Failures here are ignored, and reading continues with
                    // whatever files are present.
                    if(!File.Exists(path + "\\" + CBGlobalSETTINGSXML))
                    {
                        //check if a upgrade file  CBGLOBALSETTINGS is there if so
                        //copy it to the new file name and delete the upgrade file
                        if(File.Exists(path + "\\" + CBGlobalSETTINGSUpgradeXML))
                        {
                            File.Copy(path + "\\" + CBGlobalSETTINGSUpgradeXML, path + "\\" + CBGlobalSETTINGSXML);
                            File.Delete(path + "\\" + CBGlobalSETTINGSUpgradeXML);
                        }
                    }
                }
                catch
                {
                }
                // Without a global file, the loop below is skipped and only the registry entry can
                // fill the dictionaries.
                if(File.Exists(path + "\\" + CBGlobalSETTINGSXML))
                {
                    xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    //---------------------
                    //if the file does not exists create it
                    //otherwise load it
                    //---------------------
                    if(File.Exists(path + "\\" + CBGlobalSETTINGSXML))
                    {
                        xmlDoc.Load(path + "\\" + CBGlobalSETTINGSXML);
                    }
                    else
                    {
                        xmlDoc.Save(path + CBGlobalSETTINGSXML);
                    }
                    success = false;
                    //------------------------
                    //Read the  CBOutlookFolder and Network path from the xmlfile 
                    //------------------------
                    cbNodeList = xmlDoc.GetElementsByTagName("CBFolder");
                    // Entries are resolved one at a time. An entry whose root folder is not found
                    // is dropped from both dictionaries, so the rewrite at the end leaves it out.
                    for(i = 0; i <= cbNodeList.Count-1; i++)
                    {
                        objCBFolder = new cCBFolders();
                        node = cbNodeList.Item(i);
                        //------------------------
                        //Populate the temporary objNW and strCBFolder
                        //objects with the meta data. Fix the OL extracted Path
                        //with the network path.
                        //------------------------
                        foreach (XmlNode xmlNdChild in node.ChildNodes)
                        {
                            switch (xmlNdChild.Name)
                            {
                                case "FolderName":
                                    objCBFolder.OLFolderName = xmlNdChild.InnerText;
                                    break;
                                case "NetworkPath":
                                    objCBFolder.NetworkPath = xmlNdChild.InnerText;
                                    break;
                                case "OLFolderPath":
                                    objCBFolder.OLFolderPath = xmlNdChild.InnerText;
                                    break;
                                case "OLEntryID":
                                    objCBFolder.OlFolderEntryID = xmlNdChild.InnerText;
                                    break;
                                case "OLStoreID":
                                    objCBFolder.OLFolderStoreID = xmlNdChild.InnerText;
                                    break;
                            }
                        }
                        //------------------------
                        //Check to see if the setting still exists in oulook
                        //------------------------
                        objRoot = objCBFolder.GetRootFOlder();
                        if(objRoot!=null)
                        {
                            // The stored FolderName is replaced by the live Outlook folder name,
                            // so a folder renamed in Outlook is saved under its new name.
                            objCBFolder.OLFolderName=objRoot.Name;
                            // This check sorts resolved folders by whether the network directory
                            // can be reached right now. For example, with A (resolves, directory
                            // exists), B (resolves, directory missing) and C (does not resolve),
                            // the result is dicCBFolders = {A}, dicCBMissingNW = {B}, and C is
                            // dropped.
                            if(Directory.Exists(objCBFolder.NetworkPath))
                            {
                                // Keys are Outlook entry IDs, so a second entry for the same
                                // folder is ignored and the first one is kept.
                                if(!dicCBFolders.ContainsKey(objCBFolder.OlFolderEntryID))
                                {
                                    dicCBFolders.Add(objCBFolder.OlFolderEntryID,objCBFolder);
                                }
                            }
                            else
                            {
                                if(!dicCBMissingNW.ContainsKey(objCBFolder.OlFolderEntryID))
                                {
                                    dicCBMissingNW.Add(objCBFolder.OlFolderEntryID,objCBFolder);
                                }
                            }
                        }
                        success = true;
                    }
                }

                //------------------------
                //Read the original from the registry on openning
                //this will allow the system to migrate to the novel system.
                //------------------------
                objCBFolder = new cCBFolders();
                // The folder kept in the registry by CBStatic.readRegSettings is added too, so a
                // setup that has only a registry entry still appears in the result and is then
                // written to XML.
                objOlCBFolder = CBStatic.readRegSettings();
                objCBFolder.NetworkPath = objOlCBFolder.NetworkPath;
                objCBFolder.OLFolderPath = objOlCBFolder.FolderPath;
                objCBFolder.OlFolderEntryID = objOlCBFolder.EntryID;
                objCBFolder.OLFolderStoreID = objOlCBFolder.StoreID;

                objRoot = objCBFolder.GetRootFOlder();
                if(objRoot!=null)
                {
                    objCBFolder.OLFolderName = objRoot.Name.ToString();
                    // The registry entry is skipped when it has no entry ID or is already among
                    // the reachable folders. Otherwise it goes into the reachable or missing
                    // dictionary by the same directory check used above.
                    if(!string.IsNullOrEmpty(objCBFolder.OlFolderEntryID))
                    {
                        if(!dicCBFolders.ContainsKey(objCBFolder.OlFolderEntryID))
                        {
                            if(Directory.Exists(objCBFolder.NetworkPath))
                            {
                                dicCBFolders.Add(objCBFolder.OlFolderEntryID,objCBFolder);
                            }
                            else
                            {
                                if(!dicCBMissingNW.ContainsKey(objCBFolder.OlFolderEntryID))
                                {
                                    dicCBMissingNW.Add(objCBFolder.OlFolderEntryID,objCBFolder);
                                }
                            }
                        }
                    }
                }
                //------------------------
                //Update the global xml with the dic.
                //------------------------
                if(dicCBFolders.Count>0)
                {
                    // The global file is rewritten only when at least one folder is reachable. In
                    // that case the missing folders are merged in, so they are kept as well.
                    SaveXMLSettings(dicCBFolders,dicCBMissingNW);
                }
                return success;
            }
            catch(System.Exception exc)
            {
                cErrorHandling objErr=new cErrorHandling(new StackTrace(1,true),exc,false);
                // On an exception, the ref dictionaries hold whatever had been added before the
                // failure, and success reflects only the global-file entries read so far.
                return success;
            }
        }
    }
}
