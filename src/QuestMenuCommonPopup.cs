/*
 * Shared yes/no confirmation popup for QuestMainMenu. SetMessage chooses the message key and
 * records whether OK means return to strategy or retire. For retire, it swaps in the adventure,
 * arena or battle key depending on the current scene and battle type. OK closes the popup and then
 * calls callBack_strategy or callBack_retireok. Back re-enables all buttons, closes the popup and
 * reopens the parent menu. The overloads that take insert_texts go through SetLocalize.
 */
using System;
using UnityEngine;

/// <summary>
/// クエスト　共通YESNOポップアップ
/// </summary>
public class QuestMenuCommonPopup : PopupBase 
{
	/// <summary>
	/// 親ポップアップ
	/// </summary>
	[SerializeField]
	private QuestMainMenu	parent_popup_;
    /// <summary>
    /// バトル・メッセージキー
    /// </summary>
	[SerializeField]
	private	string	key_battle_;
    /// <summary>
    /// アリーナ・メッセージキー
    /// </summary>
    [SerializeField]
	private	string	key_battle_arena_;
    /// <summary>
    /// アドベンチャー・メッセージキー
    /// </summary>
    [SerializeField]
	private	string	key_adventure_;

	/// <summary>
	/// 本文ローカライザー
	/// </summary>
	[SerializeField]
	LocalizeUILabel _message_localize = null;
	/// <summary>
	/// 見出しローカライザー
	/// </summary>
	[SerializeField]
	LocalizeUILabel _heading_localize = null;
	/// <summary>
	/// OKボタンローカライザー
	/// </summary>
	[SerializeField]
	LocalizeUILabel _button_localize = null;
	/// <summary>
	/// BACKボタンローカライザー
	/// </summary>
	[SerializeField]
	LocalizeUILabel _back_button_localize = null;

    /// <summary>
	/// OKボタンコールバック
	/// </summary>
	public System.Action	callBack_retireok;
    /// <summary>
    /// OKボタンコールバック
    /// </summary>
    public System.Action	callBack_strategy;

    /// <summary>
    /// Set only by the one-argument SetMessage. It is false by default, so OK means retire unless
    /// "return_strategy?" was set.
    /// </summary>
    private bool is_strategy_;

	/// <summary>
	/// メッセージをセットする
	/// </summary>
	/// <param name="key">メッセージのキー</param>
	public void SetMessage( string key )
	{
        // Keys other than these two are passed to the label unchanged and leave is_strategy_ as it
        // was.
        if (key == "return_strategy?")
        {
            is_strategy_ = true;
        }
        else if (key == "retire_confirm")
        { 
            // バトル中であればここをバトル用に書き換え
            // シーン名を取得する
            SceneCtrl main_ctrl = GameSystem.instance.scene_ctrl;
            // The Adventure scene is checked first, so the arena key applies only outside it.
            if (main_ctrl.current_scene.name_ == "Adventure")
            {
                key = key_adventure_;
            }
            else if( GameSystem.instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA )
            {
                key = key_battle_arena_;
            }
            else
            {
                key = key_battle_;
            }
            is_strategy_ = false;
        }
		if( _message_localize != null ) 
		{
			_message_localize.Key = key;
		}
	}
	/// <summary>
	/// This overload neither swaps keys nor changes is_strategy_.
	/// </summary>
	public void SetMessage( string key, params object[] insert_texts )
	{
		SetLocalize( _message_localize, key, insert_texts );
	}
	
	/// <summary>
	/// 見出しをセットする
	/// </summary>
	/// <param name="key">見出しのキー</param>
	public void SetHeading( string key )
	{
		if( _heading_localize != null ) 
		{
			_heading_localize.Key = key;
		}
	}
	public void SetHeading( string key, params object[] insert_texts )
	{
		SetLocalize( _heading_localize, key, insert_texts );
	}
	
	/// <summary>
	/// 決定ボタンのテキストをセットする
	/// </summary>
	/// <param name="key">OKボタンのキー</param>
	public void SetButtonText( string key )
	{
		if( _button_localize != null ) 
		{
			_button_localize.Key = key;
		}
	}
	
	/// <summary>
	/// 決定ボタンが押された時の処理
	/// </summary>
	public void PushOkButton()
	{
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0001" );

		Close( new WindowCallBack( OKButtonCallBack ) );
	}
	public void OKButtonCallBack()
	{
		Debug.Log( "OKButtonCallBack()" );

        // The callback for the chosen branch must be assigned before OK is pressed, because it is
        // invoked directly.
        if (!is_strategy_)
        {
		    callBack_retireok();
        }
        else
        {
            callBack_strategy();
        }
	}
	
	/// <summary>
	/// 戻るボタンのテキストをセットする
	/// </summary>
	/// <param name="key">Backボタンのキー</param>
	public void SetBackButtonText( string key )
	{
		if( _back_button_localize != null ) 
		{
			_back_button_localize.Key = key;
		}
	}
	public void SetBackButtonText( string key, params object[] insert_texts )
	{
		SetLocalize( _back_button_localize, key, insert_texts );
	}
	/// <summary>
	/// 戻るボタンが押された時の処理
	/// </summary>
	public void PushBackButton()
	{
		// All buttons are re-enabled before the popup closes.
		GameSystem.instance.button_system.state = ButtonState.All;
		
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0003" );
		
		Close( new WindowCallBack( BackButtonCallBack ) );
	}
	public void BackButtonCallBack()
	{
		Debug.Log( "BackButtonCallBack()" );
		
		// Reopening the parent runs its Open, which refreshes its drop counts.
		parent_popup_.Open();
	}
	
	/// <summary>
	/// ウィンドウの大きさを変える
	/// </summary>
	/// <param name="size">ウィンドウサイズ</param>
	public void SetWindowSize( float size )
	{
	}
	
	/// <summary>
	/// ラベルに文字列を設定する
	/// </summary>
	/// <param name="target_localizer">対象となるラベル</param>
	/// <param name="key">キー</param>
	/// <param name="inserts">置換文字列</param>
	private void SetLocalize( LocalizeUILabel target_localizer, string key, object[] inserts )
	{
		if( target_localizer == null ) return;
		
		// The key is assigned only when it differs from the current one.
		if( target_localizer.Key != key )
		{
			target_localizer.Key = key;
		}
		
		if( inserts == null )
		{
			target_localizer.InsertText = null;
		}
		else
		{
			string[] _insert = new string[inserts.Length];
			for( int i = 0; i < inserts.Length; ++i )
			{
				// Each insert is turned into text with ToString. For example, {3, "a"} becomes
				// {"3", "a"}.
				_insert[i] = inserts[i].ToString();
			}
			
			target_localizer.InsertText = _insert;
		}
	}
}
