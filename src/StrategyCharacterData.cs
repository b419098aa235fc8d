/*
 * Snapshot of one party member, built by StrategyDataController for the strategy screen.
 */
using WebClient.Struct;

public class StrategyCharacterData {
	public int id_;//キャラクターのID
	public UserEquipParam costume_;
	public UserEquipParam weapon_;
	
	public int max_hp_;//最大HP
	public int now_hp_;//現在のHP
	
	public bool leader_;//リーダーマーク
	public int power_up_;//現在上がっているパワーアップの上昇値（[0]なら上がってない）
}
