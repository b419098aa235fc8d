using UnityEngine;

/// <summary>
/// The common popup that PopupSystem opens: a header, a message and one or two buttons, each text
/// given as a text key or as a fixed text. Its buttons call the callbacks that PopupSystem sets.
/// </summary>
public class MenuCommonPopup : PopupBase
{
	[SerializeField]
	LocalizeUILabel header_label_ = null;			//!< 見出し
	[SerializeField]
	LocalizeUILabel message_label_ = null;			//!< 本文
	[SerializeField]
	LocalizeUILabel button_label_ = null;			//!< 決定ボタン
	[SerializeField]
	LocalizeUILabel back_button_label_ = null;		//!< 戻るボタン

	public WindowCallBack ok_call_back_ = null;		//!< 決定ボタンのコールバック
	public WindowCallBack no_call_back_ = null;		//!< 戻るボタンのコールバック
	public WindowCallBack close_call_back_ = null;	//!< 閉じるボタンのコールバック

	public bool is_back_key_ = false;				//!< バックキーで閉じられるか

	public void SetHeader( string key )
	{
		header_label_.Key = key;
	}

	public void SetFixedHeader( string text )
	{
		header_label_.SetText( text );
	}

	public void SetMessage( string key )
	{
		message_label_.InsertText = null;
		message_label_.Key = key;
	}

	/// <summary>
	/// The keyed text with {0}, {1}... replaced by the inserts.
	/// </summary>
	public void SetMessage( string key, params object[] inserts )
	{
		string[] texts = new string[inserts.Length];
		for( int i = 0; i < inserts.Length; i++ )
		{
			texts[i] = inserts[i].ToString();
		}
		message_label_.Key = key;
		message_label_.InsertText = texts;
	}

	public void SetFixedMessage( string text )
	{
		message_label_.SetText( text );
	}

	public void SetButtonText( string key )
	{
		button_label_.Key = key;
	}

	public void SetBackButtonText( string key )
	{
		back_button_label_.Key = key;
	}

	/// 決定ボタン
	public void PushOkButton()
	{
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0001" );
		if( ok_call_back_ != null )
		{
			ok_call_back_();
		}
	}

	/// 戻るボタン
	public void PushBackButton()
	{
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0003" );
		if( no_call_back_ != null )
		{
			no_call_back_();
		}
	}

	/// 閉じるボタン
	public void PushCloseButton()
	{
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0003" );
		if( close_call_back_ != null )
		{
			close_call_back_();
		}
	}

	protected override void OnBackKey()
	{
		if( is_back_key_ )
		{
			PushBackButton();
		}
	}
}
