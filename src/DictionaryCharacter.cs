using System;

/// キャラクター辞書データ
[Serializable]
public class DictionaryCharacter
{
	public int						id				= 0;		//!< キャラクターID
	public CharacterPersonality		personality;				//!< 性格
	public bool						select_flag		= false;	//!< 選択対象か
	/// <summary>
	/// Filled from the server's hp, str, def and agi. critical_power comes from critical.
	/// </summary>
	public int						hp				= 0;		//!< HP補正
	public int						attack			= 0;		//!< 攻撃補正
	public int						defence			= 0;		//!< 防御補正
	public int						speed			= 0;		//!< 速度補正
	public int						critical_rate	= 0;		//!< クリティカル率補正
	public int						critical_power	= 0;		//!< クリティカル威力補正
}
