// Stand-in for the Unity engine: UnityEngine.AndroidJavaObject and AndroidJavaClass, calls into Android's Java; a desktop has no Java side, so calls do nothing and give defaults,
// but for the permission check (hasPermission): the device is one on which the player granted what the game asks for.
using System;

namespace UnityEngine
{
	public partial class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string class_name, params object[] args) { }

		public void Call(string method, params object[] args) { }
		public T Call<T>(string method, params object[] args) { return default(T); }
		public void CallStatic(string method, params object[] args) { }
		public T CallStatic<T>(string method, params object[] args)
		{
			if (method == "hasPermission" && typeof(T) == typeof(bool)) return (T)(object)true;
			return default(T);
		}
		public T GetStatic<T>(string field) { return default(T); }
		public void Dispose() { }
	}

	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string class_name) : base(class_name) { }
	}
}
