/*
 * Keeps sound groups, each made of a tag name, a table of id, name and comment rows, and a list of
 * AudioClips, and fills them through AssetsDataLoad. Each public load method starts a coroutine
 * that builds request records, each naming a path, a loader and a callback. The coroutine starts
 * every loader, then polls each frame until all of them report is_end, and then sets is_load and
 * calls the caller's action. The callbacks attach parsed rows or loaded clips to the group found
 * by name or by tag, so that group must exist before its callback runs. Lookups walk the group
 * list in order.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class SoundData : MonoBehaviour
{
	// -->Add game-->
	public const string TAG_SYSTEM = "system";
	/// <summary>
	/// Group tags passed as in_tag or used as group names. Lookups by tag compare with ==, so case
	/// must match.
	/// </summary>
	public const string TAG_MENU = "menu";
	public const string TAG_QUEST = "quest";
	public const string TAG_BGM = "bgm";
	public const string TAG_ADV_BGM = "adv_bgm";
	public const string TAG_ADV_VOICE = "adv_voice";
	// <--Add game--

	[System.Serializable]
	public class AudioParam
	{
		/// <summary>
		/// One row of a group's table, either parsed from three comma-separated fields or added by
		/// createTag. An id of -1 marks an id that was never set.
		/// </summary>
		public int id_ = -1;	//!< ID
		public string name_ = string.Empty;	//!< 名前
		public string comment_ = string.Empty;	//!< コメント						
	}

	[System.Serializable]
	public class AudioData
	{
		public string name_ = string.Empty;	//!< 名前
		public List<AudioParam> param_ = new List<AudioParam>();	//!< パラメータリスト
		/// <summary>
		/// Clips kept in load order. Entries are only appended, never replaced.
		/// </summary>
		public List<AudioClip> clip_ = new List<AudioClip>();	//!< オーディオクリップ						
	}

	public class Argument : AssetsDataLoad.AssetsArgument
	{
		/// <summary>
		/// Passed through AssetsData.argument, so SetAudioDataAdd and SetAudioDataTag know which
		/// group to fill.
		/// </summary>
		public string tag_name = string.Empty;
	}

	/// <summary>
	/// Reset at the start of every SetAudioDataAdd call and set only by that method's failure
	/// branches.
	/// </summary>
	bool is_error_ = false;
	/// <summary>
	/// Shared by all load coroutines: each start sets it to false and each finish sets it to true.
	/// With overlapping loads it reflects whichever coroutine changed it last.
	/// </summary>
	bool is_load_ = false;
	[SerializeField] private AssetsDataLoad assets_data_load_ = null;
	private List<AudioData> audio_data_ = new List<AudioData> ();		//!< サウンドデータリスト

	public bool is_error {
		get { return is_error_; }
	}

	public bool is_load {
		get { return is_load_; }
	}
	
	public List<AudioData> audio_data {
		get { return audio_data_; }
	}

	void SetParam(string text, AudioData in_load_data)
	{
		// 分割
		string[] work = text.Split (','); 
		// Reads the fields in triples of id, name and comment, with the text expected to end in a
		// comma. For example, "1,se_a,ok,2,se_b,ng," splits into 7 pieces, so i takes 0 and 3 and
		// stops at 6: two rows are added and the trailing empty piece is skipped.
		for (int i = 0; i < work.Length - 1; i += 3) {
			AudioParam audio_param = new AudioParam ();
			audio_param.id_ = Utility.intParse (work [i]);
			audio_param.name_ = work [i + 1];
			audio_param.comment_ = work [i + 2];
			in_load_data.param_.Add (audio_param);
		}
	}

	public void loadAssetsText(AssetsDataLoad.AssetsData in_data)
	{
		if (in_data.text != string.Empty) {
			// Strips the extension to get the group name. In "bgm.txt" the last dot is at 3,
			// giving "bgm". A name whose only dot is its first character keeps the whole name.
			int idx = in_data.name.LastIndexOf (".", System.StringComparison.CurrentCulture);
			string tmp = ((idx == 0) ? in_data.name : in_data.name.Remove(idx));

			AudioData load_data = null;
			// Matching ignores case and the loop has no break, so if several groups share the
			// name, the last one receives the rows.
			foreach (AudioData data in audio_data_) {
				if (data.name_.Equals (tmp, System.StringComparison.CurrentCultureIgnoreCase)) {
					load_data = data;
				}
			}

			if (load_data == null) {
				Debug.LogError ("SoundData.SetParam Not AudioData!!");
			}

			SetParam (in_data.text, load_data);
		} else {
			Debug.LogError ("SoundData.SetParam Not Text!!");
		}
	}

	public void SetAudioDataList(AssetsDataLoad.AssetsData in_data)
	{
		// Used for the bundle part of loadList, where the request's own name is the group key.
		if (in_data.assets_list.Count > 0) {
			// アセットバンドルから読み込んだオーディオデータをリストに保持
			AudioData load_data = null;
			foreach (AudioData data in audio_data_) {
				if (in_data.name.Equals (data.name_, StringComparison.CurrentCultureIgnoreCase)) {
					load_data = data;
				}
			}
			if (load_data != null) {
				foreach (UnityEngine.Object obj in in_data.assets_list) {
					// Each asset is cast with as, so an object that is not an AudioClip is stored
					// as null.
					load_data.clip_.Add (obj as AudioClip);
				}
			} else {
				Debug.LogError( "SetAudioDataList Not AudioData List!!" + in_data.name );
			}
		} else {
			Debug.LogError( "SetAudioDataList Not assets_list!!:" + in_data.name );
		}
	}

	public void SetAudioDataAdd(AssetsDataLoad.AssetsData in_data)
	{
		// Cleared first, so the flag describes only this call.
		is_error_ = false;

		if (in_data.assets != null) {
			AudioClip clip = in_data.assets as AudioClip;
			// The clip must already be fully loaded. Otherwise it is rejected and counted as an
			// error.
			if (clip.loadState == AudioDataLoadState.Loaded) {
				Argument arg = in_data.argument as Argument;

				AudioData load_data = null;
				// A group qualifies only if its tag matches exactly and its table has a row whose
				// name equals the loaded asset's name. That row must be registered beforehand,
				// through a text table or through createTag. If several groups qualify, the last
				// one wins.
				foreach (AudioData data in audio_data_) {
					// タグ名が違ったらスキップ
					if (arg.tag_name == data.name_) {
						foreach (AudioParam param in data.param_) {
							if (in_data.name == param.name_) {
								load_data = data;
							}
						}
					}
				}

				if (load_data != null) {
					load_data.clip_.Add (clip);
				} else {
					Debug.LogError( "SetAudioDataAdd Not AudioData List!!" + arg.tag_name + " " + in_data.name );
					is_error_ = true;
				}
			}
			else 
			{
				Debug.LogError( "SetAudioDataAdd Not isReadyToPlay!!" + in_data.name );
				is_error_ = true;
			}
		} else {
			Debug.LogError( "SetAudioDataAdd Not assets!!" + in_data.name );
			is_error_ = true;
		}
	}

	public void SetAudioDataTag(AssetsDataLoad.AssetsData in_data)
	{
		// Unlike SetAudioDataAdd, only the tag is checked, no table row is needed, and every
		// loaded asset is appended.
		if (in_data.assets_list.Count > 0) {
			Argument arg = in_data.argument as Argument;

			// アセットバンドルから読み込んだオーディオデータをリストに保持
			AudioData load_data = null;
			foreach (AudioData data in audio_data_) {
				if (arg.tag_name == data.name_) {
					load_data = data;
				}
			}
			if (load_data != null) {
				foreach (UnityEngine.Object obj in in_data.assets_list) {
					load_data.clip_.Add (obj as AudioClip);
				}
			} else {
				Debug.LogError( "SetAudioDataTag Not AudioData List!!" + in_data.name );
			}
		} else {
			Debug.LogError( "SetAudioDataTag Not assets_list!!:" + in_data.name );
		}
	}

	IEnumerator loadListCoroutine(string in_path, string in_name, Action in_callback)
	{
		// The group is created before the requests start, so both callbacks can find it. Calling
		// this twice with the same name adds a second group.
		is_load_ = false;
		AudioData load_data = new AudioData ();
		load_data.name_ = in_name;
		audio_data_.Add (load_data);

		// Two requests run side by side: the text table under data/sound and the platform-specific
		// bundle under AssetBundle/Sound. Both carry in_name, so their callbacks reach the group
		// just added.
		AssetsDataLoad.AssetsData[] data_list = {
			new AssetsDataLoad.AssetsData () {
				path = "data/sound/" + in_path, name = in_name + ".txt" ,
				is_platform = false,
				callback = loadAssetsText, loadcall = assets_data_load_.loadText
			},
			new AssetsDataLoad.AssetsData () {
				path = "AssetBundle/Sound/" + in_path, name = in_name,
				is_platform = true,
				callback = SetAudioDataList, loadcall = assets_data_load_.loadAsset
			}
		};
		foreach (AssetsDataLoad.AssetsData data in data_list) {
			StartCoroutine (data.loadcall (data));
		}
		
		// Yields once before polling so the loaders get a frame to begin, then checks every
		// request each frame.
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
	
	/// <summary>
	/// Loads only the parameter table, into a new group. Clips are added to it later by tag.
	/// </summary>
	IEnumerator loadTextCoroutine(string in_name, Action in_callback)
	{
		is_load_ = false;
		AudioData load_data = new AudioData ();
		load_data.name_ = in_name;
		audio_data_.Add (load_data);
		
		AssetsDataLoad.AssetsData[] data_list = {
			new AssetsDataLoad.AssetsData () {
				path = "data/sound/", name = in_name + ".txt" ,
				is_platform = false,
				callback = loadAssetsText, loadcall = assets_data_load_.loadText
			},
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
	
	IEnumerator loadAddCoroutine(string in_tag, string in_path, string in_name, Action in_callback)
	{
		// Loads one clip into an existing group. The group is neither created nor checked here, so
		// a missing tag or row only shows up as is_error after the load completes.
		is_load_ = false;
		Argument argument = new Argument ();
		argument.tag_name = in_tag;

		AssetsDataLoad.AssetsData[] data_list = {
			new AssetsDataLoad.AssetsData () {
				path = "AssetBundle/Sound/" + in_path, name = in_name,
				is_platform = true,
				callback = SetAudioDataAdd, loadcall = assets_data_load_.loadAsset, argument = argument
			}
		};
		foreach (AssetsDataLoad.AssetsData data in data_list) {
			StartCoroutine(data.loadcall(data));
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
			in_callback();
		}
	}
	
	IEnumerator loadTagCoroutine(string in_tag, string in_path, string in_name, Action in_callback)
	{
		// Loads a bundle into the group named by in_tag and adds all of its assets.
		is_load_ = false;
		Argument argument = new Argument ();
		argument.tag_name = in_tag;
		
		AssetsDataLoad.AssetsData[] data_list = {
			new AssetsDataLoad.AssetsData () {
				path = "AssetBundle/Sound/" + in_path, name = in_name,
				is_platform = true,
				callback = SetAudioDataTag, loadcall = assets_data_load_.loadAsset, argument = argument
			}
		};
		foreach (AssetsDataLoad.AssetsData data in data_list) {
			StartCoroutine(data.loadcall(data));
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
			in_callback();
		}
	}

	IEnumerator loadBGMCoroutine(string in_tag, string in_path, string in_name, Action in_callback)
	{
		// Builds the same request, with the same SetAudioDataAdd callback, as loadAddCoroutine.
		is_load_ = false;
		Argument argument = new Argument ();
		argument.tag_name = in_tag;
		
		AssetsDataLoad.AssetsData[] data_list = {
			new AssetsDataLoad.AssetsData () {
				path = "AssetBundle/Sound/" + in_path, name = in_name,
				is_platform = true,
				callback = SetAudioDataAdd, loadcall = assets_data_load_.loadAsset, argument = argument
			}
		};
		foreach (AssetsDataLoad.AssetsData data in data_list) {
			StartCoroutine(data.loadcall(data));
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
			in_callback();
		}
	}

	/// <summary>
	/// The public entry points only start a coroutine and return. Completion is signalled by
	/// in_callback or by is_load.
	/// </summary>
	public void loadList(string in_path, string in_name, Action in_callback)
	{
		StartCoroutine (loadListCoroutine (in_path, in_name, in_callback));
	}

	public void loadText(string in_name, Action in_callback)
	{
		StartCoroutine (loadTextCoroutine (in_name, in_callback));
	}
	
	public void loadAdd(string in_tag, string in_path, string in_name, Action in_callback)
	{
		StartCoroutine (loadAddCoroutine (in_tag, in_path, in_name, in_callback));
	}
	
	public void loadTag(string in_tag, string in_path, string in_name, Action in_callback)
	{
		StartCoroutine (loadTagCoroutine (in_tag, in_path, in_name, in_callback));
	}

	public void loadBGM(string in_tag, string in_path, string in_name, Action in_callback)
	{
		StartCoroutine (loadBGMCoroutine (in_tag, in_path, in_name, in_callback));
	}

	public void createTag(string in_tag, int in_id, string in_name, string in_comment)
	{
		// Always appends a new group with one row, even if the tag already exists. Lookups then
		// search the groups in list order.
		AudioData load_data = new AudioData ();
		load_data.name_ = in_tag;
		AudioParam param_data = new AudioParam ();
		param_data.id_ = in_id;
		param_data.name_ = in_name;
		param_data.comment_ = in_comment;
		load_data.param_.Add (param_data);
		audio_data_.Add (load_data);
	}
	
	public void createTag(string in_tag)
	{
		// Adds an empty group only when the tag is absent, so repeated calls add nothing.
		if( isTag(in_tag) == false ) {
			AudioData load_data = new AudioData ();
			load_data.name_ = in_tag;
			audio_data_.Add (load_data);
		}
	}

	public bool isTag(string in_tag)
	{
		foreach (AudioData data in audio_data_) {
			if( data.name_ == in_tag ) {
				return true;
			}
		}
		return false;
	}
	
	public string getSoundName(string in_tag, int in_id)
	{
		// Returns the name of the first row with the id, searching the groups that have the tag in
		// list order. It returns an empty string when nothing matches, so a caller cannot tell a
		// missing tag from a missing id.
		foreach (AudioData data in audio_data_) {
			if( data.name_ == in_tag ) {
				foreach (AudioParam param in data.param_) {
					if( param.id_ == in_id ) {
						return param.name_;
					}
				}
			}
		}
		return string.Empty;
	}
}
