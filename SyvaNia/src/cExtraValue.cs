/*
 * Simple record for one extra task value: ID, name, deletion flag and modified date.
 */
using System;

namespace SyvaNia {
	public class cExtraValue {
		private string _Name;
		#region "Properties"

		public int ID { get; set; }
		public string Name {
			get {
				if ((!string.IsNullOrEmpty(_Name))) {
					_Name = _Name.Trim();
				}
				return _Name;
			}
			set {
				// Null or empty becomes an empty string; other text is stored trimmed.
				if ((!string.IsNullOrEmpty(value))) {
					_Name = value.Trim();
				} else {
					_Name = "";
				}
			}
		}

		public bool IsDeleted { get; set; }

		public DateTime ModifiedDate { get; set; }
		#endregion
		public cExtraValue() {
			this.ID = 0;
			this.Name = "";
		}



	}

}
