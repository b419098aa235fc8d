/*
 * Loads a comma-separated tips table from data/tips/ through AssetsDataLoad and parses it into
 * Param records. Callers then pick a tip by index or by weighted draw within a category. loadText
 * is the callback registered on the request, and is_load turns true once the entry reports is_end.
 * Textures named in the records are attached afterwards through SetTex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TipsData : MonoBehaviour {

	[Serializable]
	public class Param {

		public int category = -1;
		public int type = -1;
		public int flag = -1;
		public int weight = -1;
		public int level_max = -1;
		public int level_min = -1;

		public string bg_name = string.Empty;
		public string icon_name = string.Empty;

		public Texture bg_texture = null;
		public Texture icon_texture = null;

		public int category_type = -1;
		public string category_name = string.Empty;
		public string comment = string.Empty;

		public int text_type = -1;
		public string title = string.Empty;
		public string message = string.Empty;
	}

	private bool is_load_ = false;
	public bool is_load { get { return is_load_; } }

	[SerializeField]
	private AssetsDataLoad assets_data_load_;

	private List<Param> param_list_ = new List<Param>();
	public List<Param> param_list { get { return param_list_; } }

	private void SetParam(string in_text) {

		string[] data_tops = in_text.Split(',');
		param_list_.Clear();

		// The text is split on commas alone. The first 14 fields are skipped, and each record then
		// takes the next 14 in a row. With 29 fields, one record reads fields 14 to 27 and n
		// reaches 28, which ends the loop.
		int n = 14;
		while (n < data_tops.Length - 1) {

			Param data = new Param();
			data.category = Utility.intParse(data_tops[n++]);
			data.category_type = Utility.intParse(data_tops[n++]);
			data.category_name = data_tops[n++];
			data.comment = data_tops[n++];
			data.type = Utility.intParse(data_tops[n++]);
			data.flag = Utility.intParse(data_tops[n++]);
			data.weight = Utility.intParse(data_tops[n++]);
			data.level_max = Utility.intParse(data_tops[n++]);
			data.level_min = Utility.intParse(data_tops[n++]);
			data.text_type = Utility.intParse(data_tops[n++]);
			data.bg_name = data_tops[n++];
			data.icon_name = data_tops[n++];
			data.title = data_tops[n++];
			data.message = data_tops[n++];

			param_list_.Add(data);
		}
	}

	public void loadText( AssetsDataLoad.AssetsData in_data ){

		// Empty text logs an error and leaves the previous list untouched.
		if (in_data.text != string.Empty) {

			SetParam(in_data.text);

		} else {
			
			Debug.LogError( "TipsData Not Text!!");	
		}
	}

	private IEnumerator loadTextCoroutine(string in_name) {
		
		is_load_ = false;

		AssetsDataLoad.AssetsData[] data_list = { new AssetsDataLoad.AssetsData {path = "data/tips/" , name = in_name + ".txt" , is_platform = false ,
			callback = loadText , loadcall = assets_data_load_.loadText } };

		foreach (AssetsDataLoad.AssetsData data in data_list) {
			StartCoroutine(data.loadcall(data));
		}

		yield return null;

		while (true) {
			bool is_end = true;

			foreach (AssetsDataLoad.AssetsData data in data_list) {
				if (!data.is_end) {
					is_end = false;
				}
			}

			if (is_end) {
				break;
			}

			yield return null;
		}

		is_load_ = true;
	}

	public void load(string in_name) {
		
		StartCoroutine( loadTextCoroutine(in_name) );
	}

	public Param GetParam(int in_id) {

		// Indexes at or past the count return null.
		if (in_id < param_list_.Count) {
			return param_list_[in_id];
		}

		return null;
	}

	public List<Param> GetCategoryList(int in_category) {

		List<Param> list = new List<Param>();

		foreach (Param param in param_list_) {

			if (param.category == in_category) {

				// Each matching tip gets its own draw from 0 to 99 and is taken if its weight is
				// higher. With weights 30 then 80, the first wins 30% of the time and the second
				// 70% x 80% = 56%.
				int rand = UnityEngine.Random.Range(0, 100);
			
				if (param.weight > rand) {
					list.Add(param);
					break;
				}
			}
		}

		// When no draw succeeds, the first tip in the category is used; the list holds at most one
		// entry and is empty if the category has none.
		if (list.Count == 0) {

			foreach (Param param in param_list_) {

				if (param.category == in_category) {

					list.Add(param);
					break;
				}
			}
		}

		return list;
	}
	
	public void SetTex( string in_name , Texture in_tex ){

		// One texture can fill both slots of a record and may match several records.
		foreach (Param param in param_list_) {

			if (param.bg_name == in_name) {
				param.bg_texture = in_tex;
			}

			if( param.icon_name == in_name ){
				param.icon_texture = in_tex;
			}
		}
	}
}
