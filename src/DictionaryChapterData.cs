/*
 * One chapter of a story, with its title and banner, its event settings and items, and its
 * sections for each difficulty.
 */
using System;
using System.Collections.Generic;

/// チャプター辞書データ
[Serializable]
public class DictionaryChapterData
{
	public int								story_id		= 0;									//!< ストーリーID
	public int								chapter_id		= 0;									//!< チャプターID
	public string							title			= string.Empty;							//!< タイトル
	public string							banner			= string.Empty;							//!< バナー
	public int								transition_flag	= 0;									//!< 遷移先判定(0以外は替わる)
	public int								manage_shop_id	= 0;									//!< 交換へ遷移する際に使うID
	public int								event_flag		= 0;									//!< イベントフラグ
	/// <summary>
	/// Items tied to the chapter's event, kept as server user-item records.
	/// </summary>
	public List<WebClient.Struct.UserItem>	event_item_list	= new List<WebClient.Struct.UserItem>();	//!< イベントアイテム
	/// <summary>
	/// Holds one section array for each difficulty the chapter offers.
	/// </summary>
	public List<DictionarySectionArray>		difficulty		= new List<DictionarySectionArray>();	//!< 難易度毎のセクション
}
