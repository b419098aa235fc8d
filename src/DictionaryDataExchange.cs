/*
 * Holds exchange recipes, copied field by field from the dictionary's exchange table into
 * DictionaryExchange entries. SetDictionaryText decodes the two-level response JSON and forwards
 * the dictionary to SetDictionaryData, while SetParam replaces the list with clones of another
 * param object's entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;
using WebClient.API.master;
using WebClient.API;

[System.Serializable]
public class DictionaryParamExchange
{
	[SerializeField]
	public List<DictionaryExchange>		list_				= new List<DictionaryExchange>();
}

[System.Serializable]
public class DictionaryDataExchange : DictionaryDataBase<DictionaryParamExchange, DictionaryExchange > 
{	
	// Start
	public void Start()
	{
		Init();
	}
	
	// 辞書データのテキストからデータを作成する
	public void SetDictionaryText(string	in_text)
	{		
		ApiResponseStruct	res = JsonUtility.FromJson<ApiResponseStruct>( in_text );
		getDictionaryResponse get = JsonUtility.FromJson<getDictionaryResponse>( res.response );

		SetDictionaryData( get.dictionary );
	}
	
	public override void SetDictionaryData (AllDictionary dic_struct)
	{
		List<DicExchangeRecipe>			param = dic_struct.exchange;
		
		// An empty recipe table keeps the current recipes.
		if ( param.Count == 0 ) return;
				
		param_.list_.Clear();
		
		foreach( DicExchangeRecipe temp_param in param )
		{
			DictionaryExchange			member		= new DictionaryExchange();
			
			member.recipe_id				= temp_param.recipe_id;
			member.material_id				= temp_param.material_id;
			member.material_num				= temp_param.material_num;
			member.result_id				= temp_param.result_id;
			member.result_num				= temp_param.result_num;
			param_.list_.Add( member );	
		}
	}
	
	// パラメータをセットする
	public override void SetParam(DictionaryParamExchange	in_param)
	{
		param_.list_.Clear();
		
		foreach( DictionaryExchange temp_dictionary in in_param.list_ )
		{
			// Entries are added as Clone() results rather than as the source objects.
			DictionaryExchange		temp		= temp_dictionary.Clone();
			
			param_.list_.Add( temp );			
		}
	}
}
