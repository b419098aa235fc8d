/*
 * Pause popup shown during quest battles. Start lays out the buttons, hides the speedrun button,
 * collapses this popup and the yes/no popup, and parks the sound popup off to the side. Open
 * refreshes the item drop counts. The retire and strategy buttons close the menu and then open the
 * shared yes/no popup with a message key. The back button closes the menu and runs
 * callBack_backbutton. The sound button opens the sound popup in BATTLE mode.
 */
using System;

using UnityEngine;

/// <summary>
/// クエスト　ゲームプレイ中メニューポップアップ
/// </summary>
public class QuestMainMenu : PopupBase 
{
	/// <summary>
	/// コールバック
	/// </summary>
	public System.Action		callBack_backbutton;
	/// <summary>
	/// 攻略本ボタン
	/// </summary>
	[SerializeField]
	private	Transform			speedrun_button_tf_;
	/// <summary>
	/// リタイアボタン
	/// </summary>
	[SerializeField]
	private	Transform			retire_button_tf_;
    /// <summary>
    /// サウンド設定ボタン
    /// </summary>
    [SerializeField]
	private Transform			sound_button_tf_;
    /// <summary>
    /// 共通YESNOポップ
    /// </summary>
    [SerializeField]
	public QuestMenuCommonPopup	yesno_popup_;

    [SerializeField]
    private QuestMenuSoundPopup sound_popup_;

    /// <summary>
    /// アイテムドロップ数
    /// </summary>
    [SerializeField]
	private	UILabel				item_normal_count_;
	[SerializeField]
	private	UILabel				item_rare4_count_;

	/// <summary>
	/// バトルステートマネージャー
	/// バトル中以外はnullである
	/// </summary>
	BattleStateManager			battle_state_manager_	= null;
	/// <summary>
	/// Set by the caller while a battle runs. When it is null, only the stored drop counts are
	/// shown.
	/// </summary>
	public BattleStateManager battle_state_manager
	{
		set{ battle_state_manager_ = value; }
		get{ return battle_state_manager_; }
	}

	/// <summary>
	/// 開始処理
	/// </summary>
	void Start()
	{
		sound_button_tf_.localPosition		= new Vector3( 0, -40, 0 );
		speedrun_button_tf_.gameObject.SetActive( false );
		retire_button_tf_.localPosition		= new Vector3( 0, -160, 0 );
		transform.localScale 				= new Vector3( 1.0f, 0.0f, 1.0f );
		yesno_popup_.transform.localScale	= new Vector3( 1.0f, 0.0f, 1.0f );

        sound_popup_.gameObject.SetActive(true);
        sound_popup_.transform.localPosition = new Vector3(3000.0f, 0.0f, 0.0f);
    }

	/// <summary>
	/// オープン処理
	/// </summary>
	public override void Open()
	{
		// Rarity 0 has its own label. Rarities 1 and 2 are summed into the second label. Each is
		// capped at 99 before the sum, so that label can show up to 198: for example, 60 + 50
		// shows x110.
		item_normal_count_.text = "x" + GetItemDropNumber( 0 ).ToString();
		int rare3_count = GetItemDropNumber( 1 );
		int rare4_count = GetItemDropNumber( 2 );
		item_rare4_count_.text = "x" + ( rare3_count + rare4_count ).ToString();

		base.Open();
	}

	/// <summary>
	/// アイテムドロップ数の取得
	/// </summary>
	/// <param name="item_rarelity">アイテムレアリティ</param>
	private int GetItemDropNumber( int item_rarelity )
	{
		//データシステムのアクセサ
		BattleDataSystem batt_sys = GameSystem.instance.data_system.battle_data_system;

		// The stored count comes first, and the live in-battle count is added on top.
		int drop_count = batt_sys.GetItemRarityNum( item_rarelity );
		// ステートがゲームプレイ中であれば
		// BattleStateManagerのドロップアイテム取得数を現在の数に加算する
		if( battle_state_manager != null )
		{
			drop_count += battle_state_manager.battle_main.battle_system_control.GetDropItemNumber( item_rarelity );
		}
		// 上限を超えないようにする
		const int max_count = 99;
		// The cap is applied to the combined count. For example, 80 stored plus 30 in battle gives
		// 99.
		if( drop_count > max_count )
		{
			drop_count = max_count;
		}

		return drop_count;
	}

	/// <summary>
	/// リタイアボタンコールバック
	/// </summary>
	public void OnRetireButton()
	{
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0001" );

		// YESNOポップのメッセージセット関数をリタイア確認にセットしてオープン
		WindowCallBack seq = new WindowCallBack( ()=> { yesno_popup_.gameObject.SetActive( true );  yesno_popup_.SetMessage( "retire_confirm" ); yesno_popup_.Open(); return; } );
		Close( seq );
	}

    public void OnStrategyButton()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");

        WindowCallBack seq = new WindowCallBack(() => { yesno_popup_.gameObject.SetActive(true); yesno_popup_.SetMessage("return_strategy?"); yesno_popup_.Open(); return; });
        Close(seq);
    }

    public void OnPushBackButton()
    {
        // Back uses a different sound effect from the other buttons.
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0003");

        Close(new WindowCallBack(OnCloseEnd));
    }

    public void OnCloseEnd()
    {
        // コールバックが登録されていれば実行し
        if (callBack_backbutton != null)
        {
            callBack_backbutton();
        }
    }

    /// <summary>
    /// OPTIONボタンコールバック
    /// </summary>
    public void OnSoundButton()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");

        // Closes without a callback, and the sound popup is brought to the centre at once instead
        // of after the close.
        Close();

        sound_popup_.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        sound_popup_.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
        sound_popup_.Open(QuestMenu.ScenType.BATTLE);
    }
}
