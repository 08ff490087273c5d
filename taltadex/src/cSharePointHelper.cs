/*
 * Wraps one SharePoint client object model ClientContext in helpers that connect under Windows,
 * forms or claims authentication. They read lists, items and fields, build field schema XML,
 * manage content types and site columns, and move files in and out. Nearly every method first
 * calls cCommonFunctions.LogAndCheck and returns a neutral value (null, false, 0 or an empty
 * string) when it refuses. Otherwise it queues work on the shared context and sends it with
 * ExecuteQuery. Most failures are caught and end as null or false, reported through
 * cErrorHandling, a message box or the log. ConnectToSP sets credentials on the shared context,
 * and in its claims fallback replaces it. The Add*Field methods and some field and content-type
 * helpers only queue changes, so the caller's next ExecuteQuery sends them.
 */
using System;
using Microsoft.SharePoint.Client;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Xml;
using System.Data.SqlClient;
using System.IO;
using Microsoft.SharePoint.Client.Utilities;

namespace taltadex
{
        /// <summary>
        /// One instance holds one ClientContext, and every query method loads into and executes on
        /// that shared context. A client object returned by one call is therefore tied to the same
        /// context that later calls use.
        /// </summary>
        public class cSharePointHelper
        {
            /// <summary>
            /// Set only on the claims path of ConnectToSP. Its handler is attached to the context's
            /// ExecutingWebRequest event, so each outgoing request of that context passes through
            /// it.
            /// </summary>
            public MsOnlineClaimsHelper claimsHelper;
            /// <summary>
            /// Created lazily by DownloadAttachments from the first connection info passed in and
            /// reused afterwards. Later calls with different connection info still use the settings
            /// given the first time.
            /// </summary>
            cSPAttachment objSPAttachment;
            /// <summary>
            /// Cache behind CurrentSPUser. It is filled either by the first read of that property
            /// or by ConnectToSP's default-credentials branch; the other connect branches leave it
            /// as it was.
            /// </summary>
            User _CurrentSPUser;
            public User CurrentSPUser
            {
                get
                {
                    if (_CurrentSPUser == null)
                    {
                        // The first read costs one server round trip to load the user. Later reads
                        // return the cached object, even if ConnectToSP has since replaced the
                        // context.
                        _CurrentSPUser = context.Web.CurrentUser;
                        context.Load(_CurrentSPUser);
                        context.ExecuteQuery();
                    }
                    return _CurrentSPUser;
                }
            }


            cSPLocals _Locals;
            public cSPLocals Locals
            {
                get
                {
                    if (_Locals == null)
                    {
                        // Created on first access with whatever context is current at that moment,
                        // then reused for every later access.
                        _Locals = new cSPLocals(context);
                    }
                    return _Locals;
                }
            }

            /// <summary>
            /// Only stores the context; no request is sent until a method calls ExecuteQuery.
            /// </summary>
            public cSharePointHelper(ClientContext _context)
            {
                context = _context;
            }
            /// <summary>
            /// Public and reassignable. ConnectToSP's claims fallback replaces it with a new
            /// ClientContext, so a caller still holding the old reference does not get those
            /// credentials.
            /// </summary>
            public ClientContext context;

