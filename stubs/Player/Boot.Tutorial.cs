// The engine's part in the tutorial's route: the colliders that its screens' prefabs make touchable.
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
