/*
 * The archive dialog's check of an existing appointments workbook before the report is built again.
 */
using System;
using System.Diagnostics;
using taltadex;
using CBCommonCodes;
using Excel = Microsoft.Office.Interop.Excel;

namespace CBArchiveLoader
{
	public partial class ExportToDB
	{
		#region CheckExistingReport
		/// <summary>
		/// Whether an existing workbook in the application folder must be replaced by new pivot
		/// tables: true when its home sheet does not show strFirstCaption as the first report at
		/// F4 (another language or project caption) or cannot be read; false when its pivot tables
		/// are current and only need a refresh.
		/// </summary>
		private bool CheckExistingReport(string strFirstCaption, string strFileName)
		{
			if (!cCommonFunctions.LogAndCheck("CheckExistingReport", "CBArchiveLoader.ExportToDB", "", "")) { return true; }
			Excel.Application objExcel = null;
			try
			{
				objExcel = new Excel.Application();
				Excel.Workbook objBook = objExcel.Workbooks.Open(strApplicationPath + "\\" + strFileName);
				Excel.Worksheet objHome = (Excel.Worksheet)objBook.Worksheets[CBStatic.objLang.LNGHOME];
				return Convert.ToString(objHome.get_Range("F4").Text) != strFirstCaption;
			}
			catch (Exception ex)
			{
				new cErrorHandling(new StackTrace(1, true), ex, false);
				return true;
			}
			finally
			{
				if (objExcel != null)
				{
					objExcel.Quit();
				}
			}
		}
		#endregion
	}
}
