// Stand-in for NIFCLOUD mobile backend data (NCMB.NCMBObject, NCMBPush, NCMBInstallation): values are kept, nothing is sent.
using System.Collections.Generic;

namespace NCMB
{
	public class NCMBObject
	{
		readonly string class_name_;
		readonly Dictionary<string, object> values_ = new Dictionary<string, object>();

		public NCMBObject(string class_name)
		{
			class_name_ = class_name;
		}

		public object this[string key]
		{
			get { return values_[key]; }
			set { values_[key] = value; }
		}

		public void Add(string key, object value)
		{
			values_.Add(key, value);
		}

		public void SaveAsync()
		{
		}
	}

	public class NCMBPush : NCMBObject
	{
		public bool PushToAndroid { get; set; }
		public string Title { get; set; }
		public string Message { get; set; }

		public NCMBPush() : base("push")
		{
		}

		public void SendPush()
		{
		}
	}

	// No device registered for push, so there is no token.
	public class NCMBInstallation : NCMBObject
	{
		static readonly NCMBInstallation current_ = new NCMBInstallation();

		public string DeviceToken { get { return null; } }

		NCMBInstallation() : base("installation")
		{
		}

		public static NCMBInstallation getCurrentInstallation()
		{
			return current_;
		}
	}
}
