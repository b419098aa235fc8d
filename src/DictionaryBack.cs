/*
 * A background entry: avatar base data plus the sprite to draw.
 */
using System;

/// 背景辞書データ(weapon_idに背景IDを持つ)
[Serializable]
public class DictionaryBack : DictionaryAvatarBase
{
	public string sprite_text_ = string.Empty;	//!< 背景画像名
}
