/*
 * Member list screen built on MemberBase. Initialize makes WaitApiEnd the fade-out callback and
 * requests the full character list. On success it builds the list through MemberListManager,
 * optionally restores the page saved before opening a profile, fades in, and enables input and the
 * back key. OnPush and OnBackKey leave the screen. is_runnning_api_ is raised and cleared by
 * member cards during their API call.
 */
using UnityEngine;
using Common.UI;

using System.Collections;
using System.Collections.Generic;
using System;

public class MemberMain : MemberBase<MemberMain> {

	[Space(10)]
	public MemberListManager memberListManager;		// キャラクター一覧の表示を司る

    [SerializeField]
    private ButtonMessage memberToViewButton;       // キャラクタービュー　録に移動するためのボタン

    public UIAtlas MemberAtlas;

	[SerializeField]
	private List<GameObject> button_list_ = new List<GameObject>();

	protected override void EndCallBack () {
		foreach( var button in button_list_ ){
			button.SetActive( false );
		}

		base.EndCallBack ();
	}

	protected override IEnumerator Initialize(){
		base.Initialize();

		// Any NextScene from this screen waits on is_runnning_api_ after fading out, so a card's
		// reset API call can finish before the scene changes.
		fade_out_callback = WaitApiEnd();

		GameSystem.instance.button_system.state = Common.UI.ButtonState.Off;

		System.GC.Collect();

		bool list_ready = false;
		yield return StartCoroutine(CharaDataRequestCoroutine(
			(success)=>{
				list_ready = success;
				if(!success){
					memberToViewButton.gameObject.SetActive(false);
				}
			}
        ));
		// Card colliders stay off during the optional page jump and the fade-in, and are enabled
		// only afterwards.
		if(list_ready)
			memberListManager.SetMemberColliderActive(false);
		if(GameSystem.instance.data_system.menu_system.isProfileBack){
			GameSystem.instance.data_system.menu_system.isProfileBack = false;
			// The one-frame wait lets the newly built list settle before jumping to the saved
			// page.
			yield return null;
			if(list_ready)
				memberListManager.JumpIndex(GameSystem.instance.data_system.menu_system.MemberGroupIndex);
			yield return new WaitForSeconds(0.2f);
		}
		// Cleared after use, so the next entry without a profile return starts on the first page.
		GameSystem.instance.data_system.menu_system.MemberGroupIndex = 0;

		yield return StartCoroutine(FadeIn());

		if(list_ready)
			memberListManager.SetMemberColliderActive(true);
		var button_system = GameSystem.instance.button_system;

		button_system.back_key.enabled = true;
		// The back key handler is pushed here and popped in OnBackKey, so each screen entry
		// registers it once.
		button_system.back_key.Push(OnBackKey);

		button_system.state = Common.UI.ButtonState.Normal;

		// LoadingTipsコールバック呼んで下さい
		GameSystem.instance.tutorial_system.Call_OnCommunicationEnded("MemberMain_Loading_Ended");
	}

	void OnBackKey(){
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0003" , false);

		var button_system = GameSystem.instance.button_system;

		// Back navigation goes through the state controller with "BackButton" rather than
		// NextScene.
		state_manager_.main_state_controller.NextCallback("BackButton");

		button_system.back_key.Pop();
		button_system.back_key.enabled = false;
	}

	private IEnumerator CharaDataRequestCoroutine(Action<bool> callback){

		WebClient.API.character.getCharacterListResponse	success_	= null;
		WebClient.API.ErrorClass							failure_	= null;

		// コールバックにラムダ式を登録
		getAllCharacterListAPI api = new getAllCharacterListAPI();
		api.on_succeeded += delegate(WebClient.API.character.getCharacterListResponse res_success) {
			success_ = res_success;
		};
		api.on_failed += delegate(WebClient.API.ErrorClass res_failure) {
			failure_ = res_failure;
		};

		// リクエスト開始
		api.Request();

		// どっちかのレスポンスが届くまでコルーチンで待つ
		while (success_ == null && failure_ == null) {
			yield return new WaitForEndOfFrame();
		}

		// null判定でエラーか判断
		if (success_ != null) {

			// The list is built only when MemberAtlas is assigned, because member cards take their
			// badge sprites from it. Without the atlas the callback reports failure.
			if(MemberAtlas != null)
            {
				memberListManager.SetMemberInfo(success_.character_data);
				memberListManager.InstantiateMembers();

                ButtonSetting(memberToViewButton, MemberAtlas, "member_button_icon_admiration_png");
                callback( true );
            }
            else
                callback(false);

        }
		else if (failure_ != null) {
			Debug.Log("CharaDataRequest Error : " + ((failure_ == null)?"null":failure_.message));
			callback( false );
		}
		// どっちもnullだったらなんかのバグ
		else {
			Debug.Log("CharaDataRequest Error : Unknown");
			callback( false );
		}
    } 

	public override void OnPush( GameObject sender ){
		
		// Only the view-mode button, matched by its object name, leads anywhere. Other senders are
		// ignored.
		if(sender.name == "MemberToViewModeButton"){
			GameSystem.instance.sound_ctrl.PlaySE("se_co_0002" , false);

			NextScene( "Menu_ViewCharacter" );
		}
        
    }

    public bool is_runnning_api_ = false;
    public System.Collections.IEnumerator WaitApiEnd()
    {
        // Checks the flag each frame and ends as soon as it is false. If no API call is running,
        // it ends at once.
        while (is_runnning_api_)
            yield return null;
    }
}
