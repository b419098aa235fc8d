/*
 * Fills the dialog dictionary from server JSON. The text is parsed into a response envelope, the
 * envelope's inner response string is parsed again, and the battle dialog entries are converted
 * into the base class list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WebClient.API.master;
using WebClient.Struct;

[Serializable]
public class DictionaryDataDialog:DictionaryDataBase<DictionaryParamDialog,DictionaryDialog>
{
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
		List<DicBattleDialog> data=dic_struct.battle_dialog;
		// An empty battle dialog list returns before the clear, so the entries already held stay
		// in place.
		if(data.Count<=0)
		{
			return;
		}
		DictionaryDialog in_param=new DictionaryDialog();
		param_.list_.Clear();
        foreach (DicBattleDialog item in data)
        {
			in_param=new DictionaryDialog();
			// Pads the numeric id to nine digits, so 42 becomes "000000042".
			in_param.dialog_id=item.dialog_id.ToString("D9");
			in_param.log_text=string.Empty;
			in_param.log_type_=(DIALOG_LOG_TYPE_ID)item.log_type;
			in_param.good_job_flag=item.nice_flag;
			in_param.talk_priority=item.priority;
			in_param.request_orde_number=item.send_num;
			in_param.request_consent_number=item.receive_num;
			param_.list_.Add(in_param);
        }
		}
public override void SetParam(DictionaryParamDialog in_param)
		{
		// Replaces the list with each item's Clone result, in the same order.
		param_.list_.Clear();
		foreach (DictionaryDialog item in in_param.list_)
		{
			DictionaryDialog param=(DictionaryDialog)item.Clone();
			param_.list_.Add(param);
		}
		}

}
