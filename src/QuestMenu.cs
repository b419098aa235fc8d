/*
 * Controls the quest menu button and the config popup it spawns. Open fades the button in and
 * enables its collider; during the newbie tutorial the collider stays off and the button is
 * greyed. When the menu is closed, OnPush spawns a ConfigPopup from the pool under the centre
 * anchor, sets it up for the stored scene type and calls callBack_open. OnBackButton closes and
 * despawns that popup and calls callBack_close. current_state_ stops a second popup from spawning
 * while one is open.
 */
using System;
using UnityEngine;

/// <summary>
/// クエスト　メニューコントローラ
/// </summary>
public class QuestMenu : BattleUIBase 
{
    public enum ScenType
    {
        ADVENTURE,  // 冒険の中
        BATTLE,     // バトル中
    }
    public enum Scene
    {
        MISSIOM,
        SPEEDRUN,
        SPPEDRUN_STRATEGY,
    }
	public enum State
	{
		CLOSE	= 0,
		OPEN	= 1,
	}
	/// <summary>
	/// コールバック
	/// </summary>
	public System.Action	callBack_open;
	public System.Action	callBack_close;
	public System.Action	callBack_retire;
	public Transform		popup_anchor;
	
	[SerializeField]
	private	Transform					menu_popup_obj_;
	public Transform menu_popup_obj
	{
		get{ return menu_popup_obj_; }
	}
	private PoolSystem                  pool_;
	private Transform                   menu_popup_tf_;

    public int                          popup_depth = 12;
    private State                       current_state_  = State.CLOSE;
	public State current_state
	{
		get{ return current_state_; }
	}
    private ScenType type_;

    private ConfigPopup sound_popup_;

	[SerializeField]
	private AlphaAnimation		alpha_;
	[SerializeField]
	private BoxCollider			collider_;

    [SerializeField]
	private Transform			sound_popup_obj_;

	/// <summary>
	/// 開始処理
	/// </summary>
	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// オープン
	/// </summary>
	public void Open( ScenType type=ScenType.BATTLE )
	{
		gameObject.SetActive( true );
		alpha_.reset();
		alpha_.play();
		collider_.enabled	= true;
        // Stored for OnPush, which picks its setup by this value. The default is BATTLE.
        type_ = type;

        // チュートリアルなどの実行中は、クローズボタンをできなくする
        if (GameSystem.instance.tutorial_system.is_newbie_tutorial)
        {
            collider_.enabled = false;
            DisableMenuButton();
        }
	}

	/// <summary>
	/// クローズ
	/// </summary>
	public void Close()
	{
		collider_.enabled	= false;
		alpha_.reverse();
	}

	/// <summary>
	/// メニューボタンが押された時の処理
	/// </summary>
	public void OnPush()
	{
		// Set back to CLOSE only in OnBackButton.
		if( current_state_ == State.OPEN )
		{
			return;
		}
		current_state_ = State.OPEN;

        if( popup_anchor == null )
		{
            // The anchor is looked up once and reused on later pushes.
            popup_anchor = ui_control.GetAnchor( Anchor.Centor );
		}
        pool_ = GameSystem.instance.pool_system;
        pool_.CreateTag( "QuestMenu" );
		
        if (type_ == ScenType.ADVENTURE)
        {
            // Both branches spawn the same prefab. ADVENTURE calls Init(false), collapses the
            // popup's height and sets no retire callback.
            menu_popup_tf_ = pool_.Spawn("QuestMenu", sound_popup_obj_, new Vector3(), new Quaternion(), popup_anchor);
            menu_popup_tf_.localPosition = Vector3.zero;
            menu_popup_tf_.localScale = Vector3.one;
            menu_popup_tf_.gameObject.SetActive(true);

            this.sound_popup_ = menu_popup_tf_.GetComponent<ConfigPopup>();
            sound_popup_.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            sound_popup_.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
            sound_popup_.back_button_callback = OnBackButton;

            sound_popup_.Init(false);
            sound_popup_.Open();
            if (callBack_open != null)
            {
                callBack_open();
            }
        }
        else if (type_ == ScenType.BATTLE)
        {
            menu_popup_tf_ = pool_.Spawn("QuestMenu", sound_popup_obj_, new Vector3(), new Quaternion(), popup_anchor);
            menu_popup_tf_.localPosition = Vector3.zero;
            menu_popup_tf_.localScale = Vector3.one;
            menu_popup_tf_.gameObject.SetActive(true);

            sound_popup_ = menu_popup_tf_.GetComponent<ConfigPopup>();
            sound_popup_.back_button_callback = OnBackButton;
            // The retire button is wired directly to callBack_retire. BATTLE calls Init(true).
            sound_popup_.retire_button_callback = callBack_retire;

            sound_popup_.Init(true);
            sound_popup_.Open();
            if (callBack_open != null)
            {
                callBack_open();
            }
        }
	}

	/// <summary>
	/// クローズボタンが押された時の処理
	/// </summary>
	public void OnBackButton()
	{
		current_state_ = State.CLOSE;

		if( sound_popup_ != null )
        {
            sound_popup_.Close();
        }
        // pool_ and menu_popup_tf_ are set in OnPush, so this relies on OnPush having run first.
        pool_.Despawn( "QuestMenu", menu_popup_tf_, 0.0f );
		menu_popup_tf_ = null;
		
		if( callBack_close != null )
		{
			callBack_close();
		}
	}

	/// <summary>
	/// リタイア処理
	/// </summary>
	public void OnRetireOK()
	{
        // Closes and despawns the popup first, then runs the retire callback.
        OnBackButton();
        if (callBack_retire != null)
		{
            callBack_retire();
		}
	}
    /// <summary>
    /// 攻略本ボタンコールバック
    /// </summary>
    public void OnSpeedrun()
    {
        // Runs the same callBack_retire as OnRetireOK.
        OnBackButton();
        // コールバックが登録されていれば実行
        if (callBack_retire != null)
        {
            callBack_retire();
        }
    }
	
	private void DisableMenuButton()
	{
        // Expects a child named "body" with a child "sprite". FindChild returns null if either is
        // missing.
        GameObject body_tf = transform.FindChild("body").FindChild("sprite").gameObject;
        UISprite[] sprites = body_tf.transform.GetComponentsInChildren<UISprite>(true);

        foreach (UISprite sprite in sprites)
        {
            // Tints every sprite under it grey, including inactive ones, because of the true
            // argument above.
            sprite.color = new Color32(100, 100, 100, 255);
        }
	}

}
