/*
 * Title board that fills a name label and a flavor-text label from TextManager keys, toggles a
 * back button and a guidance launcher, and passes button-group states to the back button.
 * SetNameText is the full path: it sets the name, loads the flavor text from the key plus "_text",
 * and applies the text data's bitmap font. The font is kept when the label is an
 * ExternalizedUILabel that already has parameter objects. SetNameTextNameOnly and SetName change
 * only the name text.
 */
using UnityEngine;
using Common.UI;

public class MenuNameBoard : MenuPrefabBase
{
	/// <summary>ボタン情報</summary>
	[SerializeField]
	private ButtonObj back_button_;

	/// <summary>名前を入れるラベル</summary>
	[SerializeField]
	private UILabel name_text_;
	
	/// <summary>フレーバーテキストを入れるラベル</summary>
	[SerializeField]
	private UILabel flavor_text_;

	/// <summary>ガイダンス有効化オブジェクト</summary>
	[SerializeField]
	private GuidanceLauncher guidance_launcher_;
	
	/// <summary>ガイダンス種別設定</summary>
	public int guidance_id{
		// The launcher is always deactivated first and reactivated only for values of 0 or more,
		// so a negative id turns guidance off. A new id on an active launcher makes it go through
		// a disable/enable cycle.
		set{
			guidance_launcher_.gameObject.SetActive(false);
			guidance_launcher_.target_guidance_id = value;
			if(value >= 0) guidance_launcher_.gameObject.SetActive(true);
		}
	}
	
	/// <summary>名前用のテキスト設定</summary>
	/// <param name="key">キー</param>
	public void SetNameTextNameOnly(string key)
	{
		TextManager text_manager = GameSystem.instance.text_manager;
		TextManager.TextData text_data = text_manager.GetTextData(key);
		name_text_.text = text_data.text;
	}
	
	/// <summary>
	/// For key "k" the flavor text is looked up under "k_text". Unlike SetFlavorText, this method
	/// does not check the text data for null.
	/// </summary>
	public void SetNameText(string key)
	{
		TextManager text_manager = GameSystem.instance.text_manager;
		TextManager.TextData text_data = text_manager.GetTextData(key);
		name_text_.text = text_data.text;
		SetFlavorText(key + "_text");	// フレーバーテキストの設定もここで行ってしまう
		// An ExternalizedUILabel with parameter objects keeps its current font; any other label
		// takes the font of the text data.
		if( name_text_ is ExternalizedUILabel && (name_text_ as ExternalizedUILabel).param_objects_.Count > 0 )
			return;
		name_text_.bitmapFont = text_data.font_;
	}

	/// <summary>名前用のテキスト設定(キー不必要)</summary>
	/// <param name="text">キー</param>
	public void SetName(string text)
	{
		name_text_.text = text;
	}
	
	/// <summary>名前用のテキスト設定</summary>
	/// <param name="key">キー</param>
	public void SetFlavorText(string key)
	{
		TextManager text_manager = GameSystem.instance.text_manager;
		TextManager.TextData text_data = text_manager.GetTextData(key);
		// A missing key only logs a warning and leaves the previous flavor text and width
		// unchanged.
		if(null == text_data) {
			Debug.LogWarning("SetFlavorText NULL!!  Key = " + key);
			return;
		}
		flavor_text_.text = text_data.text;
		flavor_text_.MakePixelPerfect();
		// The label width is set after MakePixelPerfect, so it matches the rendered text size in
		// pixels.
		flavor_text_.width = (int)flavor_text_.printedSize.x;	// 幅をピッタリに設定する
		
		if( flavor_text_ is ExternalizedUILabel && (flavor_text_ as ExternalizedUILabel).param_objects_.Count > 0 )
			return;
		flavor_text_.bitmapFont = text_data.font_;
	}
	
	/// <summary>タイトル情報の表示</summary>
	/// <param name="key">タイトル</param>
	/// <param name="back_button_enabled">前の画面に戻るボタンの有効化</param>
	public void SetNameBoard(string key, bool back_button_enabled)
	{
		back_button_.gameObject.SetActive(back_button_enabled);
		SetNameText(key);
	}
	
	/// <summary>ボタン状態の変更</summary>
	public override void SetButtonGroup (ButtonState group)
	{
		base.SetButtonGroup (group);
		back_button_.state = group;
	}
}
