/*
 * Fills one shop sale plate from a ShopItemData record and hands that record back through
 * push_call_back when BuyItem runs. SetData is the entry point. It stores the record and its
 * receive time, and picks either a gem sprite or a pooled item icon. It writes the name,
 * remaining-time, price and count labels, then calls SetBonus and ReSetMaxPayCount before choosing
 * the payment icon. ReSetMaxPayCount can also be called on its own to refresh the purchase limit,
 * and it replaces data_, so BuyItem passes whichever record was set last.
 */
using System;
using UnityEngine;
using Soccer;

/*!
 *  @class ShopSalePlate
 *  @brief SalePlate
 */
public class ShopSalePlate : MonoBehaviour
{
    /// <summary>
    /// 2592000 seconds is 30 days; the remaining-time label is shown only for timers strictly below
    /// this value.
    /// </summary>
    private const int SHOW_TIMER_ = 2592000; // 日数表記になる日数

    #region delegate

    /*!
     *  @var push_call_back
     *  アイテム購入処理
     */
    public Action<WebClient.Struct.ShopItemData> push_call_back = null;

    #endregion

    #region SerializeField

    [SerializeField]
    private Transform common_icon_ = null;          //!< サムネイルになるアイテム画像prefab

    [SerializeField]
    private GameObject item_icon_obj_ = null;          //!< item_icon_のGameObject

    [SerializeField]
    private GameObject gem_icon_obj_ = null;           //!< gem_icon_のGameObject

    [SerializeField]
    private UISprite gem_sprite_;                   //!< ジェム画像

    [SerializeField]
    private MenuCommonIcon buy_icon_ = null;             //!< 購入時消費するアイテム画像

    [SerializeField]
    private GameObject pay_gem_object_ = null;         //!< 購入時消費するアイテムがジェムの奴おく

    [SerializeField]
    private UILabel item_name_ = null;              //!< アイテム名

    [SerializeField]
    private UILabel price_ = null;                  //!< 購入時消費数

    [SerializeField]
    private UILabel day_ = null;                    //!< アイテムがなくなるまでのデータ

    [SerializeField]
    private GameObject day_obj_ = null;                  //!< day_のGameObject

    [SerializeField]
    private UILabel limit_ = null;                  //!< 制限数

    [SerializeField]
    private GameObject sale_count_obj_ = null;          //!< sale_count_text_のGameObject

    [SerializeField]
    private UILabel sale_count_text_ = null;         //!< SaleCount用文言を実装するTextComponent

    [SerializeField]
    private GameObject discount_parent_ = null;        //!< ディスカウント

    [SerializeField]
    private UILabel discount_origin_count_ = null;     //!< ディスカウント前の個数

    [SerializeField]
    private UILabel discount_price_count_ = null;      //!< 割引後の個数

    [SerializeField]
    private GameObject bonus_parent_ = null;

    [SerializeField]
    private LocalizeUILabel bonus_localizer_ = null;       //!< ディスカウント表記

    [SerializeField]
    private BoxCollider collider_ = null;              //!< collider

    [SerializeField]
    private GameObject object_ = null;                 //!< 表示限度数到達時に表示するtextオブジェクトのGameObject

    [SerializeField]
    private GameObject first_bonus_sprite_ = null;

    [SerializeField]
    private string first_bonus_text_key_ = string.Empty;

    #endregion

    #region private member

    private WebClient.Struct.ShopItemData data_
        = new WebClient.Struct.ShopItemData();      //!< 商品データ

    /// <summary>
    /// Value of Time.unscaledTime when the record arrived; SetData subtracts the time elapsed since
    /// then from the countdown.
    /// </summary>
    private float recieved_time_ = 0f;                 //!< 受け取った時間

    #endregion

