/*
 * Reads a comma-separated text asset into a list of 13-field Param records holding sprite names
 * and eye and mouth positions. load asks the shared asset loader for the text with loadText as the
 * callback. It then polls the request's is_end, which loadText sets after parsing, before raising
 * is_load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 立ち絵データ
/// </summary>
public class FigureData : MonoBehaviour {

	bool				is_load_ = false;	//読み込みフラグ
	/// <summary>
	/// Entries from every load are appended; nothing here clears the list.
	/// </summary>
	private List<Param> param_ = new List<Param>();	//立ち絵リスト
	public class Param {
		public int		index_				= 0;		//番号
		public string	name_atlas_			= string.Empty;	//アトラス名
		public string	name_sprite_		= string.Empty;	//スプライト名
		public string[]	name_sprite_eye_	= new string[3];	//目スプライト名
		public string[]	name_sprite_mouth_	= new string[3];	//口スプライト名
		public Vector2	pos_eye_			= Vector2.zero;	//目位置
		public Vector2	pos_mouth_			= Vector2.zero;	//口位置
	};

	//プロパティ--------------------------------------------------

	public bool	is_load {
		get{return is_load_;}
	}
	public List<Param>	param {
		get{return param_;}
	}
	//--------------------------------------------------
	//読み込み
	public	void	download(string file_path,string file_name) {
		StartCoroutine(downloadCoroutine(file_path,file_name));
	}

	//読み込み
	public	void	load(string file_path,string file_name) {
		StartCoroutine(loadCoroutine(file_path,file_name));
	}

	//読み込みコルーチン
	IEnumerator	downloadCoroutine(string file_path,string file_name) {

		is_load_ = false;

		yield return null;

		GameSystem game_system = GameSystem.instance;

		AssetsDataLoad.AssetsData data = new AssetsDataLoad.AssetsData{
			path = file_path,
			name = file_name + ".txt",
			is_platform = false,
			callback = null
		};

		// No callback is attached to this request, so loadText is not run by it.
		StartCoroutine(game_system.assets_data_load.downloadText(data));

		while (true) {
			if (data.is_end) {
				break;
			}

			yield return null;
		}

		is_load_ = true;

		yield return null;
	}

	//読み込みコルーチン
	IEnumerator	loadCoroutine(string file_path,string file_name) {

		is_load_ = false;

		yield return null;

		GameSystem game_system = GameSystem.instance;

		AssetsDataLoad.AssetsData data = new AssetsDataLoad.AssetsData{
			path = file_path,
			name = file_name + ".txt",
			is_platform = false,
			callback = loadText,
			is_end = false
		};

		StartCoroutine(game_system.assets_data_load.loadText(data));

		while (true) {
			if (data.is_end) {
				break;
			}
			
			yield return null;
		}

		is_load_ = true;
		
		yield return null;
	}

	//読み込み後処理
	public	void	loadText(AssetsDataLoad.AssetsData	in_data) {

		string data = in_data.text;

		string[] str = data.Split(',');
		
		// X個ずつ処理を行う
		for ( int n=0; n<str.Length-1; n+=13 ) {
			
			Param param = new Param();
			//文字列を分離
			param.index_			= Utility.intParse(str[n+0]);
			param.name_atlas_		= str[n+1];
			param.name_sprite_		= str[n+2];
			param.name_sprite_eye_[0]	= str[n+3];
			param.name_sprite_eye_[1]	= str[n+4];
			param.name_sprite_eye_[2]	= str[n+5];
			param.name_sprite_mouth_[0]	= str[n+6];
			param.name_sprite_mouth_[1]	= str[n+7];
			param.name_sprite_mouth_[2]	= str[n+8];
			param.pos_eye_			= new Vector2(Utility.floatParse(str[n+9]),Utility.floatParse(str[n+10]));
			param.pos_mouth_		= new Vector2(Utility.floatParse(str[n+11]),Utility.floatParse(str[n+12]));
			param_.Add(param);
		}

		// Setting is_end here is what releases the wait loop in loadCoroutine.
		in_data.is_end = true;
	}
};
