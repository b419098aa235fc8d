/*
 * Displays one character model built from NGUI sprites: a bust-up, an optional body, five face
 * sprites and five part sprites, all sharing one atlas. setData must come first. loadAtlas then
 * spawns the atlas through CreateAtlas and raises is_load, and setType picks the matching
 * definition, places every sprite and starts blinking. Flip, depth and color apply to all sprites
 * at once. The eye, mouth and voice animations run as coroutines whose handles are kept so each
 * can be stopped before it is restarted, and end returns the atlas to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//ゲーム中の立ち絵表示
public class FigureModel : MonoBehaviour {

	/// <summary>
	/// Selected character type; the flip and animation code use it as a position in data_.param.
	/// </summary>
	int						type_		= 0;			//キャラクター種別
	GameSystem				game_system_;				//ゲームシステム
	AssetsDataLoad			assets_data_load_;			//データ読み込み
	/// <summary>
	/// Remembered so setType can reapply the current flip after rebuilding the sprites.
	/// </summary>
	UIBasicSprite.Flip		flip_		= UIBasicSprite.Flip.Nothing;	//フリップ

	IEnumerator		play_mouth_enumerator_;		//口アニメーションコルーチン
	IEnumerator		play_eye_enumerator_;		//目アニメーションコルーチン
	IEnumerator		play_mouth_voice_enumerator_;//ボイスアニメーションコルーチン
	/// <summary>
	/// Running single mouth cycle started by the voice animation. It clears itself when done, and
	/// the voice loop treats null as idle.
	/// </summary>
	IEnumerator		one_shot_enumerator_;		//ワンショットコルーチン

	private string	name_ = string.Empty;

	private bool	is_load_ = false;			//読み込みフラグ

	private UIAtlas	atlas_;						//アトラス
	[SerializeField] GameObject	body_;			//展開オブジェクト
	[SerializeField] UISprite sprite_bust_up_;
	[SerializeField] UISprite sprite_body_;
	/// <summary>
	/// setType and setFlip index at least five entries in each of these lists, matched to pattern
	/// entries 0-4 and 5-9.
	/// </summary>
	[SerializeField] List<UISprite> sprite_face_list_ = new List<UISprite>();
	[SerializeField] List<UISprite> sprite_parts_list_ = new List<UISprite>();

	private FigureModelData.Data	data_;		//データ

	//プロパティ--------------------------------------------------

	public bool	is_load {
		get{return is_load_;}
	}
	public bool is_active {
		get {return body_.activeSelf;} 
		set {body_.SetActive(value);}
	}
	public string figure_name {
		get{return name_;}
	}
	//--------------------------------------------------

	void Awake() {
		game_system_	= GameSystem.instance;
		assets_data_load_ = game_system_.assets_data_load;
	}

	// Use this for initialization
	void Start () {
	}

	//スプライトの設定
	void	setSprite(UISprite in_sprite,string in_sprite_name) {
		// The literal "none" in data hides the sprite instead of naming one. MakePixelPerfect
		// resizes the sprite to the one chosen, so widths and heights read later follow this call.
		if (in_sprite_name != "none") {
			in_sprite.gameObject.SetActive(true);
			in_sprite.spriteName = in_sprite_name;
			in_sprite.MakePixelPerfect();
		}else{
			in_sprite.gameObject.SetActive(false);
		}
	}
	//スプライトの位置の設定
	void	setSpritePos(UISprite in_sprite,Vector2 in_pos) {
		// Data positions grow downward, so y is negated: (20, 30) becomes local (20, -30, 0).
		in_sprite.gameObject.transform.localPosition = new Vector3 (in_pos.x,-in_pos.y,0.0f);
	}
	//アトラスの設定
	void	setAtlas(UIAtlas in_atlas) {
		sprite_bust_up_.atlas = in_atlas;
		sprite_body_.atlas = in_atlas;
		foreach (UISprite sprite in sprite_face_list_) {
			sprite.atlas = in_atlas;
		}
		foreach (UISprite sprite in sprite_parts_list_) {
			sprite.atlas = in_atlas;
		}
	}

	//アトラスの読み込み
	void CreateAtlas(AssetsDataLoad.AssetsData in_data) {
		
		// Runs as the loader's callback. An asset that is not a GameObject leaves atlas_ unset and
		// the sprites without an atlas.
		if (in_data.assets is GameObject) {
			atlas_ = game_system_.pool_system.Spawn("Adventure",(in_data.assets as GameObject).transform,Vector3.zero,Quaternion.identity,null).GetComponent<UIAtlas>();
			setAtlas(atlas_);
		}
	}

	//アトラスの読み込み→ダウンロード
	IEnumerator	downloadAtlasCoroutine(string in_file_path,string in_file_name) {

		is_load_ = false;

		name_ = in_file_name;

		AssetsDataLoad.AssetsData data = new AssetsDataLoad.AssetsData{
			path = in_file_path,
			name = in_file_name,
			is_platform = true,
			callback = null
		};

		StartCoroutine(assets_data_load_.loadAsset(data));

		while (true) {
			// Waits on is_load rather than is_end and attaches no callback, so no atlas is spawned
			// by this path.
			if (data.is_load) {
				break;
			}

			yield return null;
		}

		is_load_ = true;

		yield return null;
	}

	//アトラスの読み込み
	IEnumerator	loadAtlasCoroutine(string in_file_path,string in_file_name) {

		is_load_ = false;

		// Records the atlas file name, exposed as figure_name.
		name_ = in_file_name;

		AssetsDataLoad.AssetsData data = new AssetsDataLoad.AssetsData{
			path = in_file_path,
			name = in_file_name,
			is_platform = true,
			callback = CreateAtlas
		};

		StartCoroutine(assets_data_load_.loadAsset(data));

		while (true) {
			if (data.is_end) {
				break;
			}

			yield return null;
		}

		is_load_ = true;

		yield return null;
	}

	//読み込む立ち絵データの設定
	public void	setData(FigureModelData.Data in_data) {
		data_ = in_data;
	}

	//アトラスの読み込み
	public	void	downloadAtlas() {
		StartCoroutine(downloadAtlasCoroutine(data_.atlas_path,data_.atlas_name));
	}

	//アトラスの読み込み
	public	void	loadAtlas() {
		// Requires setData first, since the path and name come from data_.
		StartCoroutine(loadAtlasCoroutine(data_.atlas_path,data_.atlas_name));
	}

	//立ち絵の種類の設定
	public	void	setType(int in_type) {

		float add_y = 0.0f;

		type_ = in_type;

		body_.SetActive(true);

		// Every entry whose type matches is applied in list order, so with duplicates the last one
		// wins. With no match the sprites keep their previous state.
		foreach (FigureModelData.Param param in data_.param) {
			if (param.type == in_type) {
			
				setSprite(sprite_bust_up_,param.sprite_name);
				setSprite(sprite_body_,param.body_name);
				// Pattern entries 0-4 drive the face sprites and 5-9 the part sprites. Entry 0 is
				// the eye slot and entry 1 the mouth slot used by the animations.
				setSprite(sprite_face_list_[0],param.pattern[0].sprite_name);
				setSprite(sprite_face_list_[1],param.pattern[1].sprite_name);
				setSprite(sprite_face_list_[2],param.pattern[2].sprite_name);
				setSprite(sprite_face_list_[3],param.pattern[3].sprite_name);
				setSprite(sprite_face_list_[4],param.pattern[4].sprite_name);
				setSprite(sprite_parts_list_[0],param.pattern[5].sprite_name);
				setSprite(sprite_parts_list_[1],param.pattern[6].sprite_name);
				setSprite(sprite_parts_list_[2],param.pattern[7].sprite_name);
				setSprite(sprite_parts_list_[3],param.pattern[8].sprite_name);
				setSprite(sprite_parts_list_[4],param.pattern[9].sprite_name);
				setSpritePos(sprite_body_,param.body_pos);
				setSpritePos(sprite_face_list_[0],param.pattern[0].pos);
				setSpritePos(sprite_face_list_[1],param.pattern[1].pos);
				setSpritePos(sprite_face_list_[2],param.pattern[2].pos);
				setSpritePos(sprite_face_list_[3],param.pattern[3].pos);
				setSpritePos(sprite_face_list_[4],param.pattern[4].pos);
				setSpritePos(sprite_parts_list_[0],param.pattern[5].pos);
				setSpritePos(sprite_parts_list_[1],param.pattern[6].pos);
				setSpritePos(sprite_parts_list_[2],param.pattern[7].pos);
				setSpritePos(sprite_parts_list_[3],param.pattern[8].pos);
				setSpritePos(sprite_parts_list_[4],param.pattern[9].pos);

				if (param.body_name != "none") {
					// add_y is how far the body sprite reaches below the bust-up. Example: bust-up
					// height 800 and body height 500 at y 700 give 500 - (800 - 700) = 400.
					add_y = sprite_body_.height - (sprite_bust_up_.height - param.body_pos.y);
				}
			}
		}

		// The loop above placed the parts unflipped; this reapplies the remembered flip and
		// mirrors them if needed.
		setFlip(flip_);

		//--------------------------------------------------
		//位置調整
		float offset_x = 0.0f;
		float offset_y = 0.0f;

		// Centers the bust-up horizontally and lifts it by its height plus add_y minus 401.
		// Example: width 600 and height 800 with no body give (-300, 399); with the body above, y
		// becomes 799.
		offset_x = -sprite_bust_up_.width * 0.5f;
		offset_y = sprite_bust_up_.height + add_y - 400.0f - 1.0f;

		body_.transform.localPosition = new Vector3(offset_x,offset_y,0.0f);

		//目パチ
		playEye();
	}

	//立ち絵アニメーションの設定
	public	void	setPlay(int in_type) {
	}

	//立ち絵の深度設定
	public	void	setDepth(int in_depth) {
		sprite_bust_up_.depth = in_depth;
		sprite_body_.depth = in_depth;
		// Eye and mouth sit 10 above the base, and the other face and part sprites sit 5 above.
		// With base 10 that gives 20 and 15.
		sprite_face_list_[0].depth = in_depth + 10;
		sprite_face_list_[1].depth = in_depth + 10;
		sprite_face_list_[2].depth = in_depth + 5;
		sprite_face_list_[3].depth = in_depth + 5;
		sprite_face_list_[4].depth = in_depth + 5;
		foreach (UISprite sprite in sprite_parts_list_) {
			sprite.depth = in_depth + 5;
		}
	}
	//立ち絵の色設定
	public	void	setColor(Color in_color) {

		// Alpha is forced to 1 whatever the input carries.
		Color color = new Color(in_color.r,in_color.g,in_color.b,1.0f);

		sprite_bust_up_.color = color;
		sprite_body_.color = color;
		foreach (UISprite sprite in sprite_face_list_) {
			sprite.color = color;
		}
		foreach (UISprite sprite in sprite_parts_list_) {
			sprite.color = color;
		}
	}
	//立ち絵の色の取得
	public	Color	getColor() {
		return sprite_bust_up_.color;
	}
	//立ち絵の反転設定
	public	void	setFlip(UIBasicSprite.Flip in_flip) {

		flip_ = in_flip;

		sprite_bust_up_.flip = in_flip;
		sprite_body_.flip = in_flip;
		foreach (UISprite sprite in sprite_face_list_) {
			sprite.flip = in_flip;
		}
		foreach (UISprite sprite in sprite_parts_list_) {
			sprite.flip = in_flip;
		}
		
		// Looked up by list position type_, while setType searches by each entry's type field.
		FigureModelData.Param param = data_.param[type_];
		//--------------------------------------------------
		//位置調整

		if (in_flip == UIBasicSprite.Flip.Nothing) {
			setSpritePos(sprite_face_list_[0],param.pattern[0].pos);
			setSpritePos(sprite_face_list_[1],param.pattern[1].pos);
			setSpritePos(sprite_face_list_[2],param.pattern[2].pos);
			setSpritePos(sprite_face_list_[3],param.pattern[3].pos);
			setSpritePos(sprite_face_list_[4],param.pattern[4].pos);
			setSpritePos(sprite_parts_list_[0],param.pattern[5].pos);
			setSpritePos(sprite_parts_list_[1],param.pattern[6].pos);
			setSpritePos(sprite_parts_list_[2],param.pattern[7].pos);
			setSpritePos(sprite_parts_list_[3],param.pattern[8].pos);
			setSpritePos(sprite_parts_list_[4],param.pattern[9].pos);
		}else{
			// Mirrors each x within the bust-up's width: a bust-up 600 wide and a sprite 100 wide
			// at x 200 give 600 - 100 - 200 = 300. The body sprite keeps the position setType gave
			// it.
			setSpritePos(sprite_face_list_[0],new Vector2(sprite_bust_up_.width - sprite_face_list_[0].width - param.pattern[0].pos.x,param.pattern[0].pos.y));
			setSpritePos(sprite_face_list_[1],new Vector2(sprite_bust_up_.width - sprite_face_list_[1].width - param.pattern[1].pos.x,param.pattern[1].pos.y));
			setSpritePos(sprite_face_list_[2],new Vector2(sprite_bust_up_.width - sprite_face_list_[2].width - param.pattern[2].pos.x,param.pattern[2].pos.y));
			setSpritePos(sprite_face_list_[3],new Vector2(sprite_bust_up_.width - sprite_face_list_[3].width - param.pattern[3].pos.x,param.pattern[3].pos.y));
			setSpritePos(sprite_face_list_[4],new Vector2(sprite_bust_up_.width - sprite_face_list_[4].width - param.pattern[4].pos.x,param.pattern[4].pos.y));
			setSpritePos(sprite_parts_list_[0],new Vector2(sprite_bust_up_.width - sprite_parts_list_[0].width - param.pattern[5].pos.x,param.pattern[5].pos.y));
			setSpritePos(sprite_parts_list_[1],new Vector2(sprite_bust_up_.width - sprite_parts_list_[1].width - param.pattern[6].pos.x,param.pattern[6].pos.y));
			setSpritePos(sprite_parts_list_[2],new Vector2(sprite_bust_up_.width - sprite_parts_list_[2].width - param.pattern[7].pos.x,param.pattern[7].pos.y));
			setSpritePos(sprite_parts_list_[3],new Vector2(sprite_bust_up_.width - sprite_parts_list_[3].width - param.pattern[8].pos.x,param.pattern[8].pos.y));
			setSpritePos(sprite_parts_list_[4],new Vector2(sprite_bust_up_.width - sprite_parts_list_[4].width - param.pattern[9].pos.x,param.pattern[9].pos.y));
		}
	}

	//目アニメ開始
	public	void	playEye() {
		// Stopping first keeps at most one blink coroutine running, since the handle field holds
		// only one.
		endEye();
		play_eye_enumerator_ = playEyeCoroutine();
		StartCoroutine(play_eye_enumerator_);
	}
	//目アニメ終了
	public	void	endEye() {
	
		if (play_eye_enumerator_ != null) {
			StopCoroutine(play_eye_enumerator_);
			play_eye_enumerator_ = null;
		}

		// Restores the still eye sprite from pattern 0 after stopping.
		FigureModelData.Param param = data_.param[type_];
		
		setSprite(sprite_face_list_[0],param.pattern[0].sprite_name);
	}
	
	//口アニメ開始
	public	void	playMouth() {
		endMouth();
		play_mouth_enumerator_ = playMouthCoroutine();
		StartCoroutine(play_mouth_enumerator_);
	}
	//口アニメ終了
	public	void	endMouth() {
		
		if (play_mouth_enumerator_ != null) {
			StopCoroutine(play_mouth_enumerator_);
			play_mouth_enumerator_ = null;
		}
		
		FigureModelData.Param param = data_.param[type_];
		setSprite(sprite_face_list_[1],param.pattern[1].sprite_name);
	}

	//ボイスアニメーション開始
	public	void	playMouthVoice(string in_voice) {
		endMouthVoice();
		play_mouth_voice_enumerator_ = playMouthVoiceCoroutine(in_voice);
		StartCoroutine(play_mouth_voice_enumerator_);
	}
	//ボイスアニメーション終了
	public	void	endMouthVoice() {
		
		if (play_mouth_voice_enumerator_ != null) {
			StopCoroutine(play_mouth_voice_enumerator_);
			play_mouth_voice_enumerator_ = null;
		}

		// The one-shot cycle is stopped too, or it would keep changing the mouth after the voice
		// loop ends.
		if (one_shot_enumerator_ != null) {
			StopCoroutine(one_shot_enumerator_);
			one_shot_enumerator_ = null;
		}
		
		FigureModelData.Param param = data_.param[type_];
		setSprite(sprite_face_list_[1],param.pattern[1].sprite_name);
	}

	//目アニメ
	IEnumerator playEyeCoroutine() {

		FigureModelData.Param param = data_.param[type_];

		while (true) {

			// One blink: frame 0 is held 3 to 4 seconds, then frames 1 and 2 for 0.01 s each,
			// which lasts about one rendered frame each. A "none" frame leaves the previous sprite
			// showing.
			if (param.pattern[0].sprite_anime[0] != "none") {
				setSprite(sprite_face_list_[0],param.pattern[0].sprite_anime[0]);
			}
			float rate = Random.Range(3.0f,4.0f);
			yield return new WaitForSeconds(rate);

			if (param.pattern[0].sprite_anime[1] != "none") {
				setSprite(sprite_face_list_[0],param.pattern[0].sprite_anime[1]);
			}
			yield return new WaitForSeconds(0.01f);

			if (param.pattern[0].sprite_anime[2] != "none") {
				setSprite(sprite_face_list_[0],param.pattern[0].sprite_anime[2]);
			}
			yield return new WaitForSeconds(0.01f);
		}
	}

	//口アニメ
	IEnumerator playMouthCoroutine() {
		
		FigureModelData.Param param = data_.param[type_];

		while (true) {

			// Loops frames 0, 1 and 2 held 0.07, 0.04 and 0.07 s, a cycle of about 0.18 s, until
			// endMouth.
			if (param.pattern[1].sprite_anime[0] != "none") {
				setSprite(sprite_face_list_[1],param.pattern[1].sprite_anime[0]);
			}
			yield return new WaitForSeconds(0.07f);
			
			if (param.pattern[1].sprite_anime[1] != "none") {
				setSprite(sprite_face_list_[1],param.pattern[1].sprite_anime[1]);
			}
			yield return new WaitForSeconds(0.04f);
			
			if (param.pattern[1].sprite_anime[2] != "none") {
				setSprite(sprite_face_list_[1],param.pattern[1].sprite_anime[2]);
			}
			yield return new WaitForSeconds(0.07f);
		}
	}

	//ボイス口アニメ
	IEnumerator playMouthVoiceCoroutine(string in_voice) {
		
		FigureModelData.Param param = data_.param[type_];

		//ボイスの読み込み待ち
		while (true) {
			// Polls each frame until the sound controller accepts the voice for this character's
			// chara_id.
			if (game_system_.sound_ctrl.setVoiceLimit(data_.chara_id,in_voice)) {
				break;
			}
			
			yield return null;
		}

		while (true) {
			// While the voice reports volume, one mouth cycle runs at a time, and a new one starts
			// after the last clears its handle. When the voice falls silent, the cycle is cut off
			// and frame 0 is shown.
			if (game_system_.sound_ctrl.isVoiceVolume(in_voice)) {
				if (one_shot_enumerator_ == null) {
					one_shot_enumerator_ = oneShotCoroutine();
					StartCoroutine(one_shot_enumerator_);
				}
			}else{
				if (one_shot_enumerator_ != null) {
					StopCoroutine(one_shot_enumerator_);
					one_shot_enumerator_ = null;
				}

				if (param.pattern[1].sprite_anime[0] != "none") {
					setSprite(sprite_face_list_[1],param.pattern[1].sprite_anime[0]);
				}
			}

			yield return null;
		}
	}

	IEnumerator oneShotCoroutine() {
		
		FigureModelData.Param param = data_.param[type_];

		if (param.pattern[1].sprite_anime[0] != "none") {
			setSprite(sprite_face_list_[1],param.pattern[1].sprite_anime[0]);
		}
		yield return new WaitForSeconds(0.07f);

		if (param.pattern[1].sprite_anime[1] != "none") {
			setSprite(sprite_face_list_[1],param.pattern[1].sprite_anime[1]);
		}
		yield return new WaitForSeconds(0.04f);

		if (param.pattern[1].sprite_anime[2] != "none") {
			setSprite(sprite_face_list_[1],param.pattern[1].sprite_anime[2]);
		}
		yield return new WaitForSeconds(0.07f);

		// Clearing the handle lets the voice loop start the next cycle on a following frame.
		one_shot_enumerator_ = null;
	}


	//終了
	public	void	end() {
		// The sprites are not reassigned here, so they still reference the despawned atlas object
		// until loadAtlas runs again.
		if (atlas_ != null) {
	    	game_system_.pool_system.Despawn("Adventure",atlas_.transform);
	    	atlas_.gameObject.SetActive(false);
		    atlas_ = null;
		}
	}
}
