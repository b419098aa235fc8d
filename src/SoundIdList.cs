using System.Collections.Generic;

/// <summary>
/// バトルボイスの種類ごとの再生候補 (BattleVoiceManager.sound_type_list)
/// </summary>
[System.Serializable]
public class SoundIdList
{
	/// <summary>
	/// Serializable public fields let Unity store and edit both values inside the owning component.
	/// </summary>
	public float		delay_time		= 0.0f;					//!< 再生までの待ち時間
	public List<string>	sound_id_list	= new List<string>();	//!< ボイスIDの候補
}
