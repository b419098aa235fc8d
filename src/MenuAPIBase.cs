/*
 * Shared request lifecycle for menu APIs. Each subclass supplies a response type and a request
 * type, and this base owns the request object, stores the outcome and reports it. A subclass
 * Request calls Initialize and then API_.Request, and the request object later calls Success or
 * RecieveError. Success records the response and fires on_end and then on_succeeded. Errors show
 * either a retry popup or a message popup; closing the message popup runs Failure, which records
 * error_info and fires on_end and then on_failed. is_end and WaitForEnd let coroutines wait for
 * either outcome, and GoTitle sends the game back to the Opening scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using LitJson;
using UnityEngine;
using tm.Extensions;
using WebClient;
using WebClient.UIAPI;
using API = WebClient.API;

/* ======================================================================== */
/*  MenuAPIBase API共通処理													*/
/* ======================================================================== */
public abstract class MenuAPIBase<TRes, T_API> : I_APICommon, I_APIResponse<TRes>
	where TRes	: WebClient.Struct.ApiStructBase
	where T_API	: WebClient.AppAPIRequest<TRes>, new()
{
	/* ------------------------------------------------------------------------ */
	/*  変数																	*/
	/* ------------------------------------------------------------------------ */
	// APIエンド通知
	public delegate void NoArgVoidDelegate();
	public event NoArgVoidDelegate		on_end;
	// APIハンドル
	protected T_API						API_;
	public event WebClient.APIRequest<TRes>.SuccessHandle on_succeeded;
	public event WebClient.APIRequest<TRes>.FailureHandle on_failed;
	public event NoArgVoidDelegate		on_retry_canceled;

	/* ------------------------------------------------------------------------ */
	/*  プロパティ																*/
	/* ------------------------------------------------------------------------ */
	/// <summary>
	/// 結果が正しく返ってきているか、エラーが返ってきているかを問わず
	/// APIコミュニケーションが完了しているかどうか。
	/// </summary>
	public bool is_end
	{
		// Initialize clears both fields, so after a new Request this stays false until that
		// request's Success or Failure runs, including the whole time a retry popup is open.
		get{ return response!=null || error_info!=null; }
	}

	public bool is_error
	{
		get{ return error_info!=null; }
	}

        public WebClient.Struct.ApiStructBase uncasted_response {
            get{ return response as WebClient.Struct.ApiStructBase; }
        }

        public TRes response {get; private set;}

        public WebClient.API.ErrorClass error_info {get; private set;}

        public float recieved_time {get; private set;}

        public CustomYieldInstruction WaitForEnd()
        {
            // Unity's WaitUntil re-evaluates is_end each frame, so a coroutine yielding this
            // resumes on the first frame after a reply or error has been recorded.
            return new WaitUntil( () => is_end );
        }

	public MenuAPIBase()
	{
		// The constructor's request object has no NotifyCommunicationEnded or go_title_delegate.
		// Initialize replaces it, so requests sent through the subclasses' Request methods use the
		// fully wired instance.
		API_ = new T_API();
		API_.success_handler += Success;
		API_.failure_handler += RecieveError;
	}
    
	/** <summary>
	 * 初期化
	 * </summary>
	 */
	protected virtual void Initialize()
	{
		response = null;
		error_info = null;
		recieved_time = 0.0f;
		// A fresh request object on each call means every handler is attached to it exactly once.
		// Adding to the old API_ again would stack duplicate Success calls.
		API_ = new T_API();
		API_.success_handler += Success;
		API_.success_handler += NotifyCommunicationEnded;
		API_.failure_handler += RecieveError;
		API_.go_title_delegate = GoTitle;
	}

    // 成功時のOnEnd通知
	protected void NotifyCommunicationEnded(TRes response)
	{
		// Reports the concrete subclass name, such as questStartAPI, to the tutorial system. It is
		// subscribed after Success, so it runs once the response is stored and the events have
		// fired.
		GameSystem.instance.tutorial_system.Call_OnCommunicationEnded(this.GetType().Name);
	}


        protected virtual void Success(TRes response)
        {
            this.response = response;
            recieved_time = Time.unscaledTime;

            // on_end fires before on_succeeded, so end listeners cannot rely on any work that
            // on_succeeded handlers do.
            if(on_end != null) on_end();

            // ハンドル
            if(on_succeeded != null)
                on_succeeded( response );

            // Runs after all listeners, using the reply's info_time.
            DataSystem.SaveNoticeFlag(response.info_time, false);
        }

        /** 
         * <summary>ネットワークのエラーを受け取る
         * </summary>
         */
        private void RecieveError(WebClient.API.ErrorClass in_error)
        {
            LogOnError(in_error);
            // Error command 3 goes to the retry popup and never reaches Failure, so error_info
            // stays null and is_end stays false. Every other command shows the server's message
            // and calls Failure only after that popup closes.
            if(in_error.command == 3)
            {
                CommunicationFailedReaction();
            }
            else
            {
                OpenErrorReasonPopup(in_error);
            }
        }

        private void OpenErrorReasonPopup(API.ErrorClass in_error)
        {
            var param = new PopupParam();
            param.popup_mode_ = global::PopupMode.Normal;
            // エラーを表示するときはレベルに関わらずここで作った文言を使う
            param.header_fixed_text_ = " ";
            // The body shows the server's message as it is, under a header fixed to a single
            // space.
            param.popup_fixed_text_ = in_error.message;

            param.ok_call_back_ = popup_system.Close;
            // Deferring Failure to the end of the close animation keeps is_end false while the
            // message is on screen. WaitForEnd callers therefore resume only after the popup is
            // dismissed.
            param.end_animation_call_back_ = () => Failure( in_error );
            popup_system.param_ = param;
            popup_system.OpenWindow();
        }

        /// <summary>
        /// エラー時のハンドル
        /// </summary>
        protected virtual void Failure(API.ErrorClass in_error)
        {
            // Subclasses override this and call base first, so their own state changes happen
            // after on_end and on_failed have fired.
            error_info = in_error;
            recieved_time = Time.unscaledTime;

            if(on_end != null) on_end();

            //ハンドル
            if(on_failed != null)
                on_failed( in_error );
        }

        protected virtual void CommunicationFailedReaction()
	{
            var param = new PopupParam();
            param.popup_mode_ = global::PopupMode.Error;

                // Declared before the lambda and assigned after it. The lambda captures the
                // variable rather than its value, so it holds RetryAPI by the time OK is pressed.
                WindowCallBack on_completely_closed = null;
		
		// 再送信コールバック
                param.ok_call_back_ = () =>
		{
			popup_system.Close( on_completely_closed );
		};
		
                var reachability = Application.internetReachability;
                // Both branches set the same header and retry callback; only the body text key
                // differs, depending on whether the device reports any network reachability.
                if( reachability == NetworkReachability.NotReachable )
		{
			param.header_text_key_ = "common_API_failed";
			param.popup_text_key_  = "common_API_no_network";
                        on_completely_closed = this.RetryAPI;
		}
                else
		{
			param.header_text_key_ = "common_API_failed";
			param.popup_text_key_  = "common_API_timeout";
                        on_completely_closed = this.RetryAPI;
		}
		
                popup_system.param_ = param;
                popup_system.OpenWindow();
	}

        /// <summary>
        /// タイトルに戻る
        /// </summary>
        protected virtual void GoTitle()
        {
            GameSystem.instance.coroutine_manager.Run( GoTitleTransition() );
        }

        protected virtual IEnumerator GoTitleTransition()
        {
            var loading_tips_ctrl = game_system.loading_tips_ctrl;
            // Waits frame by frame for the tips display to stop before tearing down the other
            // loading indicators.
            if(loading_tips_ctrl.is_play == true)
            {
                loading_tips_ctrl.stop();
                while(loading_tips_ctrl.is_play) yield return null;
            }
            game_system.now_loading.stop();
            game_system.loading.end();
            game_system.connecting_ctrl.stop();
            {
                MenuStateController controller;
                // In the Home scene the MenuStateController is reached through HomeScene's home
                // instance. In any other scene it is searched for among the scene's root objects.
                if(game_system.scene_ctrl.current_scene.name_ == "Home")
                {
                    var home_root = Utility.GetComponentInGroup<HomeScene>(Utility.RootObjectsOfScene);
                    controller = home_root.home_instance.menu_state_controller;
                }
                else
                    controller = Utility.GetComponentInGroup<MenuStateController>(Utility.RootObjectsOfScene);

                if(controller != null)
                    controller.NextScene("Opening",0,200);
                else
                {
                    // With no controller found, the scene fades to Opening directly and every
                    // pooled object except popups is despawned.
                    game_system.scene_ctrl.setSceneFade("Opening",null,true);
                    game_system.pool_system.DespawnAllWithoutPopup();
                }
            }
            yield break;
        }

	protected void RetryAPI()
        {
            // Re-sends on the current API_ without calling Initialize, so the stored response and
            // error state are left as they were.
            API_.RetryCommunication();
        }

	protected void LogOnRequest(params object[] args)
	{
	}

	protected virtual void LogOnEnd(bool is_succeeded)
	{
		var result = "API : " + this.ToString() + " is ";
		if(is_succeeded)
			UnityEngine.Debug.Log((result + "succeeded.").Blue().Large());
		else
			UnityEngine.Debug.Log((result + "failed.").Red().Large());
	}

	protected virtual void LogResponse(TRes response)
	{
		// Only types marked with LogSelector are logged here. by_json prints LitJson output;
		// otherwise a formatted object dump is written at warning level.
		var attribute = System.Attribute.GetCustomAttribute(this.GetType(), typeof(LogSelector));
		var selector  = attribute as LogSelector;
		if(selector == null) return;
		
		if(selector.by_json)
		{
			Debug.Log(LitJson.JsonMapper.ToJson(response));
		}
		else
		{
			StringBuilder sb = new StringBuilder();
			Utility.ObjectToFormated(sb, response, true);
			Debug.LogWarning(sb.ToString());
		}
		
	}

	protected virtual void LogOnError(WebClient.API.ErrorClass in_error)
	{
		Debug.Log(this.GetType().Name + " Failed.");
		Debug.Log("API Error code = " + in_error.code + " / msg = " + in_error.message);
	}


	protected string session_id { get{ return GameSystem.instance.data_system.user_param.session_id; } }

	protected GameSystem	game_system		{ get { return GameSystem.instance; } }
	private PopupSystem		popup_system	{ get { return GameSystem.instance.popup_system; } }
}
