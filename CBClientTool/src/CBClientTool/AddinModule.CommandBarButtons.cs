#region Using directives

using System;
using System.Windows.Forms;

using AddinExpress.MSO;

using System.Runtime.InteropServices;
using taltadex;
using CBCommonCodes;

#endregion

namespace CBClientTool
{
public partial class AddinModule : ADXAddinModule

{

    //**** Add-in Express block : do not remove

    #region Add-in Express automatic code

#pragma warning disable 1591
//   !!! DO NOT MODIFY the code within the #region/#endregion tags 
  // _BEGIN_ Event implementation for Ribbon items. Do not modify these lines ///////////////////////////////////
  // _BEGIN_ Event implementation for the item adxRbnBtnSupply
  private void adxRbnBtnSupply_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
  {
    if (!cCommonFunctions.LogAndCheck("adxRbnBtnSupply_OnClick", "CBClientTool.AddinModule", "", "")) return;

    try
    {
      RunBookingInfoForm();
    }
    catch (Exception ouEx)
    {
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
    }
  }
  // _END_ Event implementation for the item adxRbnBtnSupply
  // _BEGIN_ Event implementation for the item ibtnProject
  private void ibtnProject_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
  {
    if (!cCommonFunctions.LogAndCheck("ibtnProject_OnClick", "CBClientTool.AddinModule", "", "")) return;

    try
    {
      Microsoft.Office.Interop.Outlook.MAPIFolder objCurrentFolder = null;
      Microsoft.Office.Interop.Outlook._AppointmentItem selectedItem = null;
      Microsoft.Office.Interop.Outlook._Inspector ouiInspector = null;

      cPerCBGroupSettings objCBGroupSettings = new cPerCBGroupSettings();

      ouiInspector = cCommonFunctions.OutlookApp.ActiveInspector();

      bool _IsCBFolder = false;

      if (ouiInspector.CurrentItem is Microsoft.Office.Interop.Outlook._AppointmentItem)
      {
        try
        {
          selectedItem = (Microsoft.Office.Interop.Outlook._AppointmentItem)ouiInspector.CurrentItem;
        }
        catch { selectedItem = null; return; }
      }

      CheckIsCBFolder(ref _IsCBFolder, ref objCBGroupSettings, selectedItem, ref objCurrentFolder);

      //**** NEW DynamicJson ****
      cFieldNameProperties ouFldNameProp = new cFieldNameProperties();

      ouFldNameProp.FieldName = "ProjectName";
      ouFldNameProp.Id = "ID";


      var json_serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
      string strJson = json_serializer.Serialize(objCBGroupSettings.objCurrCommonSettings.Projects.Dic.Values);
      
      string strSelected = "";

      if (!string.IsNullOrEmpty(ibtnProject.Caption))
      {
        strSelected = ibtnProject.Caption.Replace("...", "").Trim();
      }

      frmOLMoreItems frm = new frmOLMoreItems(strJson, ouFldNameProp, strSelected, objCBGroupSettings.objCurrCommonSettings.ProjectCaption, CBStatic.objLang.LNGCANCEL, CBStatic.objLang.LNGOK, Properties.Resources.cb1, Properties.Resources.CBProductImage);
      frm.ShowDialog();

      if (frm.IsOkClicked)
      {
        strSelected = frm.strDefaultValue;
        ibtnProject.Tag = frm.iDefaultId;//**** THIS TAG NEED TO BE INT
        ibtnProject.Caption = frm.strDefaultValue + "...";
      }
      frm.Dispose();

      if (!string.IsNullOrEmpty(strSelected))
      {
        //Set the DropDown to the Categories as a Hidden field was not possible because it can not be updated automatically with the value from the other dd's.
        Microsoft.Office.Interop.Outlook._AppointmentItem aiToUpdate = null;

        try
        {
          aiToUpdate = (Microsoft.Office.Interop.Outlook._AppointmentItem)OutlookApp.ActiveInspector().CurrentItem;
          if (aiToUpdate.IsRecurring)
          {
            if (aiToUpdate.Parent is Microsoft.Office.Interop.Outlook._AppointmentItem)
            {
              aiToUpdate = (Microsoft.Office.Interop.Outlook._AppointmentItem)aiToUpdate.Parent;
            }
          }
        }
        catch
        {
          //No selected item to get Categories for..
        }
        if (aiToUpdate != null)
        {
          aiToUpdate.Categories = strSelected;
        }

        if (aiToUpdate != null)
        { Marshal.ReleaseComObject(aiToUpdate); }
      }

      if (objCurrentFolder != null)
      { Marshal.ReleaseComObject(objCurrentFolder); objCurrentFolder = null; }
      if (selectedItem != null)
      { Marshal.ReleaseComObject(selectedItem); selectedItem = null; }
    }
    catch (Exception ouEx)
    {
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
    }
  }
  // _END_ Event implementation for the item ibtnProject
  // _END_ Event implementation for Ribbon items. Do not modify these lines /////////////////////////////////////

