/// <summary>
/// Fixed equipment limits for skills, racks, rarity and earnable skills. The symbol level cap is
/// five per rarity step, so rarity 3 gives 15.
/// </summary>
public class EquipConstants
{
	/// スキル数
	public const int k_num_skill_level_slots = 12;

	/// スキルの最大Lv.
	public const int k_max_skill_level = 5;

	/// 枠数
	public const int k_max_rack = 10;

	/// レアリティ最大値
	public const int k_max_rarity = 6;

	/// 獲得できるスキルの上限数
	public const int k_max_earnable_skill = 4;

	/// シンボルのレベル最大値
	public static int k_max_symbol_level( int symbol_rarity ) { return symbol_rarity * 5; }
}
