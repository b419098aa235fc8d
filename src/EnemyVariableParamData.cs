/// <summary>
/// 敵の可変パラメータ: the range of each stat that DictionaryDataSystem scales by the enemy's level
/// </summary>
[System.Serializable]
public class EnemyVariableParamData
{
	public int variable_min_hp_;		//!< HP最小値
	public int variable_max_hp_;		//!< HP最大値
	public int variable_min_attack_;	//!< 攻撃力最小値
	public int variable_max_attack_;	//!< 攻撃力最大値
	public int variable_min_defense_;	//!< 防御力最小値
	public int variable_max_defense_;	//!< 防御力最大値
}
