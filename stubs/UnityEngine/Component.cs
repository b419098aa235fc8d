// Stand-in for the Unity engine: UnityEngine.Component, a part carried by a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject game_object_;

		public GameObject gameObject { get { return game_object_; } }
		public Transform transform { get { return game_object_ == null ? null : game_object_.transform; } }
		/// <summary>
		/// Without a GameObject the component keeps a name of its own here, while in Unity a
		/// component always has one and its name is that object's.
		/// </summary>
		public override string name { get { return game_object_ == null ? base.name : game_object_.name; } set { if (game_object_ != null) game_object_.name = value; else base.name = value; } }

		public T GetComponent<T>() { return game_object_.GetComponent<T>(); }
		public Component GetComponent(Type type) { return game_object_.GetComponent(type); }
		public Component GetComponent(string type) { return game_object_.GetComponent(type); }
		public T GetComponentInChildren<T>() { return game_object_.GetComponentInChildren<T>(); }
		public T GetComponentInParent<T>() { return game_object_.GetComponentInParent<T>(); }
		public T[] GetComponents<T>() { return game_object_.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return game_object_.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool include_inactive) { return game_object_.GetComponentsInChildren<T>(include_inactive); }

		public void SendMessage(string method) { game_object_.SendMessage(method); }
		public void SendMessage(string method, object value) { game_object_.SendMessage(method, value); }
		public void SendMessage(string method, object value, SendMessageOptions options) { game_object_.SendMessage(method, value, options); }
		public void SendMessage(string method, SendMessageOptions options) { game_object_.SendMessage(method, options); }
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}
}