  // _BEGIN_ Event implementation for Ribbon contexts and context items. Do not modify these lines  ////////////
  // _BEGIN_ Event implementation for the context adxContext0
  private void adxContextBtnSupply_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
  {
    if (!cCommonFunctions.LogAndCheck("adxContextBtnSupply_OnClick", "CBClientTool.AddinModule", "", "")) return;

    try
    {
      RunBookingInfoForm();
    }
    catch (Exception ouEx)
    {
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
    }
  }
  // _END_ Event implementation for the context adxContext0
  // _BEGIN_ Event implementation for the context adxRbnTabInspector
  // _BEGIN_ Event implementation for the context item adxRbnBtnInspSupply
  private void adxRbnBtnInspSupply_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
  {
    if (!cCommonFunctions.LogAndCheck("adxRbnBtnInspSupply_OnClick", "CBClientTool.AddinModule", "", "")) return;

    try
    {
      RunBookingInfoForm();
    }
    catch (Exception ouEx)
    {
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
    }
  }
  // _END_ Event implementation for the context item adxRbnBtnInspSupply
  // _END_ Event implementation for the context adxRbnTabInspector
  // _END_ Event implementation for Ribbon contexts and context items. Do not modify these lines  //////////////

  // _BEGIN_ Event implementation for the CommandBar item cmdBarBtnAddCBGrp. Do not modify this line ////////////
  private void cmdBarBtnAddCBGrp_Click(object sender)
  {
    if (!cCommonFunctions.LogAndCheck("cmdBarBtnAddCBGrp_Click", "CBClientTool.AddinModule", "", "")) return;

    try
    {
      SelectCBFolderandLoadSettings();
    }
    catch (Exception ouEx)
    {
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
    }
  }
  // _END_ Event implementation for the CommandBar item cmdBarBtnAddCBGrp ///////////////////////////////////////

  // _BEGIN_ Event implementation for the CommandBar item adxCmdBarBtnAddCBGrp. Do not modify this line ////////////
  private void adxCmdBarBtnAddCBGrp_Click(object sender)
  {
    if (!cCommonFunctions.LogAndCheck("adxCmdBarBtnAddCBGrp_Click", "CBClientTool.AddinModule", "", "")) return;

    try
    {
      SelectCBFolderandLoadSettings();
    }
    catch (Exception ouEx)
    {
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
    }
  }
  // _END_ Event implementation for the CommandBar item adxCmdBarBtnAddCBGrp ///////////////////////////////////////

  // _BEGIN_ Event implementation for the CommandBar item cmdBarBtnSearch. Do not modify this line ////////////
  private void cmdBarBtnSearch_Click(object sender)
  {
    if (!cCommonFunctions.LogAndCheck("cmdBarBtnSearch_Click", "CBClientTool.AddinModule", "", "")) return;

    try
    {
      SearchSingleCBGroup();
    }
    catch (Exception ouEx)
    {
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
    }
  }
  // _END_ Event implementation for the CommandBar item cmdBarBtnSearch /////////////////////////////////////////

  // _BEGIN_ Event implementation for the CommandBar item cmdBarPopupSearch. Do not modify this line /////////////
  // _END_ Event implementation for the CommandBar item cmdBarPopupSearch ///////////////////////////////////////

