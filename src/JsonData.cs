/*
 * Holds JSON text and moves it between a named file and objects: ToJsonParse then SaveParam
 * writes, LoadParam then JsonParse reads, both directions going through Unity's JsonUtility.
 */
using UnityEngine;
using static UtilityIO;
using LitJson; 
using tm;

public class JsonData {

	/// <summary>
	/// 暗号化するか
	/// </summary>
	public bool _rijndael = false;

	public string _player_prefs_path = string.Empty;

	public string _player_prefs_name = string.Empty;

	public string _json_text = string.Empty;

	public void ClearParam(){
		Delete.File(_player_prefs_name);
	}

	public void SaveParam(){
		//----------------------------------------------
		File.Write.TextName(_player_prefs_name,_json_text);
	}

	public bool LoadParam(){

		//データ取得
		_json_text = File.Read.TextName(_player_prefs_name,"utf-8");

		bool ret = true;
		// Empty file text counts as no saved data.
		if(_json_text == string.Empty){
			ret = false;
		}

		return ret;
	
	}

	public T JsonParse<T>()
	{
		T ret = default(T);
		try
		{
			// On a parse exception the error is logged and default(T) returned, null for reference
			// types.
			ret = JsonUtility.FromJson<T>(_json_text);
		}
		catch (System.Exception e)
		{
			Debug.LogError("JsonData.JsonParse Error : "+typeof(T).ToString()+" "+e.Message);
			return default(T);
		}
		return ret;
	}

	public void ToJsonParse<T>(T data)
	{
		try
		{
			// If serialization throws, _json_text keeps its previous value.
			_json_text = JsonUtility.ToJson(data);
		}
		catch (System.Exception e)
		{
			Debug.LogError("JsonData.ToJsonParse Error : "+data.GetType().ToString()+" "+e.Message);
			return;
		}
		return;
	}
}
