/*
 * Drives one shop tab. SetTab labels it from the text entry "shop_name_" plus the shop id and
 * wires the TabController tap callback. SetBadge turns the sale and new flags into a Status and
 * shows it. PushTab switches between the selected and normal looks. When both flags are set,
 * Update runs a frame-counted fade loop that alternates the badge text between NEW and SALE.
 */
using UnityEngine;

/*!
 *  @class ShopTabButton
 *  @brief 
 *  	ショップタブボタン
 */
public class ShopTabButton : MonoBehaviour
{
    #region SerializeField
    [SerializeField]
    private UISprite sprite_;                   //!< Spriteコンポーネント

    [SerializeField]
    private UILabel label_;                     //!< shop名表示

    [SerializeField]
    private TabController controller;           //!< タブコントローラー

    [SerializeField]
    private GameObject status_obj_;             //!< NEWかSALE表示GameObject

    [SerializeField]
    private Transform status_tr_;               //!< NEWかSALEの位置を決めるTransform

    [SerializeField]
    private UILabel status_label_;              //!< status_表示

    [SerializeField]
    private AlphaAnimationLabel status_fade_anim_;  //!< statusフェードアニメーション
    #endregion

    /// <summary>
    /// States of the Sale_New badge loop, visited in declaration order and then back to Visible.
    /// </summary>
    private enum FadeState
    {
        Visible = 0,
        FadeOut,
        Invisible,
        FadeIn,
    }

    /// <summary>
    /// Combination of the sale and new flags; only Sale_New makes Update animate the badge.
    /// </summary>
    public enum Status
    {
        None = 0,
        Sale,
        New,
        Sale_New
    }

    /*! @property manage_shop_id
     *  shopのid
     */
    public int manage_shop_id { get { return manage_shop_id_; } }

    /*! @var status_
     *  status
     */
    public Status status_ = Status.None;

    #region private member

    /// <summary>
    /// Filled in Awake; its two entries are what Sale_New alternates between, and
    /// status_message_index_ wraps at its length.
    /// </summary>
    private string[] status_message_list_ = new string[2];  //!< ボタン表示文字列配列 

    /// <summary>
    /// Counts Update frames, not seconds, spent in the current fade state; it is reset on each
    /// state change.
    /// </summary>
    private int status_fade_wait_ = 0;                      //!< status_フェード時間カウント

    /// <summary>
    /// Frames the badge text stays fully shown before fading out; for example, 60 keeps it for
    /// about one second at 60 frames per second.
    /// </summary>
    [SerializeField]
    private int status_fade_visible_wait_ = 0;              //!< status_表示時間

    [SerializeField]
    private int status_fade_invisible_wait_ = 0;            //!< status_非表示時間

    private int status_message_index_ = 0;                  //!< status_メッセージ表示番号

    /// <summary>
    /// Update pins status_tr_ to y and z zero during the first two frames, counting them here; x is
    /// kept.
    /// </summary>
    private int wait_reposition_ = 0;                       //!< 再立体表示のため再度座標を置くまでの待ち時間

    private FadeState status_fade_state_ = FadeState.Visible; //!< status_表示状態

    private int manage_shop_id_ = 0;                    //!< manage_shop_id

    /// <summary>
    /// SetBadge only ever sets these flags to true; nothing in this class clears them.
    /// </summary>
    private bool flg_sale_ = false;                     //!< Saleフラグ

    private bool flg_new_ = false;                      //!< Newフラグ
    #endregion

    /*! @var index
     *  mshop_tab_typeの値
     */
    public int index = 0;

    /*!
	 *  @fn Awake
	 *  @brief 
	 *  	Awake
	 *  @param[in] 
	 *  @return  
	 *  @sa 
	 *  @exception 
	 */
    private void Awake()
    {
        // Index 0 is NEW, so a Sale_New badge starts with NEW.
        status_message_list_[0] = "NEW";
        status_message_list_[1] = "SALE";
    }

    /*!
	 *  @fn SetTab
	 *  @brief 
	 *  	タブセット
	 *  @param[in] int manage_shop_type
	 *  @param[in] Action<int> action
	 *  @param[in] int manage_shop_id
	 *  @return  
	 *  @sa 
	 *  @exception 
	 */
    public void SetTab(int manage_shop_type, System.Action<int> action, int manage_shop_id)
    {
        TextManager text_manager = GameSystem.instance.text_manager;
        string key = "shop_name_";
        key += manage_shop_id.ToString();
        // Shows an empty label when there is no text entry for the key.
        label_.text = (text_manager.GetTextData(key) != null) ? text_manager.GetTextData(key).text : string.Empty;
        // The tab index given to the controller is also kept in index, so
        // ShopTabManager.OnTapButton can find the tapped button.
        controller.tab_index_ = manage_shop_type;
        index = manage_shop_type;
        controller.callback_tap = action;
        manage_shop_id_ = manage_shop_id;
        // Refreshes the badge from the current flags; zeros set no new flag, so any flags already
        // set stay in place.
        SetBadge( 0 , 0 );
    }

