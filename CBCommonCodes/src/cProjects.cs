/*
 * Holds a set of projects keyed by lowercased name, and picks display colors for new ones. The set
 * can be filled from a newline-separated string, from a dictionary loaded elsewhere, or from a
 * ProjectJson.txt file under a network path. ToString and SaveProjetstoJson write it back out in
 * the matching forms. Dic is the only shared state: FromString and GetProjetsfromJson replace it,
 * FromDataBase adopts the caller's dictionary, and GetNextColor uses its Count to choose a color
 * from the FirstColors palette that the constructor builds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using taltadex;
namespace CBCommonCodes
{
    public class cProjects
    {
        /// <summary>
        /// File name that is appended to the network folder path when saving and loading the JSON
        /// form.
        /// </summary>
        const string ProjectJSon = "ProjectJson.txt";
        /// <summary>
        /// Keys are lowercased project names when filled by FromString. Dictionaries set through
        /// FromDataBase or JSON keep whatever keys they came with.
        /// </summary>
        public Dictionary<string, cProject> Dic { get; set; }
        /// <summary>
        /// A list of xx interger types of color since this configuration looks kewl, reminds of 19me'
        /// </summary>
        public int[] FirstColors { get; set; }
        /// <summary>
        /// The constructor, nothing much here.
        /// </summary>
        public cProjects()
        {
            // Dic is created before SetupColors so the object has an empty set even if the palette
            // step returns early. If LogAndCheck returns false there, FirstColors stays null.
            Dic = new Dictionary<string, cProject>();
            SetupColors();
        }
        /// <summary>
        /// Reset the color array
        /// </summary>
        private void SetupColors()
        {
            if(!cCommonFunctions.LogAndCheck("SetupColors","CBCommonCodes.cProjects",""))
            {
                return;
            }
            try
            {
                // Twenty fixed entries. GetNextColor hands them out by the current project count.
                FirstColors = new int[20];

				// Color.FromArgb(r, g, b) sets alpha to 255, and ToArgb packs the color as
				// 0xAARRGGBB into an int. With alpha 255 every entry is negative; for example (0,
				// 0, 128) becomes 0xFF000080, which is -16777088.
				FirstColors[0] = Color.FromArgb(255, 255, 128).ToArgb();
				FirstColors[1] = Color.FromArgb(0, 128, 255).ToArgb();
				FirstColors[2] = Color.FromArgb(192, 192, 192).ToArgb();
				FirstColors[3] = Color.FromArgb(25, 216, 206).ToArgb();
				FirstColors[4] = Color.FromArgb(128, 128, 255).ToArgb();
				FirstColors[5] = Color.FromArgb(108, 202, 68).ToArgb();

				FirstColors[6] = Color.FromArgb(128, 128, 64).ToArgb();
				FirstColors[7] = Color.FromArgb(242, 198, 99).ToArgb();
				FirstColors[8] = Color.FromArgb(128, 0, 255).ToArgb();
				FirstColors[9] = Color.FromArgb(255, 128, 128).ToArgb();
				FirstColors[10] = Color.FromArgb(37, 251, 160).ToArgb();
				FirstColors[11] = Color.FromArgb(9, 28, 195).ToArgb();

				FirstColors[12] = Color.FromArgb(0, 192, 192).ToArgb();
				FirstColors[13] = Color.FromArgb(0, 0, 192).ToArgb();
				FirstColors[14] = Color.FromArgb(192, 0, 192).ToArgb();
				FirstColors[15] = Color.FromArgb(128, 0, 0).ToArgb();
				FirstColors[16] = Color.FromArgb(128, 128, 0).ToArgb();
				FirstColors[17] = Color.FromArgb(0, 128, 0).ToArgb();

				FirstColors[18] = Color.FromArgb(0, 128, 128).ToArgb();
				FirstColors[19] = Color.FromArgb(0, 0, 128).ToArgb();
            }
            catch (System.Exception exc)
            {
                cErrorHandling objErr=new cErrorHandling(new StackTrace(1,true),exc,false);
            }

        }
        /// <summary>
        /// reads in a string and parses it to bes used to reset the object
        /// </summary>
        /// <param name="StringToParse"></param>
        public void FromString(string StringToParse)
        {
            if(!cCommonFunctions.LogAndCheck("FromString","CBCommonCodes.cProjects",""))
            {
                return;
            }
            //reset the Dic object
            Dic = new Dictionary<string, cProject>();
            try
            {
                cProject objPRoj;
                //first parse it to objects
                string[] strArray = StringToParse.Split(Environment.NewLine.ToCharArray());

                // Splitting on the characters of Environment.NewLine splits at '\r' and at '\n'
                // separately. So "A@~@5\r\nB@~@7" gives "A@~@5", "", "B@~@7", and the empty middle
                // piece is skipped by the check below.
                for(int i =0;i<=strArray.GetUpperBound(0);i++)
                {
                    // Each non-empty line is parsed by cProject.FromString, which accepts
                    // "name@~@color", "name;color" or a bare name.
                    if(!string.IsNullOrEmpty(strArray[i]))
                    {
                        objPRoj = new cProject();
                        //Now parse the string inside to a project object
                        objPRoj.FromString(strArray[i]);

                        //now add it to the object
                        if (!Dic.ContainsKey(objPRoj.ProjectName.ToLower()))
                        {
                            // The key is the trimmed, lowercased name, so "Alpha" and " alpha "
                            // collide. Only the first such line is kept, and later ones are
                            // dropped without notice.
                            Dic.Add(objPRoj.ProjectName.ToLower(), objPRoj);
                        }
                    }
                }
            }
            catch(Exception exc)
            {
                cErrorHandling objErr=new cErrorHandling(new StackTrace(1,true),exc,false);
            }
        }
        /// <summary>
        /// Returns the next color to use.
        /// </summary>
        public int GetNextColor()
        {
            // The random fallback uses Random.Next(255), which gives each channel a value from 0
            // to 254, with alpha fixed at 255.
            Random ranNum = new Random();
            Color lngColor;
            if(!cCommonFunctions.LogAndCheck("GetNextColor","CBCommonCodes.cProjects",""))
            { 
                lngColor = Color.FromArgb(ranNum.Next(255),ranNum.Next(255),ranNum.Next(255));
                return lngColor.ToArgb();
            }
            try
            {
                //------------------------
                //Always use the first crolors first
                //------------------------
                if(Dic.Count<21)
                {
                    // The palette is indexed by how many projects already exist. For example, with
                    // 3 projects in Dic the next color is FirstColors[3].
                    return FirstColors[Dic.Count];
                }
                //------------------------
                //after the few colors get a ranodm color
                //------------------------
                lngColor = Color.FromArgb(ranNum.Next(255),ranNum.Next(255),ranNum.Next(255));
                return lngColor.ToArgb();
            }
            catch
            {
                //------------------------
                //if somethings fails just return a ranodm color
                //------------------------
                lngColor = Color.FromArgb(ranNum.Next(255),ranNum.Next(255),ranNum.Next(255));
                return lngColor.ToArgb();

            }
        }
        /// <summary>
        /// This function will take the existing items from the database and push them into the dictonary.
        /// </summary>
        /// <param name="objDBProj"></param>
        public void FromDataBase(Dictionary<string,cProject> objDBProj)
        {
            if(!cCommonFunctions.LogAndCheck("FromDataBase","CBCommonCodes.cProjects",""))
            {
                return;
            }
            // The caller's dictionary is stored by reference, so later changes made through either
            // side are seen by both.
            this.Dic=objDBProj;
        }
        /// <summary>
        /// Returns the dictionary as a multi line string with all the project objects
        /// </summary>
        public override string ToString()
        {
            if(!cCommonFunctions.LogAndCheck("ToString","CBCommonCodes.cProjects",""))
            {
                return "";
            }
            cProject objProj;
            string strReturn = "";
            try
            {

                // Each project is written by ProjectToString as "name@~@color" followed by a
                // newline. This is the same shape that FromString splits back apart.
                foreach (string strKey in Dic.Keys)
                {
                     objProj = Dic[strKey];
                     strReturn += objProj.ProjectToString() + Environment.NewLine;
                }
            }
            catch(Exception exc)
            {
                cErrorHandling objErr=new cErrorHandling(new StackTrace(1,true),exc,false);
            }
            return strReturn;
        }
        public string RandomItem()
        {
            if(!cCommonFunctions.LogAndCheck("RandomItem","CBCommonCodes.cProjects",""))
            {
                return "";
            }
            int ranNr;
            string strRet = "";
            Random ranNum = new Random();
            try
            {
                // Next(0, Count) picks an index from 0 to Count-1. With an empty Dic it returns 0,
                // the loop below does not run, and "" is returned.
                ranNr = Convert.ToInt32(ranNum.Next(0, this.Dic.Count));
                int i = 0;
                if (Dic != null)
                {
                    // Dictionary keys have no index, so the loop counts keys until it reaches the
                    // chosen position and returns that project's ProjectName.
                    foreach (string strKey in Dic.Keys)
                    {
                        if (i == ranNr)
                        {
                            strRet = Dic[strKey].ProjectName;
                            break;
                        }
                        else
                        {
                            strRet="";
                        }
                        i++;
                    }
                }
                else
                {
                    strRet = "";
                }

            }
            catch (System.Exception exc)
            {
                cErrorHandling objErr=new cErrorHandling(new StackTrace(1,true),exc,false);
            }
            return strRet;
        }
        /// <summary>
        /// Saves the dic to Json
        /// </summary>
        /// <param name="NetWorkPath"></param>
        public void SaveProjetstoJson(string NetWorkPath)
        {
            if(!cCommonFunctions.LogAndCheck("SaveProjetstoJson","CBCommonCodes.cProjects",""))
            {
                return;
            }
            try
            {
                if (Dic != null)
                {
                    System.Web.Script.Serialization.JavaScriptSerializer oSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    // The whole dictionary, including its keys, is serialized, so
                    // GetProjetsfromJson can deserialize it straight back into the same
                    // Dictionary<string, cProject> type.
                    string sJSON = oSerializer.Serialize(Dic);
                    System.IO.StreamWriter oWriter;
                    NetWorkPath = cCommonFunctions.ClearEndSlash(NetWorkPath);
                    // The path goes through ClearEndSlash before a single backslash and the file
                    // name are added.
                    NetWorkPath += "\\" + ProjectJSon;
                    if (System.IO.File.Exists(NetWorkPath))
                    {
                        // An existing file is deleted first, so CreateText below writes a fresh
                        // file. A failed delete goes to the catch, and nothing is written.
                        System.IO.File.Delete(NetWorkPath);
                    }
                    using (oWriter = System.IO.File.CreateText(NetWorkPath))
                    {
                        oWriter.Write(sJSON);
                    }
                    oWriter = null;
                }
            }
            catch (System.Exception exc)
            {
                cErrorHandling objErr=new cErrorHandling(new StackTrace(1,true),exc,false);
            }
        }
        /// <summary>
        /// route to to get projects from JSOn. Note dictionary has to be set first
        /// </summary>
        /// <param name="NetWorkPath"></param>
        /// <returns></returns>
        public bool GetProjetsfromJson(string NetWorkPath)
        {
            if(!cCommonFunctions.LogAndCheck("GetProjetsfromJson","CBCommonCodes.cProjects",""))
            {
                return false;
            }
            try
            {
                bool blnReturn = false;
                // Dic is replaced by an empty dictionary before reading, so a missing file, an
                // empty file or a parse error leaves no projects at all, not the previous set.
                Dic = new Dictionary<string, cProject>();
                if (Dic != null)
                {
                    // Unlike the save path, the path is not passed through ClearEndSlash here. The
                    // backslash and file name are appended to it exactly as given.
                    NetWorkPath += "\\" + ProjectJSon;
                    if (System.IO.File.Exists(NetWorkPath))
                    {
                        string strJSon = System.IO.File.ReadAllText(NetWorkPath);
                        if(!string.IsNullOrEmpty(strJSon))
                        {
                            System.Web.Script.Serialization.JavaScriptSerializer oSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                            // True is returned only when the file exists, is non-empty, and
                            // deserializes without throwing.
                            this.Dic = oSerializer.Deserialize<Dictionary<string, cProject>>(strJSon);
                            blnReturn = true;
                        }
                    }
                }
                return blnReturn;
            }
            catch
            {
                // Errors are not logged here; the caller sees only false, with Dic left as the
                // empty dictionary created above.
                return false;
            }
        }
    }
}
