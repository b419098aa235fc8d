/// <summary>
/// オートスキルの効果 (one entry of DictionaryAbility.ability_list)
/// </summary>
[System.Serializable]
public class AbilityData
{
	public int kind		= 0;	//!< 効果の種類 (ABILITY_PARAM_TYPE)
	public int value	= 0;	//!< 効果量
	public int turn		= 0;	//!< 継続ターン
	public int rate		= 0;	//!< 発動率

	public AbilityData Clone()
	{
		return (AbilityData)MemberwiseClone();
	}
}
