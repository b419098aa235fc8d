/*
 * Fetches data for one character, using the session id passed in rather than the inherited
 * session_id, and logs the API name and character id with tm.Extensions styling. Success logs a
 * result of 0 in styled text, then updates launcher badges from the returned character data.
 */
using tm.Extensions;

public class getCharacterDataAPI  : MenuAPIBase<WebClient.API.character.getCharacterDataResponse, WebClient.API.character.getCharacterDataAPI>
{
    public void Request (string in_session_id, string in_character_id)
    {
        string log  = string.Empty;

        log += this.API_.ToString().Blue().Large() + "\n";
        log += "in_character_id:     " + in_character_id          + "\n";

        UnityEngine.Debug.Log(log);

        /// 情報登録予約
        GameSystem.instance.request_check_intimacy      = true;
        GameSystem.instance.request_get_all_inventory   = true;
        GameSystem.instance.request_get_package_list    = true;
        GameSystem.instance.request_get_user_data       = true;

		/// 初期化
	    Initialize();

        /// リクエスト実行
	    API_.Request(in_session_id, in_character_id);
    }

	protected override void Success(WebClient.API.character.getCharacterDataResponse res)
	{
        base.Success(res);
		if (res.result == 0)
		{
            string      log     = string.Empty;
            log += "データにエラーがありそうです\n";
            log += res.result.ToString() + "\n";

            UnityEngine.Debug.Log(log.Large().Red());
		}

        foreach (WebClient.Struct.CharacterData data in res.character_data)
        {
            // Looks up the launcher entry by master_id; characters with no entry are skipped, and
            // only new_badge is copied.
            WebClient.Struct.CharacterLauncher  char_data = GameSystem.instance.data_system.user_param.get_character_launcher_data(data.master_id);
            if (char_data != null)
            {
                char_data.launcher.new_badge = data.new_badge;
            }
        }
    }

}
