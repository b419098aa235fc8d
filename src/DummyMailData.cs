/*
 * ScriptableObject asset holding an id and a list of DummyMail entries.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ダミーメールデータクラス
/// </summary>
public class DummyMailData : ScriptableObject
{
	public int mail_list_id = 0;
	
	//!ダミーリストデータ
	public List<DummyMail> mail_data = new List<DummyMail>();
}
