/*
 * Builds enemy avatar parameters from the server dictionary's enemy_avatar entries. It uses the
 * same two-step JSON parse as the dialog data and replaces the base class list with one
 * AvatarParam per entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WebClient.API.master;
using WebClient.Struct;

[Serializable]
public class DictionaryDataEnemyAvatar:DictionaryDataBase<DictionaryEnemyAvatar,AvatarParam>
{
	public void Awake()
		{
		}
	public void Start()
		{
		Init();
		}
	public void SetDictionaryText(string in_text)
		{
		WebClient.API.ApiResponseStruct response_struct = JsonUtility.FromJson<WebClient.API.ApiResponseStruct>(in_text);
		WebClient.API.master.getDictionaryResponse param_data = JsonUtility.FromJson<WebClient.API.master.getDictionaryResponse>(response_struct.response);
		SetDictionaryData(param_data.dictionary);
		}
	public override void SetDictionaryData(WebClient.Struct.AllDictionary dic_struct)
	{
		List<DicEnemyAvatar> _avatar = dic_struct.enemy_avatar;
		// An empty list keeps the current entries untouched.
		if(_avatar.Count<=0)return;
		param_.list_.Clear();
		foreach (DicEnemyAvatar item in _avatar)
        {
			int ribby=10000000;
			// Takes the thousands and ten-thousands digits of the body id: body 1234567 gives
			// 1234, then 34, so the constructor gets 10000034.
			int step=item.body/1000;
			step=step%100;
			AvatarParam _param=new AvatarParam(ribby+step);
			_param.instance_id=item.enemy_id;
			_param.weapon_id=item.weapon;
			_param.body_id=item.body;
			_param.accessories_id_list=new List<int>(item.accessary);
			// Drops accessory ids that are multiples of 10000, such as 20000.
			_param.accessories_id_list.RemoveAll((accessory_id) => {
				return accessory_id%10000==0;
				});
			param_.list_.Add(_param);
        }
	}
	public override void SetParam(DictionaryEnemyAvatar in_param)
		{
		param_.list_.Clear();
		foreach (AvatarParam item in in_param.list_)
		{
			AvatarParam param=(AvatarParam)item.Clone();
			param_.list_.Add(param);
		}
		}

}