    #region private method
    /*!
	 *  @fn SetData
	 *  @brief 
	 *		初期データセット
	 *  @param[in] WebClient.Struct.ShopItemData data   商品データ
	 *  @param[in] float recieved_time                  受け取った時間
	 *  @return  
	 *  @sa 
	 *  @exception 
	 */
    public void SetData(WebClient.Struct.ShopItemData data, float recieved_time)
    {
        PoolSystem pool_sys = GameSystem.instance.pool_system;
        Transform tr = null;

        data_ = data;
        recieved_time_ = recieved_time;

        // The gem sprite path is taken only when the plate holds exactly one item whose id equals
        // this fixed value. The sprite name then comes from ShopMain using the count, so the
        // current scene main must be a ShopMain or the cast throws.
        if (data_.item_id[0] == 70100002 && data_.item_id.Count == 1)
        {
            // ジェムに関しては別指定の画像を使う
            string name = string.Empty;
            item_icon_obj_.SetActive(false);
            gem_icon_obj_.SetActive(true);
            ShopMain shop_main = (ShopMain)MenuMainBase.current_scene_main;
            name = shop_main.GetGemIconName(data_.count[0]);
            gem_sprite_.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            gem_sprite_.spriteName = name;
            gem_sprite_.MakePixelPerfect();
        }
        else
        {
            MenuCommonIcon icon = null;

            // Prefabを生成してItemIconと同じ位置とScaleにする
            item_icon_obj_.SetActive(true);
            gem_icon_obj_.SetActive(false);
            // The icon is taken from the "Shop" pool, the same pool ShopTabManager.FadeOut clears
            // with DespawnAll before leaving the scene.
            tr = pool_sys.Spawn("Shop", common_icon_, Vector3.zero, Quaternion.identity);
            tr.SetParent(item_icon_obj_.transform);
            tr.localPosition = Vector3.zero;
            // Ids whose integer division by 10000000 gives 19 get a 1.7 scale in x and y; for
            // example 190000123 gives 19, while 70100002 gives 7 and keeps scale one.
            if(data_.item_id[0] / 10000000 == 19)
            {
                tr.localScale = new Vector3( 1.7f , 1.7f , 1f );
            }
            else
            {
                tr.localScale = Vector3.one;
            }

            icon = tr.GetComponent<MenuCommonIcon>();
            icon.SetIcon(data_.item_id[0], false);
            icon.SetBoxCollider(false);
        }

        item_name_.text = Seven.GetName(data.item_id[0]);

        // ログイン後経過した分剣舞誤差をひく
        int unix_now = Seven.FromDateTime(DateTime.Now);
        // Remaining seconds are end_time minus the current Unix time, less the seconds passed
        // since the record arrived. For example, end_time 100000 s ahead with 40 s elapsed gives
        // 99960, which is under 30 days and is shown. The int cast truncates the fraction.
        int timer = (int)(data_.end_time - unix_now - (Time.unscaledTime - recieved_time_));
        // Timers of 0 or below, and timers of 30 days or more, hide the label.
        if (timer > 0 && SHOW_TIMER_ > timer)
        {
            // 30日以内のみ表記
            day_obj_.SetActive(true);
            day_.text = Seven.ConvertUnixTimeToTime(timer, Seven.TextPattern.Remained);
        }
        else
        {
            day_obj_.SetActive(false);
        }

        price_.text = data_.pay_count.ToString();

        // A nonzero discount switches to the discount pair: the original count and the discount
        // value are written, and discount_parent_ is shown.
        if (data_.discount == 0)
        {
            // ディスカウント時は表記しない
            if (data.count[0] > 1)
            {
                sale_count_obj_.SetActive(true);
                string maxCount = GameSystem.instance.text_manager.GetTextData("price_count").text;
                // With any bonus, the shown count is the base plus both bonus amounts; count 10,
                // bonus 2 and first bonus 5 give 17 in the "price_count" format.
                if (data.bonus_item_data.first_bonus_item.num != 0 || data.bonus_item_data.bonus_item.num != 0)
                {
                    sale_count_text_.text = string.Format(maxCount, int.Parse(data_.count[0].ToString()) + data_.bonus_item_data.bonus_item.num + data_.bonus_item_data.first_bonus_item.num);
                }
                else
                {
                    sale_count_text_.text = string.Format(maxCount, data_.count[0]);
                }
            }
            else
            {
                sale_count_obj_.SetActive(false);
            }
        }
        else
        {
            discount_origin_count_.text = data_.count[0].ToString();
            discount_price_count_.text = data_.discount.ToString();
            discount_parent_.SetActive(true);
        }

        // ボーナス表示設定
        SetBonus();

        // Refreshes the limit label and the tap collider from the same record.
        ReSetMaxPayCount(data);

        // A pay_item_id of 0 shows the gem payment object; any other id is drawn with buy_icon_.
        if (data_.pay_item_id == 0)
        {
            pay_gem_object_.SetActive(true);
            buy_icon_.gameObject.SetActive(false);
        }
        else
        {
            pay_gem_object_.SetActive(false);
            buy_icon_.gameObject.SetActive(true);
            buy_icon_.SetIcon(data_.pay_item_id, false);
        }
    }

    /// <summary>
    /// The first-purchase bonus wins over the discount comment. When first_bonus_item.num is
    /// nonzero, the bonus sprite and the localized first_bonus_text_key_ are shown. Otherwise the
    /// discount comment is shown, and the bonus parent stays visible only when that comment is not
    /// the empty string.
    /// </summary>
    private void SetBonus()
    {
        if ( data_.bonus_item_data.first_bonus_item.num != 0 )
        {
            bonus_parent_.SetActive(true);
            first_bonus_sprite_.SetActive(true);
            bonus_localizer_.Key = first_bonus_text_key_;
        }
        else
        {
            string discount_comment = data_.discount_comment;
            first_bonus_sprite_.SetActive(false);
            bonus_parent_.SetActive(discount_comment != string.Empty);
            bonus_localizer_.SetText(discount_comment);
        }
    }

    /*!
	 *  @fn ReSetMaxPayCount
	 *  @brief 
	 *  	制限数更新
	 *  @param[in] WebClient.Struct.ShopItemData data
	 *  @return  
	 *  @sa 
	 *  @exception 
	 */
    public void ReSetMaxPayCount(WebClient.Struct.ShopItemData data)
    {
        // Replaces data_, so a later BuyItem passes this record.
        data_ = data;
        if (data_.buy_limit_flg == 1)
        {
            // 制限カウントが無制限の時は非表示
            limit_.gameObject.SetActive(true);
            string maxCount = GameSystem.instance.text_manager.GetTextData("shop", "buy_limit").text;
            limit_.text = string.Empty;
            limit_.text = string.Format(maxCount, data.limit_max_pay_count);
        }
        else
        {
            limit_.gameObject.SetActive(false);
        }

        // A limited item with no purchases left disables the collider so the plate stops taking
        // taps, and shows object_. Every other case re-enables the collider and hides object_.
        if (data.buy_limit_flg == 1 && data_.limit_max_pay_count <= 0)
        {
            collider_.enabled = false;
            object_.SetActive(true);
        }
        else
        {
            collider_.enabled = true;
            object_.SetActive(false);
        }
    }

    /*!
	 *  @fn BuyItem
	 *  @brief 
	 *  	購入処理
	 *  @param[in] 
	 *  @return  
	 *  @sa 
	 *  @exception 
	 */
    public void BuyItem()
    {
        // Does nothing when no handler is assigned.
        if (push_call_back != null)
        {
            push_call_back(data_);
        }
    }

    #endregion
}
