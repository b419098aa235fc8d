/*
 * Battle voice resource data: a serializable list of sound id lists, one per voice type.
 */
using System.Collections.Generic;

/// 戦闘ボイスのリソースデータ
[System.Serializable]
public class BattleVoicesParam
{
	public List<SoundIdList> sound_type_list = new List<SoundIdList>();	//!< 種別毎のボイス
}
