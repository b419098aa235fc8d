/*
 * Fetches one character's viewable costumes, accessories and poses with its own request object
 * instead of MenuAPIBase, and mirrors them into user_param. Init installs Success and Failure as
 * the handlers and clears the flags, so it must run before Request. Callers poll is_start, is_end
 * and is_error. Request raises is_start, Success lowers it and raises is_end, and Failure raises
 * is_error and is_end but leaves is_start set. character_id_ carries the requested id from Request
 * into Success and into Failure's retry.
 */
using System;
using System.Collections.Generic;

// ユーザー情報取得API
public class getViewCostume {

	public Action call_back_ = null;

    private WebClient.API.character.getPauseDataAPI API_ = new WebClient.API.character.getPauseDataAPI();
    private string session_id_ = string.Empty;
	private int    character_id_;
	private bool   is_end_;
	private bool   is_start_;
	private bool   is_error_;

    public bool is_end
    {
        get { return is_end_; }
    }

    public bool is_error
    {
        get { return is_error_; }
    }

    public bool is_start
    {
        get { return is_start_; }
    }

    public void Init()
	{
		API_.success_handler = new WebClient.APIRequest<WebClient.API.character.getPauseDataResponse>.SuccessHandle(Success);
		API_.failure_handler = new WebClient.APIRequest<WebClient.API.character.getPauseDataResponse>.FailureHandle(Failure);

		is_start_ = false;
		is_end_   = false;
		is_error_ = false;
	}

	public void Request(int character_id)
	{
		is_start_ = true;

		// The session id is read anew from user_param on each call, so a retry uses whatever is
		// current.
		session_id_ = GameSystem.instance.data_system.user_param.session_id;

		character_id_ = character_id;
        // リクエスト
        GameSystem.instance.request_check_intimacy = true;
        GameSystem.instance.request_get_all_inventory = true;
        GameSystem.instance.request_get_package_list = true;
        GameSystem.instance.request_get_user_data = true;
        API_.Request(session_id_, character_id_);
	}


	//------------------------------------------------------


    // APIリクエスト成功時の処理
	public void Success(WebClient.API.character.getPauseDataResponse res)
    {
		// A result of 0 is only logged; the lists below are still applied.
		if ( res.result == 0 )
		{
			UnityEngine.Debug.Log("データにエラーがありそうです");
		}

		// When the lookup finds an entry, its id list is cleared and refilled; otherwise a new
		// entry for this character is added. Either way, the cached ids match the latest response.
		ViewCostumeParam costume = GameSystem.instance.data_system.user_param.get_view_costume_data ( character_id_ );
		if ( costume == null )
		{
			costume                 = new ViewCostumeParam();
			costume.character_id    = character_id_;
			costume.costume_id      = new List<int>();
			
			GameSystem.instance.data_system.user_param.view_costume_list.Add ( costume );
		}
		else
		{
			costume.costume_id.Clear();
		}
		
		foreach ( var c in res.costume_list )
		{
			costume.costume_id.Add ( c );
		}

		// Accessories follow the same find-or-create rule in their own list.
		ViewCostumeParam accesorie = GameSystem.instance.data_system.user_param.get_view_accessorie_data ( character_id_ );
		if ( accesorie == null )
		{
			accesorie                 = new ViewCostumeParam();
			accesorie.character_id    = character_id_;
			accesorie.costume_id      = new List<int>();
			
			GameSystem.instance.data_system.user_param.view_accessorie_list.Add ( accesorie );
		}
		else
		{
            accesorie.costume_id.Clear();
		}
		
		foreach ( var a in res.accesary_list )
		{
			accesorie.costume_id.Add ( a );
		}

		// pose_list is not kept per character; it is cleared and replaced with the pause ids from
		// this response.
		GameSystem.instance.data_system.user_param.pose_list.Clear();
		foreach ( var p in res.pause_list )
		{
			GameSystem.instance.data_system.user_param.pose_list.Add ( p.pause_id );
		}

		// The flags change before the callback runs, so a callback that polls is_end already sees
		// true.
		is_end_   = true;
		is_start_ = false;
		
		if ( call_back_ != null )
		{
			call_back_();
		}
    }

    // APIリクエスト失敗時の処理
    public void Failure( WebClient.API.ErrorClass in_error )
    {
 		UnityEngine.Debug.Log( tm.Extensions.StringExtensions.Red( "error" ) );
		is_error_ = true;
		is_end_   = true;

        // Failure sends the request again with the same character once the player has pressed OK on
        // the failure popup, as the menus' API calls do; is_error_ and is_end_ stay true unless Init
        // runs again.
        PopupSystem popup = GameSystem.instance.popup_system;
        PopupParam param = new PopupParam();
        param.popup_mode_ = PopupMode.Error;
        param.header_text_key_ = "common_API_failed";
        param.popup_text_key_ = "common_API_ask_retry";
        param.ok_call_back_ = () => popup.Close( () => Request (character_id_) );
        popup.param_ = param;
        popup.OpenWindow();
    }
}