            /// <param name="strSPServerPath"> SP Server or site URL.</param>
            /// <param name="strSPUsername">User Name.</param>
            /// <param name="strSPPassword"> Password.</param>
            /// <param name="strSPDomain">Login Domain.</param>
            /// <param name="intSPAuthType"> Authentication type to be used.</param>
            /// <returns>True/False</returns>
            public bool ConnectToSP(string strSPServerPath, string strSPUsername, string strSPPassword, string strSPDomain, cCommonFunctions.enmSPAuthType intSPAuthType)
            {
                // The result is true only when a round trip to the server succeeds under the
                // chosen scheme. Every failure, including an auth type that matches none of the
                // three branches, ends as false with the exception discarded.
                if (!cCommonFunctions.LogAndCheck("ConnectToSharePoint", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return false;
                }

                bool bReturn = false;
                try
                {
                    if (intSPAuthType == cCommonFunctions.enmSPAuthType.Windows)
                    {
                        // Default network credentials are chosen only when both username and
                        // password are empty. If just one of them is empty, an explicit
                        // NetworkCredential is still built from the given values.
                        if (string.IsNullOrEmpty(strSPUsername) && string.IsNullOrEmpty(strSPPassword))
                        {
                            try
                            {
                                // Loading the web and its current user and executing once serves
                                // as the connection test; a rejected login surfaces here as an
                                // exception.
                                context.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
                                context.Load(context.Web);
                                context.Load(context.Web.CurrentUser);
                                context.ExecuteQuery();
                                // Only this branch caches the current user and sets the global
                                // default-credentials flag. The explicit-credential branch below
                                // leaves both untouched.
                                _CurrentSPUser = context.Web.CurrentUser;
                                bReturn = true;
                                cCommonFunctions.IsDefaultNetworkSPCredentials = true;
                            }
                            catch
                            {
                                bReturn = false;
                            }
                        }
                        else
                        {
                            try
                            {
                                // An empty domain selects the two-argument NetworkCredential. With
                                // user 'user1' and domain 'DOM', the three-argument form below
                                // sends DOM as the domain.
                                if (string.IsNullOrEmpty(strSPDomain))
                                {
                                    context.Credentials = new System.Net.NetworkCredential(strSPUsername, strSPPassword);
                                }
                                else
                                {
                                    context.Credentials = new System.Net.NetworkCredential(strSPUsername, strSPPassword, strSPDomain);
                                }
                                context.Load(context.Web);
                                context.Load(context.Web.CurrentUser);
                                context.ExecuteQuery();
                                bReturn = true;
                            }
                            catch
                            {
                                bReturn = false;
                            }
                        }
                    }
                    else if (intSPAuthType == cCommonFunctions.enmSPAuthType.Forms)
                    {
                        try
                        {
                            // Forms mode sets the login info and executes with nothing else
                            // queued, so the round trip itself is the only check of the
                            // credentials.
                            context.AuthenticationMode = ClientAuthenticationMode.FormsAuthentication;
                            context.FormsAuthenticationLoginInfo = new FormsAuthenticationLoginInfo(strSPUsername, strSPPassword);
                            context.ExecuteQuery();
                            bReturn = true;
                        }
                        catch
                        {
                            bReturn = false;
                        }
                    }
                    else if (intSPAuthType == cCommonFunctions.enmSPAuthType.ClaimsBased)
                    {
                        try
                        {
                            // The claims helper is tried first. It is built from the site URL and
                            // credentials, hooked into every request of the existing context, and
                            // tested by loading the web.
                            claimsHelper = new MsOnlineClaimsHelper(strSPServerPath, strSPUsername, strSPPassword);
                            context.ExecutingWebRequest += new EventHandler<WebRequestEventArgs>(claimsHelper.clientContext_ExecutingWebRequest);
                            context.Load(context.Web);
                            context.ExecuteQuery();
                            bReturn = true;
                        }
                        catch
                        {
                            try
                            {
                                // When the claims attempt throws, a new ClientContext replaces the
                                // shared one. The old context, with any handler attached above, is
                                // dropped, and only SharePointOnlineCredentials apply from here
                                // on.
                                context = new ClientContext(strSPServerPath);
                                // SharePointOnlineCredentials takes the password as a
                                // SecureString, so it is copied in one character at a time. A null
                                // password throws in the loop and this branch returns false.
                                System.Security.SecureString pwd = new System.Security.SecureString();
                                foreach (Char c in strSPPassword)
                                {
                                    pwd.AppendChar(c);
                                }
                                context.Credentials = new SharePointOnlineCredentials(strSPUsername, pwd);
                                // Only the web's Title is requested, together with the current
                                // user, which keeps the test query small.
                                context.Load(context.Web, web => web.Title);
                                context.Load(context.Web.CurrentUser);
                                context.ExecuteQuery();
                                bReturn = true;
                            }
                            catch
                            {
                                bReturn = false;
                            }
                        }
                    }
                }
                catch
                {
                    bReturn = false;
                }

                return bReturn;

            }

            /// <summary>
            /// Method to get SharePoint list items based on CAML query
            /// </summary>
            /// <param name="SPlistname"> Title of SharePoint list.</param>
            /// <param name="CAMLQuery"> CAML Query to get List Items.</param>
            /// <returns>List items based on CAML query.</returns>
            public ListItemCollection GetListItems(string SPlistname, string CAMLQuery)
            {
                // Resolves the list by title through GetList and delegates to the List overload.
                // For an unknown title GetList gives null, the exception that follows reaches this
                // catch, and null is returned.
                if (!cCommonFunctions.LogAndCheck("GetListItems", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                ListItemCollection ObjlstItemColl = null;
                try
                {
                    List objlist = GetList(SPlistname);
                    ObjlstItemColl = GetListItems(objlist, CAMLQuery);
                }
                catch (Exception e)
                {
                    new cErrorHandling(new StackTrace(1, true), e, false);
                    return null;

                }
                return ObjlstItemColl;
            }
            /// <summary>
            /// Method to get SharePoint list items based on CAML query
            /// </summary>
            /// <param name="ListObject">List object of SharePoint list.</param>
            /// <param name="CAMLQuery">CAML Query to get List Items.</param>
            /// <returns>List items based on CAML query.</returns>
            public ListItemCollection GetListItems(List ListObject, string CAMLQuery)
            {
                if (!cCommonFunctions.LogAndCheck("GetListItems", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                ListItemCollection ObjlstItemColl = null;
                try
                {
                    List objlist = ListObject;
                    CamlQuery query = new CamlQuery();

                    // A null or empty query becomes '<View/>', a view with no filter.
                    if (string.IsNullOrEmpty(CAMLQuery))
                    {
                        query.ViewXml = "<View/>";
                    }
                    else
                    {
                        query.ViewXml = CAMLQuery;
                    }

                    // GetItems only describes the query on the client. The items are fetched when
                    // the collection is loaded and the context executed below, and only then can
                    // it be enumerated.
                    ObjlstItemColl = objlist.GetItems(query);

                    // GetItems sets the object ObjlstItemColl

                    //to a collection of results.

                    context.Load(ObjlstItemColl);
                    context.ExecuteQuery();
                }
                catch (Exception e)
                {
                    // The report names the list by its Title, which GetList has already loaded for
                    // lists obtained through it.
                    new cErrorHandling(new StackTrace(1, true), e, false, "Error in loading items of list =" + ListObject.Title);
                    return null;
                }
                return ObjlstItemColl;
            }

            /// <summary>
            /// Turns field internal names into lambda expressions for use as retrievals in
            /// context.Load(item, ...), so that only the named fields are fetched. Each expression
            /// captures its own copy of the name. For {"Title","Status"} the array holds two
            /// expressions reading item["Title"] and item["Status"]; an empty input gives an empty
            /// array.
            /// </summary>
            static Expression<Func<ListItem, object>>[] CreateListItemLoadExpressions(List<string> viewFields)
            {
                List<Expression<Func<ListItem, object>>> Load = new List<Expression<Func<ListItem, object>>>();
                foreach (string fieldName in viewFields)
                {
                    string fieldInternalName = fieldName;
                    Expression<Func<ListItem, object>> expression = listItem => listItem[fieldInternalName];
                    Load.Add(expression);
                }
                return Load.ToArray();
            }

            /// <summary>
            /// method to get item from SharePoint list with its ID
            /// </summary>
            /// <param name="list">List item for SharePoint list.</param>
            /// <param name="ID">ID of SharePoint list item.</param>
            /// <returns>Item with given ID.</returns>
            public ListItem GetItemById(List list, int ID)
            {
                // Delegates to the three-argument overload with IgnoreError false. A missing ID is
                // therefore reported by that overload and comes back here as null.
                if (!cCommonFunctions.LogAndCheck("GetItemById", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                ListItem item = null;
                try
                {
                    item = GetItemById(list, ID, false);
                }
                catch (Exception e)
                {
                    new cErrorHandling(new StackTrace(1, true), e, false);
                }

                return item;
            }

            /// <summary>
            /// method to get item from SharePoint list with its ID
            /// </summary>
            /// <param name="list">List item for SharePoint list.</param>
            /// <param name="ID">ID of SharePoint list item.</param>
            /// <returns>Item with given ID.</returns>
            public ListItem GetItemById(List list, int ID, bool IgnoreError)
            {
                if (!cCommonFunctions.LogAndCheck("GetItemById", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                ListItem item = null;
                try
                {
                    // list.GetItemById only builds a reference, so a missing ID raises its
                    // exception at ExecuteQuery, not on this line.
                    item = list.GetItemById(ID);
                    context.Load(item);
                    context.ExecuteQuery();
                    // *** Important ***
                    // This function is confirmed to throw an exception if the item can not be found so you can use a try / catch block to evalute if the item is found or not

                }
                catch (Exception e)
                {
                    // Resetting to null keeps callers from receiving an unloaded reference for a
                    // missing ID. IgnoreError true turns the call into a silent existence probe.
                    item = null;
                    if (!IgnoreError)
                    {
                        new cErrorHandling(new StackTrace(1, true), e, false);
                    }
                }
                return item;
            }

            /// <summary>
            /// Method to get item from SharePoint list with its ID.
            /// </summary>
            /// <param name="SPlistname">List item for SharePoint list.</param>
            /// <param name="ID">ID of SharePoint list item.</param>
            /// <returns>Item with given ID.</returns>
            public ListItem GetItemById(string SPlistname, int ID)
            {
                if (!cCommonFunctions.LogAndCheck("GetItemById", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                ListItem item = null;
                try
                {
                    // On failure this overload returns whatever item was assigned before the
                    // exception. For a missing ID that is the unloaded reference from GetItemById
                    // rather than null; for an unknown list title it is null.
                    List list = GetList(SPlistname);
                    item = list.GetItemById(ID);
                    // *** Important ***
                    // This function is confirmed to throw an exception if the item can not be found so you can use a try / catch block to evalute if the item is found or not.
                    context.Load(item);
                    context.ExecuteQuery();
                }
                catch (Exception e)
                {
                    new cErrorHandling(new StackTrace(1, true), e, false);
                }
                return item;
            }

            public Field GetFieldFromList(string SPlistname, string FieldName)
            {
                if (!cCommonFunctions.LogAndCheck("GetItemById", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                try
                {
                    // Loads the whole field collection and matches by display title, either
                    // exactly or after turning the '_x0020_' space encoding back into spaces. For
                    // example, 'Due_x0020_Date' matches a field titled 'Due Date'. The first match
                    // in collection order wins, and an unknown list or field gives null.
                    List oList = GetList(SPlistname);
                    FieldCollection fieldColl = GetListFields(oList);
                    if (fieldColl != null)
                    {
                        for (int i = 0; i < fieldColl.Count; i++)
                        {
                            // An exception while checking one field is swallowed, so the scan
                            // moves on to the next field. A null FieldName therefore finds nothing
                            // rather than failing.
                            try
                            {
                                if (fieldColl[i].Title == FieldName.Replace("_x0020_", " ") || fieldColl[i].Title == FieldName)
                                {
                                    return fieldColl[i];
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    new cErrorHandling(new StackTrace(1, true), e, false);
                }
                return null;

            }
            public Field GetFieldFromListByInternalName(string SPlistname, string FieldName)
            {
                if (!cCommonFunctions.LogAndCheck("GetItemById", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                try
                {
                    // Same scan as GetFieldFromList, but it compares only InternalName, exactly
                    // and case-sensitively, with no '_x0020_' translation.
                    List oList = GetList(SPlistname);
                    FieldCollection fieldColl = GetListFields(oList);
                    if (fieldColl != null)
                    {
                        for (int i = 0; i < fieldColl.Count; i++)
                        {
                            try
                            {
                                if (fieldColl[i].InternalName == FieldName)
                                {
                                    return fieldColl[i];
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    new cErrorHandling(new StackTrace(1, true), e, false);
                }
                return null;

            }
            public Dictionary<string, string> GetInternalname(string SPlistname)
            {
                if (!cCommonFunctions.LogAndCheck("GetInternalname", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                // Maps each visible field's display title to its internal name. Hidden fields are
                // skipped, and when two visible fields share a title the first one met keeps the
                // entry. Any failure returns the map as far as it got, possibly empty; null comes
                // back only when LogAndCheck refuses.
                Dictionary<string, string> DictNameValue = new Dictionary<string, string>();

                try
                {
                    List list = GetList(SPlistname);
                    context.Load(list.Fields);
                    context.ExecuteQuery();
                    FieldCollection fields = list.Fields;
                    foreach (Field fld in fields)
                    {
                        if (!fld.Hidden)
                        {
                            if (!DictNameValue.ContainsKey(fld.Title))
                            {
                                DictNameValue.Add(fld.Title, fld.InternalName);
                            }
                        }
                    }
                }
                catch
                {
                    return DictNameValue;
                }
                return DictNameValue;
            }

            /// <summary>
            /// Method to Delete item from SharePoint list.
            /// </summary>
            /// <param name="ID">Item ID which is to be deleted.</param>
            /// <param name="SPlistname">List item for SharePoint list.</param>
            /// <returns>True or False.</returns>
            public bool DeleteSPItem(string SPlistname, int ID)
            {
                if (!cCommonFunctions.LogAndCheck("DeleteSPItem", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return false;
                }

                bool bReturn = false;
                try
                {
                    // The delete is queued on an unloaded item reference and sent in one round
                    // trip. DeleteObject removes the item permanently, and a missing list or ID
                    // gives false with nothing logged.
                    List list = GetList(SPlistname);
                    ListItem item = list.GetItemById(ID);
                    item.DeleteObject();
                    context.ExecuteQuery();
                    bReturn = true;
                }
                catch (Exception)
                {
                    bReturn = false;
                }
                return bReturn;
            }

            public bool RecycleSPItem(string SPlistname, int ID)
            {
                if (!cCommonFunctions.LogAndCheck("DeleteSPItem", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return false;
                }

                bool bReturn = false;
                try
                {
                    List list = GetList(SPlistname);
                    ListItem item = list.GetItemById(ID);
                    // Recycle moves the item to the recycle bin instead of deleting it
                    // permanently. On failure the innermost exception's message is written to the
                    // log together with the item ID.
                    item.Recycle();
                    context.ExecuteQuery();
                    bReturn = true;
                }
                catch (Exception e)
                {
                    string sErr = e.GetBaseException().Message;
                    cCommonFunctions.objLogger.CreatLog("", "Error occurred in deleting Item (ID : " + ID + "). " + sErr, "", "");
                    bReturn = false;
                }
                return bReturn;
            }

            /// <summary>
            /// Method to Create SharePoint list.
            /// </summary>
            /// <param name="listname">Title of SharePoint list.</param>
            /// <param name="ListDescription"> List description.</param>
            /// <param name="ListTemplate"> List Template type.</param>
            /// <param name="EnableAttacments">Check whether Attachment needs to be enabled or not.</param>
            /// <returns>List object.</returns>
            public List CreateSPlist(string listname, string ListDescription, int ListTemplate, bool EnableAttacments, ref bool IsListExists)
            {
                if (!cCommonFunctions.LogAndCheck("CreateSPlist", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                List lstReturn = null;
                try
                {
                    Web w = context.Web;
                    // Existence test: GetList yields null for an unknown title. When loading the
                    // result fails, the catch below creates the list. When it succeeds,
                    // IsListExists becomes true and the existing list is returned unchanged, with
                    // description, template and attachment settings not applied.
                    lstReturn = GetList(listname);
                    try
                    {
                        context.Load(lstReturn);
                        context.ExecuteQuery();
                        IsListExists = true;

                    }
                    catch
                    {
                        IsListExists = false;
                        ListCreationInformation lci = new ListCreationInformation();
                        lci.Title = listname;
                        // '[PRODUCT]' in the description is replaced by
                        // cCommonFunctions.ProductName. A null description throws here and,
                        // through the outer catch, the method returns null with IsListExists
                        // already false.
                        lci.Description = ListDescription.Replace("[PRODUCT]", cCommonFunctions.ProductName);
                        lci.QuickLaunchOption = QuickLaunchOptions.On;
                        lci.TemplateType = ListTemplate;
                        // Lists.Add only queues creation. EnableAttachments and Update are queued
                        // on the same new list, so one ExecuteQuery creates it with the setting
                        // applied.
                        lstReturn = w.Lists.Add(lci);
                        lstReturn.EnableAttachments = EnableAttacments;
                        lstReturn.Update();
                        context.Load(lstReturn);
                        context.ExecuteQuery();
                    }

                }
                catch (Exception e)
                {
                    new cErrorHandling(new StackTrace(1, true), e, false);
                    lstReturn = null;
                }
                return lstReturn;

            }
            /// <summary>
            /// Method to check if particular field is exist
            /// </summary>
            /// <param name="ExistingFieldsArr"> Dictionary of ientifier and field name.</param>
            /// <param name="FieldName">Field name which needs to be searched in dictionary.</param>
            /// <returns>True or False</returns>
            public bool CheckIfFieldExist(Dictionary<int, string> ExistingFieldsArr, string FieldName)
            {
                bool bReturn = false;
                if (!cCommonFunctions.LogAndCheck("CheckIfFieldExist", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return false;
                }
                try
                {
                    // Compares FieldName against the dictionary's values, exactly and
                    // case-sensitively; the keys play no part. CheckExistingFieldArray produces a
                    // dictionary of this shape. A null dictionary is caught and reported, giving
                    // false.
                    if (ExistingFieldsArr.ContainsValue(FieldName))
                    {
                        return bReturn = true;

                    }
                }
                catch (Exception e)
                {
                    new cErrorHandling(new StackTrace(1, true), e, false);
                    bReturn = false;
                }
                return bReturn;
            }

            /// <summary>
            ///  Method to Get SharePoint list
            /// </summary>
            /// <param name="strListName"> Title of SharePoint list.</param>
            /// <returns>List object.</returns>
            public List GetList(string strListName)
            {
                if (!cCommonFunctions.LogAndCheck("GetList", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                List objlist = null;
                try
                {
                    // GetByTitle is resolved by the server only at ExecuteQuery. An unknown title,
                    // or any other failure, therefore yields null here rather than an exception.
                    objlist = context.Web.Lists.GetByTitle(strListName);
                    context.Load(objlist);
                    context.ExecuteQuery();
                }
                catch
                {
                    objlist = null;
                }
                return objlist;
            }

            public bool ListExists(Guid strListGuid, string permissionMsg)
            {
                if (!cCommonFunctions.LogAndCheck("GetList", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return false;
                }

                List objlist = null;
                try
                {
                    // Looks the list up by GUID and loads only its effective permissions for the
                    // current user.
                    objlist = context.Web.Lists.GetById(strListGuid);
                    context.Load(objlist, t => t.EffectiveBasePermissions);
                    context.ExecuteQuery();
                    // Both AddListItems and EditListItems are required. Lacking either shows
                    // permissionMsg in a message box; a lookup failure shows the exception text
                    // instead. Both cases return false.
                    if (objlist.EffectiveBasePermissions.Has(PermissionKind.AddListItems) && objlist.EffectiveBasePermissions.Has(PermissionKind.EditListItems))
                    {
                        return true;
                    }
                    else
                    {
                        cCommonFunctions.ShowMessageBox(permissionMsg, MessageBoxButtons.OK);
                        return false;

                    }
                }
                catch (Exception e)
                {
                    cCommonFunctions.ShowMessageBox(e.Message, MessageBoxButtons.OK);
                    return false;
                }

            }

            public string GetListBaseType(string strListName)
            {
                if (!cCommonFunctions.LogAndCheck("GetList", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                List objlist = null;
                try
                {
                    // Returns the name of the list's BaseType enum value, such as 'GenericList' or
                    // 'DocumentLibrary'. An unknown title or other failure gives an empty string,
                    // while a LogAndCheck refusal gives null.
                    objlist = context.Web.Lists.GetByTitle(strListName);
                    context.Load(objlist);
                    context.ExecuteQuery();
                    return objlist.BaseType.ToString();
                }
                catch
                {
                    objlist = null;
                }
                return "";
            }

            /// <summary>
            /// Method to return the collections of lists in site
            /// </summary>
            /// <returns>Collection of lists</returns>
            public ListCollection GetLists()
            {
                if (!cCommonFunctions.LogAndCheck("GetLists", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                try
                {
                    // Loads every list of the current web in one round trip. On failure the
                    // message is shown to the user in a message box and null is returned.
                    Web w = context.Web;
                    ListCollection lstCol = w.Lists;
                    context.Load(lstCol);
                    context.ExecuteQuery();
                    return lstCol;
                }
                catch (Exception er)
                {
                    cCommonFunctions.ShowMessageBox(er.Message, MessageBoxButtons.OK);
                    return null;
                }
            }

            /// <summary>
            /// Method to Returns URL of SharePoint list.
            /// </summary>
            /// <param name="lst"> SharePoint list object.</param>
            /// <returns>URL of list.</returns>
            public string ReturnListURL(List lst)
            {
                if (!cCommonFunctions.LogAndCheck("ReturnListURL", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                try
                {
                    // Builds an absolute list URL from the site collection URL and the list root
                    // folder's server-relative URL, which already includes the site path.
                    context.Load(lst.RootFolder);
                    context.Load(context.Site);
                    context.ExecuteQuery();
                    string strSiteCompleteUrl = context.Site.Url.ToString();
                    // At a root site collection the path is '/', and the folder URL is appended
                    // directly. Otherwise the site path is removed from the site URL first.
                    // Example: site URL 'srv/sites/a', path '/sites/a' and folder
                    // '/sites/a/Lists/T' give 'srv' + '/sites/a/Lists/T'.
                    if (context.Site.ServerRelativeUrl == "/")
                    {
                        return strSiteCompleteUrl + lst.RootFolder.ServerRelativeUrl.ToString();
                    }
                    else
                    {
                        return strSiteCompleteUrl.Replace(context.Site.ServerRelativeUrl, "") + lst.RootFolder.ServerRelativeUrl.ToString();
                    }


                }
                catch (Exception e)
                {
                    new cErrorHandling(new StackTrace(1, true), e, false);
                    return null;
                }
            }

            /// <summary>
            /// Method to get List of fields in SharePoint list
            /// </summary>
            /// <param name="ListName"> SharePoint list object.</param>
            /// <returns>List of fields in SharePoint list</returns>
            public FieldCollection GetListFields(List ListName)
            {
                if (!cCommonFunctions.LogAndCheck("GetListFields", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                try
                {
                    // Loads the list's full field collection. A null list or a failed query
                    // returns null, which GetFieldFromList and GetFieldFromListByInternalName
                    // check before scanning.
                    FieldCollection fields = ListName.Fields;
                    context.Load(fields);
                    context.ExecuteQuery();
                    return fields;

                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Method to returns SharePoint field with Rich Text format from/to any format of text type.
            /// </summary>
            /// <param name="LstName"> Title of SharePoint list.</param>
            /// <param name="fldName"> Field Name.</param>
            /// <returns>True or False.</returns>
            public bool UpdateFieldToRichText(string LstName, string fldName)
            {
                if (!cCommonFunctions.LogAndCheck("GetListFields", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return false;
                }

                try
                {
                    // The field is found by display title through GetFieldFromList, so names with
                    // '_x0020_' are accepted as well. An unknown field returns false without any
                    // change.
                    Field fld = GetFieldFromList(LstName, fldName);
                    if (fld == null)
                    {
                        return false;
                    }
                    // The schema XML is edited as text, and only when FullHtml mode is absent.
                    // RichText FALSE becomes TRUE, a missing RichTextMode is inserted after
                    // RichText="TRUE", and Compatible mode becomes FullHtml. Example:
                    // 'RichText="FALSE"' passes the first two steps to end as 'RichText="TRUE"
                    // RichTextMode="FullHtml"'. Only the double-quoted forms are matched.
                    if (!fld.SchemaXml.Contains("RichTextMode=\"FullHtml\""))
                    {
                        if (fld.SchemaXml.Contains("RichText"))
                        {
                            fld.SchemaXml = fld.SchemaXml.Replace("RichText=\"FALSE\"", "RichText=\"TRUE\"");
                        }
                        if (!fld.SchemaXml.Contains("RichTextMode"))
                        {
                            fld.SchemaXml = fld.SchemaXml.Replace("RichText=\"TRUE\"", "RichText=\"TRUE\" RichTextMode=\"FullHtml\"");

                        }
                        if (fld.SchemaXml.Contains("RichTextMode=\"Compatible\""))
                        {
                            fld.SchemaXml = fld.SchemaXml.Replace("RichTextMode=\"Compatible\"", "RichTextMode=\"FullHtml\"");
                        }

                        // Update is sent whenever FullHtml was absent, even if no replacement
                        // matched, as with a schema that has no RichText attribute; true is
                        // returned in that case too.
                        fld.Update();
                        context.Load(fld);
                        context.ExecuteQuery();
                    }

                    return true;
                }
                catch (Exception er)
                {
                    new cErrorHandling(new StackTrace(1, true), er, false);
                    return false;
                }
            }

            public Field ChangeField(FieldCollection FieldsColl, string ExistingTitle, string NewTitle, bool onlyUniqueValues, bool IsRequired)
            {
                if (!cCommonFunctions.LogAndCheck("ChangeField", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                Field fld = null;
                bool updSchemaXml = false;
                try
                {
                    // The field is looked up by internal name or title, and the rename is sent
                    // only when the title actually differs.
                    fld = FieldsColl.GetByInternalNameOrTitle(ExistingTitle);
                    context.Load(fld);
                    context.ExecuteQuery();
                    if (fld.Title == NewTitle)
                    {
                    }
                    else
                    {
                        fld.Title = NewTitle;
                        fld.Update();
                        context.ExecuteQuery();
                    }

                    // update SchemaXml 
                    XmlDocument xd = new XmlDocument();
                    // The field is reloaded so that SchemaXml reflects any rename before it is
                    // parsed as XML.
                    context.Load(fld);
                    context.ExecuteQuery();
                    xd.LoadXml(fld.SchemaXml);
                    XmlElement fldElem = xd.DocumentElement;
                    if (fldElem != null)
                    {
                        if (onlyUniqueValues || IsRequired)
                        {
                            bool idxFound = false;
                            bool EnforceUniqueFound = false;
                            bool IsRequiredfound = false;
                            // The attributes are copied to a list first because matching ones are
                            // removed from the element during the loop. Names are compared
                            // case-insensitively. An Indexed, EnforceUniqueValues or Required
                            // attribute whose value is 'false' is removed and its flag cleared, so
                            // the block below appends a fresh 'TRUE' version. An existing
                            // attribute with any other value is kept as found.
                            foreach (XmlAttribute atr in fldElem.Attributes.Cast<XmlAttribute>().ToList())
                            {
                                if (onlyUniqueValues)
                                {
                                    if (atr.Name.ToLower() == "indexed")
                                    {
                                        idxFound = true;
                                        try
                                        {
                                            if (atr.InnerText.ToLower() == "false" || atr.Value.ToLower() == "false")
                                            {
                                                fldElem.Attributes.Remove(atr);
                                                idxFound = false;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (atr.Name.ToLower() == "enforceuniquevalues")
                                    {
                                        EnforceUniqueFound = true;
                                        try
                                        {
                                            if (atr.InnerText.ToLower() == "false" || atr.Value.ToLower() == "false")
                                            {
                                                fldElem.Attributes.Remove(atr);
                                                EnforceUniqueFound = false;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }

                                }
                                if (IsRequired)
                                {
                                    if (atr.Name.ToLower() == "required")
                                    {
                                        IsRequiredfound = true;
                                        try
                                        {
                                            if (atr.InnerText.ToLower() == "false" || atr.Value.ToLower() == "false")
                                            {
                                                fldElem.Attributes.Remove(atr);
                                                IsRequiredfound = false;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            // Example: onlyUniqueValues true, and a schema with Indexed="FALSE"
                            // and no EnforceUniqueValues. Indexed is removed in the loop, then
                            // both EnforceUniqueValues="TRUE" and Indexed="TRUE" are appended here
                            // and updSchemaXml is set.
                            if (!EnforceUniqueFound & onlyUniqueValues)
                            {
                                XmlAttribute atr = xd.CreateAttribute("EnforceUniqueValues");
                                atr.Value = "TRUE";
                                fldElem.Attributes.Append(atr);
                                updSchemaXml = true;
                            }
                            if (!idxFound & onlyUniqueValues)
                            {
                                XmlAttribute atr = xd.CreateAttribute("Indexed");
                                atr.Value = "TRUE";
                                fldElem.Attributes.Append(atr);
                                updSchemaXml = true;
                            }
                            if (!IsRequiredfound & IsRequired)
                            {
                                XmlAttribute atr = xd.CreateAttribute("Required");
                                atr.Value = "TRUE";
                                fldElem.Attributes.Append(atr);
                                updSchemaXml = true;
                            }

                            // When nothing had to be added, SchemaXml stays as loaded and no
                            // schema update is queued.
                            if (updSchemaXml)
                            {
                                fld.SchemaXml = fldElem.OuterXml;
                            }
                        }
                        if (updSchemaXml)
                        {
                            // This Update is only queued; no ExecuteQuery follows in this method.
                            // The schema change therefore reaches the server on the caller's next
                            // ExecuteQuery. Any exception returns whatever field was obtained so
                            // far, which may be null.
                            fld.Update();
                        }
                    }
                    return fld;
                }
                catch
                {
                    return fld;
                }
            }
            public Field AddLookupField(List lstAddTo, string LookupListGUID, string DisplayName, bool IsRequired, bool onlyUniqueValues, LookDeleteType DeleteFromParentList, string ParentListShowField, string StaticName, string Name, bool AddtoDefaultView, AddFieldOptions AddOption)
            {
                if (!cCommonFunctions.LogAndCheck("AddLookupField", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                Field LookupField = null;
                try
                {

                    // Builds the lookup schema by concatenation, placing each value verbatim
                    // inside single quotes. Each value must be free of apostrophes and XML special
                    // characters for the schema to parse. LookupListGUID names the list the lookup
                    // points to.
                    string schemaXml = "<Field Type='Lookup' List='" + LookupListGUID + "' DisplayName='" + DisplayName + "'";
                    if (IsRequired)
                    {
                        schemaXml += " Required='TRUE'";
                    }
                    else
                    {
                        schemaXml += " Required='FALSE'";
                    }
                    // Indexed='TRUE' is written in both branches, so the lookup column is always
                    // indexed; only uniqueness follows onlyUniqueValues.
                    if (onlyUniqueValues)
                    {
                        schemaXml += " EnforceUniqueValues='TRUE' Indexed='TRUE'";
                    }
                    else
                    {
                        schemaXml += " EnforceUniqueValues='FALSE' Indexed='TRUE'";
                    }
                    // At most one of these three comparisons matches. A value outside the enum
                    // adds no RelationshipDeleteBehavior attribute.
                    if (DeleteFromParentList == LookDeleteType.None)
                    {
                        schemaXml += " RelationshipDeleteBehavior='None'";
                    }
                    if (DeleteFromParentList == LookDeleteType.Cascade)
                    {
                        schemaXml += " RelationshipDeleteBehavior='Cascade'";
                    }
                    if (DeleteFromParentList == LookDeleteType.Restrict)
                    {
                        schemaXml += " RelationshipDeleteBehavior='Restrict'";
                    }
                    schemaXml += " ShowField='" + ParentListShowField + "' StaticName='" + StaticName + "' Name='" + Name + "'/>";
                    // AddFieldAsXml only queues the field, so it exists on the server after the
                    // caller's next ExecuteQuery. Server-side errors surface there rather than in
                    // this catch.
                    LookupField = lstAddTo.Fields.AddFieldAsXml(schemaXml, AddtoDefaultView, AddOption);
                    return LookupField;
                }
                catch
                {
                    LookupField = null;
                }
                return LookupField;
            }

            public Field AddTextField(List SPList, bool IsRequired, bool IsUniqueValues, bool IsHidden, string FieldName, string DisplayName, bool CanBeDeleted, bool AddtoDefaultView, AddFieldOptions AddOption)
            {
                if (!cCommonFunctions.LogAndCheck("AddTextField", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                Field fld = null;
                try
                {
                    string FieldType = "";
                    // Example: IsRequired true, the other flags false, name and display 'Code'.
                    // The result is "<Field Type='Text' Required='TRUE' Hidden='FALSE'
                    // EnforceUniqueValues='FALSE' Name='Code' DisplayName='Code'/>". Indexed is
                    // written only together with uniqueness, and CanBeDeleted only when true.
                    FieldType = "<Field Type='Text'";
                    if (IsRequired)
                    {
                        FieldType = FieldType + " Required='TRUE'";
                    }
                    else
                    {
                        FieldType = FieldType + " Required='FALSE'";
                    }
                    if (IsHidden)
                    {
                        FieldType = FieldType + " Hidden='TRUE'";
                    }
                    else
                    {
                        FieldType = FieldType + " Hidden='FALSE'";
                    }
                    if (IsUniqueValues)
                    {
                        FieldType = FieldType + " EnforceUniqueValues='TRUE' Indexed='TRUE'";
                    }
                    else
                    {
                        FieldType = FieldType + " EnforceUniqueValues='FALSE'";
                    }
                    if (CanBeDeleted)
                    {
                        FieldType = FieldType + " CanBeDeleted ='TRUE'";
                    }
                    FieldType = FieldType + " Name='" + FieldName + "' DisplayName='" + DisplayName + "'/>";

                    // Only queued, like the other Add*Field methods; the field is created at the
                    // caller's next ExecuteQuery. Values are inserted verbatim inside single
                    // quotes.
                    fld = SPList.Fields.AddFieldAsXml(FieldType, AddtoDefaultView, AddOption);
                    return fld;
                }
                catch
                {
                    fld = null;
                }
                return fld;
            }

            public Field AddYesNoField(List SPList, bool IsRequired, bool IsUniqueValues, bool IsHidden, string FieldName, string DisplayName, bool CanBeDeleted, bool AddtoDefaultView, AddFieldOptions AddOption)
            {
                if (!cCommonFunctions.LogAndCheck("AddTextField", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                Field fld = null;
                try
                {
                    string FieldType = "";
                    // Same attribute sequence as AddTextField, including the Hidden attribute, but
                    // with Type='Boolean'.
                    FieldType = "<Field Type='Boolean'";
                    if (IsRequired)
                    {
                        FieldType = FieldType + " Required='TRUE'";
                    }
                    else
                    {
                        FieldType = FieldType + " Required='FALSE'";
                    }
                    if (IsHidden)
                    {
                        FieldType = FieldType + " Hidden='TRUE'";
                    }
                    else
                    {
                        FieldType = FieldType + " Hidden='FALSE'";
                    }
                    if (IsUniqueValues)
                    {
                        FieldType = FieldType + " EnforceUniqueValues='TRUE' Indexed='TRUE'";
                    }
                    else
                    {
                        FieldType = FieldType + " EnforceUniqueValues='FALSE'";
                    }
                    if (CanBeDeleted)
                    {
                        FieldType = FieldType + " CanBeDeleted ='TRUE'";
                    }
                    FieldType = FieldType + " Name='" + FieldName + "' DisplayName='" + DisplayName + "'/>";

                    fld = SPList.Fields.AddFieldAsXml(FieldType, AddtoDefaultView, AddOption);
                    return fld;
                }
                catch
                {
                    fld = null;
                }
                return fld;
            }

            public Field AddNoteField(List SPList, bool IsRequired, bool IsUniqueValues, string FieldName, string DisplayName, bool IsRichText, bool CanBeDeleted, bool AddtoDefaultView, AddFieldOptions AddOption)
            {
                if (!cCommonFunctions.LogAndCheck("AddNoteField", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                Field fld = null;
                try
                {
                    string FieldType = "";
                    // Unlike the other builders, this one uses double-quoted attributes and writes
                    // an attribute only when its flag is true, so a non-required note field
                    // carries no Required attribute at all. StaticName and Name both receive
                    // FieldName. Rich text always uses FullHtml mode, the same mode
                    // UpdateFieldToRichText converts to.
                    FieldType = "<Field Type=\"Note\"";
                    if (IsRichText)
                    {
                        FieldType = FieldType + " RichText=\"TRUE\" RichTextMode=\"FullHtml\"";
                    }
                    if (IsRequired)
                    {
                        FieldType = FieldType + " Required=\"TRUE\"";
                    }
                    if (IsUniqueValues)
                    {
                        FieldType = FieldType + " EnforceUniqueValues=\"TRUE\" Indexed='TRUE'";
                    }
                    if (CanBeDeleted)
                    {
                        FieldType = FieldType + " CanBeDeleted =\"TRUE\"";
                    }
                    FieldType = FieldType + " StaticName=\"" + FieldName + "\" Name=\"" + FieldName + "\" DisplayName=\"" + DisplayName + "\" />";
                    fld = SPList.Fields.AddFieldAsXml(FieldType, AddtoDefaultView, AddOption);
                    return fld;
                }
                catch
                {
                    fld = null;
                }
                return fld;
            }

            /// <summary>
            /// Selects the Format attribute written for date fields by AddDateTimeField and
            /// CreateSiteColumn; None writes no Format attribute.
            /// </summary>
            public enum DateTimeFormats
            {
                None,
                DateOnly,
                DateTime
            }

            /// <summary>
            /// Each value maps onto the RelationshipDeleteBehavior value of the same name that
            /// AddLookupField writes.
            /// </summary>
            public enum LookDeleteType
            {
                None,
                Cascade,
                Restrict
            }

            public Field AddDateTimeField(List SPList, bool IsRequired, bool IsUniqueValues, string FieldName, string DisplayName, bool CanBeDeleted, DateTimeFormats DateFormat, bool AddtoDefaultView, AddFieldOptions AddOption)
            {
                if (!cCommonFunctions.LogAndCheck("AddDateTimeField", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                Field fld = null;
                try
                {
                    string FieldType = "";
                    FieldType = "<Field Type='DateTime'";
                    // DateOnly and DateTime add the matching Format attribute; None leaves Format
                    // out.
                    if (DateFormat == DateTimeFormats.DateOnly)
                    {
                        FieldType = FieldType + " Format='DateOnly'";
                    }
                    if (DateFormat == DateTimeFormats.DateTime)
                    {
                        FieldType = FieldType + " Format='DateTime'";
                    }
                    if (IsRequired)
                    {
                        FieldType = FieldType + " Required='TRUE'";
                    }
                    else
                    {
                        FieldType = FieldType + " Required='FALSE'";
                    }
                    if (IsUniqueValues)
                    {
                        FieldType = FieldType + " EnforceUniqueValues='TRUE' Indexed='TRUE'";
                    }
                    else
                    {
                        FieldType = FieldType + " EnforceUniqueValues='FALSE'";
                    }
                    if (CanBeDeleted)
                    {
                        FieldType = FieldType + " CanBeDeleted ='TRUE'";
                    }
                    FieldType = FieldType + " Name='" + FieldName + "' DisplayName='" + DisplayName + "'/>";

                    fld = SPList.Fields.AddFieldAsXml(FieldType, AddtoDefaultView, AddOption);
                    return fld;
                }
                catch
                {
                    fld = null;
                }
                return fld;
            }

            public Field AddNumberField(List SPList, bool IsRequired, bool IsUniqueValues, string FieldName, string DisplayName, bool CanBeDeleted, bool AddtoDefaultView, AddFieldOptions AddOption)
            {
                if (!cCommonFunctions.LogAndCheck("AddNumberField", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                Field fld = null;
                try
                {
                    string FieldType = "";
                    // Same pattern as AddTextField but without a Hidden attribute; the schema sets
                    // no minimum, maximum or decimal places.
                    FieldType = "<Field Type='Number'";
                    if (IsRequired)
                    {
                        FieldType = FieldType + " Required='TRUE'";
                    }
                    else
                    {
                        FieldType = FieldType + " Required='FALSE'";
                    }
                    if (IsUniqueValues)
                    {
                        FieldType = FieldType + " EnforceUniqueValues='TRUE' Indexed='TRUE'";
                    }
                    else
                    {
                        FieldType = FieldType + " EnforceUniqueValues='FALSE'";
                    }
                    if (CanBeDeleted)
                    {
                        FieldType = FieldType + " CanBeDeleted ='TRUE'";
                    }
                    FieldType = FieldType + " Name='" + FieldName + "' DisplayName='" + DisplayName + "'/>";

                    fld = SPList.Fields.AddFieldAsXml(FieldType, AddtoDefaultView, AddOption);
                    return fld;
                }
                catch
                {
                    fld = null;
                }
                return fld;
            }

            public Field AddChoiceField(List SPList, bool IsRequired, bool IsUniqueValues, string FieldName, string DisplayName, bool CanBeDeleted, ChoiceFormatType ChoiceType, bool IsFillInChoice, bool AddtoDefaultView, AddFieldOptions AddOption, string DefaultValue, Array ChoicesArr)
            {
                if (!cCommonFunctions.LogAndCheck("AddChoiceField", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                Field fld = null;
                try
                {
                    string FieldType = "";
                    FieldType = "<Field Type='Choice'";
                    // Any ChoiceType other than Dropdown or RadioButtons writes no Format
                    // attribute.
                    if (ChoiceType == ChoiceFormatType.Dropdown)
                    {
                        FieldType = FieldType + " Format='Dropdown'";
                    }
                    else if (ChoiceType == ChoiceFormatType.RadioButtons)
                    {
                        FieldType = FieldType + " Format='RadioButtons'";
                    }
                    if (IsFillInChoice)
                    {
                        FieldType = FieldType + " FillInChoice='TRUE'";
                    }
                    else
                    {
                        FieldType = FieldType + " FillInChoice='FALSE'";
                    }
                    if (IsRequired)
                    {
                        FieldType = FieldType + " Required='TRUE'";
                    }
                    else
                    {
                        FieldType = FieldType + " Required='FALSE'";
                    }
                    if (IsUniqueValues)
                    {
                        FieldType = FieldType + " EnforceUniqueValues='TRUE' Indexed='TRUE'";
                    }
                    else
                    {
                        FieldType = FieldType + " EnforceUniqueValues='FALSE'";
                    }
                    if (CanBeDeleted)
                    {
                        FieldType = FieldType + " CanBeDeleted ='TRUE'";
                    }
                    // The opening tag ends with '>' rather than '/>' because Default and CHOICES
                    // child elements may follow. Those child values, unlike the attributes, are
                    // XML-escaped with SecurityElement.Escape. Example: choices {"A&B","C"} give
                    // <CHOICES><CHOICE>A&amp;B</CHOICE><CHOICE>C</CHOICE></CHOICES>.
                    FieldType = FieldType + " Name='" + FieldName + "' DisplayName='" + DisplayName + "'>";
                    if (!string.IsNullOrEmpty(DefaultValue))
                    {
                        FieldType = FieldType + "<Default>" + System.Security.SecurityElement.Escape(DefaultValue) + "</Default>";
                    }
                    if (ChoicesArr != null)
                    {
                        FieldType = FieldType + "<CHOICES>";
                        // foreach casts each array element to string. An element of another type
                        // throws InvalidCastException, which is caught, and null is returned.
                        foreach (string c in ChoicesArr)
                        {
                            FieldType = FieldType + "<CHOICE>" + System.Security.SecurityElement.Escape(c) + "</CHOICE>";
                        }
                        FieldType = FieldType + "</CHOICES>";
                    }
                    FieldType = FieldType + "</Field>";
                    fld = SPList.Fields.AddFieldAsXml(FieldType, AddtoDefaultView, AddOption);
                    return fld;
                }
                catch
                {
                    fld = null;
                }
                return fld;
            }

            public Dictionary<int, string> CheckExistingFieldArray(List SPList, string[] ArrFields)
            {
                if (!cCommonFunctions.LogAndCheck("CheckExistingFieldArray", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                Dictionary<int, string> ExistingArray = new Dictionary<int, string>();
                try
                {
                    // If the first execution fails, the fields are loaded and executed once more.
                    // A second failure ends in the outer catch and returns an empty dictionary.
                    FieldCollection fldColl = SPList.Fields;
                    context.Load(fldColl);

                    try
                    {
                        context.ExecuteQuery();
                    }
                    catch
                    {
                        fldColl = SPList.Fields;
                        context.Load(fldColl);
                        context.ExecuteQuery();
                    }

                    // Keys run from 0 in order of discovery, not positions in ArrFields. For
                    // {"A","B","C"} with only A and C present, the result is {0:"A", 1:"C"}.
                    // Matching is by exact display title, and a title repeated in ArrFields is
                    // added again under the next key.
                    int idx = 0;
                    foreach (string fld in ArrFields)
                    {
                        foreach (Field fld1 in fldColl)
                        {
                            if (fld1.Title == fld)
                            {
                                ExistingArray.Add(idx, fld);
                                idx++;
                                break;
                            }
                        }
                    }

                }
                catch
                {
                }
                return ExistingArray;
            }

            public Field DeleteField(FieldCollection fields, string FieldToDelete)
            {
                if (!cCommonFunctions.LogAndCheck("DeleteField", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                Field fld = null;
                try
                {
                    // DeleteObject only queues the deletion and nothing is sent here. A returned
                    // field means only that the request was queued; an unknown name or other
                    // server-side error appears at the caller's next ExecuteQuery.
                    fld = fields.GetByInternalNameOrTitle(FieldToDelete);
                    fld.DeleteObject();
                }
                catch
                {
                    fld = null;
                }
                return fld;
            }

            public int GetSharePointLanguage()
            {
                if (!cCommonFunctions.LogAndCheck("GetSharePointLanguage", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return 0;
                }

                int iLan = 0;
                try
                {
                    // Web.Language is read without loading the web here. It therefore depends on
                    // an earlier load of context.Web that included this property, as the Windows
                    // branch of ConnectToSP does. Reading an unloaded property throws, and the
                    // result is then 0. A loaded value is the web's locale identifier.
                    iLan = Convert.ToInt32(context.Web.Language);

                }
                catch
                {
                    iLan = 0;
                }
                return iLan;
            }

            public bool HideSPColumn(List oList, string ColumnName)
            {
                if (!cCommonFunctions.LogAndCheck("HideSPColumn", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return false;
                }

                bool bReturn = false;
                try
                {
                    // The field is looked up by internal name or title, flagged hidden and saved
                    // in one round trip. An unknown column surfaces at ExecuteQuery and gives
                    // false.
                    Field fld = oList.Fields.GetByInternalNameOrTitle(ColumnName);
                    fld.Hidden = true;
                    fld.Update();
                    context.ExecuteQuery();
                    bReturn = true;
                }
                catch
                {
                    bReturn = false;
                }
                return bReturn;
            }

            public Dictionary<string, cAttachment> DownloadAttachments(string strListName, int ItemId, string downLoadPath, cConnectionInfo objInfo, bool isDocumentLibrary)
            {
                if (!cCommonFunctions.LogAndCheck("DownloadAttachments", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                try
                {
                    if (objSPAttachment == null)
                    {
                        objSPAttachment = new cSPAttachment(objInfo.DBUserName, objInfo.DBPassword, objInfo.SPDomain,
                                                           objInfo.SPAuthentication, objInfo.StrConnectionDBPath);
                    }
                    // The flag is set on every call because one cached helper serves both lists
                    // and libraries. The current context is passed in each time, so a context
                    // replaced by ConnectToSP is used here.
                    objSPAttachment.IsDocumentLibrary = isDocumentLibrary;
                   return objSPAttachment.GetAllAttachments(strListName, ItemId, true, downLoadPath, context);


                }
                catch (Exception e)
                {
                    new cErrorHandling(new StackTrace(1, true), e, false);
                    return null;
                }
            }
            public bool IsFieldAllowed(string strFInternalName)
            {
                if (!cCommonFunctions.LogAndCheck("IsFieldAllowed", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return false;
                }

                try
                {
                    // A fixed set of system and computed internal names is refused. The comparison
                    // is exact and case-sensitive, so 'linktitle' is allowed while 'LinkTitle' is
                    // not. Any name outside the set, including null, returns true.
                    string[] arrfld = { "LinkTitleNoMenu", "LinkTitle", "ContentType", "ItemChildCount","FolderChildCount",
            "AppAuthor", "AppEditor", "_UIVersionString", "Edit", "DocIcon", "_HasCopyDestinations", 
"_CopySource", "_ModerationStatus", "_ModerationComments", "PermMask", "UniqueId",   "ProgId",
 "ScopeId", "VirusStatus", "CheckedOutTitle",
"_CheckinComment", "LinkCheckedOutTitle",
"MetaInfo", "owshiddenversion", "InstanceID", "GUID", "WorkflowVersion", "WorkflowInstanceID" };

                    foreach (string f in arrfld)
                    {
                        if (f == strFInternalName)
                        {
                            return false;
                        }
                    }
                    return true;

                }
                catch (Exception e)
                {
                    new cErrorHandling(new StackTrace(1, true), e, false);
                    return false;
                }
            }
            public bool AddItemInDocumentLibrary(Guid lstGUID, string FileName, string strPath, string ListURL, cConnectionInfo objSPConInfo, string permissionMsg)
            {
                if (!cCommonFunctions.LogAndCheck("AddItem", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return false;
                }

                try
                {
                    // The site is loaded first because its URL is the base address for the copy
                    // proxy. ListExists then requires add and edit rights on the target list,
                    // identified by GUID.
                    context.Load(context.Site);
                    context.ExecuteQuery();
                    try
                    {
                        if (ListExists(lstGUID, permissionMsg))
                        {
                            // The local file at strPath is read whole into memory and uploaded to
                            // ListURL + '/' + FileName. For ListURL 'srv/Docs' and FileName
                            // 'a.txt' the destination is 'srv/Docs/a.txt'. Any exception here,
                            // including a missing local file, returns false silently, whereas a
                            // failure loading the site shows a message box.
                            using (CopyWSProxyWrapper proxy = new CopyWSProxyWrapper(context.Site.Url))
                            {
                                // BYTE [] contetn if the file's content
                                //STRING[] destination is an array of URLs of the locaions where the file needs to be uploaded.
                                return proxy.UploadFile(FileName, new string[] { ListURL + "/" + FileName }, System.IO.File.ReadAllBytes(strPath), objSPConInfo);
                            }
                        }
                        else
                        {
                            return false;
                        }

                    }
                    catch
                    {
                        return false;
                    }

                }
                catch (Exception er)
                {
                    cCommonFunctions.ShowMessageBox(er.Message, MessageBoxButtons.OK);
                    return false;

                }

            }

            #region RENTERA Custom Code

            public void SaveitembyTitle(string ListName, string Title, string ValueColName, string Value)
            {
                if (!cCommonFunctions.LogAndCheck("AdditembyTitle", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return;

                }
                try
                {
                    string ItemId = "";
                    ListItem item = null;
                    // Works as an upsert keyed on Title. CheckSettingsInfo returns the ID of the
                    // first item with this exact title, or an empty string, and an empty result
                    // adds a new item with that title.
                    List oList = GetList(ListName);
                    ItemId = CheckSettingsInfo(Title, oList);
                    if (string.IsNullOrEmpty(ItemId))
                    {
                        ListItemCreationInformation itemCreateInfo = new ListItemCreationInformation();
                        item = oList.AddItem(itemCreateInfo);
                        item["Title"] = Title;
                    }
                    else
                    {
                        // The ID is passed as the string CheckSettingsInfo produced, and the item
                        // is loaded before its value is changed.
                        item = oList.GetItemById(ItemId);
                        context.Load(item);
                        context.ExecuteQuery();
                    }
                    // On both paths the value column receives a string, and the new or loaded item
                    // is saved in one final round trip. Failures are reported, and nothing is
                    // returned to the caller.
                    item[ValueColName] = Value;
                    item.Update();
                    context.ExecuteQuery();
                }
                catch (Exception e)
                {
                    new cErrorHandling(new StackTrace(1, true), e, false);

                }
            }
            public void SaveItembyID(string ListName, string ID, string ValueColName, string Value)
            {
                if (!cCommonFunctions.LogAndCheck("SaveItembyID", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return;
                }
                try
                {
                    ListItem item = null;
                    List oList = GetList(ListName);
                    // A missing ID or unknown list fails before anything is written, and the
                    // failure is reported through cErrorHandling.
                    item = oList.GetItemById(ID);
                    context.Load(item);
                    context.ExecuteQuery();
                    item[ValueColName] = Value;
                    item.Update();
                    context.ExecuteQuery();
                }
                catch (Exception e)
                {
                    new cErrorHandling(new StackTrace(1, true), e, false);
                }
            }

            private string CheckSettingsInfo(string Title, List objList)
            {
                string ItemId = "";
                if (!cCommonFunctions.LogAndCheck("CheckSettingsInfo", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return "";
                }
                try
                {
                    // The title is XML-escaped for the CAML Eq filter. The loop then compares the
                    // raw Title again and stops at the first exact match. If GetListItems returns
                    // null, the foreach throws; the error is reported and the empty ID makes
                    // SaveitembyTitle treat the title as not found.
                    string CamlQry = "<View><Query><Where><Eq><FieldRef Name='Title'/><Value Type='Text'>" + System.Security.SecurityElement.Escape(Title) +
                                     "</Value></Eq></Where></Query></View>";

                    ListItemCollection lstItemColl = GetListItems(objList, CamlQry);
                    foreach (ListItem item in lstItemColl)
                    {
                        if (item["Title"].ToString() == Title)
                        {
                            ItemId = item["ID"].ToString();
                            break;
                        }
                        else
                        {
                            ItemId = "";
                        }
                    }
                }
                catch (Exception e)
                {
                    new cErrorHandling(new StackTrace(1, true), e, false);
                }
                return ItemId;
            }

            public string RemoveDomainfromUserName(string username)
            {
                if (!cCommonFunctions.LogAndCheck("RemoveDomainfromUserName", "taltadex.cSharePointHelper"))
                {
                    return username;
                }
                try
                {

                    if (!string.IsNullOrEmpty(username))
                    {
                        if (username.IndexOf("\\") >= 0)
                        {
                            username = username.Split('\\')[1];
                        }
                        username = username.Replace("i:0#.f|membership|", "");
                        if (username.IndexOf("@") >= 0)
                        {
                            username = username.Split('@')[0];
                        }
                        if (username.IndexOf("#") >= 0)
                        {
                            username = username.Split('#')[1];
                        }
                    }
                    return username;
                }
                catch
                {
                    return username;
                }
            }

            public ContentType CreateContentType(string ctName, string ctType, out bool CTOnRoot)
            {
                CTOnRoot = false;
                if (!cCommonFunctions.LogAndCheck("CreateContentType", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                try
                {
                    // Searches the web's available content types, which include types inherited
                    // from parent webs, by exact name.
                    Web oWebsite = context.Web;
                    ContentTypeCollection ctCollection = oWebsite.AvailableContentTypes; //Content type collection of web                  
                    context.Load(ctCollection);
                    context.ExecuteQuery();
                    ContentType targetCT = null;
                    bool IsExist = false;
                    foreach (ContentType ct in ctCollection)
                    {
                        if (ct.Name == ctName)
                        {
                            IsExist = true;
                            targetCT = ct;
                            // A found type whose Scope differs from this web's server-relative
                            // URL, compared case-insensitively, is defined elsewhere, and CTOnRoot
                            // reports that as true.
                            if (ct.Scope.ToLower() != oWebsite.ServerRelativeUrl.ToLower())
                            {
                                CTOnRoot = true;
                            }
                            break;
                        }
                    }
                    if (!IsExist)
                    {
                        // When no type has this name, a new one is added to this web's own
                        // ContentTypes, derived from the parent whose ID string is ctType.
                        // CTOnRoot then stays false. The parent reference is resolved by the
                        // server at ExecuteQuery, so an unknown ctType fails there and null is
                        // returned.
                        ContentTypeCollection rootCTs = oWebsite.ContentTypes;
                        context.Load(rootCTs);
                        context.ExecuteQuery();

                        ContentTypeCreationInformation newCT = new ContentTypeCreationInformation();
                        newCT.Name = ctName;
                        newCT.Description = "";
                        newCT.ParentContentType = ctCollection.GetById(ctType);
                        newCT.Group = "taltadex.com Kanban Task Manager";
                        targetCT = rootCTs.Add(newCT);
                        context.Load(rootCTs);
                        // After this execution, targetCT, the object returned by Add, stands for
                        // the created type and can be passed to LinkSiteColumnToCT or LinkCTToLst.
                        context.ExecuteQuery();

                    }

                    return targetCT;
                }
                catch (Exception e)
                {
                    new cErrorHandling(new StackTrace(1, true), e, false);
                    return null;
                }
            }

            public bool LinkSiteColumnInList(string SiteColumnName, string lstName)
            {
                if (!cCommonFunctions.LogAndCheck("LinkSiteColumnInList", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return false;
                }

                try
                {
                    List lst = GetList(lstName);
                    context.Load(lst.Fields);
                    context.ExecuteQuery();
                    // The flag starts true and is cleared when the list already has a field with
                    // this internal name, compared case-insensitively. Only while it stays true is
                    // the matching column from the web's available fields added. True is also
                    // returned when the column was already present or no such site column exists.
                    bool IsExist = true;
                    foreach (Field f in lst.Fields)
                    {
                        if (f.InternalName.ToLower() == SiteColumnName.ToLower())
                        {
                            IsExist = false;
                            break;
                        }
                    }
                    if (IsExist)
                    {
                        Web oWebsite = context.Web;
                        FieldCollection fields = oWebsite.AvailableFields;
                        context.Load(fields);
                        context.ExecuteQuery();
                        foreach (Field fld in fields)
                        {
                            if (fld.InternalName.ToLower() == SiteColumnName.ToLower())
                            {
                                lst.Fields.Add(fld);
                                context.Load(lst.Fields);
                                context.ExecuteQuery();
                                break;
                            }
                        }
                    }
                    return true;
                }
                catch (Exception e)
                {
                    new cErrorHandling(new StackTrace(1, true), e, false);
                    return false;
                }
            }
            public Field CreateSiteColumn(bool CreateOnRoot, string ColumnName, string DisplayName, string ColumnType, bool IsRequired, bool IsUniqueValues, bool IsHide, DateTimeFormats DateFormat)
            {
                if (!cCommonFunctions.LogAndCheck("CreateSiteColumn", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return null;
                }

                try
                {
                    Web currWeb = null;
                    // CreateOnRoot selects the site collection's root web instead of the current
                    // web for both the lookup and the creation.
                    if (CreateOnRoot)
                    {
                        currWeb = context.Site.RootWeb;
                    }
                    else
                    {
                        currWeb = context.Web;
                    }
                    FieldCollection fields = currWeb.AvailableFields;
                    context.Load(fields);
                    context.ExecuteQuery();
                    bool IsExist = false;
                    Field siteColumn = null;
                    // An existing column, found by case-insensitive internal name among the chosen
                    // web's available fields, is returned as is; none of the other arguments is
                    // applied to it.
                    foreach (Field fld in fields)
                    {
                        if (fld.InternalName.ToLower() == ColumnName.ToLower())
                        {
                            IsExist = true;
                            siteColumn = fld;
                            break;
                        }
                    }
                    if (!IsExist)
                    {
                        FieldCollection currWebFields = currWeb.Fields;
                        context.Load(fields);
                        context.ExecuteQuery();

                        //Constructing fields schema
                        string strFieldSchema = "<Field  Name='" + ColumnName + "' DisplayName='" + DisplayName + "' Group='taltadex.com Kanban Task Manager' Description='' ";

                        if (ColumnType == "DateTime")
                        {
                            strFieldSchema += "  Type='DateTime'";
                            if (DateFormat == DateTimeFormats.DateOnly)
                            {
                                strFieldSchema = strFieldSchema + " Format='DateOnly'";
                            }
                            if (DateFormat == DateTimeFormats.DateTime)
                            {
                                strFieldSchema = strFieldSchema + " Format='DateTime'";
                            }
                        }
                        else if (ColumnType == "Number")
                        {
                            strFieldSchema += "  Type='Number'";
                        }
                        if (IsRequired)
                        {
                            strFieldSchema += " Required='TRUE'";
                        }
                        else
                        {
                            strFieldSchema += " Required='FALSE'";
                        }
                        if (IsUniqueValues)
                        {
                            strFieldSchema += " EnforceUniqueValues='TRUE' Indexed='TRUE'";
                        }
                        else
                        {
                            strFieldSchema += " EnforceUniqueValues='FALSE'";
                        }
                        if (IsHide)
                        {
                            strFieldSchema += "  Hidden='True' ";
                        }
                        strFieldSchema += " />";
                        // The column is added to the web's fields with addToDefaultView true. The
                        // context is executed once so the column exists, then it is loaded and
                        // executed again to fill its properties.
                        siteColumn = currWebFields.AddFieldAsXml(strFieldSchema, true, AddFieldOptions.DefaultValue);

                        context.ExecuteQuery();
                        context.Load(siteColumn);
                        context.ExecuteQuery();
                    }
                    return siteColumn;

                }
                catch (Exception e)
                {
                    new cErrorHandling(new StackTrace(1, true), e, false);
                    return null;

                }
            }
            public bool LinkSiteColumnToCT(ContentType contenttype, string[] AddSiteColumns, string[] RemoveSiteColumns)
            {
                if (!cCommonFunctions.LogAndCheck("LinkSiteColumnToCT", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return false;
                }

                try
                {
                    Web oWebsite = context.Web;
                    FieldCollection fields = oWebsite.AvailableFields;
                    context.Load(fields);
                    context.Load(contenttype.FieldLinks);
                    context.ExecuteQuery();
                    // Removal pass: every field link whose name matches a removal entry,
                    // case-insensitively, is queued for deletion. The deletions are sent only by
                    // the final ExecuteQuery.
                    foreach (string rsc in RemoveSiteColumns)
                    {
                        for (int i = 0; i < contenttype.FieldLinks.Count; i++)
                        {
                            FieldLink fieldLink = contenttype.FieldLinks[i];

                            if (fieldLink.Name.ToLower() == rsc.ToLower())
                            {
                                fieldLink.DeleteObject();
                            }
                        }

                    }
                    // Update(true) also pushes the change to content types derived from this one.
                    // Both Update calls and all link changes travel in the single ExecuteQuery at
                    // the end.
                    contenttype.Update(true);
                    int ContenttypeFieldCount = contenttype.FieldLinks.Count;
                    bool IsAdd = false;
                    // A column already linked under the same name, compared case-insensitively, is
                    // skipped. Any other column is linked after looking it up among the web's
                    // available fields by internal name or title. An unknown column fails at the
                    // final ExecuteQuery, and false is returned.
                    foreach (string sc in AddSiteColumns)
                    {
                        IsAdd = false;
                        for (int i = 0; i < ContenttypeFieldCount; i++)
                        {
                            if (contenttype.FieldLinks[i].Name.ToLower() == sc.ToLower())
                            {
                                IsAdd = true;
                            }
                        }

                        if (!IsAdd)
                        {
                                contenttype.FieldLinks.Add(new FieldLinkCreationInformation
                                {
                                    Field = fields.GetByInternalNameOrTitle(sc)
                                });
                        }

                    }
                    //Update parent content type.
                    contenttype.Update(true);


                    context.ExecuteQuery();
                    return true;

                }
                catch (Exception er)
                {

                    new cErrorHandling(new StackTrace(1, true), er, false);
                    return false;
                }
            }

            public bool LinkCTToLst(ContentType contenttype, List lst, bool deleteOtherCT)
            {
                if (!cCommonFunctions.LogAndCheck("LinkCTToLst", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return false;
                }

                try
                {
                    // Content types are matched by name only. When the list has no type with this
                    // name, the type is attached and the list's types are reloaded so that the new
                    // list-level copy can be found below.
                    context.Load(contenttype.FieldLinks);
                    context.ExecuteQuery();
                    context.Load(lst.ContentTypes);
                    context.ExecuteQuery();
                    bool IsExistCT = false;
                    IList<ContentTypeId> LspChildContentTypeOrder = new List<ContentTypeId>();
                    foreach (ContentType ct in lst.ContentTypes)
                    {
                        if (ct.Name == contenttype.Name)
                        {
                            IsExistCT = true;
                            break;
                        }
                    }
                    if (!IsExistCT)
                    {
                        lst.ContentTypes.AddExistingContentType(contenttype);
                        context.ExecuteQuery();
                        context.Load(lst.ContentTypes);
                        context.ExecuteQuery();
                    }
                    // The list-level copy of this type becomes the only entry in the root folder's
                    // UniqueContentTypeOrder. The order list, the folder and the list are saved in
                    // one round trip.
                    foreach (ContentType ct in lst.ContentTypes)
                    {
                        if (ct.Name == contenttype.Name)
                        {
                            LspChildContentTypeOrder.Add(ct.Id);//Adds content type in order field
                            lst.RootFolder.UniqueContentTypeOrder = LspChildContentTypeOrder;
                            lst.RootFolder.Update();
                            lst.Update();
                            context.ExecuteQuery();
                            break;
                        }
                    }
                    if (deleteOtherCT)
                    {
                        try
                        {
                            // With deleteOtherCT, every other type on the list is queued for
                            // deletion, walking backwards from the end of the loaded collection.
                            // Any error here is ignored and true is still returned.
                            for (int i = lst.ContentTypes.Count - 1; i >= 0; i--)
                            {
                                if (lst.ContentTypes[i].Name != contenttype.Name)
                                {
                                    lst.ContentTypes[i].DeleteObject();
                                }
                            }

                            lst.Update();
                            context.ExecuteQuery();
                        }
                        catch
                        {

                        }
                    }

                    return true;
                }
                catch (Exception er)
                {

                    new cErrorHandling(new StackTrace(1, true), er, false);
                    return false;
                }
            }
            /// <summary>
            /// Method to remove content type from the list.
            /// </summary>
            /// <param name="lst">List oject from which content type needs to be removed.</param>
            /// <param name="strCTName">Name of the content type to be removed.</param>
            /// <returns>True/False</returns>
            public bool DeleteContentTypeFromList(List lst, string strCTName)
            {
                if (!cCommonFunctions.LogAndCheck("DeleteContentTypeFromList", "SyvaNia.cSharePointFunctions"))
                {
                    return false;
                }

                try
                {
                    context.Load(lst.ContentTypes);
                    context.Load(lst.RootFolder);
                    context.ExecuteQuery();
                    ContentType ct = null;
                    IList<ContentTypeId> LspChildContentTypeOrder = new List<ContentTypeId>();
                    // One pass splits the list's types. The named type, compared
                    // case-insensitively, becomes the deletion target, with the last match
                    // winning. Every other type except 'folder' goes into the new
                    // UniqueContentTypeOrder.
                    foreach (ContentType conType in lst.ContentTypes)
                    {
                        if (conType.Name.ToLower() == strCTName.ToLower())
                        {
                            ct = conType;
                        }
                        else
                        {
                            if (conType.Name.ToLower() != "folder")
                                LspChildContentTypeOrder.Add(conType.Id);//Adds content type in order field
                        }
                    }

                    if (ct != null)
                    {
                        try
                        {
                            // A failed deletion is ignored, so the ordering below is still
                            // rewritten and true is returned either way.
                            ct.DeleteObject();
                            lst.Update();
                            context.ExecuteQuery();
                        }
                        catch
                        {
                        }
                    }

                    // When no type other than the target and folder remains, the existing ordering
                    // is left as it is.
                    if (LspChildContentTypeOrder.Count > 0)
                    {
                        lst.RootFolder.UniqueContentTypeOrder = LspChildContentTypeOrder;
                        lst.RootFolder.Update();
                        lst.Update();
                        context.ExecuteQuery();
                    }
                    return true;

                }
                catch
                {
                    return false;
                }
            }

            public User GetCurrentUser()
            {
                if (!cCommonFunctions.LogAndCheck("GetCurrentUser", "SyvaNia.cSharePointFunctions"))
                {
                    return null;
                }

                try
                {
                    // Returns the client reference for the current user without loading it, so its
                    // properties can be read only after the caller loads and executes it.
                    // CurrentSPUser returns a loaded, cached instance instead.
                    User user = context.Web.CurrentUser;

                    return user;


                }
                catch (Exception e)
                {

                    new cErrorHandling(new StackTrace(1, true), e, false);
                    return null;
                }
            }

            /// <summary>
            /// Method to return content type
            /// </summary>
            /// <param name="taskList">List object in which content type exists.</param>
            /// <param name="CTName">Name of Content Type.</param>
            /// <returns>Content type.</returns>
            public ContentType GetLstCT(List taskList, string CTName)
            {
                if (!cCommonFunctions.LogAndCheck("GetLstCTId", "SyvaNia.cSharePointFunctions"))
                {
                    return null;
                }

                try
                {
                    ContentType oReturn = null;
                    context.Load(taskList.ContentTypes);
                    context.ExecuteQuery();
                    // Scans all of the list's content types by exact name without stopping, so
                    // with duplicates the last match is returned; with no match the result is
                    // null.
                    foreach (ContentType ct in taskList.ContentTypes)
                    {
                        if (ct.Name == CTName)
                        {
                            oReturn = ct;
                        }
                    }
                    return oReturn;
                }
                catch (Exception e)
                {

                    new cErrorHandling(new StackTrace(1, true), e, false);
                    return null;
                }
            }

            public DateTime GetSPDate(DateTime dt)
            {
                if (!cCommonFunctions.LogAndCheck("GetSPDate", "SyvaNia.cSharePointFunctions"))
                {
                    return DateTime.Now;
                }

                try
                {

                    // Utility.FormatDateTime has the server format dt for this web as ISO 8601,
                    // and the string is parsed back with DateTime.Parse. Any failure, like a
                    // LogAndCheck refusal, returns DateTime.Now.
                    ClientResult<string> tempResult = Utility.FormatDateTime(context, context.Web, dt, DateTimeFormat.ISO8601);
                    context.ExecuteQuery();
                    DateTime sharePointDateTime = DateTime.Parse(tempResult.Value);
                    return sharePointDateTime;
                }
                catch (Exception e)
                {

                    new cErrorHandling(new StackTrace(1, true), e, false);
                    return DateTime.Now;
                }
            }
            public int GetListItemCount(string strListName)
            {
                if (!cCommonFunctions.LogAndCheck("GetListItemCount", "taltadex.SharePoint.cSharePointHelper"))
                {
                    return 0;
                }

                int itemCount = 0;
                List lst = null;
                try
                {
                    // Uses the ItemCount property of the loaded list rather than querying items.
                    // An unknown title or any failure gives 0, the same value an empty list gives.
                    lst = context.Web.Lists.GetByTitle(strListName);
                    context.Load(lst);
                    context.ExecuteQuery();
                    itemCount = lst.ItemCount;
                }
                catch
                {

                }
                return itemCount;
            }

            public string ReplaceFirst(string text, string search, string replace)
            {
                // Replaces only the first occurrence, found with culture-sensitive IndexOf.
                // ReplaceFirst("a-b-c", "-", "+") gives "a+b-c", and text with no match is
                // returned unchanged. An empty search matches at position 0, so replace is
                // prepended.
                int pos = text.IndexOf(search);
                if (pos < 0)
                {
                    return text;
                }
                return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
            }
            public User GetSiteUser(string userName)
            {
                try
                {
                    // EnsureUser resolves the login name and adds the user to the site when
                    // needed. This method has no LogAndCheck gate, and any failure, such as a name
                    // that cannot be resolved, returns null.
                    var targetUser = context.Web.EnsureUser(userName);
                    context.Load(targetUser);
                    context.ExecuteQuery();
                    return targetUser;
                }
                catch
                {
                    return null;
                }
            }
            public void LinkCTToListField(ContentType CT, Field fld)
            {
                try
                {
                    // Links an existing field to the content type and saves with Update(false), so
                    // derived content types are not updated. All errors are swallowed, and the
                    // caller gets no indication of whether the link was made.
                    FieldLinkCreationInformation choiceFieldLinkCreationInfo = new FieldLinkCreationInformation();
                    choiceFieldLinkCreationInfo.Field = fld;
                    CT.FieldLinks.Add(choiceFieldLinkCreationInfo);
                    CT.Update(false);
                    context.ExecuteQuery();
                }
                catch
                {

                }
            }
            #endregion RENTERA Custom Code

        }
}
