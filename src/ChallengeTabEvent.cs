/*
 * Drives one challenge tab button. SetTab scans the owner's display list to set the new mark and
 * count cleared entries in its category, then shows the count badge and a localized title.
 * SetTabActive swaps the sprite and label colour between the selected and unselected looks.
 * PushTabButton sends this tab, its category and its selected state to the callback stored by
 * SetTab. SetClearCount overwrites the badge count later without rescanning the list.
 */
using Common.UI;
using UnityEngine;

public class ChallengeTabEvent : ButtonObj
{
    /// <summary>
    /// Largest count shown as digits. SetTab shows any larger count as OVER_CLEAR_MAX_STRING on a
    /// wider badge.
    /// </summary>
    const int MAX_CLEAR_NUM = 99;

    const string OVER_CLEAR_MAX_STRING = "99+";

    //取得するタブの情報
    [Space(10)]
    public GameObject new_icon_;

    /// <summary>
    /// Stored by SetTab. While it is null, PushTabButton does nothing.
    /// </summary>
    TabCallBack call_back_;

    //タブの種類
    int category_type_;

    //new マーク
    bool new_flag_;

    //タブが選ばれているかどうか
    bool tab_active_;

    //クリア数
    int clear_num_;

    [SerializeField]
    UISprite clear_num_sprite_;

    [SerializeField]
    UILabel clear_num_text_;

    [SerializeField]
    UISprite button_sprite_;

    [SerializeField]
    ExternalizedUILabel top_text_;

    [SerializeField]
    string on_sprite_name_;

    [SerializeField]
    string off_sprite_name_;

    [SerializeField]
    UIParameter.LabelParamObjectType on_text_color_;

    [SerializeField]
    UIParameter.LabelParamObjectType off_text_color_;

    /// <summary>
    /// number is this tab's category. The new flag and the count are reset first, so calling this
    /// again recomputes them from scratch.
    /// </summary>
    public void SetTab(int number, ChallengeMain main_, TabCallBack call_back)
    {
        new_flag_ = false;

        clear_num_ = 0;

        category_type_ = number;

        call_back_ = call_back;
 
        foreach (var data in main_.display_data_)
        {
            // After one new entry is found, later entries skip this check, but the clear counting
            // below still runs for every entry.
            if (!new_flag_)
            {
                //new が表示されているか
                if (number == 2)
                {
                    if ((data.category_type_ == 2 && data.is_new_ == 1) || (data.category_type_ == 4 && data.is_new_ == 1))
                        new_flag_ = true;
                }
                else if (number == data.category_type_ && data.is_new_ == 1)
                    new_flag_ = true;
            }

            if (number == data.category_type_)
            {
                // Status 3 or 4 counts as cleared. For example, entries in this category with
                // statuses 1, 3, 4 and 3 give clear_num_ 3.
                if (data.status_ == 3 || data.status_ == 4)
                    clear_num_++;
            }
        }
        clear_num_text_.text = clear_num_.ToString();
        // Both badge parts are turned on first, so the branches below only need to hide or resize
        // them.
        clear_num_sprite_.gameObject.SetActive(true);
        clear_num_text_.gameObject.SetActive(true);

        //得点がない場合は非表示
        if (clear_num_ <= 0)
        {
            clear_num_sprite_.gameObject.SetActive(false);
            clear_num_text_.gameObject.SetActive(false);

        }
        else if (clear_num_ <= MAX_CLEAR_NUM)
        {
            // Counts from 1 to 99 use the narrow badge, e.g. 99 shows "99" at width 82. A count of
            // 100 falls to the next branch and shows "99+" at width 102.
            clear_num_sprite_.SetDimensions(82, 70);
        }
        else
        {
            clear_num_sprite_.SetDimensions(102, 70);
            clear_num_text_.text = OVER_CLEAR_MAX_STRING;
        }

        //描画
        if (category_type_ == (int)ChallengeCategoryType.DAILY_TAB)
        {
            top_text_.text = GetTextData("daily");
        }
        else if (category_type_ == (int)ChallengeCategoryType.EVENT_TAB)
        {
            top_text_.text = GetTextData("event");
        }
        else if (category_type_ == (int)ChallengeCategoryType.MAIN_TAB)
        {
            top_text_.text = GetTextData("main");
        }

        // A category other than daily, event or main gets no title here, so the label keeps its
        // previous text.
        new_icon_.SetActive(new_flag_);
    }

    /// <summary>
    /// This sets the badge to the narrow size only when the count is exactly MAX_CLEAR_NUM. For
    /// other counts the sprite keeps the size it already had. Counts above 99 still display
    /// OVER_CLEAR_MAX_STRING.
    /// </summary>
    public void SetClearCount(int count)
    {
        clear_num_ = count;
        clear_num_sprite_.gameObject.SetActive(true);
        clear_num_text_.gameObject.SetActive(true);
        //0は非表示
        if (clear_num_ <= 0)
        {
            clear_num_sprite_.gameObject.SetActive(false);
            clear_num_text_.gameObject.SetActive(false);
        }
        else if (clear_num_ == MAX_CLEAR_NUM)
        {
            clear_num_sprite_.SetDimensions(82, 70);
        }

        if (clear_num_ <= MAX_CLEAR_NUM)
        {
            clear_num_text_.text = clear_num_.ToString();
        }
        else
        {
            clear_num_text_.text = OVER_CLEAR_MAX_STRING;
        }
    }

    /// <summary>
    /// tab_active_ is the value PushTabButton reports, and the manager uses it to ignore clicks on
    /// the tab that is already selected.
    /// </summary>
    public void SetTabActive(bool active)
    {
        if (active == true)
        {
            button_sprite_.spriteName = on_sprite_name_;
            tab_active_ = true;
            // Replaces the label's first parameter object with the chosen colour setting, which
            // ReflectParam then applies to the label.
            top_text_.param_objects_[0] = on_text_color_;
        }
        else
        {
            button_sprite_.spriteName = off_sprite_name_;
            tab_active_ = false;
            top_text_.param_objects_[0] = off_text_color_;
        }

        top_text_.ReflectParam();
    }

    /// <summary>
    /// Looks up the entry for key in the global text manager and returns its text field.
    /// </summary>
    string GetTextData(string key)
    {
        TextManager text_managet_ = GameSystem.instance.text_manager;
        TextManager.TextData data = null;
        data = text_managet_.GetTextData(key);
        return data.text;
    }

    /// <summary>
    /// Only reports the click. The receiver decides whether to act, based on the active flag.
    /// </summary>
    public void PushTabButton()
    {
        if (call_back_ != null)
        {
            call_back_(this, category_type_, tab_active_);
        }
    }
}
