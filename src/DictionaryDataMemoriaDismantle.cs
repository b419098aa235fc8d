/*
 * Holds memoria dismantle entries, each pairing a master_id with its item_list, taken from the
 * dictionary's dismantle table. SetDictionaryText decodes the two-level response JSON and passes
 * its dictionary to SetDictionaryData, and SetParam refills the list with Clone() results from
 * another param object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;
using WebClient.API.master;
using WebClient.API;

[System.Serializable]
public class DictionaryParamMemoriaDismantle
{
	[SerializeField]
	public List<DictionaryMemoriaDismantle>		list_				= new List<DictionaryMemoriaDismantle>();
}

[System.Serializable]
public class DictionaryDataMemoriaDismantle : DictionaryDataBase<DictionaryParamMemoriaDismantle,		// ParamType
															DictionaryMemoriaDismantle				// param_list 要素の型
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
		ApiResponseStruct	res = JsonUtility.FromJson<ApiResponseStruct>( in_text );
		getDictionaryResponse get = JsonUtility.FromJson<getDictionaryResponse>( res.response );
		
		SetDictionaryData( get.dictionary );
	}
	
	public override void SetDictionaryData(AllDictionary		dic_struct)
	{
		List<DicMemoriaDismantle>			param = dic_struct.dismantle;
		
		// An empty dismantle table leaves the existing entries untouched.
		if ( param.Count == 0 ) return;
		
		param_.list_.Clear();
		
		foreach( DicMemoriaDismantle temp_param in param )
		{
			DictionaryMemoriaDismantle	member		= new DictionaryMemoriaDismantle();
			
			member.master_id				= temp_param.master_id;	
			// The item_list from the response is assigned as is rather than rebuilt.
			member.item_list				= temp_param.item_list;
			param_.list_.Add( member );	
		}		
	}
	// パラメータをセットする
	public override void SetParam(DictionaryParamMemoriaDismantle	in_param)
	{
		param_.list_.Clear();
		
		foreach( DictionaryMemoriaDismantle temp_dictionary in in_param.list_ )
		{
			DictionaryMemoriaDismantle		temp		= temp_dictionary.Clone();
			
			param_.list_.Add( temp );			
		}
	}
}
