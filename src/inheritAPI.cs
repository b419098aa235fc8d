// 引き継ぎAPI
public class inheritAPI : MenuAPIBase<WebClient.API.user.inheritResponse, WebClient.API.user.inheritAPI> {
    /// <summary>
    /// Only the access token is sent; no session id is passed.
    /// </summary>
    public void Request(string in_access_token)
    {
        // リクエスト前処理
        GameSystem.instance.request_check_intimacy = true;
        GameSystem.instance.request_get_all_inventory = true;
        GameSystem.instance.request_get_package_list = true;
        GameSystem.instance.request_get_user_data = true;

        Initialize();
        API_.Request(in_access_token);
    }

    // APIリクエスト成功時の処理
    protected override void Success(WebClient.API.user.inheritResponse res)
    {
        // base.Success runs before the new auth_id is stored and saved.
        base.Success(res);

        DataSystem ds = GameSystem.instance.data_system;
        ds.user_param.auth_id = res.auth_id;
        ds.SaveParam();

        // Besides SaveParam, the auth id is also written as text, under a fixed key, to the file
        // at Seven.GetAuthIdFilePath.
        string _path = Seven.GetAuthIdFilePath();
        string _key = "jp.zaltevik.girlstribe.key.auth";
        string _value = ds.user_param.auth_id;

        UtilityIO.File.Write.Text(_path, _key, _value);
    }
}
