/*
 * Builds and refreshes the shop's tab strip and routes tab taps and purchase results to outside
 * handlers. SetTab gives each ShopInfo a reused or pooled ShopTabButton whose tab index equals its
 * position in the list, hides leftover buttons, repositions the grid and applies badges.
 * OnTapButton highlights the matching button and forwards the index to push_call_back_.
 * FailureShop uses the same index rule to return to the gem shop, or fades out to another scene.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Soccer;

public class ShopTabManager : MonoBehaviour {

    #region delegate

    /*!
     *  @var call_back_
     *  購入終了時の処理
     */
    public System.Action<int> call_back_ = null;
    /// <summary>
    /// Receives the tab index from OnTapButton after the highlight has been updated.
    /// </summary>
    public System.Action<int> push_call_back_ = null;
    #endregion

    #region SerializeField
    [SerializeField]
    private GameObject tab_buton_obj_ = null;                //!< tab_button_

    [SerializeField]
    private Transform tab_parent_ = null;                   //!< tab_parent_

    [SerializeField]
    private UIGrid grid_ = null;                             //!< gird_

    [SerializeField]
    private UIScrollView scroll_view_ = null;                //!< scroll_view_

    public ShopSaleList shop_sale_ = null;           //!< shop_sale_

    #endregion

    /*! @var kind_
     *  カテゴリ種別
     */
    public ShopKind kind_;

    #region private memeber 
    /// <summary>
    /// SetTab reuses these buttons in list order and hides any left over.
    /// </summary>
    private List<ShopTabButton> tab_button_
        = new List<ShopTabButton>(); //!< タブボタンのリスト
    /// <summary>
    /// Last list given to SetTab; FailureShop searches it and does nothing while it is null.
    /// </summary>
    private List<WebClient.Struct.ShopInfo> shop_info = null;


    #endregion

    /*!
	 *  @fn SetTab
	 *  @brief 
	 *  	タブをセット
	 *  @param[in] List<WebClient.Struct.ShopInfo> shop_info_
	 *  @return  
	 *  @sa 
	 *  @exception 
	 */
    public void SetTab(List<WebClient.Struct.ShopInfo> shop_info_)
    {
        PoolSystem pool_sys = GameSystem.instance.pool_system;
        ShopTabButton button = null;
        Transform tr = null;
        shop_info = shop_info_;
        // i counts down from 0, so -i is the list position: 0, 1 and 2 for three entries.
        int i = 0;
        foreach (WebClient.Struct.ShopInfo info in shop_info_)
        {
            // Buttons already in tab_button_ are reused before any new one is spawned from the
            // "Shop" pool.
            if (-i < tab_button_.Count)
            {
                // 既存のボタンを再利用
                button = tab_button_[-i];
                button.gameObject.SetActive(true);
            }
            else
            {
                tr = pool_sys.Spawn("Shop", tab_buton_obj_.transform, Vector3.zero, Quaternion.identity);
                tr.SetParent(tab_parent_);
                // The initial y of 0, -1, -2 is replaced once grid_.Reposition lays out the
                // children.
                tr.localPosition = new Vector3(0, i, 0);
                tr.localScale = Vector3.one;
                button = tr.GetComponent<ShopTabButton>();
                tab_button_.Add(button);
            }
            // The tab index is the position -i, the value that OnTapButton and FailureShop later
            // compare against.
            button.SetTab(-i, OnTapButton, info.manage_shop_id);
            i--;
        }
        // After the loop, -i equals the number of entries; for example, 3 entries with 5 buttons
        // hides buttons 3 and 4.
        for (int j = -i; j < tab_button_.Count; j++)
        {
            tab_button_[j].gameObject.SetActive(false);
        }

        grid_.Reposition();
        scroll_view_.ResetPosition();

        // タブボタンのバッジ情報セット
        foreach (WebClient.Struct.ShopInfo info in shop_info_)
        {
            // Each badge goes to the first button with the same manage_shop_id, hidden buttons
            // included.
            for (int i_ = 0,i_max_ = tab_button_.Count; i_ < i_max_; i_++)
            {
                if (info.manage_shop_id == tab_button_[i_].manage_shop_id)
                {
                    tab_button_[i_].SetBadge(info.is_new, info.is_sale);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// スクロールの初期化
    /// </summary>
    public void ResetPosition()
    {
        grid_.Reposition();
        scroll_view_.ResetPosition();
    }

    /*!
	 *  @fn OnTapButton
	 *  @brief 
	 *  	タブ押下時の処理
	 *  @param[in] int button_index
	 *  @return  
	 *  @sa 
	 *  @exception 
	 */
    protected virtual void OnTapButton(int button_index)
    {
        // Every button is updated, so only buttons whose index matches look selected.
        for (int i = 0, i_max = tab_button_.Count; i < i_max; i++)
        {
            if (tab_button_[i].index == button_index)
            {
                tab_button_[i].PushTab(true);
            }
            else
            {
                tab_button_[i].PushTab(false);
            }
        }

        if (push_call_back_ != null)
        {
            push_call_back_(button_index);
        }
    }

    /*!
	 *  @fn MoveSaleShop
	 *  @brief 
	 *  	外部からSALEタブに移動する処理
	 *  @return  
	 *  @sa 
	 *  @exception 
	 */
    public void MoveSaleShop(int tab_index)
    {
        // Takes the same path as a tap: highlight, then push_call_back_.
        OnTapButton(tab_index);
    }

    /// <summary>
    /// ショップ切り替え失敗時のリカバリ
    /// </summary>
    public void FailureShop(int manage_shop_id)
    {
        if (manage_shop_id == ManageShopIDs.Payment_Gem.Value)
        {
            if( shop_info != null )
            {
                // ジェム購入ショップのインデックスへ戻す
                int Index = shop_info.FindIndex( info => info.manage_shop_id == manage_shop_id );
                Index = Mathf.Max( 0 , Index );
                OnTapButton( Index );
            }
        }
        else if(manage_shop_id == ManageShopIDs.Arena.Value)
        {
            // Arena and speedrun failures leave the shop through FadeOut to their own scenes;
            // other ids are ignored.
            StartCoroutine(FadeOut("Menu_Arena"));
        }
        else if(manage_shop_id == ManageShopIDs.SpeedrunReminiscence.Value)
        {
            StartCoroutine(FadeOut("Menu_Speedrun_Top"));
        }
    }
    /// <summary>
    /// フェードアウト処理
    /// </summary>
    /// <returns>The out.</returns>
    /// <param name="next_scene">Next scene.</param>
    private IEnumerator FadeOut(string next_scene)
    {
        Fade fade = GameSystem.instance.fade;
        fade.fade_out(0);

        // Checks once per frame until the fade reports it has ended.
        while (!fade.is_end)
        {
            yield return null;
        }

        // Clears both pools, resets the selected shop id to GemToItem, then loads the next scene.
        GameSystem.instance.pool_system.DespawnAll("Shop");
        GameSystem.instance.pool_system.DespawnAll("Menu");
        GameSystem.instance.data_system.menu_system.select_shop_manage_id_ = ManageShopIDs.GemToItem;
        GameSystem.instance.scene_ctrl.setScene(next_scene, true);
    }

    /// <summary>
    /// ブラウザから戻ってきた時のリロード処理
    /// </summary>
	public void ResetShopData()
    {
        shop_sale_.ResetShopData();
    }

    /// <summary>
    /// 購入処理から戻る際に実行する
    /// </summary>
    public void BuyEnd(int success)
    {
        // Does nothing when no handler is assigned; success is passed through unchanged.
        if ( call_back_ != null )
        {
            call_back_( success );
        }
    }
}
