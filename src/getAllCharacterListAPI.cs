/// <summary>
/// Rebuilds the user's character list from the server. Request passes "0" for the paging value.
/// Success clears character_param, adds one entry per character with id and character_id both taken
/// from master_id and feeling_point from intimacy, and then saves through SaveParam.
/// </summary>
public class getAllCharacterListAPI  : MenuAPIBase<WebClient.API.character.getCharacterListResponse, WebClient.API.character.getCharacterListAPI>
{
    public void Request ()
    {
		/// 初期化
	    Initialize();

        /// リクエスト実行
        /// get_next_list = 1 で次のデータを取ってくる
	    API_.Request(session_id, "0");
    }

	protected override void Success(WebClient.API.character.getCharacterListResponse res)
	{
        base.Success(res);

        UserParam user_param = GameSystem.instance.data_system.user_param;

        // Clearing first means characters missing from the response disappear locally;
        // getAllInventoryAPI also rebuilds this same list, so the later response wins.
        user_param.character_param.Clear();

        foreach (WebClient.Struct.CharacterListData data in res.character_data)
        {
            UserCharacterParam  user_character_param    = new UserCharacterParam();

            user_character_param.id             = data.master_id;
            user_character_param.character_id   = data.master_id;
            user_character_param.feeling_point  = data.intimacy;
            user_param.character_param.Add(user_character_param);
        }

        GameSystem.instance.data_system.SaveParam();
    }

}