  // _BEGIN_ Event implementation for the CommandBar item adxCmdBarPopupSearch. Do not modify this line //////////
  private void adxCmdBarPopupSearch_Click(object sender)
  {
    if (!cCommonFunctions.LogAndCheck("adxCmdBarPopupSearch_Click", "CBClientTool.AddinModule", "", "")) return;

    try
    {
      AddinExpress.MSO.ADXCommandBarButton ouPopUpChosen = ((AddinExpress.MSO.ADXCommandBarButton)(sender));
      string strCBFolder = ouPopUpChosen.ControlTag.Replace(TagRibCmdSearch, "");
      if (!string.IsNullOrEmpty(strCBFolder))
      {
        ShowSearch(strCBFolder);
      }
    }
    catch (Exception ouEx)
    {
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
    }
  }
  // _END_ Event implementation for the CommandBar item adxCmdBarPopupSearch ////////////////////////////////////

  // _BEGIN_ Event implementation for the CommandBar item cmdBarBtnManage. Do not modify this line ////////////
  private void cmdBarBtnManage_Click(object sender)
  {
    if (!cCommonFunctions.LogAndCheck("cmdBarBtnManage_Click", "CBClientTool.AddinModule", "", "")) return;

    try
    {
      ManageSingleCB();
    }
    catch (Exception ouEx)
    {
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
    }
  }
  // _END_ Event implementation for the CommandBar item cmdBarBtnManage /////////////////////////////////////////

  // _BEGIN_ Event implementation for the CommandBar item cmdBarPopupManage. Do not modify this line /////////////
  // _END_ Event implementation for the CommandBar item cmdBarPopupManage ///////////////////////////////////////

  // _BEGIN_ Event implementation for the CommandBar item adxCmdBarPopupManage. Do not modify this line //////////
  private void adxCmdBarPopupManage_Click(object sender)
  {
    if (!cCommonFunctions.LogAndCheck("adxCmdBarPopupManage_Click", "CBClientTool.AddinModule", "", "")) return;

    try
    {
      AddinExpress.MSO.ADXCommandBarButton ouPopUpChosen = ((AddinExpress.MSO.ADXCommandBarButton)(sender));
      string strCBFolder = ouPopUpChosen.ControlTag.Replace(TagRibCmdManage, "");
      if (!string.IsNullOrEmpty(strCBFolder))
      {
        ShowManage(strCBFolder);
      }
    }
    catch (Exception ouEx)
    {
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
    }
  }
  // _END_ Event implementation for the CommandBar item adxCmdBarPopupManage ////////////////////////////////////

  // _BEGIN_ Event implementation for the CommandBar item cmdBarBtnOverview. Do not modify this line ////////////
  private void cmdBarBtnOverview_Click(object sender)
  {
    if (!cCommonFunctions.LogAndCheck("cmdBarBtnOverview_Click", "CBClientTool.AddinModule", "", "")) return;

    try
    {
      OverviewSingleCBGroup();
    }
    catch (Exception ouEx)
    {
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
    }
  }
  // _END_ Event implementation for the CommandBar item cmdBarBtnOverview /////////////////////////////////////////

  // _BEGIN_ Event implementation for the CommandBar item cmdBarPopupOverview. Do not modify this line ///////////
  // _END_ Event implementation for the CommandBar item cmdBarPopupOverview /////////////////////////////////////

  // _BEGIN_ Event implementation for the CommandBar item adxCmBarPopupOverview. Do not modify this line //////////
  private void adxCmBarPopupOverview_Click(object sender)
  {
    if (!cCommonFunctions.LogAndCheck("adxCmBarPopupOverview_Click", "CBClientTool.AddinModule", "", "")) return;

    try
    {
      AddinExpress.MSO.ADXCommandBarButton ouPopUpChosen = ((AddinExpress.MSO.ADXCommandBarButton)(sender));
      string strCBFolder = ouPopUpChosen.ControlTag.Replace(TagRibCmdOverview, "");
      if (!string.IsNullOrEmpty(strCBFolder))
      {
        ShowOverView(strCBFolder);
      }
    }
    catch (Exception ouEx)
    {
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
    }
  }
  // _END_ Event implementation for the CommandBar item adxCmBarPopupOverview ///////////////////////////////////

