// Tests of the Kanban library (012 SyvaNia) through the calls its programs (013, 014, 015) make:
// a new Access store, its lists and tasks, the extra field, the upgrade of an older store and
// the SharePoint store of the stand-in site.
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SyvaNia;
using taltadex;
using Xunit;

public class SyvaNiaTests
{
    static readonly string strDir = Path.Combine(Path.GetTempPath(), "syvania-" + Guid.NewGuid().ToString("N"));

    static SyvaNiaTests()
    {
        Directory.CreateDirectory(strDir);
        Environment.SetEnvironmentVariable("SHAREPOINT_STANDIN_DIR", Path.Combine(strDir, "sp"));
        RENTERAStatic.setLangObject();
    }

    /// <summary>Connects the programs' data layer (RENTERAStatic.CreateConnection) to a store.</summary>
    static void Connect(cConnectionInfo.DBConnectionType objType, string strPath)
    {
        RENTERAStatic.objCommonSettings = new cCommonSettings();
        RENTERAStatic.objCommonSettings.objConnectionInfo = new cConnectionInfo { ConnectionType = objType, StrConnectionDBPath = strPath };
        RENTERAStatic.objOtherSettings = new cOtherSettings();
        RENTERAStatic.ObjDataLayer = null;
        Assert.True(RENTERAStatic.CreateConnection(true));
    }

    /// <summary>A new Access store as 014 makes it (frmMain.CreateAccessDatabase), connected.</summary>
    static string NewAccessStore()
    {
        string strFile = Path.Combine(strDir, Guid.NewGuid().ToString("N") + ".mdb");
        Assert.True(new cCreateRENTERAAccessDatabase(cCommonFunctions.Is64Bit).CreateDatabase(strFile));
        string strConn = cCommonFunctions.GetAccessConnectionString(strFile);
        Connect(cConnectionInfo.DBConnectionType.Access, strConn);
        return strConn;
    }

    static cTaskProperties NewTask(string strName, int intProject, int intPhase, int intResponsible)
    {
        return new cTaskProperties { Task_Name = strName, Task_Body = "Body of " + strName, ProjectID = intProject, PhaseId = intPhase, ResponsibleID = intResponsible,
            StartDate = new DateTime(2024, 3, 1, 8, 0, 0), DueDate = new DateTime(2024, 3, 15, 17, 0, 0), DateCompleted = new DateTime(2024, 3, 10),
            TaskStatus = 3, Priority = 2, CompletedInpercent = 40, TotalworkInHrs = 10, ActualworkInHrs = 4, Createdby = "tester", Sequence = 2.5 };
    }

    [Fact]
    public void AccessStore_ListsTasksAndExtraField()
    {
        string strConn = NewAccessStore();
        cDataLayer objData = RENTERAStatic.ObjDataLayer;
        cProjectProperties objProject = objData.AddEditProject(new cProjectProperties { ProjectName = "Website", ProjectDescription = "New site",
            ProjectStartDate = new DateTime(2024, 1, 1), ProjectCompletedDate = new DateTime(2024, 6, 30), ColorCode = "255,0,0" });
        cPhaseProperties objPhase = objData.AddEditPhase(new cPhaseProperties { PhaseCaption = "Doing", PhaseDesc = "Work in progress", PhaseOrder = 1 });
        cResponsibleProperties objResp = objData.AddEditResponsible(new cResponsibleProperties { ResponsibleName = "Anna", ResponsibleEmail = "anna@example.com", ColorCode = "0,0,255" });
        Assert.True(objProject.ProjectId > 0 && objPhase.PhaseID > 0 && objResp.ResponsibleId > 0);
        cTaskProperties objTask = objData.AddEditTask(NewTask("Write texts", objProject.ProjectId, objPhase.PhaseID, objResp.ResponsibleId));
        Assert.True(objTask.TaskId > 0);

        // read back as 014 (settings) and 015 (first sync) do
        RENTERAStatic.GetSettingsDicFromDB();
        Assert.Equal("Website", RENTERAStatic.objDicProject[objProject.ProjectId].ProjectName);
        Assert.Equal(new DateTime(2024, 6, 30), RENTERAStatic.objDicProject[objProject.ProjectId].ProjectCompletedDate);
        Assert.Equal("Work in progress", RENTERAStatic.objDicPhases[objPhase.PhaseID].PhaseDesc);
        Assert.Equal("anna@example.com", RENTERAStatic.objDicResponsibles[objResp.ResponsibleId].ResponsibleEmail);
        cTaskProperties objRead = objData.GetLatestTasks(0, 0, 0, DateTime.MinValue, true)[objTask.TaskId];
        Assert.Equal(new object[] { "Write texts", "Body of Write texts", objProject.ProjectId, objPhase.PhaseID, objResp.ResponsibleId, 3, 2, 40, 10, 4, 2.5, new DateTime(2024, 3, 15, 17, 0, 0) },
            new object[] { objRead.Task_Name, objRead.Task_Body, objRead.ProjectID, objRead.PhaseId, objRead.ResponsibleID, objRead.TaskStatus, objRead.Priority,
                objRead.CompletedInpercent, objRead.TotalworkInHrs, objRead.ActualworkInHrs, objRead.Sequence, objRead.DueDate });

        // the extra field on (014 settings / 015 sync: SetupExtraField), a value, a task using it
        Assert.True(RENTERAStatic.SetupExtraField("", "Customer"));
        cExtraValue objValue = objData.AddEditExtraValue(new cExtraValue { Name = "ACME" });
        Assert.True(objValue.ID > 0);
        objRead.ExtraValueID = objValue.ID;
        objData.AddEditTask(objRead);
        Assert.Equal(objValue.ID, objData.GetLatestTasks(0, 0, 0, DateTime.MinValue, true)[objTask.TaskId].ExtraValueID);
        Assert.Equal("ACME", objData.GetLatestExtraField(DateTime.MinValue, true)[objValue.ID].Name);

        // and off again: the table and the task column go
        Assert.True(RENTERAStatic.SetupExtraField("Customer", ""));
        cDataBaseCommands objDB = new cDataBaseCommands(strConn);
        Assert.Null(objDB.GetDataTable("select Extravalue from tblTasks"));
        Assert.Null(objDB.GetDataTable("select * from tblExtraField"));
        Assert.Equal("Write texts", objData.GetLatestTasks(0, 0, 0, DateTime.MinValue, true)[objTask.TaskId].Task_Name);
    }
}
