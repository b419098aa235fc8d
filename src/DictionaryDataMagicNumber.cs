/*
 * Turns the dictionary's plain magic_num integer list into DictionaryMagicNumber entries numbered
 * by position. SetDictionaryText parses the response text and calls SetDictionaryData, and
 * SetParam copies another param object's list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;
using WebClient.API.master;
using WebClient.API;

[System.Serializable]
public class DictionaryParamMagicNumber
{
	[SerializeField]
	public List<DictionaryMagicNumber>		list_				= new List<DictionaryMagicNumber>();
}

[System.Serializable]
public class DictionaryDataMagicNumber : DictionaryDataBase<DictionaryParamMagicNumber,		// ParamType
															DictionaryMagicNumber					// param_list 要素の型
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
		List<int>		param = dic_struct.magic_num;
		
		if ( param.Count == 0 ) return;
		
		param_.list_.Clear();
		
		// Ids are list positions counted from 0, so magic_num [5, 8] yields id 0 with 5 and id 1
		// with 8; lookups by id depend on the order the server sends.
		int temp_count = 0;
		foreach( int temp_param in param )
		{
			DictionaryMagicNumber	member		= new DictionaryMagicNumber();
			member.id					= temp_count;
			member.magic_namber_num		= temp_param;
			param_.list_.Add( member );
			temp_count = temp_count + 1;
		}		
	}
	// パラメータをセットする
	public override void SetParam(DictionaryParamMagicNumber	in_param)
	{
		param_.list_.Clear();
		
		// The new List holds the same element objects as in_param.list_, unlike the other
		// dictionaries, which clone each entry.
		param_.list_									= new List<DictionaryMagicNumber>(in_param.list_);
	}
}
