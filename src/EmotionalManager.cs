/*
 * Loads the sixteen emotion icon prefabs from Resources asynchronously and keeps them in
 * icon_object_list_ in path order. LoadEmotional starts the loading coroutine unless a load is
 * running or finished. is_load becomes true once every request is done and the list is filled.
 * CrearEmotional stops a running load, clears both flags and empties the list, so LoadEmotional
 * can load again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//エモーショナルのマネージャー
public class EmotionalManager : MonoBehaviour
{
	bool is_load_;
	bool is_loading_;

	//アイコンパスリスト
	List<string> icon_pass_list = new List<string> {
		"Prefabs/Effect/Icon/ui_emotions_00",
		"Prefabs/Effect/Icon/ui_emotions_01",
		"Prefabs/Effect/Icon/ui_emotions_02",
		"Prefabs/Effect/Icon/ui_emotions_03",
		"Prefabs/Effect/Icon/ui_emotions_04",
		"Prefabs/Effect/Icon/ui_emotions_05",
		"Prefabs/Effect/Icon/ui_emotions_06",
		"Prefabs/Effect/Icon/ui_emotions_07",
		"Prefabs/Effect/Icon/ui_emotions_08",
		"Prefabs/Effect/Icon/ui_emotions_09",
		"Prefabs/Effect/Icon/ui_emotions_10",
		"Prefabs/Effect/Icon/ui_emotions_11",
		"Prefabs/Effect/Icon/ui_emotions_12",
		"Prefabs/Effect/Icon/ui_emotions_13",
		"Prefabs/Effect/Icon/ui_emotions_14",
		"Prefabs/Effect/Icon/ui_emotions_15"
	};

	//アイコンオブジェクトリスト
	public List<GameObject> icon_object_list_ = new List<GameObject>();
	/// <summary>
	/// Holds the running load coroutine so CrearEmotional can stop it. It is null when no load is
	/// running.
	/// </summary>
	IEnumerator load_col_;

	//エモーショナルの読み込みが完了しているか
	public bool is_load
	{
		get{ return is_load_; }
	}

	//エモーショナルの読み込み
	public void LoadEmotional()
	{
		if( !is_load_ && !is_loading_)
		{
			load_col_ = load_all_icon();
			StartCoroutine( load_col_ );
		}
	}

	//エモーショナルの開放
	public void CrearEmotional()
	{
		is_load_ = false;
		is_loading_ = false;
		if( load_col_ != null )
		{
			StopCoroutine( load_col_ );
			load_col_ = null;
		}
		icon_object_list_.Clear();
	}

	//アイコンのロード
	IEnumerator load_all_icon()
	{
		// StartCoroutine runs this code up to its first yield at once, so a second LoadEmotional
		// call in the same frame already sees the flag.
		is_loading_ = true;
		
		//リクエストリスト
		List<ResourceRequest> request_list = new List<ResourceRequest>();
		foreach(string icon_pass in icon_pass_list )
		{
			request_list.Add( Resources.LoadAsync(icon_pass) );
		}
		
		bool loaded = false;
		// Polls once per frame. loaded is reset to true on each pass, so a single unfinished
		// request keeps the loop going.
		while(!loaded)
		{
			loaded = true;
			foreach(ResourceRequest request in request_list)
			{
				if( !request.isDone )
				{
					loaded = false;
				}
			}
			yield return null;
		}
		
		//ロード完了
		foreach(ResourceRequest request in request_list)
		{
			// An asset that is not a GameObject adds null, so each list index still matches its
			// path index.
			icon_object_list_.Add( request.asset as GameObject );
		}
		
		load_col_ = null;
		is_loading_ = false;
		is_load_ = true;
		yield break;
	}

}
