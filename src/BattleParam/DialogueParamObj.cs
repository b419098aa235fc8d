/*
 * Holds one DialogueParam instance in a ScriptableObject asset, created with the object.
 */
using UnityEngine;
using BattleParam;

namespace BattleParam
{
	[System.Serializable]
	public class DialogueParamObj : ScriptableObject
	{
		[SerializeField]
		public DialogueParam param_ = new DialogueParam();
	}
}
