/*
 * Shared constants for the kanban tool: program file names, property names written on Outlook
 * items, current and older list names, report and settings file names, registry keys and settings
 * keys. One method picks the toolbar name from the single-user flag, and several long strings hold
 * the text shown when a team chooses how to share tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyvaNia {
	/// <summary>
	/// This class contains constants used by many classes
	/// </summary>
	public sealed class RENTERAConst {


		// Item constants
		public const string RENTERANewItemFindUniqueProperty = "RENTERANewItem";
		/// <summary>
		/// File names of the companion programs; cExeNames holds their display names.
		/// </summary>
		public const string RENTERASyncApp = "RENTERASynch.exe";
		public const string RENTERASettingsApp = "RENTERASettings.exe";
		public const string RENTERAExampleDataApp = "RENTERAExampleData.exe";
		// Outlook Item properties
		public const string KanbanTaskID = "KanbanTaskItemId";
		/// <summary>
		/// Custom property names that link an Outlook item to its task, project, extra value,
		/// phase, color, responsible person and order.
		/// </summary>
		public const string KanbanProjectID = "KanbanProjectId";
		public const string KanbanExtravlueID = "KanbanExtravalueId";
		public const string KanbanPhaseID = "KanbanPhaseId";
		public const string KanbanColorCode = "KanbanColorCode";
		/// <summary>
		/// The responsible link is stored under a property name that differs from the constant's
		/// own name.
		/// </summary>
		public const string KanbanResposibleID = "KanbanAssignTO";
		public const string KanbanTaskSequence = "KanbanTaskSequence";


		/// <summary>
		/// File and folder names for the report workbook, home page, example data page and settings
		/// files.
		/// </summary>
		public const string ExcelReportName = "KanbanTaskManagerReports.xlsx";
		public const string HomePageFileName = "KanbanTaskManager.html";
		public const string ExampleDataHTMLPage = "KTMOExampleData.html";
		public const string KanbanFolderName = "RENTERA";
		public const string KanbanXmlName = "KanbanTaskManagerSettings.xml";
		public const string KanbanFileName = "KanbanTaskManagerSettings.txt";
		public const string ColorField = "ColorAssociation";

		// Text file constants
		public const int ForWriting = 2;
		/// <summary>
		/// Mode numbers for opening text files: 1 to read, 2 to write.
		/// </summary>
		public const int ForReading = 1;

		// RENTERA 4.3 List names. Even if the names are without spaces, use [ ] when using the list names in COM
		public const string TaskListName = "RENTERA Tasks";
		public const string ProjectListname = "RENTERA Projects";
		public const string PhaseListName = "RENTERA Phases";
		public const string ResponsibleListname = "RENTERA Responsibles";
		public const string SettingsListName = "RENTERA Settings";
		// RENTERA 4.1 List names
		public const string OldTaskListName = "Kanban Task Manager Task";
		/// <summary>
		/// List names from RENTERA 4.1; each matches one current list except the registration list,
		/// which has no current counterpart here.
		/// </summary>
		public const string OldProjectListname = "Kanban Task Manager Project";
		public const string OldPhaseListName = "Kanban Task Manager Phase";
		public const string OldResponsibleListname = "Kanban Task Manager Responsible";
		public const string OldRegistrationListName = "Kanban Task Manager Registration";

		/// <summary>
		/// Possible values for the color association: Project or Responsible.
		/// </summary>
		public const string ProjectColorAssociation = "Project";
		public const string ResponsibleColorAssociation = "Responsible";


		// Registry Path constants
		public const string strRegistryPath = @"Software\Taltadex.nu\KanbanTaskManager";
		/// <summary>
		/// Value names used with the registry path above.
		/// </summary>
		public const string RENTERAVersionKey = "RENTERA1";
		public const string DateTimeConst = "Idtt";
		/// <summary>
		/// Returns the toolbar caption, adding Single when RENTERAStatic.IsSingleUser is true, so
		/// single-user and shared setups get different names.
		/// </summary>
		public static string ToolbarName() {
			if (RENTERAStatic.IsSingleUser)
				return "Kanban Task Manager Single";
			else
				return "Kanban Task Manager";
		}



		// Registry name constants
		public const string SharingOptionPara1 = "With Kanban Task Manager a team can share information about projects and tasks. The ongoing projects can be seen in Outlook on all PCs, and when one team member creates a new task, changes a task or drags it to another project phase, the other members can see it in their PCs.";
		/// <summary>
		/// Second paragraph of the sharing explanation; the next two strings describe the Access
		/// and SQL Server options in detail.
		/// </summary>
		public const string SharingOptionPara2 = "Please select how you wish to share your data. Kanban Task Manager supports all versions of Access and SQL Server and SharePoint 2010 and above, including Office 365. For SharePoint and SQL you need to have your own SharePoint site or SQL Server, in-house or hosted. If you select the Access database. Kanban Task Manager can create the database for you.";
		public const string SharingOptionAccessText = "The data will be stored in an Access database in a shared network folder. You may either use an existing Access database or let Kanban Task Manager create a new one. In both cases the first user must give the path to the network folder. When subsequent users of Kanban Task Manager connect to the same network folder,Kanban Task Manager will load the settings from the database file.";
		public const string SharingOptionSQLText = "The data will be stored in an SQL Server database. The first user may either configure an existing SQL Server database or use the .sql file provided with Kanban Task Manager. The application creates the database tables on the SQL server, and the settings are also saved to the local PC.  When subsequent users of Kanban Task Manager connect to the same SQL Server database Kanban Task Manager will load the settings and save the data to the local PCs.";
		/// <summary>
		/// Setting names for task size, priority display, extra-value display and caption, and
		/// other settings.
		/// </summary>
		public const string TaskSize = "TaskSize";
		public const string ShowPriority = "ShowPriority";
		public const string Showextravalue = "ShowExtraValue";
		public const string Extravaluescaption = "ExtraValuesCaption";
		public const string strOtherSettings = "OtherSettings";
		public const string MyRENTERA = "My RENTERA";

	}

}
