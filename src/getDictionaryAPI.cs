/// <summary>
/// Fetches the master dictionary data. Request sets the four GameSystem request flags and calls the
/// API with no arguments, not even a session id. Success hands the whole response to
/// dictionary_data_system.
/// </summary>
public class getDictionaryAPI  : MenuAPIBase<WebClient.API.master.getDictionaryResponse, WebClient.API.master.getDictionaryAPI>
{
    public void Request ()
    {
        /// 情報登録予約
        GameSystem.instance.request_check_intimacy      = true;
        GameSystem.instance.request_get_all_inventory   = true;
        GameSystem.instance.request_get_package_list    = true;
        GameSystem.instance.request_get_user_data       = true;

		/// 初期化
	    Initialize();

        /// リクエスト実行
	    API_.Request();
    }

	protected override void Success(WebClient.API.master.getDictionaryResponse res)
	{
        base.Success(res);
		DictionaryDataSystem dictionary_data_system = GameSystem.instance.data_system.dictionary_data_system;

        // SetDictionary receives the response object itself; no fields are copied here first.
        dictionary_data_system.SetDictionary(res);
    }

}
