/*
 * Handles Google Play Games setup, sign-in and Android runtime permissions for the camera and
 * external storage. Each request clears a result flag and its matching _end flag, and a callback
 * later sets the result and marks the request ended, so callers start a request and poll the _end
 * property before reading the result. GoogleInit must run before GoogleSignIn so Social.localUser
 * authenticates through Play Games, and before GoogleSignOut, which uses the platform it stores.
 */
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.SocialPlatforms;

public class GooglePlaySystem : MonoBehaviour {

	private PlayGamesPlatform play_games_ = null;

	private bool is_init_end_ = false;
	private bool is_sign_in_ = false;
	private bool is_sign_in_end_ = false;

	private bool is_storage_parmit_ = false;
	private bool is_storage_parmit_end_ = false;
	private bool is_parmit_ = false;
	private bool is_parmit_end_ = false;

	[SerializeField]
	private AndroidPermission android_permission_ = null;
	public AndroidPermission android_permission{ get { return android_permission_;} }

	public bool is_parmit { get { return is_parmit_;} }
	public bool is_parmit_end { get { return is_parmit_end_;} }
	public bool is_storage_parmit { get { return is_storage_parmit_;} }
	public bool is_storage_parmit_end { get { return is_storage_parmit_end_;} }
	public bool is_init_end { get { return is_init_end_;} }
	public bool is_sign_in { get { return is_sign_in_;} }
	public bool is_sign_in_end { get { return is_sign_in_end_;} }

	void Awake()
	{
	}
	//##########################################################################
	/// <summary>
	/// カメラの権限を再確認
	/// </summary>
	/// <returns></returns>
	public bool IsPermitted(){
		// Checks the current grant directly, without the flags set by Parmit.
		bool ret = android_permission_.IsPermitted("CAMERA");
		return ret;
	}

	/// <summary>
	/// ストレージの権限を再確認
	/// </summary>
	/// <returns></returns>
	public bool IsStoragePermitted(){
		bool ret = android_permission_.IsPermitted("WRITE_EXTERNAL_STORAGE");
		return ret;
	}


	//##########################################################################
	public void GoogleInit()
	{
		// An unmodified Builder gives a default client configuration.
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder builder = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder();
		PlayGamesClientConfiguration config = builder.Build();

        GooglePlayGames.PlayGamesPlatform.InitializeInstance( config );
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;//デバック情報の出力を無効にする
		// Activate makes Play Games the platform behind Unity's Social API.
		play_games_ = GooglePlayGames.PlayGamesPlatform.Activate();
	}

	/// <summary>
	/// パーミッションを要求
	/// </summary>
	public void Parmit()
    {
		is_parmit_ = false;
		is_parmit_end_ = false;
		// The callback is named by string, so callBackParmit must keep this name and stay public.
		android_permission_.RequestPremission("CAMERA",this.gameObject,"callBackParmit");
    }

	/// <summary>
	/// ストレージのパーミッションを要求
	/// </summary>
	public void StorageParmit()
    {
		is_storage_parmit_ = false;
		is_storage_parmit_end_ = false;
		android_permission_.RequestPremission("WRITE_EXTERNAL_STORAGE",this.gameObject,"callBackStorageParmit");
    }

	/// <summary>
	/// GooglePalySign処理
	/// </summary>
	public void GoogleSignIn()
	{
		is_sign_in_ = false;
		is_sign_in_end_ = false;
		Social.localUser.Authenticate(callBackGoogleSignIn);
	}

	public void GoogleSignOut()
	{
		play_games_.SignOut();
	}
	//##########################################################################
	public void callBackParmit(bool in_ret)
	{
		// A refusal leaves is_parmit_ false as Parmit set it; only the _end flag changes in every
		// case.
		if(in_ret){
			is_parmit_ = true;
		}
		is_parmit_end_ = true;
	}

	public void callBackStorageParmit(bool in_ret)
	{
		if(in_ret){
			is_storage_parmit_ = true;
		}
		is_storage_parmit_end_ = true;
	}

	public void callBackInvitation( Invitation invitation, bool shouldAutoAccept )
	{

	}

	public void callBackMatch( TurnBasedMatch match, bool shouldAutoLaunch )
	{

	}

	public void callBackGameServices( bool in_success )
	{
		// Marks initialization ended whether or not it succeeded.
		is_init_end_ = true;
	}

	public void callBackGoogleSignIn(bool in_success)
	{
		// is_sign_in mirrors the reported result, so a failed attempt shows is_sign_in_end true
		// with is_sign_in false.
		is_sign_in_ = in_success;
		is_sign_in_end_ = true;
	}


}
