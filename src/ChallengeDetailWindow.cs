/*
 * Shows the detail popup for one challenge, built from the detail data held on the challenge main
 * object. On each spawn from the pool it first despawns the icon and fade objects from the last
 * showing. It then spawns new ones, lays out one or two buttons by the detail status, fills the
 * labels, plays the open animation and registers the back key. Either button runs CloseWindow,
 * which reverses the animation, pops the back key handler and moves to the state the button chose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChallengeDetailWindow : MenuPrefabBase 
{
	/// <summary>
	/// メイン
	/// </summary>
	ChallengeMain main_;

	/// <summary>
	/// プレートマネージャー
	/// </summary>
	ChallengePlateManager plate_manager_;

	/// <summary>
	/// ラベルを動かす用のTransform
	/// </summary>
	[SerializeField] Transform info_texts_;
	
	/// <summary>
	/// ウインドウ詳細表示の詳細データ宣言
	/// </summary>
	ChallengeDetailData detail_data_;

	/// <summary>
	/// プール
	/// </summary>
	PoolSystem pool_;

	/// <summary>
	/// オブジェクトスポーン用
	/// </summary>
	[SerializeField] Transform spawn_menu_fade_;
	/// <summary>
	/// メニューフェード
	/// </summary>
	private MenuFade menu_fade_;

	/// <summary>
	/// ウィンドウ制御アニメーション用
	/// </summary>
	[SerializeField] ScaleAnimation scale_anim_;

	/// <summary>
	/// ウインドウ詳細表示用アイテムアイコンSpawn用
	/// </summary>
	[SerializeField] Transform spawn_common_icon_;
	/// <summary>
	/// These hold the pooled icon from the last OnSpawned, so Reset can return it to the pool
	/// before a new one is spawned.
	/// </summary>
	private Transform spawn_;
	private MenuCommonIcon common_icon_;

	/// <summary>
	/// This is shown only for detail status 5, over the grayed reward icon.
	/// </summary>
	[SerializeField] GameObject get_icon_;

	[SerializeField] UILabel top_text_;
	[SerializeField] UILabel detail_text_;
	[SerializeField] UILabel progress_text_;
	[SerializeField] UILabel status_text_;

	[SerializeField] UILabel item_count_;

	/// <summary>
	/// This vertical offset for the text block is used only for statuses 0 to 2; the other statuses
	/// put the block back at zero.
	/// </summary>
	[SerializeField] float info_text_pos_y_;

	/// <summary>
	/// ボタン座標
	/// </summary>
	Vector3 ok_button_xpos_ = new Vector3();

	/// <summary>
	/// Both positions are read once in Awake, so the two-button layout can restore them after the
	/// single-button layout has centered button 0.
	/// </summary>
	Vector3 no_button_xpos_ = new Vector3();
	
	/// <summary>
	/// ボタンリスト
	/// </summary>
	[SerializeField,Space(10f)] List<GameObject> button_list_ = new List<GameObject>(); 
	
	/// <summary>
	/// ラベルリスト
	/// </summary>
	[SerializeField] List<UILabel> button_label_list_ = new List<UILabel>(); 

	/// <summary>
	/// PushNoButton or PushYesButton chooses these, and CloseWindow applies them once the close
	/// animation ends.
	/// </summary>
	string state_name_ = string.Empty;

	ButtonState button_state_ = ButtonState.All;
	// ==============================
	// 宣言閉じ

	///////////////////////////////////////////////////////////////////////////
	// 起動時初期化
	void Awake()
	{
		// Index 0 is the no or ok button and index 1 the yes button. Their positions are captured
		// here, before any layout moves them.
		no_button_xpos_ = button_list_[0].transform.localPosition;
		ok_button_xpos_ = button_list_[1].transform.localPosition;
		pool_ = GameSystem.instance.pool_system;
	}

	///////////////////////////////////////////////////////////////////////////
	// 生成イベント
	void OnSpawned()
	{
		// The window is reused from the pool, so objects spawned on the previous showing are
		// despawned first.
		Reset();

		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0006" );

		var main_obj = GameObject.Find( "MenuChallengeMain" );
		main_ = main_obj.GetComponent<ChallengeMain>();
		// This object is shared with the main object, so in-place changes made by SetDetailData,
		// such as clamping the points, show up there too.
		detail_data_ = main_.detail_data_;

		// 魔法陣
		var magic_circle = pool_.Spawn( "Menu", spawn_menu_fade_, Vector3.zero, Quaternion.identity, this.transform.parent );

		// A pooled object keeps its old transform, so position and scale are set again.
		magic_circle.localPosition = Vector3.zero;
		magic_circle.localScale = Vector3.one;

		// アニメーション
		menu_fade_ = magic_circle.GetComponent<MenuFade>();

		spawn_ = pool_.Spawn( "Menu",
		                           	   spawn_common_icon_, 
		                           	   Vector3.zero, 
		                           	   Quaternion.identity,
		                           	   this.transform );
		spawn_.localPosition = new Vector3( 0, -50.0f, 0 );
		spawn_.localScale = Vector3.one;
		spawn_.gameObject.SetActive( false );
		// Turning the icon off and on runs its disable and enable handlers again for this reuse.
		spawn_.gameObject.SetActive( true );
		common_icon_ = spawn_.GetComponent<MenuCommonIcon>();
		common_icon_.SetIconScale( 128, 128 );
		common_icon_.SetIconDepth( 8 );
		// The color is reset to white because a reused icon may still be gray from an earlier
		// status 5 showing.
		common_icon_.SetColor(Color.white);

		// idをicon_idに設定
		common_icon_.SetIcon( detail_data_.reward_id_ );
		item_count_.text = detail_data_.reward_cnt_.ToString();

		var text_manager = GameSystem.instance.text_manager;
		// Statuses 0, 1, 2 and 5 get a single ok button centered at x 0. Every other status shows
		// no on the left and yes on the right, at the positions captured in Awake.
		if(detail_data_.detail_status_ == 0 ||
           detail_data_.detail_status_ == 1 ||
           detail_data_.detail_status_ == 2 ||
			detail_data_.detail_status_ == 5)
		{
			button_list_[1].SetActive( false );
			button_list_[0].transform.localPosition = new Vector3( 0,no_button_xpos_.y, 0 );
			button_label_list_[0].text = text_manager.GetTextData("ok").text;

			if(detail_data_.detail_status_ == 5)
			{
				common_icon_.SetColor( Color.gray );
				info_texts_.localPosition = new Vector3( 0, 0, 0 );
				get_icon_.SetActive( true );
			}
			else
			{
				info_texts_.localPosition = new Vector3( 0, info_text_pos_y_, 0 );
				get_icon_.SetActive( false );
			}
		}
		else
		{
			button_list_[1].SetActive( true );
			button_list_[0].transform.localPosition = new Vector3( no_button_xpos_.x, no_button_xpos_.y, 0 );
			button_list_[1].transform.localPosition = new Vector3( ok_button_xpos_.x, ok_button_xpos_.y, 0 );
			info_texts_.localPosition = new Vector3( 0, 0, 0 );
			button_label_list_[0].text = text_manager.GetTextData("no").text;
			button_label_list_[1].text = text_manager.GetTextData("yes").text;
			get_icon_.SetActive( false );
		}

		// This fills the title, description, progress and status labels from the shared data.
		SetDetailData( detail_data_ );

		StartCoroutine( WaitOpenAnimation() );

		// The back key acts as the no button. CloseWindow pops this handler after the close
		// animation.
		GameSystem.instance.button_system.back_key.Push( () =>
		{
			PushNoButton();
		});
	}

	// 詳細情報取得
	private void SetDetailData( ChallengeDetailData data )
	{
		var text_manager = GameSystem.instance.text_manager;
		TextManager.TextData text_data = null;
		status_text_.enabled = true;
		
		// A null title or text falls back to a fixed placeholder string; an empty string is shown
		// as it is.
		if(data.title_ == null)
		{
			top_text_.text = "チャレンジ_タイトル";
		}
		else
		{
			top_text_.text = data.title_;
		}
		
		if(data.text_ == null)
		{
			detail_text_.text = "チャレンジ説明文";
		}
		else
		{
			detail_text_.text = data.text_;
		}

		// This clamps the shared data in place, so 15 of 10 points becomes 10 and is shown as
		// (10/10).
		if(data.current_point_ > data.need_point_)
		{
			data.current_point_ = data.need_point_;
		}
		
		progress_text_.text = "（" + data.current_point_.ToString() + "/" + data.need_point_.ToString() + "）";
		
		
		// Statuses 0 to 2 hide the status label and 3 or 4 show the confirmation text. Any other
		// value, 5 included, shows the receipt text.
		if(data.detail_status_ == 0 ||
           data.detail_status_ == 1 ||
           data.detail_status_ == 2 )
		{
			status_text_.enabled = false;
		}
		else if(data.detail_status_ == 3 || data.detail_status_ == 4)
		{
			text_data = text_manager.GetTextData("challenge_confirmation");
			status_text_.text = text_data.text;
		}
		else
		{
			text_data = text_manager.GetTextData("challenge_receipt");
			status_text_.text = text_data.text;
		}
	}
	
	public void PushNoButton()
	{
		ButtonSystem button_system = GameSystem.instance.button_system;
		// The back key is disabled at once so a second press cannot start another close. The
		// callback turns it back on after NextState.
		button_system.back_key.enabled = false;
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0003" );
		state_name_ = "BackState";
		button_state_ = ButtonState.Normal;
		
		GameSystem.instance.coroutine_manager.Run( CloseWindow( () => 
		{
			button_system.back_key.enabled = true;
		}));
	}
	
	public void PushYesButton()
	{
		GameSystem.instance.button_system.back_key.enabled = false;
		// No callback is passed here, so the back key stays disabled after the state change.
		state_name_ = "GetItem";
		button_state_ = ButtonState.Normal;
		
		GameSystem.instance.coroutine_manager.Run( CloseWindow( null ) );
	}
	
	// ウィンドウ開く処理コルーチン
	private System.Collections.IEnumerator WaitOpenAnimation()
	{
		// アニメーション再生
		scale_anim_.play();
		// Opening plays the scale forward with fade_out; CloseWindow mirrors this with reverse and
		// fade_in.
		menu_fade_.fade_out( 0 );

		// Buttons stay off until both animations report their end.
		GameSystem.instance.button_system.state = ButtonState.Off;

		// 終了待機
		while(true)
		{
			if (scale_anim_.isEnd() && menu_fade_.is_end )
				break;

			yield return null;
		}

		yield return null;

		// The plate manager is found by object name once and then cached across showings.
		if(plate_manager_ == null)
		{
			// プレートマネージャー検索
			var manager_obj = GameObject.Find( "PlateManager" );
			plate_manager_ = manager_obj.GetComponent<ChallengePlateManager>();
		}

		// This needs a plate to have been pushed first, since RemoveNewList uses the plate and
		// entry stored by that push.
		plate_manager_.RemoveNewList();
		GameSystem.instance.button_system.state = ButtonState.Window;
		GameSystem.instance.button_system.back_key.enabled = true;
	}
	
	/// <summary>
	/// ウィンドウ終了処理
	/// </summary>
	public System.Collections.IEnumerator CloseWindow( System.Action close_call_back )
	{
		GameSystem.instance.button_system.back_key.enabled = false;

		// アニメーション再生
		scale_anim_.reverse();
		menu_fade_.fade_in( 0 );

		while(true)
		{
			if (scale_anim_.isEnd() && menu_fade_.is_end )
				break;
			
			yield return null;
		}

		yield return null;

		// This removes the handler pushed in OnSpawned.
		GameSystem.instance.button_system.back_key.Pop();
		// button_state_ starts as All; both push methods set it to Normal before starting this
		// coroutine.
		GameSystem.instance.button_system.state = button_state_;
		NextState( state_name_ );

		// The callback runs one frame after the state change.
		yield return null;

		// コールバック変数がnull以外だったら
		if(close_call_back != null)
		{
			close_call_back();
		}
	}

	/// <summary>
	/// リセット処理
	/// </summary>
	private void Reset()
	{
		// These are null only before the first showing; after that they point at the objects
		// spawned last time.
		if(spawn_ != null)
		{
			pool_.Despawn( "Menu", spawn_, 0 );
		}
		
		if(menu_fade_ != null)
		{
			pool_.Despawn( "Menu", menu_fade_.transform, 0 );
		}
	}
}
