/*
 * A party slot and its members for the strategy screen.
 */
using System.Collections.Generic;

public class StrategyPartyData {
	public int id;                //リストに入っているパーティーのID
	public int number;            //ボタンの番号
	public List<StrategyCharacterData> character_data_ = new List<StrategyCharacterData>();
}
