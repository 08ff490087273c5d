/*
 * Display names for the settings, synch and example-data companion programs, kept as constants.
 */
namespace SyvaNia {
	public sealed class cExeNames {
		public const string RENTERASettings = "Kanban Task Manager Settings";
		public const string RENTERASynch = "Kanban Task Manager Synch";
		public const string RENTERAExampleData = "Kanban Task Manager Example Data";
	}
}
