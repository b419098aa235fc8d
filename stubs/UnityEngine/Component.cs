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
		public override string name { get { return game_object_ == null ? base.name : game_object_.name; } set { if (game_object_ != null) game_object_.name = value; else base.name = value; } }
		public string tag { get { return game_object_.tag; } set { game_object_.tag = value; } }
		public bool CompareTag(string t) { return game_object_.CompareTag(t); }

		public T GetComponent<T>() { return game_object_.GetComponent<T>(); }
		public Component GetComponent(Type type) { return game_object_.GetComponent(type); }
		public Component GetComponent(string type) { return game_object_.GetComponent(type); }
		public T GetComponentInChildren<T>() { return game_object_.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool include_inactive) { return game_object_.GetComponentInChildren<T>(include_inactive); }
		public Component GetComponentInChildren(Type type) { return game_object_.GetComponentInChildren(type); }
		public T GetComponentInParent<T>() { return game_object_.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type type) { return game_object_.GetComponentInParent(type); }
		public T[] GetComponents<T>() { return game_object_.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return game_object_.GetComponents(type); }
		public T[] GetComponentsInChildren<T>() { return game_object_.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool include_inactive) { return game_object_.GetComponentsInChildren<T>(include_inactive); }
		public void GetComponentsInChildren<T>(List<T> result) { game_object_.GetComponentsInChildren<T>(result); }
		public void GetComponentsInChildren<T>(bool include_inactive, List<T> result) { game_object_.GetComponentsInChildren<T>(include_inactive, result); }
		public Component[] GetComponentsInChildren(Type type) { return game_object_.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool include_inactive) { return game_object_.GetComponentsInChildren(type, include_inactive); }
		public T[] GetComponentsInParent<T>() { return game_object_.GetComponentsInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool include_inactive) { return game_object_.GetComponentsInParent<T>(include_inactive); }

		public void SendMessage(string method) { game_object_.SendMessage(method); }
		public void SendMessage(string method, object value) { game_object_.SendMessage(method, value); }
		public void SendMessage(string method, object value, SendMessageOptions options) { game_object_.SendMessage(method, value, options); }
		public void SendMessage(string method, SendMessageOptions options) { game_object_.SendMessage(method, options); }
		public void BroadcastMessage(string method) { game_object_.BroadcastMessage(method); }
		public void BroadcastMessage(string method, object value) { game_object_.BroadcastMessage(method, value); }
		public void BroadcastMessage(string method, object value, SendMessageOptions options) { game_object_.BroadcastMessage(method, value, options); }
		public void BroadcastMessage(string method, SendMessageOptions options) { game_object_.BroadcastMessage(method, options); }
		public void SendMessageUpwards(string method) { game_object_.SendMessageUpwards(method); }
		public void SendMessageUpwards(string method, object value) { game_object_.SendMessageUpwards(method, value); }
		public void SendMessageUpwards(string method, object value, SendMessageOptions options) { game_object_.SendMessageUpwards(method, value, options); }
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}
}
