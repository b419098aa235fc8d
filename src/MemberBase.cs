/*
 * Generic base for menu screens that keeps one static instance of the concrete type T. Start ends
 * the loading display, starts loading menu sound effects and runs the overridable Initialize
 * coroutine. NextScene disables buttons and runs a fade-out sequence. That sequence waits on an
 * optional subclass-provided fade_out_callback, shows loading tips, clears pools and sounds,
 * switches scene, and re-enables buttons a frame later. AddAssetLoadInfo queues atlas loads whose
 * callbacks fill DicAtlas by atlas name.
 */
using UnityEngine;
using Common.UI;

using System.Collections;
using System.Collections.Generic;

public class MemberBase<T> : MenuMainBase where T : MemberBase<T> {
	protected static T instance_;
	public static T Instance{
		get{
			// Falls back to a scene search when Awake has not run yet, for example when another
			// object reads Instance before this one wakes.
			if( instance_ == null ){
				instance_ = FindObjectOfType<T>();
			}
			return instance_;
		}
	}
	/// <summary>
	/// A subclass may set this enumerator. FadeoutAfterNextScene yields it after the fade ends,
	/// holding the scene switch until it finishes.
	/// </summary>
	protected System.Collections.IEnumerator fade_out_callback;
	protected List<AssetsDataLoad.AssetsData> LoadAtlasList = new List<AssetsDataLoad.AssetsData>();

	protected Dictionary<string, UIAtlas> DicAtlas = new Dictionary<string, UIAtlas>();




	protected override void Awake(){
		base.Awake ();
		instance_ = (T)this;
	}
	protected override void Start(){
		base.Start ();
		GameSystem.instance.loading.end();	// ロード開始時の時点では遷移が挟まるので、始まりはここでstop

		// SEだけ先にロード開始
		GameSystem.instance.sound_ctrl.SoundDataLoadList("se/" , "sound_menu");


		StartCoroutine (Initialize ());
	}

	protected virtual IEnumerator Initialize(){
		fade_out_callback = null;
		yield break;
	}

	protected virtual IEnumerator FadeIn(){
		// ロードが終わるまで待つ
		GameSystem.instance.loading_tips_ctrl.stop();
		while( GameSystem.instance.loading_tips_ctrl.is_play ){
			yield return null;
		}
	}
	public virtual void NextScene( string scene_name ){
		// Buttons stay off for the whole transition, and FadeoutAfterNextScene switches them back
		// on.
		GameSystem.instance.button_system.state = Common.UI.ButtonState.Off;
		StartCoroutine( FadeoutAfterNextScene( scene_name ) );
	}

	public virtual void OnPush( GameObject sender ){ }

	protected override void EndCallBack () {
		GameSystem.instance.pool_system.DespawnAll ("Character");
		GameSystem.instance.pool_system.DespawnAll ("Adventure");
		GameSystem.instance.pool_system.DespawnAll ("Menu");
	}


	protected virtual IEnumerator FadeoutAfterNextScene( string scene_name ){
		Fade fade = GameSystem.instance.fade;

		fade.fade_out();
		// フェードが終わるまで待つ
		while ( !fade.is_end ) {
			yield return null;
		}

		if(fade_out_callback != null){
			yield return fade_out_callback;
		}
		LoadingTipsCtrl loading_tips_ctrl = GameSystem.instance.loading_tips_ctrl;
		// Loading tips are started, and the scene switch waits until they report playing, so the
		// change happens behind the loading screen.
		loading_tips_ctrl.play( Color.black , 201 , true);
		
		while ( !loading_tips_ctrl.is_play ) {
			yield return null;
		}

		// Character and Adventure pools are cleared only for these four destinations. For other
		// scenes those objects stay spawned, while the Menu pool is always cleared.
		if(scene_name == "Menu_Mission" ||
		   scene_name == "Home"||
		   scene_name == "Menu_Present"||
		   scene_name == "Menu_Profile"){
			GameSystem.instance.pool_system.DespawnAll ("Character");
			GameSystem.instance.pool_system.DespawnAll ("Adventure");
		}

		GameSystem.instance.pool_system.DespawnAll ("Menu");
		GameSystem.instance.sound_ctrl.SoundDataClear("sound_menu");
		GameSystem.instance.scene_ctrl.setScene( scene_name, false);
		yield return null;

		// 遷移直後にボタンのステートがリセットされてしまうので、次のフレームでOn
		GameSystem.instance.button_system.state = Common.UI.ButtonState.All;
	}

	protected virtual void ButtonSetting( ButtonMessage button , UIAtlas atlas , string spriteName , GameObject target = null , string funcName = "OnPush" ){
		button.functionName_	= funcName;
		// A null target sends the message to this screen's own object, which by default reaches
		// OnPush.
		button.target_ 			= target != null ? target : this.gameObject;
		if (atlas != null){
			button.sprite.atlas = atlas;
		}
		if( !string.IsNullOrEmpty ( spriteName )){
			// The same sprite is used for normal, pushed and released states, so the button has no
			// pushed-state image change.
			button.sprite.spriteName	= spriteName;
			button.push_off				= spriteName;
			button.push_on				= spriteName;
		}
		button.sprite.MakePixelPerfect ();
	}
	
	protected virtual AssetsDataLoad.AssetsData AddAssetLoadInfo( string path , string name , string atlasName , bool platform = true , bool end = false ){
		AssetsDataLoad.AssetsData temp = new AssetsDataLoad.AssetsData {
			path		= path,		// ファイルパス
			name		= name,		// ファイル名
			is_platform = platform,	// 対象が共有ファイルで無いかどうか
			is_end 		= end
		};

		temp.callback = delegate(AssetsDataLoad.AssetsData in_data){
			// Picks the loaded asset whose name equals atlasName and that is a GameObject, then
			// reads its UIAtlas component.
			GameObject go = in_data.assets_list.Find( (UnityEngine.Object _s) => { return _s.name == atlasName && _s is GameObject; }  ) as GameObject;
			UIAtlas atlas = go != null ? go.GetComponent<UIAtlas>() : null;

			if(atlas == null){
				Debug.LogWarning("Atlas is null : " + in_data.name);
			}

			// The entry is added even when the atlas is null, after the warning. Dictionary.Add
			// throws if the same atlasName is registered twice.
			DicAtlas.Add (atlasName, atlas);
		};

		LoadAtlasList.Add (temp);

		return temp;
	}
}
