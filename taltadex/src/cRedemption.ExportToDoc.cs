/*
 * Two helpers here turn Outlook items into files. Each one first passes LogAndCheck and turns off
 * Outlook object model warnings through a SecurityManager, ignoring any setup errors. It then does
 * its work inside a try whose errors go to cErrorHandling, and releases the manager in finally.
 * AddInlineImage attaches a file to an Outlook item and returns an HTML image tag that points at
 * that attachment by content id. ExporttoDoc saves an Outlook item as a .doc, opens it in a hidden
 * Word instance, replaces each dictionary key with its value, saves, and shuts Word down.
 */
namespace taltadex
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using Microsoft.Office.Interop.Outlook;
	using Microsoft.Office.Interop.Word;
	using AddinExpress.Outlook;
	
	public partial class cRedemption
	{
		/// <summary>
		/// Returns the IMG tag for the new attachment, or an empty string when LogAndCheck fails or
		/// any step throws.
		/// </summary>
		public string AddInlineImage(object objOLItem, string FilePath, bool deleteaftermerge)
		{
			if (!cCommonFunctions.LogAndCheck("CopyAttachments", "taltadex.OutlookCode.cRedemption", "", ""))
			{
				return "";
			}
			SecurityManager manager = null;
			Attachment objNewAttachment = null;
			string cid;
			string str = "";
			try
			{
				try
				{
					cCommonFunctions.InitializeSecurityManager(ref manager);
					manager.DisableOOMWarnings = true;
				}
				catch
				{
				}
				FileInfo info = new FileInfo(FilePath);
				// The first non-OLE attachment whose file name matches the new file's name,
				// ignoring case, is deleted so the added copy replaces it instead of sitting
				// beside it; the scan stops there.
				foreach (Attachment attachment in ((dynamic)objOLItem).Attachments)
				{
					if (attachment.Type != OlAttachmentType.olOLE)
					{
						if (attachment.FileName.ToLower() == info.Name.ToLower())
						{
							attachment.Delete();
							break;
						}
					}
					Marshal.ReleaseComObject(attachment);
				}
				// The content id is the file name with spaces turned to underscores and
				// lowercased, prefixed by GetNew6DigitRandom; with prefix R, 'My Logo.PNG' becomes
				// R followed by 'my_logo.png'.
				cid = info.Name.Replace(" ", "_").ToLower();
				cid = cCommonFunctions.GetNew6DigitRandom() + cid;
				// Added by value under the file's own name; the property set next stores the cid
				// on the attachment, which is what the 'cid:' reference in the returned tag points
				// at.
				objNewAttachment = ((dynamic)objOLItem).Attachments.Add(FilePath, OlAttachmentType.olByValue, null, info.Name);
				objNewAttachment.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E", cid);
				str = "<IMG align=baseline border=0 hspace=0 src=\"cid:" + cid + "\" > ";
				// The source file is removed only after Add has copied it into the item; deleting
				// it earlier would leave nothing to attach.
				if (deleteaftermerge)
				{
					File.Delete(FilePath);
				}
				if (objNewAttachment != null)	{
                    Marshal.ReleaseComObject(objNewAttachment);
                }
			}
			catch (System.Exception exception)
			{
				cErrorHandling handling = new cErrorHandling(new StackTrace(1, true), exception, false);
			}
			finally
			{
				try
				{
					cCommonFunctions.ReleaseSecurityObject(ref manager);
				}
				catch
				{
				}
			}
			return str;
		}
		
		public void ExporttoDoc(string NetworkPath, string FileName, object ObjItem, Dictionary<string, string> Replaceproperties)
		{
			if (!cCommonFunctions.LogAndCheck("ExporttoDoc", "taltadex.OutlookCode.cRedemption", "", ""))
			{
				return;
			}
			SecurityManager manager = null;
			Microsoft.Office.Interop.Word._Application application = null;
			try
			{
				try
				{
					cCommonFunctions.InitializeSecurityManager(ref manager);
					manager.DisableOOMWarnings = true;
				}
				catch
				{
				}
				// After ClearEndSlash exactly one backslash joins folder and file name, and any
				// leftover file is deleted so SaveAs writes a fresh copy.
				NetworkPath = cCommonFunctions.ClearEndSlash(NetworkPath);
				string FilePath = NetworkPath + @"\" + FileName;
				if (File.Exists(FilePath))
				{
					File.Delete(FilePath);
				}
				((dynamic)ObjItem).SaveAs(FilePath, (int)OlSaveAsType.olDoc);
				// If Word cannot be started, warnings are turned back on, the just-saved .doc is
				// deleted and the method returns without replacing anything.
				try
				{
					application = new Microsoft.Office.Interop.Word.Application();
				}
				catch
				{
					try
					{
						manager.DisableOOMWarnings = false;
					}
					catch
					{
					}
					if (File.Exists(FilePath))
					{
						File.Delete(FilePath);
					}
					return;
				}
				application.Visible = false;
				// When SaveAs produced no file this block is skipped while Word is still running;
				// the finally block then quits it without saving.
				if (File.Exists(FilePath))
				{
					Documents documents = application.Documents;
					object DocumentName = FilePath;
					object Confirmconversions = Missing.Value;
					object ReadOnly = Missing.Value;
					object AddtoRecentFiles = Missing.Value;
					object PasswordDocument = Missing.Value;
					object PasswordTemplate = Missing.Value;
					object Revert = Missing.Value;
					object WritePasswordDocument = Missing.Value;
					object WritePasswordTemplate = Missing.Value;
					object Format = Missing.Value;
					object Encoding = Missing.Value;
					object Visible = Missing.Value;
					object OpenAndRepair = Missing.Value;
					object DocumentDirection = Missing.Value;
					object NoEncodingDialog = Missing.Value;
					object XMLTransform = Missing.Value;
					Microsoft.Office.Interop.Word._Document document = documents.Open(ref DocumentName, ref Confirmconversions, ref ReadOnly, ref AddtoRecentFiles, ref PasswordDocument, ref PasswordTemplate, ref Revert, ref WritePasswordDocument, ref WritePasswordTemplate, ref Format, ref Encoding, ref Visible, ref OpenAndRepair, ref DocumentDirection, ref NoEncodingDialog, ref XMLTransform);
					Find find = document.Content.Find;
					if (find != null)
					{
						// Each pair is a plain-text, case-insensitive replace-all over the whole
						// content, continuing past the end. Every Execute argument except Replace
						// is Missing, so the Find properties set just above decide the match.
						// Pairs run in the dictionary's enumeration order, so a value containing a
						// later key gets replaced too. A null dictionary throws here and ends in
						// the catch, with Word quit in finally.
						foreach (KeyValuePair<string, string> pair in Replaceproperties)
						{
							find.ClearFormatting();
							find.Replacement.ClearFormatting();
							find.Text = pair.Key;
							find.Replacement.Text = pair.Value;
							find.Forward = true;
							find.Wrap = Microsoft.Office.Interop.Word.WdFindWrap.wdFindContinue;
							find.Format = false;
							find.MatchCase = false;
							find.MatchWholeWord = false;
							find.MatchWildcards = false;
							find.MatchSoundsLike = false;
							find.MatchAllWordForms = false;
							object replace = Microsoft.Office.Interop.Word.WdReplace.wdReplaceAll;
							object FindText = Missing.Value;
							object MatchCase = Missing.Value;
							object MatchWholeWord = Missing.Value;
							object MatchWildcards = Missing.Value;
							object MatchSoundsLike = Missing.Value;
							object MatchAllWordForms = Missing.Value;
							object Forward = Missing.Value;
							object Wrap = Missing.Value;
							object FindFormat = Missing.Value;
							object ReplaceWith = Missing.Value;
							object MatchKashida = Missing.Value;
							object MatchDiacritics = Missing.Value;
							object MatchAlefHamza = Missing.Value;
							object MatchControl = Missing.Value;
							find.Execute(ref FindText, ref MatchCase, ref MatchWholeWord, ref MatchWildcards, ref MatchSoundsLike, ref MatchAllWordForms, ref Forward, ref Wrap, ref FindFormat, ref ReplaceWith, ref replace, ref MatchKashida, ref MatchDiacritics, ref MatchAlefHamza, ref MatchControl);
						}
						Marshal.ReleaseComObject(find);
					}
					// Changes are saved explicitly, so Close is passed 0 for SaveChanges. Word is
					// then quit and the reference cleared so finally skips a second Quit.
					document.Save();
					object SaveChanges = 0;
					object OriginalFormat = Missing.Value;
					object RouteDocument = Missing.Value;
					document.Close(ref SaveChanges, ref OriginalFormat, ref RouteDocument);
					Marshal.ReleaseComObject(document);
					object QuitSaveChanges = Missing.Value;
					object QuitOriginalFormat = Missing.Value;
					object QuitRouteDocument = Missing.Value;
					application.Quit(ref QuitSaveChanges, ref QuitOriginalFormat, ref QuitRouteDocument);
					Marshal.ReleaseComObject(application);
					application = null;
				}
			}
			catch (System.Exception exception)
			{
				cErrorHandling handling = new cErrorHandling(new StackTrace(1, true), exception, false);
			}
			finally
			{
				// A live Word reference reaches here only after a failure or when no .doc existed.
				// Quit and release errors are swallowed so the security manager is still released.
				if (application != null)
				{
					try
					{
						object CleanupSaveChanges = Microsoft.Office.Interop.Word.WdSaveOptions.wdDoNotSaveChanges;
						object CleanupOriginalFormat = Missing.Value;
						object CleanupRouteDocument = Missing.Value;
						application.Quit(ref CleanupSaveChanges, ref CleanupOriginalFormat, ref CleanupRouteDocument);
					}
					catch
					{
					}
					try
					{
						Marshal.ReleaseComObject(application);
					}
					catch
					{
					}
					application = null;
				}
				try
				{
					cCommonFunctions.ReleaseSecurityObject(ref manager);
				}
				catch
				{
				}
			}
		}
	}
}
