/*
 * Name entry popup. On enable it fills the label with the stored name, or a random one from a
 * fixed list. The decide button is enabled only while the trimmed text is not empty. Deciding
 * stores the text and closes the popup, and cancel replaces the text with another random name.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using System;

public class TitleNamePopup : PopupBase
{
	[SerializeField]
	private UILabel input_label_;

	[SerializeField]
	private NativeKeyboard keyboard_;

	[SerializeField]
	private GameObject decide_button_;

	public string entered_name = string.Empty;

	protected void OnEnable()
	{
		// Only the first enable with no name picks at random; later enables show the name last
		// stored.
		if( entered_name == string.Empty )
		{
			entered_name = RandomName();
		}

		input_label_.text = entered_name;
        this.transform.localScale = new UnityEngine.Vector3(1, 0, 1);
	}

	void LateUpdate()
	{
		bool has_string = input_label_.text.Trim().Length > 0;

		BoxCollider box = decide_button_.GetComponent<BoxCollider>();
		// The collider and widget colours change only when the state flips, not every frame. Text
		// of only spaces counts as empty.
		if(box.enabled != has_string)
		{
			box.enabled = has_string;

			UIWidget[] widgets = decide_button_.GetComponentsInChildren<UIWidget>();
			foreach(UIWidget one in widgets)
			{
				one.color = has_string ? Color.white : Color.gray;
			}
		}
	}

	void PushDecide()
	{
		game_system.button_system.state = ButtonState.Off;
		// Stores the label text untrimmed.
		entered_name = input_label_.text;
		Close();
	}

	void PushCancel()
	{
		input_label_.text = RandomName();
	}

	string RandomName()
	{
		var select_names = new List<string>();
		select_names.Add("アオバ");
		select_names.Add("アスカ");
		select_names.Add("アユム");
		select_names.Add("イサミ");
		select_names.Add("アサヒ");
		select_names.Add("イツキ");
		select_names.Add("カガミ");
		select_names.Add("カナメ");
		select_names.Add("クロノ");
		select_names.Add("カツミ");
		select_names.Add("シオン");
		select_names.Add("シイナ");
		select_names.Add("セナ");
		select_names.Add("ソラ");
		select_names.Add("ナナセ");
		select_names.Add("ツバサ");
		select_names.Add("ハヅキ");
		select_names.Add("ナナオ");
		select_names.Add("ヒビキ");
		select_names.Add("ヒカル");
		select_names.Add("ホムラ");
		select_names.Add("ミナミ");
		select_names.Add("ヤクモ");
		select_names.Add("マコト");
		select_names.Add("ヤマト");
		select_names.Add("ユウキ");
		select_names.Add("ミライ");
		select_names.Add("ユウリ");
		select_names.Add("ヨミ");
		select_names.Add("ルイ");
		select_names.Add("レイ");
		select_names.Add("レン");

		// The integer Range excludes its maximum, so the index runs from 0 to 31 across all 32
		// names.
		return select_names[UnityEngine.Random.Range(0, select_names.Count)];
	}
}
