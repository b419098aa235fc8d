/*
 * Holds summon entries in param_.list_, filled either from a server dictionary payload (parsed
 * from nested JSON by SetDictionaryText) or from another param object. Both paths clear the list
 * and refill it with new objects built by CloneData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 召喚情報辞書
/// </summary>
[Serializable]
public class DictionaryParamSummon
{
	[SerializeField]
	public List<WebClient.Struct.DicSummon> list_ = new List<WebClient.Struct.DicSummon>();
}

/// <summary>
/// 召喚情報辞書
/// </summary>
[Serializable]
public class DictionaryDataSummon : DictionaryDataBase<DictionaryParamSummon, WebClient.Struct.DicSummon>
{
	#region Unity標準関数
	public void Start()
	{
		Init();
	}
	#endregion

	public void SetDictionaryText(string in_text)
	{
		var response = new WebClient.API.ApiResponseStruct();
		response = JsonUtility.FromJson<WebClient.API.ApiResponseStruct>(in_text);
		WebClient.API.master.getDictionaryResponse res;
		res = JsonUtility.FromJson<WebClient.API.master.getDictionaryResponse>(response.response);
		SetDictionaryData(res.dictionary);
	}

	/// <summary>
	/// 辞書データ設定
	/// </summary>
	public override void SetDictionaryData(WebClient.Struct.AllDictionary dic_struct)
	{
		List<WebClient.Struct.DicSummon> in_list = dic_struct.summon;
		// An empty server list returns before Clear, keeping the current entries.
		if (in_list.Count == 0)
		{
			return;
		}
		param_.list_.Clear();
		foreach (var in_data in in_list)
		{
			WebClient.Struct.DicSummon data = CloneData(in_data);
			param_.list_.Add(data);
		}
	}

	/// <summary>
	/// パラム設定
	/// </summary>
	public override void SetParam(DictionaryParamSummon in_param)
	{
		// Unlike SetDictionaryData there is no empty check, so an empty in_param leaves the list
		// empty.
		param_.list_.Clear();
		foreach (var in_data in in_param.list_)
		{
			WebClient.Struct.DicSummon data = CloneData(in_data);
			param_.list_.Add(data);
		}
	}

	private WebClient.Struct.DicSummon CloneData(WebClient.Struct.DicSummon in_data)
	{
		// Only these six fields are copied; any other field keeps the value a new DicSummon starts
		// with.
		WebClient.Struct.DicSummon data = new WebClient.Struct.DicSummon();
		data.summon_id = in_data.summon_id;
		data.name = in_data.name;
		data.rarity = in_data.rarity;
		data.element = in_data.element;
		data.character_id = in_data.character_id;
		data.skill_id = in_data.skill_id;
		return data;
	}
}
