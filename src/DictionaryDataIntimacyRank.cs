/*
 * Stores intimacy rank thresholds from the dictionary and converts an intimacy value into a rank
 * id. The list is filled either from parsed response text or from clones of another param object,
 * and GetIntimacyRank scans it in stored order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

[System.Serializable]
public class DictionaryParamIntimacyRank
{
	[SerializeField]
	public List<DictionaryIntimacyRank>		list_				= new List<DictionaryIntimacyRank>();
}

[System.Serializable]
public class DictionaryDataIntimacyRank : DictionaryDataBase<DictionaryParamIntimacyRank,
	DictionaryIntimacyRank				// param_list 要素の型
	>
{

	// Start
	public void Start()
	{
		Init();
	}

	// 辞書データのテキストからデータを作成する
	public void SetDictionaryText(string	in_text)
	{
		WebClient.API.ApiResponseStruct	res = JsonUtility.FromJson<WebClient.API.ApiResponseStruct>( in_text );
		WebClient.API.master.getDictionaryResponse get = JsonUtility.FromJson<WebClient.API.master.getDictionaryResponse>( res.response );
		SetDictionaryData( get.dictionary );
	}
	
	public override void SetDictionaryData(AllDictionary		dic_struct)
	{
		List<DicCharacterIntimacyRank>			param = dic_struct.character_intimacy_rank;
		
		if ( param.Count == 0 ) return;
		
		param_.list_.Clear();

		foreach ( DicCharacterIntimacyRank temp_param in param ) 
		{
			DictionaryIntimacyRank	member		= new DictionaryIntimacyRank();
		
			member.rank_id				= temp_param.rank_id;
			member.intimacy				= temp_param.intimacy;
			param_.list_.Add( member );	
		}
	}
	// パラメータをセットする
	public override void SetParam(DictionaryParamIntimacyRank	in_param)
	{
		param_.list_.Clear();
		
		foreach( DictionaryIntimacyRank temp_dictionary in in_param.list_ )
		{
			DictionaryIntimacyRank		temp		= temp_dictionary.Clone();
			
			param_.list_.Add( temp );			
		}
	}

	public int GetIntimacyRank(int intimacy)
	{
		// Walks entries in list order and stops at the first threshold above intimacy, returning
		// the rank before it. With ranks 1:0, 2:100 and 3:300, intimacy 150 gives 2, and 500
		// passes every threshold so the entry count 3 is returned. This relies on ascending
		// thresholds and rank ids numbered from 1.
		int rank_id = param_.list_.Count;

		foreach (DictionaryIntimacyRank temp in param_.list_)
		{
			if (intimacy < temp.intimacy)
			{
				rank_id = temp.rank_id - 1;
				break;
			}
		}
		return rank_id;
	}
}
