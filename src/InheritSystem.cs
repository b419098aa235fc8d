/*
 * Links game data to an account through an OAuth authorization-code flow shown in the in-game web
 * view. inherit and entry open the same authorize URL; when the web view reaches the redirect
 * scheme, the code is cut from the message, exchanged for tokens at the token endpoint, and the
 * access token goes to inheritAPI for inherit or, with the user's session id, to registerAPI for
 * entry. After a success popup is confirmed is_end turns true, and closing the web view also ends
 * the flow. Both flows share is_end_, is_error_ and inherit_param_, so run one at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UtilityAssembly;
using LitJson; 
using tm;

public class InheritSystem : MonoBehaviour { 

	private bool is_inherit_;
	public bool is_inherit { get {return is_inherit_;} }

	private bool is_error_;
	public bool is_error { get {return is_error_;} }

	private bool is_end_;
	public bool is_end { get {return is_end_;} }

	private bool is_inherit_popup_end_;
	private bool is_entry_popup_end_;

	private GameSystem game_system_;

	private PopupSystem popup_system_;

	//##########################################################################
	private string GRANT_TYPE = "authorization_code";
	private string CLIENT_ID = "YOUR_CLIENT_ID";
	private string CLIENT_SECRET = "YOUR_CLIENT_SECRET";
	private string REDIRECT_SCHEMA = "unity:token";

	/// <summary>
	/// The format slots are client id, URL-escaped redirect scheme and a dummy value; these
	/// relative paths are appended to data_system.aterm_url.
	/// </summary>
	private string LOGIN_URL = "oauth/authorize?client_id={0}&response_type=code&state=a&scope=&redirect_uri={1}&dummy={2}";
	private string CODE_URL = "oauth/token?code={0}&state=a";
	private string ZALTEVIK_URL = "oauth/token";

	private inheritAPI inherit_api_ = new inheritAPI();
	private registerAPI register_api_ = new registerAPI();

	private InheritParam inherit_param_ = new InheritParam();


	//##########################################################################

	private string LoginURLByPage()
	{
		DataSystem data_system = game_system_.data_system;
		return string.Format(data_system.aterm_url+LOGIN_URL,CLIENT_ID);
	}

	private string InheritURLBySchema()
	{
		DataSystem data_system = game_system_.data_system;
		// DateTime.Now.Ticks fills the dummy parameter, so each call yields a different URL;
		// EntryURLBySchema builds the same one.
		return string.Format(data_system.aterm_url+LOGIN_URL,CLIENT_ID,WWW.EscapeURL(REDIRECT_SCHEMA),System.DateTime.Now.Ticks);
	}

	private string EntryURLBySchema()
	{
		DataSystem data_system = game_system_.data_system;
		return string.Format(data_system.aterm_url+LOGIN_URL,CLIENT_ID,WWW.EscapeURL(REDIRECT_SCHEMA),System.DateTime.Now.Ticks);
	}

	private string CodeURL(string code)
	{
		DataSystem data_system = game_system_.data_system;
		return string.Format(data_system.aterm_url+CODE_URL,code);
	}

	//##########################################################################
	void Start()
	{
		game_system_ = GameSystem.instance;
		popup_system_ = game_system_.popup_system;		
	}
	//##########################################################################
	private void InheritPopup()
	{
		is_inherit_popup_end_ = false;
		PopupParam popup_param = new PopupParam();
		popup_param.header_fixed_text_ = string.Empty;
		popup_param.popup_text_key_ = "common_inherit_end";
		popup_param.ok_call_back_ = CallBackInheritPopup;
		popup_param.popup_mode_ = PopupMode.Normal;

		popup_system_.param_ = popup_param;
		popup_system_.OpenWindow();
	}

	private void CallBackInheritPopup()
	{
		popup_system_.Close();
		is_inherit_popup_end_ = true;
	}
	//##########################################################################
	//##########################################################################

  	private void EntryPopup()
	{
		is_entry_popup_end_ = false;
		PopupParam popup_param = new PopupParam();
		popup_param.header_fixed_text_ = string.Empty;
		popup_param.popup_text_key_ = "common_inherit_entry_end";
		popup_param.ok_call_back_ = CallBackEntryPopup;
		popup_param.popup_mode_ = PopupMode.Normal;

		popup_system_.param_ = popup_param;
		popup_system_.OpenWindow();
	}

	private void CallBackEntryPopup()
	{
		popup_system_.Close();
		is_entry_popup_end_ = true;
	}

	//##########################################################################
	//##########################################################################




	private IEnumerator getCodeAPI(string in_code,int in_type)
	{
		Debug.Log(this.GetType().ToString()+".getCodeAPI");
		// Reset here so each exchange starts clean; later steps only ever set is_error_ to true,
		// so it reports whether any step of the flow failed.
		is_error_ = false;
		//--------------------------------------------------
		DataSystem data_system = game_system_.data_system;
		//--------------------------------------------------
		string url = data_system.aterm_url+ZALTEVIK_URL;
		// Posts the code with the client credentials and the same redirect URI sent to the
		// authorize page, as the authorization-code grant expects.
		WWWForm form = new WWWForm();
		form.AddField("grant_type", GRANT_TYPE);
		form.AddField("code", in_code);
		form.AddField("client_id", CLIENT_ID);
		form.AddField("client_secret", CLIENT_SECRET);
		form.AddField("redirect_uri", REDIRECT_SCHEMA);
		using (WWW www = new WWW(url, form)) 
		{
			yield return www;
			// Failure is an unfinished request or a non-null error; either leaves inherit_param_
			// with its previous values.
			if (!www.isDone) {
				Debug.Log ("++++www not Done!! "+url);
				is_error_ = true;
			} else if (www.error != null) {
				Debug.Log ("++++www.Error:" + url + " " + www.error);
				is_error_ = true;
			} else {
				Debug.Log ("++++www success!! "+url);
				//----------------------------------------------
				LitJson.JsonData json_data = JsonMapper.ToObject(www.text);
				// The casts expect access_token, id_token, refresh_token and token_type as strings
				// and expires_in as an integer in the response JSON.
				inherit_param_.access_token = (string)json_data["access_token"];
				inherit_param_.expires_in = (int)json_data["expires_in"];
				inherit_param_.id_token = (string)json_data["id_token"];
				inherit_param_.refresh_token = (string)json_data["refresh_token"];
				inherit_param_.token_type = (string)json_data["token_type"];
			}
			www.Dispose();
		}
	}




	private IEnumerator inheritCoroutine()
	{
		// Only opens the web view and returns; the rest happens in the callbacks, so callers poll
		// is_end and then is_inherit.
		is_end_ = false;
		is_inherit_ = false;
		WebViewSystem web_view_system = game_system_.web_view_system;
		//--------------------------------------------------
		web_view_system.url_ = InheritURLBySchema();
		web_view_system.close_call_back = close_call_back;
		web_view_system.scheme_call_back = inherit_call_back;
		web_view_system.Open(false);
		//--------------------------------------------------
		yield return null;
	}

	private void inherit_call_back(string in_message)
	{
		Debug.Log(this.GetType().ToString()+".login_call_back");
		StartCoroutine(inheritCodeCoroutine(in_message));
	}


	private IEnumerator inheritCodeCoroutine(string in_message)
	{
		WebViewSystem web_view_system = game_system_.web_view_system;

		//-----------------------------------------------------------
		game_system_.connecting_ctrl.play();
		// The connecting indicator shows from here until after the API calls, and the web view is
		// finished before the exchange starts.
		web_view_system.end();

		//------------------------------------------------------------

		game_system_.data_system.ClearParam();

		// Saved data was cleared just before this, so it is gone even if the exchange or
		// inheritAPI then fails. The code lies between "token?code=" and "&state": for
		// "unity:token?code=abc123&state=a", start is 6+11=17 and end is 23-17=6, giving "abc123".
		// A message without "&state" makes the length negative and Substring throws.
		string token_code = "token?code=";
		string state = "&state";

		int start = in_message.IndexOf(token_code)+token_code.Length;
		int end = in_message.IndexOf(state)-start;
		string code = in_message.Substring(start,end);

		yield return StartCoroutine(getCodeAPI(code,1));
		yield return null;

		// Skipped after a failed exchange, so inheritAPI is not called with the leftover token.
		if(!is_error_){
			Debug.Log("expires_in:"+inherit_param_.expires_in);
			Debug.Log("token_type:"+inherit_param_.token_type);
			
			yield return StartCoroutine(inheritAPICoroutine(inherit_param_));
		}

		game_system_.connecting_ctrl.stop();
		
		//------------------------------------------------------------

		if(!is_error_){
			InheritPopup();
			while(true){
				if(is_inherit_popup_end_){ break;}
				yield return null;
			}
			// is_inherit turns true only after a successful call and a confirmed popup; on error
			// the flow ends with it false.
			is_inherit_ = true;
		}
		is_end_ = true;
		yield return null;
	}




	private IEnumerator inheritAPICoroutine(InheritParam in_inherit_param)
	{

		Debug.Log(this.GetType().ToString()+".inheritAPICoroutine");
		yield return null;

		// inheritAPI reports through its is_end and is_error flags, which are polled once per
		// frame.
		inherit_api_.Request(in_inherit_param.access_token);
		while(true){
			if(inherit_api_.is_end){ break;}
			yield return null;
		}
		if (inherit_api_.is_error)
        {
        	is_error_ = true;
        	
        }
	}

	private void close_call_back()
	{
		Debug.Log(this.GetType().ToString()+".close_call_back");
		// Closing the web view ends the flow without touching is_inherit or is_error.
		is_end_ = true;
	}

	//##########################################################################
    /// <summary>
    /// 認証情報を入力して登録を始める
    /// </summary>
	private IEnumerator entryCoroutine()
	{
		// Entry leaves is_inherit as it was; only is_end and is_error describe its outcome.
		is_end_ = false;
		WebViewSystem web_view_system = game_system_.web_view_system;
		//--------------------------------------------------
		web_view_system.url_ = EntryURLBySchema();
		web_view_system.close_call_back = close_call_back;
		web_view_system.scheme_call_back = entry_call_back;
		web_view_system.Open(false);
		//--------------------------------------------------
		yield return null;
	}


	private void entry_call_back(string in_message)
	{
		StartCoroutine(entryCodeCoroutine(in_message));

	}

	private IEnumerator entryCodeCoroutine(string in_message)
	{
		WebViewSystem web_view_system = game_system_.web_view_system;

		game_system_.connecting_ctrl.play();
		web_view_system.end();
		
		string token_code = "token?code=";
		string state = "&state";

		// Same extraction as the inherit path, but here saved data is not cleared first.
		int start = in_message.IndexOf(token_code)+token_code.Length;
		int end = in_message.IndexOf(state)-start;
		string code = in_message.Substring(start,end);
		yield return StartCoroutine(getCodeAPI(code,0));
		yield return null;

		if(!is_error_){
			Debug.Log("expires_in:"+inherit_param_.expires_in);
			Debug.Log("token_type:"+inherit_param_.token_type);
			yield return StartCoroutine(registerAPICoroutine(inherit_param_));
		}
		game_system_.connecting_ctrl.stop();
		if(!is_error_){
			EntryPopup();
			while(true){
				if(is_entry_popup_end_){ break;}
				yield return null;
			}
		}
		is_end_ = true;
		yield return null;
	}

	private IEnumerator registerAPICoroutine(InheritParam in_inherit_param)
	{
		yield return null;
		DataSystem data_system = game_system_.data_system;
		UserParam user_param = data_system.user_param;
		// Sends the current session id with the access token, so user_param must hold a session
		// before entry runs.
		register_api_.Request(user_param.session_id,in_inherit_param.access_token);
		while(true){
			if(register_api_.is_end){ break;}
			yield return null;
		}
		if (register_api_.is_error)
		{
			is_error_ = true;
		}
	}

	//##########################################################################
	public void inherit()
	{
		StartCoroutine(inheritCoroutine());
	}

	public void entry()
	{
		StartCoroutine(entryCoroutine());
	}

}
