/*
 * Holds independent true/false flags that one piece of code sets and another reads, and each flag
 * can be read and written on its own. There is no constructor, so every flag starts false. Setting
 * one flag never changes another, so several can be true at once.
 */
namespace SyvaNia
{
    public class cSettingsCallBack
    {
        private bool _IsSettingsChanged;
        private bool _IsStatusChanged;
        private bool _IsUpgradeDone;
        private bool _IsConnectedToDB;
        private bool _SyncAllTasks;

        public bool IsSettingsChanged
        {
            get { return _IsSettingsChanged; }
            set { _IsSettingsChanged = value; }
        }

        public bool IsStatusChanged
        {
            get { return _IsStatusChanged; }
            set { _IsStatusChanged = value; }
        }

        public bool IsUpgradeDone
        {
            get { return _IsUpgradeDone; }
            set { _IsUpgradeDone = value; }
        }

        public bool IsConnectedToDB
        {
            get { return _IsConnectedToDB; }
            set { _IsConnectedToDB = value; }
        }

        public bool SyncAllTasks
        {
            get { return _SyncAllTasks; }
            set { _SyncAllTasks = value; }
        }
    }
}