  // _BEGIN_ Event implementation for the CommandBar item cmdBarBtnDiscription. Do not modify this line //////////
  private void cmdBarBtnDiscription_Click(object sender)
  {
    if (!cCommonFunctions.LogAndCheck("cmdBarBtnDiscription_Click", "CBClientTool.AddinModule", "", "")) return;

    try
    {
      ShowDescription();
    }
    catch (Exception ouEx)
    {
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
    }
  }
  // _END_ Event implementation for the CommandBar item cmdBarBtnDiscription ////////////////////////////////////

  // _BEGIN_ Event implementation for the CommandBar item cmdBarPopupDescription. Do not modify this line ///////
  // _END_ Event implementation for the CommandBar item cmdBarPopupDescription //////////////////////////////////
#pragma warning restore 1591

    #endregion

    //**** Add-in Express block : do not remove

    #region Methods

    // Private Methods

  private void BrowseCBNetWorkFOlder(string entryID)
  {
    if (!cCommonFunctions.LogAndCheck("BrowseCBNetWorkFOlder", "CBClientTool.AddinModule", "", "")) return;

    string strNetworkPath;
    Microsoft.Office.Interop.Outlook.MAPIFolder objFolder = null;
    cCBFolders objCBFolder;

    frmBrowse frm = new frmBrowse(CBStatic.objLang.LNGSELECTNETWORKFOLDER.Replace("[APP]", cCommonFunctions.ProductName), CBStatic.objLang.LNGOK, CBStatic.objLang.LNGCANCEL, CBStatic.objLang.LNGSELECTVALIDFOLDER.Replace("[APP]", cCommonFunctions.ProductName));
    frm.ShowDialog();
    strNetworkPath = frm.strSelectedFolderPath;
    frm.Dispose();

    if (string.IsNullOrEmpty(strNetworkPath))
    {
      return;
    }

    strNetworkPath = cCommonFunctions.ClearEndSlash(strNetworkPath);

    if (!CBStatic.IsCBNetwokFolder(strNetworkPath))
    {
      cCommonFunctions.ShowMessageBox(CBStatic.objLang.LNGSELECTVALIDFOLDER.Replace("[APP]", "Calendar Browser"), MessageBoxButtons.OK);
      return;
    }

    try
    {
      objFolder = OutlookApp.Session.GetFolderFromID(entryID, Type.Missing);
    }
    catch
    {
    }

    if (objFolder == null)
    {
      cOutlookCode ouOutlookCode = new cOutlookCode();
      objFolder = ouOutlookCode.trytoLoadFolderbyIDorPath(entryID, "", "");
    }

    if (objFolder == null)
    {
      return;
    }

    if (objFolder != null)
    {
      CBStatic.AddCBNwPathinHiddenField(objFolder, strNetworkPath);

      foreach (string strKey in dicCBMissingNW.Keys)
      {
        objCBFolder = dicCBMissingNW[strKey];
        if (objCBFolder.OlFolderEntryID == entryID)
        {
          objCBFolder.NetworkPath = strNetworkPath;
        }
        if (!dicCBFolders.ContainsKey(objCBFolder.OlFolderEntryID))
        {
          dicCBFolders.Add(objCBFolder.OlFolderEntryID, objCBFolder);
        }
      }
    }

    cXMLSettings ouXMLSettings = new cXMLSettings();
    ouXMLSettings.SaveXMLSettings(dicCBFolders);

    cCommonFunctions.ShowMessageBox(CBStatic.objLang.LNGCBNETWORKPATHADDED.Replace("[APP]", "Calendar Browser") + Environment.NewLine + CBStatic.objLang.LNGRESTARTOUTLOOK, MessageBoxButtons.OK);
  }

