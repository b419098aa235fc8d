using UnityEngine;

/// <summary>
/// A label that shows the keyed text of Key (TextManager), formatted with InsertText. A key that
/// has no text, or an empty key, shows an empty text; SetText shows a fixed text instead.
/// </summary>
public class LocalizeUILabel : UILabel
{
	[SerializeField]
	private string key_ = string.Empty;			//!< テキストキー
	[SerializeField]
	private string[] insert_text_ = null;		//!< 差し込み文字列({0}, {1}...)

	public string Key
	{
		get { return key_; }
		set { key_ = value; Reflect(); }
	}

	public string[] InsertText
	{
		get { return insert_text_; }
		set { insert_text_ = value; Reflect(); }
	}

	public string InsertSingle
	{
		set { InsertText = new string[] { value }; }
	}

	/// キーのテキストデータ
	public TextManager.TextData GetTextData()
	{
		return string.IsNullOrEmpty( key_ ) ? null : GameSystem.instance.text_manager.GetTextData( key_ );
	}

	/// 固定テキストの設定
	public void SetText( string in_text )
	{
		text = in_text;
	}

	private void Reflect()
	{
		TextManager.TextData data = GetTextData();
		if( data == null )
		{
			text = string.Empty;
			return;
		}
		text = insert_text_ == null ? data.text : string.Format( data.text, insert_text_ );
		if( data.font_ != null )
		{
			bitmapFont = data.font_;
		}
	}
}
