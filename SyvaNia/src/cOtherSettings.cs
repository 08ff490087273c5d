namespace SyvaNia
{
    /// <summary>
    /// Plain settings holder; every field starts with a default, so a new instance is usable
    /// without any setter being called.
    /// </summary>
    public class cOtherSettings
    {
        //Common
        private string _ColorAssociation = "Responsible";

        //Planner
        private int _TaskSize = 2;
        /// <summary>
        /// Priority is hidden unless turned on.
        /// </summary>
        private bool _ShowPriority = false;
        private string _ExtraField = "";
        /// <summary>
        /// Defaults to 110; no range is enforced here.
        /// </summary>
        private int _BodyLength = 110;
        private bool _BuiltInPhases = false;
        private bool _BuiltInResponsibles = false;
        private string _PhaseToDeleteTo = "0";

        public string ColorAssociation
        { get { return _ColorAssociation; } set { _ColorAssociation = value; } }

        public int TaskSize
        {	get { return _TaskSize; }
            set { _TaskSize = value; }
        }

        public bool ShowPriority
        {	get { return _ShowPriority; }
            set { _ShowPriority = value; }
        }

        public string ExtraField
        {
            get
            {
                // A null value stored through the setter is replaced with an empty string on first
                // read, so callers never receive null.
                if (string.IsNullOrEmpty(_ExtraField))
                {
                    _ExtraField = "";
                }
                return _ExtraField; 
            }
            set { _ExtraField = value; }
        }

        public int BodyLength
        {
            get { return _BodyLength; }
            set { _BodyLength = value; }
        }

        public bool BuiltInPhases // This setting defines if built in Phases Planner should be used over the Single Line of Text version
        {
            get { return _BuiltInPhases; }
            set { _BuiltInPhases = value; }
        }

        public bool BuiltInResponsibles // This setting defines if built in Responsibles planner should be used over the Single Line of Text version
        {
            get { return _BuiltInResponsibles; }
            set { _BuiltInResponsibles = value; }
        }

        public string PhaseToDeleteTo // This setting defines which phase to hard "move to" when deleting a phase
        {
            get { return _PhaseToDeleteTo; }
            set
            {
                // Null falls back to "0", the same value the field starts with, so the getter
                // never returns null.
                if (value != null)
                {
                    _PhaseToDeleteTo = value;
                }
                else
                {
                    _PhaseToDeleteTo = "0";
                }
            }
        }
    }
}