  private void SelectCBFolderandLoadSettings()
  {
    if (!cCommonFunctions.LogAndCheck("SelectCBFolderandLoadSettings", "CBClientTool.AddinModule", "", "")) return;

    try
    {
      Microsoft.Office.Interop.Outlook.MAPIFolder objRootFolder = null;
      Microsoft.Office.Interop.Outlook.MAPIFolder objPickedFolder = null;
      bool blPickAgain;

      do
      {
        blPickAgain = false;

        cOutlookCode ouOutlookCode = new cOutlookCode();
        objPickedFolder = ouOutlookCode.PickOutlookFolder((Form)null);
        CCBHiddenFields ouHiddenFields = new CCBHiddenFields();

        if (objPickedFolder != null)
        {
          string strNetworkPath = ouHiddenFields.GetNWPathFromHiddenField(objPickedFolder);
          string strWebViewURL = objPickedFolder.WebViewURL;
          if (string.IsNullOrEmpty(strWebViewURL))
          {
            strWebViewURL = "";
          }

          if (!strWebViewURL.ToUpper().Contains("CALENDARBROWSER7.HTM") && string.IsNullOrEmpty(strNetworkPath))
          {
            Marshal.ReleaseComObject(objPickedFolder);
            objPickedFolder = null;
            if (cCommonFunctions.ShowMessageBox(CBStatic.objLang.LNGINVALIDOUTLOOKFOLDER.Replace("[PRODUCT]", "Calendar Browser"), MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
              blPickAgain = true;
              continue;
            }
            return;
          }

          cCBFolders ouCBFolder = new cCBFolders();
          ouCBFolder.OlFolderEntryID = objPickedFolder.EntryID;
          ouCBFolder.OLFolderStoreID = objPickedFolder.StoreID;
          ouCBFolder.OLFolderPath = objPickedFolder.FolderPath;
          ouCBFolder.NetworkPath = strNetworkPath;

          objRootFolder = ouCBFolder.GetRootFOlder();

          if (objRootFolder != null)
          {
            if (!dicCBFolders.ContainsKey(ouCBFolder.OlFolderEntryID))
            {
              dicCBFolders.Add(ouCBFolder.OlFolderEntryID, ouCBFolder);
              cXMLSettings ouXMLSettings = new cXMLSettings();
              ouXMLSettings.SaveXMLSettings(dicCBFolders, dicCBMissingNW);
              cCommonFunctions.ShowMessageBox(CBStatic.objLang.LNGCBADDFINISHED.Replace("[PRODUCT]", cCommonFunctions.ProductName), MessageBoxButtons.OK);
            }
            else
            {
              cCommonFunctions.ShowMessageBox(CBStatic.objLang.LNGCBFOLDEREXISTS.Replace("[PRODUCT]", cCommonFunctions.ProductName), MessageBoxButtons.OK);
            }
          }
        }
      } while (blPickAgain);

      CBStatic.RunCBLoadGroup(AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
      ReadXMLSettings();

      if (objRootFolder != null)
      { Marshal.ReleaseComObject(objRootFolder); }
      if (objPickedFolder != null)
      { Marshal.ReleaseComObject(objPickedFolder); }
    }
    catch (Exception ouEx)
    {
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
    }
  }

  private void RunBookingInfoForm()
  {
    if (!cCommonFunctions.LogAndCheck("RunBookingInfoForm", "CBClientTool.AddinModule", "", "")) return;

    try
    {
      Microsoft.Office.Interop.Outlook.MAPIFolder objCurrentFolder = null;
      Microsoft.Office.Interop.Outlook._AppointmentItem selectedItem = null;
      Microsoft.Office.Interop.Outlook._Inspector ouiInspector = null;

      cPerCBGroupSettings objCBGroupSettings = new cPerCBGroupSettings();

      ouiInspector = cCommonFunctions.OutlookApp.ActiveInspector();

      bool _IsCBFolder = false;

      if (ouiInspector.CurrentItem is Microsoft.Office.Interop.Outlook._AppointmentItem)
      {
        try
        {
          selectedItem = (Microsoft.Office.Interop.Outlook._AppointmentItem)ouiInspector.CurrentItem;
        }
        catch { selectedItem = null; return; }
      }

      CheckIsCBFolder(ref _IsCBFolder, ref objCBGroupSettings, selectedItem, ref objCurrentFolder);

      if (_IsCBFolder && objCBGroupSettings != null)
      {
        cSettings ouSettings = objCBGroupSettings.objCurrCommonSettings;
        if (ouSettings != null)
        {
          frmBookingInfo frm = new frmBookingInfo(ouSettings);
          frm.ShowDialog();
          frm.Dispose();
        }
      }

      if (selectedItem != null)
      { Marshal.ReleaseComObject(selectedItem); selectedItem = null; }
      if (objCurrentFolder != null)
      { Marshal.ReleaseComObject(objCurrentFolder); objCurrentFolder = null; }

      GC.Collect();
    }
    catch (Exception ouEx)
    {
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
    }
  }

  private void CheckIsCBFolder(ref bool _IsCBFolder, ref cPerCBGroupSettings _objCBGroupSettings, Microsoft.Office.Interop.Outlook._AppointmentItem ouiSelItem, ref Microsoft.Office.Interop.Outlook.MAPIFolder objCurrentFolder)
  {
    try
    {
      _objCBGroupSettings = new cPerCBGroupSettings();
      _IsCBFolder = false;
      bool blIsRoomMailBox = false;

      if (cCommonFunctions.ObjOutlookVersion != cCommonFunctions.OutlookVersion.Outlook2010)
      {
        if (ouiSelItem != null)
        {
          try
          {
            if (ouiSelItem.IsRecurring)
            {
              if (ouiSelItem.Parent is Microsoft.Office.Interop.Outlook._AppointmentItem)
              {
                objCurrentFolder = ouiSelItem.Parent.Parent;
              }
              else
              {
                objCurrentFolder = ouiSelItem.Parent;
              }
            }
            else
            {
              objCurrentFolder = ouiSelItem.Parent;
            }
          }
          catch
          {
            objCurrentFolder = OutlookApp.ActiveExplorer().CurrentFolder;
          }

          if (objCurrentFolder != null && dicCBFolders != null)
          {
            blIsRoomMailBox = cCommonFunctions.IsRoomMailBox(objCurrentFolder);
            if (objCB2010 == null)
            {
              objCB2010 = new cCB2010();
            }
            _IsCBFolder = objCB2010.IsCBFolder(objCurrentFolder, true, blIsRoomMailBox, ref _objCBGroupSettings, dicCBRootFolders);
          }
        }
      }
      else
      {
        _IsCBFolder = IsCBFolder;
        _objCBGroupSettings = objCBGroupSettings;
      }
    }
    catch (Exception ouEx)
    {
      IsExporting = false;
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
    }
  }

  private void OlEvents_NewInspector(object sender, object inspector, string folderName)
  {
    if (!cCommonFunctions.LogAndCheck("OlEvents_NewInspector", "CBClientTool.AddinModule", "", "")) return;

    Microsoft.Office.Interop.Outlook.MAPIFolder objCurrentFolder = null;
    Microsoft.Office.Interop.Outlook._AppointmentItem selectedItem = null;

    try
    {
      Microsoft.Office.Interop.Outlook._Inspector ouiInspector = null;

      cPerCBGroupSettings objCBGroupSettings = new cPerCBGroupSettings();

      ouiInspector = (Microsoft.Office.Interop.Outlook._Inspector)inspector;

      bool _IsCBFolder = false;

      if (ouiInspector.CurrentItem is Microsoft.Office.Interop.Outlook._AppointmentItem)
      {
        try
        {
          selectedItem = (Microsoft.Office.Interop.Outlook._AppointmentItem)ouiInspector.CurrentItem;
        }
        catch { selectedItem = null; return; }
      }

      CheckIsCBFolder(ref _IsCBFolder, ref objCBGroupSettings, selectedItem, ref objCurrentFolder);

      if (_IsCBFolder && objCBGroupSettings != null && selectedItem != null)
      {
        if (string.IsNullOrEmpty(selectedItem.EntryID))
        {
          try
          {
            selectedItem.Body = objCBGroupSettings.objCurrCommonSettings.NewItemTemplate;
          }
          catch
          {
          }
        }

        AddApointmentsDetailInDictionary(ref selectedItem);
        SetDropDown(selectedItem, objCBGroupSettings, _IsCBFolder, objCurrentFolder);
      }
      else
      {
        adxRbnGrp.Visible = false;
      }
    }
    catch (Exception ouEx)
    {
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
    }
    finally
    {
      if (objCurrentFolder != null)
      { Marshal.ReleaseComObject(objCurrentFolder); objCurrentFolder = null; }

      GC.Collect();
    }
  }

  private string getCurrentUser()
  {
    if (!cCommonFunctions.LogAndCheck("getCurrentUser", "CBClientTool.AddinModule", "", "")) return "";

    try
    {
      return OutlookApp.Session.CurrentUser.Name;
    }
    catch (Exception ouEx)
    {
      cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ouEx, false);
      return "";
    }
  }

    #endregion Methods

}
}
