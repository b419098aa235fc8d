/*
 * Fetches the episode list for one character with the given session id. Success only logs a result
 * of 0 in styled text; it stores nothing from the response.
 */
using tm.Extensions;

public class getEpisodeListAPI  : MenuAPIBase<WebClient.API.character.getEpisodeListResponse, WebClient.API.character.getEpisodeListAPI>
{
    public void Request (string in_session_id, int in_character_id)
    {
		/// 初期化
	    Initialize();

        /// リクエスト実行
	    API_.Request(in_session_id, in_character_id);
    }

	protected override void Success(WebClient.API.character.getEpisodeListResponse res)
	{
        base.Success(res);
		if (res.result == 0)
		{
            string      log     = string.Empty;
            log += "データにエラーがありそうです\n";
            log += res.result.ToString() + "\n";

            UnityEngine.Debug.Log(log.Large().Red());
		}
    }
}
