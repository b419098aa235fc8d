/*
 * Loads a comma-separated voice table from data/sound/<name>.txt through AssetsDataLoad and
 * answers lookups by character id. load starts a coroutine that issues the text request, polls
 * until it finishes, sets is_load and calls the given action. loadText is that request's callback
 * and rebuilds the table.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class VoiceData : MonoBehaviour
{
	[System.Serializable]
	public class VoiceParam
	{
		public int no = -1;
		public string id = string.Empty;
		public float limit = 0f;
		public string note = string.Empty;
	}

	bool is_load_ = false;
	[SerializeField] private AssetsDataLoad assets_data_load_ = null;
	private List<VoiceParam> voice_param_ = new List<VoiceParam> ();		//!< ボイスパラメータデータリスト
	
	public bool is_load {
		get { return is_load_; }
	}
	
	public List<VoiceParam> voice_param {
		get { return voice_param_; }
	}

	public void loadText(AssetsDataLoad.AssetsData in_data)
	{
		if (in_data.text != string.Empty) {
			// A new text replaces the whole table rather than adding to it.
			voice_param_.Clear();

			// 分割
			string[] work = in_data.text.Split (',');
			int i = 0;
			// Reads rows of four fields: no, id, limit and note. With a trailing comma,
			// "1,a,0.5,x," splits into 5 pieces, giving one row at i = 0 and stopping at i = 4.
			while( i < work.Length - 1) {
				VoiceParam data = new VoiceParam ();
				data.no = Utility.intParse (work [i++]);
				data.id = work [i++];
				data.limit = Utility.floatParse (work [i++]);
				data.note = work [i++];
				voice_param_.Add (data);
			}
		} else {
			Debug.LogError ("VoiceData Not Text!!");
		}
	}

	IEnumerator loadCoroutine(string in_name, Action in_callback)
	{
		is_load_ = false;

		AssetsDataLoad.AssetsData[] data_list = {
			new AssetsDataLoad.AssetsData () {
				path = "data/sound/", name = in_name + ".txt" ,
				is_platform = false,
				callback = loadText, loadcall = assets_data_load_.loadText
			}
		};
		foreach (AssetsDataLoad.AssetsData data in data_list) {
			StartCoroutine (data.loadcall (data));
		}
		
		yield return null;
		while (true) {
			bool is_end = true;
			foreach (AssetsDataLoad.AssetsData data in data_list) {
				if (!data.is_end) { is_end = false; }
			}
			if (is_end) { break; }
			yield return null;
		}
		is_load_ = true;
		if (in_callback != null) {
			in_callback ();
		}
	}

	public void load(string in_name, Action in_callback)
	{
		StartCoroutine (loadCoroutine (in_name, in_callback));
	}

	public float getLimit(string in_chara_id)
	{
		// The first row with the id wins, and an unknown id gives 0.
		float ret = 0f;
		foreach (VoiceParam param in voice_param_) {
			if( param.id == in_chara_id ) {
				ret = param.limit;
				break;
			}
		}
		return ret;
	}

	public bool isThreshold(string in_chara_id)
	{
		// True whenever the id appears in the table at all; the limit value is not compared.
		bool ret = false;
		foreach (VoiceParam param in voice_param_) {
			if( param.id == in_chara_id ) {
				ret = true;
				break;
			}
		}
		return ret;
	}
}
