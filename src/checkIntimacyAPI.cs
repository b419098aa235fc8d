using System.Collections.Generic;
using WebClient.API.character;
using WebClient.Struct;

// 親密度加算予定取得API
public class checkIntimacyAPI : MenuAPIBase<checkIntimacyResponse, WebClient.API.character.checkIntimacyAPI> {

	/// <summary>
	/// 親密度加算結果 (empty until the answer has come)
	/// </summary>
	public List<IntimacyResult> result
	{
		get { return response == null ? new List<IntimacyResult>() : response.add_result; }
	}

	public void Request()
	{
		Initialize();
		API_.Request(session_id);
	}
}
