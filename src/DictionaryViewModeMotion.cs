/*
 * Links a pose id to the animator state it plays.
 */
using System;

/// ビューモードモーション(ポーズ)辞書データ
[Serializable]
public class DictionaryViewModeMotion
{
	public int		id			= 0;				//!< ポーズID
	public string	motion_name	= string.Empty;		//!< アニメーターのステート名
}
