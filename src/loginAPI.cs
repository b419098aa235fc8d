/*
 * Logs the device in with the auth id and app version set through the properties beforehand, plus
 * the saved uuid and device details from SystemInfo. On success, the returned encryption key,
 * session id, tutorial flag and mission flag go into the shared state, and has_session is set.
 */
using UnityEngine;
using WebClient.API.user;

// ログインAPI
public class loginAPI : MenuAPIBase<loginResponse, WebClient.API.user.loginAPI> {

	string auth_id_     = string.Empty;
	string app_version_ = string.Empty;
    public string auth_id
    {
		set { auth_id_ = value; }
		get { return auth_id_; }
    }
    public string app_version
    {
		set { app_version_ = value; }
		get { return app_version_; }
    }

	public void Request()
	{
		// リクエスト前処理
		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;

		Initialize();

		DataSystem ds = game_system.data_system;

		string udid = string.Empty;
		int    device_kind = 0;
		string os_version_info = string.Empty;
		string device_name = string.Empty;

		udid = ds.user_param.uuid;
		os_version_info = SystemInfo.operatingSystem;
		// The device kind sent is always the Android value, whatever platform runs the code.
		device_kind = (int)SKU.DeviceKind.DEVICE_KIND_ANDROID;
        device_name     = SystemInfo.deviceModel;
        API_.Request(auth_id_, app_version_, udid, device_kind, os_version_info, device_name);
	}

    // APIリクエスト成功時の処理
    protected override void Success(WebClient.API.user.loginResponse res)
    {
        base.Success(res);

		GameSystem.instance.data_system.user_param.api_key = res.encryption_key;

		DataSystem ds = game_system.data_system;
		// The session id is saved through SaveParam before has_session is raised, so later calls
		// find both in place.
		ds.user_param.session_id = res.session_id;
		ds.SaveParam();
		game_system.tutorial_system.newbie_tutorial_flag = (GameDefine.TUTORIAL_FLAG)res.is_tutorial;
		game_system.has_session = true;

        game_system.data_system.data_param.return_mission_ = res.is_mission;
    }
}
