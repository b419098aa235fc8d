/*
 * Holds a DialogueParams reference in a ScriptableObject asset in the BattleParams namespace.
 */
using UnityEngine;

namespace BattleParams
{
	[System.Serializable]
	public class DialogueParamsObj : ScriptableObject
	{
		[SerializeField]
		public DialogueParams param_;
	}
}
