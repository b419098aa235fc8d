/*
 * Holds power-up entries both as a list in param_ and as a read-only lookup keyed by level. Awake
 * installs a lookup with only a level-0 placeholder, so reads work before data arrives.
 * SetDictionaryText parses JSON into SetDictionaryData, and SetParam copies from another param.
 * Each rebuild assigns a new ReadOnlyDictionary rather than editing the old one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

[Serializable]
public class DictionaryDataPowerup : DictionaryDataBase<DictionaryParamPowerup, DictionaryPowerup>
{
	/// <summary>
	/// Readers get the dictionary from the last rebuild; a reference taken earlier keeps the older
	/// contents.
	/// </summary>
	public ReadOnlyDictionary<int, DictionaryPowerup> powerup_dict { get; private set; }

    #region Unity標準関数
	public void Awake()
	{
		Dictionary<int, DictionaryPowerup> dictionary_powerup = new Dictionary<int, DictionaryPowerup>
        {
            { 
				0,
				new DictionaryPowerup
				{
					level = 0,
					master_id = 0, 
					num = 0
				}
			}
        };
		powerup_dict = new ReadOnlyDictionary<int, DictionaryPowerup>(dictionary_powerup);
	}

	public void Start()
	{
		Init();
	}
    #endregion

    public void SetDictionaryText(string in_text)
    {
        var response = new WebClient.API.ApiResponseStruct();
        // The payload is JSON twice over: the outer object's response field is itself a JSON
        // string, parsed again below.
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
        List<WebClient.Struct.DicPowerUp> in_list = dic_struct.powerup;
        // An empty list returns early, so the previous list and lookup stay in place.
        if (in_list.Count == 0)
        {
            return;
        }

        List<DictionaryPowerup> data_list = new List<DictionaryPowerup>(in_list.Count);
        // Key 0 is reserved for the placeholder, so an input level of 0 or two entries sharing a
        // level make Add throw; three inputs give a list of three and a lookup of four.
        Dictionary<int, DictionaryPowerup> powerup_dict = new Dictionary<int, DictionaryPowerup>(in_list.Count)
        {
            {
                0,
                new DictionaryPowerup
                {
                    level = 0,
                    master_id = 0, 
                    num = 0
                }
            }
        };

        for (int i = 0; i < in_list.Count; ++i)
        {
            DictionaryPowerup tmp = new DictionaryPowerup(i + 1, in_list[i]);
            data_list.Add(tmp);
            powerup_dict.Add(tmp.level, tmp);
        }

        param_.list_ = data_list;
        this.powerup_dict = new ReadOnlyDictionary<int, DictionaryPowerup>(powerup_dict);
    }

    /// <summary>
    /// パラム設定
    /// </summary>
    public override void SetParam(DictionaryParamPowerup in_param)
    {
        List<DictionaryPowerup> data_list = new List<DictionaryPowerup>(in_param.list_.Count);
        Dictionary<int, DictionaryPowerup> powerup_dict = new Dictionary<int, DictionaryPowerup>(in_param.list_.Count)
        {
            {
                0,
                new DictionaryPowerup
                {
                    level = 0,
                    master_id = 0, 
                    num = 0
                }
            }
        };

        foreach (var in_data in in_param.list_)
        {
            var data = in_data.Clone();
            data_list.Add(data);
            powerup_dict.Add(data.level, data);
        }

        param_.list_ = data_list;
        this.powerup_dict = new ReadOnlyDictionary<int, DictionaryPowerup>(powerup_dict);
    }
}