    /*!
	 *  @fn SetBadge
	 *  @brief 
	 *  	バッジ情報をセット
	 *  @param[in] int is_new
	 *  @param[in] int is_sale
	 *  @return  
	 *  @sa 
	 *  @exception 
	 */
    public void SetBadge(int is_new, int is_sale)
    {
        if (is_sale > 0)
        {
            flg_sale_ = true;
        }

        if (is_new > 0)
        {
            flg_new_ = true;
        }

        // Maps the two flags to Status: both give Sale_New, one gives Sale or New, and neither
        // gives None.
        if (flg_sale_)
        { 
            if (flg_new_)
            {
                status_ = Status.Sale_New;
            }
            else
            {
                status_ = Status.Sale;
            }
        }
        else
        {
            if (flg_new_)
            {
                status_ = Status.New;
            }
            else
            {
                status_ = Status.None;
            }
        }

        SetBadgeStatus();
    }

    /*!
	 *  @fn SetBadgeStatus
	 *  @brief 
	 *  	バッジ情報をシーンに反映する
	 *  @param[in] 
	 *  @return  
	 *  @sa 
	 *  @exception 
	 */
    private void SetBadgeStatus()
    {
        if (status_ == Status.None)
        {
            status_obj_.SetActive(false);
        }
        else
        {
            string status_text = string.Empty;
            status_obj_.SetActive(true);
            switch (status_)
            {
                case Status.Sale:
                    status_text = "SALE";
                    break;
                case Status.New:
                    status_text = "NEW";
                    break;
                case Status.Sale_New:
                    // Sale_New shows the entry chosen by the fade loop, starting at NEW.
                    status_text = status_message_list_[status_message_index_];
                    break;
            }
            status_label_.text = status_text;
        }
    }

    /*!
	 *  @fn Update
	 *  @brief 
	 *  	更新
	 *  @param[in] 
	 *  @return  
	 *  @sa 
	 *  @exception 
	 */
    private void Update()
    {
        if (wait_reposition_ < 2)
        {
            status_tr_.localPosition = new Vector3(status_tr_.localPosition.x, 0, 0);
            wait_reposition_++;
        }

        // Only the combined badge animates; single badges stay static.
        if (status_ == Status.Sale_New)
        {
            UpdateStatus();
        }
    }

    /*!
	 *  @fn UpdateStatus
	 *  @brief 
	 *  	status_更新
	 *  @param[in] 
	 *  @return  
	 *  @sa 
	 *  @exception 
	 */
    private void UpdateStatus()
    {
        status_fade_wait_++;

        switch (status_fade_state_)
        {
            case FadeState.Visible:
                if (status_fade_wait_ >= status_fade_visible_wait_)
                {
                    status_fade_wait_ = 0;
                    status_fade_state_ = FadeState.FadeOut;
                    // Fade-out starts once the visible wait is reached; the text is swapped only
                    // after the fade-out ends.
                    status_fade_anim_.play();
                }
                break;

            case FadeState.FadeOut:
                if (status_fade_anim_.isEnd())
                {
                    status_fade_wait_ = 0;
                    status_fade_state_ = FadeState.Invisible;
                    // The index goes 0, 1, then wraps to 0, alternating NEW and SALE; the new text
                    // is written while the label is faded out.
                    status_message_index_++;
                    if (status_message_index_ >= status_message_list_.Length)
                    {
                        status_message_index_ = 0;
                    }

                    SetBadgeStatus();
                }
                break;

            case FadeState.Invisible:
                if (status_fade_wait_ >= status_fade_invisible_wait_)
                {
                    status_fade_wait_ = 0;
                    status_fade_state_ = FadeState.FadeIn;
                    // reverse() starts the fade-in, and isEnd() is then polled again before
                    // returning to Visible.
                    status_fade_anim_.reverse();
                }
                break;

            case FadeState.FadeIn:
                if (status_fade_anim_.isEnd())
                {
                    status_fade_wait_ = 0;
                    status_fade_state_ = FadeState.Visible;
                }
                break;
        }
    }

    /*!
	 *  @fn PushTab
	 *  @brief 
	 *  	押した時に色を変更
	 *  @param[in] 
	 *  @return  
	 *  @sa 
	 *  @exception 
	 */
    public void PushTab(bool active)
    {
        // Selected tab: black sprite with a white label; unselected: normal sprite with a black
        // label.
        if (active)
        {
            sprite_.spriteName = "common_button_03_black";
            label_.color = Color.white;
        }
        else
        {
            sprite_.spriteName = "common_button_03_normal";
            label_.color = Color.black;
        }
    }
}
