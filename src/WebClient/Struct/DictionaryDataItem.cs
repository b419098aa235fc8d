/*
 * Defines the DicItem master record and the item dictionary that stores these records.
 * SetDictionaryText and SetDictionaryData load the item table straight from the response, SetParam
 * copies clones from another param object, and GetData searches the loaded list by item_id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;
using WebClient.API.master;
using WebClient.API;

namespace WebClient.Struct
{
	[Serializable]
	public class DicItem: ApiStructBase
	{
		public int item_id                  = 0;
		public int rarity                   = 0;
		public string name = string.Empty;
		public int icon_id                  = 0;
		public int mini_icon_id             = 0;
		public int kind                     = 0;
		/// <summary>
		/// (kind == 4 の時のみ使用) メモリアをスタックにできるものをレアリティをキー値として紐づけている
		/// </summary>
		public int id                       = 0;

		/// <summary>
		/// クローン
		/// </summary>
		public new DicItem Clone()
		{
			// MemberwiseClone makes a shallow copy, and every field is an int or a string, so the
			// copy shares no mutable state; the new modifier hides the base Clone, so this version
			// is used only through a DicItem reference.
			return (DicItem)MemberwiseClone();
		}
	}
}

[Serializable]
public class DictionaryParamItem
{
	[NamedListElement("name")]
	[SerializeField]
	public List<WebClient.Struct.DicItem> list_ = new List<WebClient.Struct.DicItem>();
}

[System.Serializable]
public class DictionaryDataItem : DictionaryDataBase<DictionaryParamItem,		// ParamType
															WebClient.Struct.DicItem					// param_list 要素の型
															>
{
	// Start
	public void Start()
	{
		Init();
	}
	
	/// <summary>
	/// アイテムのマスターIDからアイテムデータを取得する
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="in_master_id">In master identifier.</param>
	public WebClient.Struct.DicItem GetData( int in_master_id )
	{
		// Linear search for the first entry with a matching item_id; a miss logs an error and
		// returns null, so callers must check the result.
		WebClient.Struct.DicItem temp = param.list_.Find( delegate(WebClient.Struct.DicItem _s)
		                                                     {
			                                                     return	_s.item_id == in_master_id;
																}
		                                                     );
		
		if ( temp == null ) 
		{
			Debug.LogError( "GetItemDictionary Find Error!! " + in_master_id );
		}
		
		return temp;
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
		List<DicItem>		param = dic_struct.item;
		
		// An empty item table keeps the current items.
		if ( param.Count == 0 ) return;
		
		param_.list_.Clear();
		// The response's DicItem objects are added directly, not cloned as in SetParam.
		param_.list_.AddRange( param );
	}
	// パラメータをセットする
	public override void SetParam(DictionaryParamItem	in_param)
	{
		param_.list_.Clear();
		
		foreach( WebClient.Struct.DicItem temp_dictionary in in_param.list_ )
		{
			WebClient.Struct.DicItem		temp		= temp_dictionary.Clone();
			
			param_.list_.Add( temp );			
		}
	}
}
