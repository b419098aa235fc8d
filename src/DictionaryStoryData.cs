/*
 * One story: its id, chapter ids, titles and display strings.
 */
using System;
using System.Collections.Generic;

/// ストーリー辞書データ
[Serializable]
public class DictionaryStoryData
{
	public int			story_id	= 0;					//!< ストーリーID
	/// <summary>
	/// Filled by the story table in the story's chapter order.
	/// </summary>
	public List<int>	chapter_id	= new List<int>();		//!< チャプターID一覧
	public string		title		= string.Empty;			//!< タイトル
	public string		sub_title	= string.Empty;			//!< サブタイトル
	public string		banner		= string.Empty;			//!< バナー
	public string		gradation	= string.Empty;			//!< 背景グラデーション
}
