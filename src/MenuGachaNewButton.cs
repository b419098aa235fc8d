/*
 * Implements a gacha draw button. SetButton fills the labels, price, step-up badge and price icon
 * from a MenuGachaButtonParam and stores that param; a press reaches the Send override, which
 * hands the stored param's index_ to the registered callback. The gacha category decides which of
 * two button objects is shown and which text template formats the price. SetButton assigns
 * call_back_ and param_ together, and Send reads param_ only once a callback is present.
 */
using UnityEngine;

using Common.UI;

/// <summary>
/// 演出へ遷移するボタン
/// </summary>
public class MenuGachaNewButton : ButtonObj
{

    /// <summary>
    /// Receives param_.index_ on a press; while it is null, Send only writes its first log line.
    /// </summary>
    public MenuGachaNewButtonCallBack call_back_;

    /// <summary>
    /// レア排出ボタン
    /// </summary>
    [SerializeField] private GameObject button_rare_obj_;

    /// <summary>
    /// 絆らしせきボタン
    /// </summary>
    [SerializeField] private GameObject button_friend_obj_;

    [SerializeField] private UILabel button_text_;

    /// <summary>
    /// ステップアップしていた時に出現するオブジェクト
    /// </summary>
    [SerializeField] private UILabel step_button_text_;

    /// <summary>
    /// ステップアップしていた時に出現するオブジェクト
    /// </summary>
    [SerializeField] private GameObject step_up_;

    /// <summary>
    /// 消費
    /// </summary>
    [SerializeField] private UILabel price_;

    /// <summary>
    /// アイコン
    /// </summary>
    [SerializeField] private UISprite icon_common_;

    /// <summary>
    /// アイコン
    /// </summary>
    [SerializeField] private UISprite icon_menucommon_;

    /// <summary>
    /// Kept from SetButton so Send can report which button was pressed.
    /// </summary>
    private MenuGachaButtonParam param_;

    /// <summary>
    /// ボタンを設定する
    /// </summary>
    public void SetButton(MenuGachaButtonParam param, MenuGachaNewButtonCallBack call_back, GachaCategory gacha_category)
    {
        call_back_ = call_back;
        param_ = param;

        // The Free_ category shows the friend object and formats the price with the "pt" template;
        // every other category shows the rare object and the "item" template. Both put price_cost_
        // into the template's first placeholder.
        if (gacha_category == GachaCategory.Free_)
        {

            button_rare_obj_.SetActive(false);
            button_friend_obj_.SetActive(true);

            TextManager.TextData text = GameSystem.instance.text_manager.GetTextData("gacha_gacha_button_pt");
            price_.text = string.Format(text.text, param.price_cost_.ToString());


        }
        else
        {
            button_rare_obj_.SetActive(true);
            button_friend_obj_.SetActive(false);

            TextManager.TextData text = GameSystem.instance.text_manager.GetTextData("gacha_gacha_button_item");
            price_.text = string.Format(text.text, param.price_cost_.ToString());

        }

        // ステップアップ
        step_button_text_.text = param.step_help_;
        // The label is written either way, so an empty step_help_ clears it and also hides the
        // step-up object.
        if (param.step_help_ != string.Empty)
        {
            step_up_.SetActive(true);
        }
        else
        {
            step_up_.SetActive(false);
        }

        button_text_.text = param.button_text_;

        // 消費する絆が足りない場合黄色くする
        if (param.price_down_)
        {
            // Yellow is (1,1,0). The else branch resets a reused button to white so a previous
            // shortage does not carry over.
            price_.color = new Color(1f, 1f, 0f);
        }
        else
        {
            price_.color = new Color(1f, 1f, 1f);
        }

        // price_type_ uses the same codes that SetIcon switches on.
        SetIcon(param.price_type_);

    }

    protected override void Send()
    {

        Debug.Log("Send Pushed");

        if (call_back_ != null)
        {
            Debug.Log("param_.index_ " + param_.index_);
            Debug.Log("param_.price_id_ " + param_.price_id_);
            Debug.Log("param_.get_item_num_ " + param_.get_item_num_);

            call_back_(param_.index_);
        }



    }

    public void SetIcon(int in_icon)
    {
        string sp_name = string.Empty;

        // Codes 1 and 6 use icon_common_ and code 5 uses icon_menucommon_, each hiding the other
        // sprite so only one icon shows. Any other code hides both and logs a warning.
        switch (in_icon)
        {
            case 1: // jem
                icon_common_.gameObject.SetActive(true);
                icon_menucommon_.gameObject.SetActive(false);
                sp_name = "common_item_icon_jem";
                icon_common_.spriteName = sp_name;
                break;

            case 6: // kizuna
                icon_common_.gameObject.SetActive(true);
                icon_menucommon_.gameObject.SetActive(false);
                sp_name = "common_item_icon_kizuna";
                icon_common_.spriteName = sp_name;
                break;

            case 5: // チケット・フリーSSR

                icon_common_.gameObject.SetActive(false);
                icon_menucommon_.gameObject.SetActive(true);
                sp_name = "common_icon_ticket_01";
                icon_menucommon_.spriteName = sp_name;
                break;

            default:
                icon_common_.gameObject.SetActive(false);
                icon_menucommon_.gameObject.SetActive(false);
                Debug.LogWarning("Button Invalied Icon " + in_icon);
                break;
        }

    }
}
