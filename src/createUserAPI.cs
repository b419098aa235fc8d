using UnityEngine;
using WebClient.API.user;

// ユーザー作成API
public class createUserAPI : MenuAPIBase<createUserResponse, WebClient.API.user.createUserAPI> {

	string uuid_ = string.Empty;
	public string uuid
	{
		set { uuid_ = value; }
		get { return uuid_; }
	}

	/// <summary>
	/// Creates the account under the entered name; uuid must be set through its property before this.
	/// </summary>
	public void Request(string user_name)
	{
		Initialize();

		// The device kind is sent as Android, as the login sends it.
		API_.Request(uuid_, user_name, (int)SKU.DeviceKind.DEVICE_KIND_ANDROID, SystemInfo.operatingSystem, SystemInfo.deviceModel);
	}

	// APIリクエスト成功時の処理
	protected override void Success(createUserResponse res)
	{
		// The new account's auth_id is kept before the listeners run: the title logs in with it next. It is stored
		// in the saved params and, as the transfer stores it, in the auth file that the title restores it from.
		DataSystem ds = game_system.data_system;
		ds.user_param.auth_id = res.auth_id;
		ds.user_param.session_id = res.session_id;
		ds.SaveParam();

		UtilityIO.File.Write.Text(Seven.GetAuthIdFilePath(), "jp.zaltevik.girlstribe.key.auth", ds.user_param.auth_id);

		base.Success(res);
	}
}
