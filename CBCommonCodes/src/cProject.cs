using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using taltadex;
namespace CBCommonCodes
{
	/// <summary>
	/// This class represetns what a project metadata should be
    /// a project will have a name and a color
	/// </summary>
	public class cProject
	{
        string _ProjectName;
		public string ProjectName
        {
            get
            {
                if(!string.IsNullOrEmpty(_ProjectName))
                {
                    _ProjectName = _ProjectName.Trim();
                }
                return _ProjectName;
            }
            set
            {
                _ProjectName = value;
            }
        }
        /// <summary>
        /// Return the color in Interger format
        /// </summary>
        public Int64 ProjectColor
        {
            get;
            set;
        }
        /// <summary>
        /// the unique DB id if it eixsts
        /// </summary>
        public int ID{get;set;}
        /// <summary>
        /// Parses a string that shold have at least the name of a project
        /// and its associated color
        /// The project color must be an integer.
        /// </summary>
        /// <param name="StringToParse"></param>
        public void FromString(string StringToParse)
        {
            if(!cCommonFunctions.LogAndCheck("FromString","CBCommonCodes.cProject",""))
            {
                return;
            }
            try
            {
                string [] strArray;
                if (StringToParse.Contains("@~@"))
                {
                    strArray = Regex.Split(StringToParse, "@~@");
                }
                else
                {
                    strArray = Regex.Split(StringToParse, ";");
                }
                if (strArray.Length > 1)
                {

                    this.ProjectName = strArray[0];
                    this.ProjectColor = Convert.ToInt64(strArray[1]);
                }
                else
                {
                    this.ProjectName = StringToParse;
                }
            }
            catch(Exception exc)
            {
                cErrorHandling objErr=new cErrorHandling(new StackTrace(1,true),exc,false);
            }

        }
        #region Project Properties
        /// <summary>
        /// Outputs the project the way it should look to be able to be parsed by the FromString()
        /// </summary>
        public string ProjectToString()
        {
            if(!cCommonFunctions.LogAndCheck("ProjectToString","CBCommonCodes.cProject",""))
            {
                return "";
            }
            try
            {
                string strReturn = ProjectName + "@~@" + ProjectColor;
                return strReturn;
            }
            catch (System.Exception exc)
            {
                cErrorHandling objErr=new cErrorHandling(new StackTrace(1,true),exc,false);
                return "";
            }
        }
        #endregion
	}
}
