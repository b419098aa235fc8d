// The engine's part in the tutorial's route: the objects that its steps find where the scene puts them.
using System;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static partial class Boot
	{
		/// <summary>
		/// The fields under root that point at the blank placeholder held (the scene's one object of its class, as the engine
		/// stand-in fills them) point at the object that the scene holds in its place.
		/// </summary>
		static void Repoint(GameObject root, Component held, Component own)
		{
			const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			if (held == null) return;
			foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
				for (Type t = behaviour == null ? null : behaviour.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo field in t.GetFields(fields))
						if (ReferenceEquals(field.GetValue(behaviour), held)) field.SetValue(behaviour, own);
		}
	}
}
