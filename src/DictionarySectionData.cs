/*
 * One section of a chapter as the chapter table copies it from the server, including its enemies.
 */
using System;
using System.Collections.Generic;

/// セクション(ミッション)辞書データ
[Serializable]
public class DictionarySectionData
{
	public int								mission_id			= 0;								//!< ミッションID
	public string							name				= string.Empty;						//!< 名前
	public int								type				= 0;								//!< 種別
	public int								rank				= 0;								//!< ランク
	public int								stamina				= 0;								//!< 消費スタミナ
	public int								exp					= 0;								//!< 獲得経験値
	public int								remain_time			= 0;								//!< 残り時間
	public string							gradation			= string.Empty;						//!< 背景グラデーション
	public int								status				= 0;								//!< 状態
	public WebClient.Struct.ItemInfo		nodeath_reward		= new WebClient.Struct.ItemInfo();	//!< ノーデス報酬
	/// <summary>
	/// Stays empty unless the section's type is 7, when the chapter table sets a two-digit count
	/// such as "01".
	/// </summary>
	public string							adventure_number	= string.Empty;						//!< アドベンチャー番号
	public List<DictionaryEnemyInfo>		enemy_list			= new List<DictionaryEnemyInfo>();	//!< 敵一覧
}
