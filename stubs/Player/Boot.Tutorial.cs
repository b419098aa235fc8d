// The engine's part in the tutorial's route: the colliders that its screens' prefabs make touchable, and the objects that
// its steps find where the scene puts them.
using System;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static partial class Boot
	{
		/// <summary>
		/// The colliders that a scene or prefab object holds in a field, which send their click to that object: its class,
		/// the field, and the message.
		/// </summary>
		static readonly string[,] collider_message_table_ =
		{
			{ "ResultGetReward",	"push_colider_",	"ResultGetRewardPush" },	// the quest result's rewards, closed by a touch
		};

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

		/// <summary>
		/// The colliders of collider_message_table_ under root send their message.
		/// </summary>
		static void SetColliderMessages(GameObject root)
		{
			foreach (MonoBehaviour holder in root.GetComponentsInChildren<MonoBehaviour>(true))
				for (int i = 0; i < collider_message_table_.GetLength(0); ++i)
				{
					if (holder == null || !GameType(collider_message_table_[i, 0]).IsInstanceOfType(holder)) continue;
					var collider = (Component)FieldOf(holder, collider_message_table_[i, 1]).GetValue(holder);
					if (collider == null || collider.GetComponent<UIButtonMessage>() != null) continue;
					var sender = EngineLoop.MakeComponent<UIButtonMessage>(collider.gameObject);
					sender.target = holder.gameObject;
					sender.functionName = collider_message_table_[i, 2];
				}
		}
	}
}
