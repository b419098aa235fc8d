/*
 * Wraps one awake-cost record from the server as a table row.
 */
using System;

/// メモリア覚醒辞書データ
[Serializable]
public class DictionaryAwakeCost
{
	public WebClient.Struct.DicAwakeCost cost_item = new WebClient.Struct.DicAwakeCost();	//!< 覚醒前後のIDと素材
}
