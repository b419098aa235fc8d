/*
 * Parses comma-separated character definition files into Data records. Each record holds an atlas
 * location, a character id cut from the file name, and a list of expression Params with ten face
 * Patterns apiece. load fetches the text through the shared asset loader with loadText as the
 * callback and polls the request's is_end before raising is_load. Each call appends one Data,
 * which FigureCtrl reads back as the last entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//ゲーム中の立ち絵表示
public class FigureModelData : MonoBehaviour {

	public enum Type {
		Normal		= 0,		//通常
		Serious		= 1,		//真剣
		Delight		= 2,		//はぅわ
		Happy		= 3,		//喜び・流汗
		Anger		= 4,		//怒り
		Sorrow		= 5,		//悲しみ
		Fright		= 6,		//恐怖
		Abashed		= 7,		//恥じらい
		Wryly		= 8,		//苦笑い
		RightEye	= 9,		//右目
		Aura		= 10,
		Crying		= 11,		//泣き
		Panic		= 12,		//あたふた
		Shout		=13,		//叫び
		Fluster		= 14,		//慌て
		Smile		= 15,		//微笑み
		Sad			= 16,		//憂い(微笑みとの差分)
		Pain		= 17,		//痛み
	};

	[System.Serializable]
	public class Data {
		public string	atlas_path = string.Empty;
		public string	atlas_name = string.Empty;
		public string	chara_id = string.Empty;
		public List<Param> param = new List<Param>();
	}
	[System.Serializable]
	public class Param {
		public int		type;
		public string	type_name = string.Empty;
		public string	sprite_name = string.Empty;
		public string	body_name = string.Empty;
		public Vector2	body_pos = Vector2.zero;
		public List<Pattern>	pattern = new List<Pattern>();
	}
	[System.Serializable]
	public class Pattern {
		public string		sprite_name = string.Empty;
		public string[]		sprite_anime = new string[3];
		public Vector2		pos = Vector2.zero;
	}

	bool				is_load_ = false;	//読み込みフラグ
	/// <summary>
	/// One Data per completed load; entries are appended and never removed here.
	/// </summary>
	private List<Data> data_ = new List<Data>();	//立ち絵リスト

	//プロパティ--------------------------------------------------

	public bool	is_load {
		get{return is_load_;}
	}

	public List<Data> data {
		get{return data_;}
	}

	//--------------------------------------------------

	void Awake() {
	}

	// Use this for initialization
	void Start () {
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
		
		// No callback is attached, so this request adds nothing to data_.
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
		
		Data chara_data = new Data();

		string text_data = in_data.text;
		
		// Header layout: field 0 is skipped, field 1 is the atlas path and field 2 the atlas name.
		string[] str = text_data.Split(',');

		//文字列を分離
		//文字列の開始位置
		int s = 0;

		//内部文字列読み込み
		s++;

		//アトラスフォルダ
		chara_data.atlas_path = str[s];
		s++;

		//アトラス
		chara_data.atlas_name = str[s];
		// After this s is 3. The character id is the four characters at index 7 of the requested
		// name, which includes the added ".txt"; a name shorter than 11 characters makes Substring
		// throw.
		s++;

		//キャラクターID
		chara_data.chara_id = in_data.name.Substring(7,4);
		
		// X個ずつ処理を行う
		for ( ;s<str.Length-1; ) {
			
			// Each Param spans 77 fields: a skipped name, type name, type, sprite, body sprite and
			// two body coordinates, then ten 7-field patterns. Example: after a 3-field header,
			// one Param ends at s = 80. A trailing comma gives 81 pieces, so the Length-1 test
			// stops there.
			Param param = new Param();

			//名前
			s++;

			//タイプ名
			param.type_name = str[s];
			s++;
			
			//タイプ
			param.type = Utility.intParse(str[s]);
			s++;

			//スプライト名
			param.sprite_name= str[s];
			s++;

			//ボディスプライト名
			param.body_name= str[s];
			s++;

			//ボディ位置
			param.body_pos = new Vector2(Utility.floatParse(str[s]),Utility.floatParse(str[s+1]));
			s += 2;

			for (int i=0;i<10;++i) {

				//ダミー
				s++;
				
				// Each pattern is a skipped field, a sprite name, x and y, then three animation
				// frames. Patterns 0 and 1 supply the eye and mouth frames that FigureModel
				// cycles.
				Pattern pattern = new Pattern();
				//顔スプライト名
				pattern.sprite_name = str[s];
				s++;
				//顔位置
				pattern.pos = new Vector2(Utility.floatParse(str[s]),Utility.floatParse(str[s+1]));
				s += 2;

				pattern.sprite_anime[0] = str[s];
				s++;
				pattern.sprite_anime[1] = str[s];
				s++;
				pattern.sprite_anime[2] = str[s];
				s++;

				param.pattern.Add(pattern);
			}

			chara_data.param.Add(param);
		}

		data_.Add(chara_data);
	}

};
