/// <summary>
/// オートスキルの発動条件 (one entry of DictionaryAbility.trigger)
/// </summary>
[System.Serializable]
public class TriggerData
{
	public int type				= 0;	//!< 条件の種類 (ABILITY_PARAM_KIND)
	public int value			= 0;	//!< 条件の値
	public int triger_count_	= 0;	//!< 最後に発動した時の倍数 (AbilityController.UpdateAbilityTriggerCount)
}
