/*
 * Shows the wave panel only in quest battles and fills its current and maximum wave labels from
 * the quest data; any other battle type hides the panel.
 */
using UnityEngine;

/// <summary>
/// バトルUIのWAVE表示の制御
/// </summary>
public class BattlUIWaveInfo : BattleUIBase {

	[SerializeField]UILabel wave_now;
	[SerializeField]UILabel wave_max;

	[SerializeField]GameObject body;

	public void Init()
	{
		var battle_data_sys  = GameSystem.instance.data_system.battle_data_system as BattleDataSystem;

		if(battle_data_sys.battle_type == BattleDataSystem.BATTLE_TYPE.QUEST)
		{
			body.SetActive(true);
			UpdataWaveText();
		}else
		{
			body.SetActive(false);
		}
	}


	/// <summary>
	/// WAVETextの表示を切り替え
	/// </summary>
	void UpdataWaveText()
	{
		int i = GameSystem.instance.data_system.quest_data_system.quest_wave_id;
		// The displayed current wave is the stored wave id minus one, so an id of 3 shows 2.
		i = i - 1;
		wave_now.text = i.ToString();
		wave_max.text = GameSystem.instance.data_system.quest_data_system.quest_battle_wave_max.ToString();
	}


}
