/*
 * Wraps one symbol cost row from the server as it is.
 */
using System;

/// 記章強化コスト辞書データ
[Serializable]
public class DictionarySymbolCost
{
	public WebClient.Struct.DicSymbolCost symbol_cost = new WebClient.Struct.DicSymbolCost();	//!< レベル毎のコスト
}
