/*
 * Holds the fixed Japanese system messages for network errors, downloads and retries in one array.
 */
using UnityEngine;

public class SystemLanguage : MonoBehaviour {
	private string[] message_ = {
		"サーバとの通信に失敗しました.",
		"ダウンロード中",
		"通信環境の良い所で実行してください。",
		"新しいゲームデータが見つかりました。\nタイトルに戻ってダウンロードします。",
		"通信に失敗しました",
		"ネットワークに接続できませんでした。\n通信設定を確認してください。\nOKを押すと通信をリトライします。",
  		"通信環境を確認してください。\nOKを押すと通信をリトライします。"
	};

	public string[] message { get { return message_; } }
	/// <summary>
	/// Each property reads a fixed index into message_, 0 to 6, so inserting or reordering entries
	/// changes what every later property returns.
	/// </summary>
	public string sever_error { get { return message_[0];} }
	public string now_download { get { return message_[1];} }
	public string network_warning { get { return message_[2];} }
	public string new_data { get { return message_[3];} }
	public string network_error { get { return message_[4];} }
	public string retrial_warning { get { return message_[5];} }
	public string retrial { get { return message_[6];} }
}
