//
// Assets/Scripts/HomeMenuControl.cs
//
// Homeのキャラクター選択コンポーネント
//

using UnityEngine;

/// <summary>
/// Turns taps on home characters into a menu state change. Each tap reaches TapObject through the
/// touch system event. A valid tap starts the manager's selection animation, and when its alpha
/// wait calls back, the menu moves to the given state and the tapped character is put on top.
/// </summary>
public class HomeMenuControl : MenuPrefabBase {

	/////////////////////////////////////////////////////
	// プロパティ
	/////////////////////////////////////////////////////
	public static bool LoginBonus { set; get; }

	/////////////////////////////////////////////////////
	// メンバ変数
	/////////////////////////////////////////////////////
	private MapTouchSystemManager touch_system_ = null;
	private HomeCharacterManager  manager_		= null;
	private HomeCharacterControl  control_		= null;
	private HomeUIManager 		  ui_manager_	= null;
	
	// Use this for initialization
	void Start () {
		
		HomeMain main = MenuMainBase.current_scene_main as HomeMain;
					
		touch_system_ 				   = main.touch_system;
		ui_manager_ 				   = GameObject.Find("HomeUIManager").GetComponent<HomeUIManager>();
		touch_system_.enabled 		   = true;
		// The handler is subscribed here and removed in OnDestroy, so a destroyed menu stops
		// receiving taps.
		touch_system_.OnTapGameObject += TapObject;

		// ホーム内のキャラクター管理クラスを取得する
		manager_ = main.home_character_manager;
	}

	void OnDestroy () {
		if( touch_system_ != null ){
			touch_system_.OnTapGameObject -= TapObject;
		}
	}

	// オブジェクトタッチ時に呼ばれる
	void TapObject(GameObject obj) {

		ButtonSystem button_system = GameSystem.instance.button_system;

		// Taps are ignored while the login bonus flag is set, while buttons are not in the Normal
		// state, or before the UI animation has ended.
		if( LoginBonus == false && button_system.isButtonState( ButtonState.Normal ) && ui_manager_.is_anim_end ) {
				
			HomeCharacterCollider hccc = obj.GetComponent<HomeCharacterCollider>();
			if( hccc != null ){
		
				// Buttons are switched Off first, so later taps fail the Normal check above until
				// something else restores the state.
				button_system.state = ButtonState.Off;

				if( ui_manager_.in_launcher ){
					ui_manager_.PlayReverseAnimation();
				}

				// The tapped character's control is stored for TapModelCollBack, which runs later
				// from the alpha-wait coroutine.
				control_ = hccc.GetCharacterControl;
			
				// キャラクター管理クラスの選択演出開始要求
				manager_.AnimPlay();			
				// TapModelCollBack receives the message passed back by WaitAlpha and uses it as
				// the next state name.
				StartCoroutine(manager_.WaitAlpha( new HomeAlphaAnimationCallBack(TapModelCollBack), "model"));
				
			}
			
		}		
	}
	
	///<@summary>
	///キャラクター演出完了時の処理
	///</@summary>
	private void TapModelCollBack( string messeage ){

		// 状態破棄			
		NextState( messeage );		
		
		// ユーザの所有するオブジェクトの情報を入れ替える	
		manager_.SetCharacterTop(control_);
		
	}	
	private void TapCollBack(string messeage){

		// 状態破棄			
		NextState( messeage );		

	}
	/// <summary>
	/// Lets a button send its own GameObject through the same checks as a real tap.
	/// </summary>
	public void SetObject( GameObject button )
	{
		TapObject( button );
	}
}
