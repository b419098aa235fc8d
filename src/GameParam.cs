/// <summary>
/// Settings of the game that the game-system prefab carries: the opening movie and the currency
/// that purchases are logged in.
/// </summary>
[System.Serializable]
public class GameParam
{
	public string	move_file		= string.Empty;		//!< オープニングの動画
	public string	currency_code	= string.Empty;		//!< 通貨コード
}
