/*
 * Holds one CharacterParty instance in a ScriptableObject asset in the BattleParam namespace.
 */
using UnityEngine;
using BattleParam;

namespace BattleParam
{
	/// <summary>
	/// キャラクターパーティの情報
	/// </summary>
	[System.Serializable]
	public class CharacterPartyObj : ScriptableObject
	{
		[SerializeField]
		public CharacterParty param_ = new CharacterParty();
	}
}
