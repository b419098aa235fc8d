using UnityEngine;


/// <summary>
/// Header record for a dictionary file, so the client can compare id_ and name_ against what the
/// server reports.
/// </summary>
[System.Serializable]
/// <summary>
/// 辞書のヘッダーデータ クライアントがバージョンをチェックできるように
/// </summary>
public class DictionaryParamHead
{
	public int      id_   = 0;                  // ID
	public string   name_ = string.Empty;       // ファイル名
}
