/*
 * Fills one arena reward row from an ArenaRewardData: a rank label and up to two reward slots,
 * each showing a pooled icon, a name and an "×" count. Entries 0 and 1 of the reward list become
 * the main and sub slot. A missing entry is passed as master id 0, which hides that slot. An empty
 * main slot shows a placeholder object, and an empty sub slot moves the main slot's parts to fixed
 * positions. Presses are forwarded to stored callbacks with this plate as sender.
 */
using UnityEngine;

public delegate void ArenaRewardPlateCallBack(ArenaRewardPlate plate, int number);

public class ArenaRewardPlate : MenuPrefabBase
{
    private ArenaRewardPlateCallBack	call_back_;
    private ArenaRewardPlateCallBack	detail_call_back_;
    private PoolSystem					pool_;
    private ArenaRewardData			data_;

    [SerializeField]
    private Transform					reward_main_parent_;
    [SerializeField]
    private Transform					reward_sub_parent_;
    [SerializeField]
    private Transform					common_icon_prefab_;

    [SerializeField]
    private UILabel						rank_border_text_;
    [SerializeField]
    private UILabel						reward_main_name_text_;
    [SerializeField]
    private UILabel						reward_main_number_text_;
    [SerializeField]
    private UILabel						reward_sub_name_text_;
    [SerializeField]
    private UILabel						reward_sub_number_text_;
    [SerializeField]
    private GameObject					nothing_obj_;

    /// <summary>
    /// Returns the data given to the latest SetPlate call, or null before any call.
    /// </summary>
    public ArenaRewardData gacha_data_
    {
        get { return data_; }
    }


    /// <summary>
    /// 初期化
    /// </summary>
    public void SetPlate(int in_index, ArenaRewardData data, ArenaRewardPlateCallBack call_back, ArenaRewardPlateCallBack detail_call_back)
    {
        data_ = data;

        // Example: with one reward entry, the main slot shows entry 0 and SetSubReward(0, 0) hides
        // the sub slot. With no entries, both slots are hidden and the placeholder is shown.
        // Entries past the second are never displayed.
        int			num = data_.reward_.Count;
        SetBorder(data_.border_top_, data_.border_bottom_);
        if(num > 0)
        {
            SetMainReward(data_.reward_[0].master_id_, data_.reward_[0].number_);
        }
        else
        {
            SetMainReward(0, 0);
        }

        if(num > 1)
        {

            SetSubReward(data_.reward_[1].master_id_, data_.reward_[1].number_);
        }
        else
        {
            SetSubReward(0, 0);
        }
    }

	/// <summary>
	/// 画面遷移
	/// </summary>
    public void PushButton(int number)
    {
        if(call_back_ != null)
        {
            call_back_(this, number);
        }
    }

    /// <summary>
    /// Always passes 0 as the number, unlike PushButton, which forwards its argument.
    /// </summary>
    public void PushDetail()
    {
        if(detail_call_back_ != null)
        {
            detail_call_back_(this, 0);
        }
    }

    /// <summary>
    /// クラスの設定
    /// </summary>
    private void SetClass(int in_num)
    {
    }

    /// <summary>
    /// 順位設定
    /// </summary>
    private void SetBorder(int in_top, int in_bottom)
    {
        // Equal bounds mean a single rank, formatted from the "arena_rank" text with one argument.
        // Otherwise "arena_reward_border" gets both bounds, e.g. top 4 and bottom 10 as arguments
        // 0 and 1.
        if(in_top == in_bottom)
        {
            string		   temp = GameSystem.instance.text_manager.GetTextData("arena_rank").text;
            rank_border_text_.text = string.Format(temp, in_top);
        }
        else
        {
            string		   temp = GameSystem.instance.text_manager.GetTextData("arena_reward_border").text;
            rank_border_text_.text = string.Format(temp, in_top, in_bottom);            
        }
    }

    private void SetMainReward(int in_master_id, int in_number)
    {
        if(in_master_id == 0)
        {
            reward_main_parent_.gameObject.SetActive(false);
            reward_main_name_text_.gameObject.SetActive(false);
            reward_main_number_text_.gameObject.SetActive(false);

            nothing_obj_.SetActive(true);
            return;
        }

        // Both branches set the visibility of every part, so a plate set up earlier with an empty
        // main slot displays correctly when it is later given a reward.
        reward_main_parent_.gameObject.SetActive(true);
        reward_main_name_text_.gameObject.SetActive(true);
        reward_main_number_text_.gameObject.SetActive(true);
        nothing_obj_.SetActive(false);

        pool_ = GameSystem.instance.pool_system;
        Transform temp_tr    = null;
        // The icon is spawned from the "Menu" pool under the slot's parent. It is then set to unit
        // scale and zero local position so it sits at the parent's origin.
        temp_tr = pool_.Spawn("Menu", common_icon_prefab_, Vector3.zero, Quaternion.identity, reward_main_parent_.transform);
        
        temp_tr.localScale    = Vector3.one;
        temp_tr.localPosition = Vector3.zero;

        MenuCommonIcon icon = temp_tr.GetComponent<MenuCommonIcon>();
        icon.SetIcon(in_master_id, false);

        string			name = Seven.GetName(in_master_id);
        reward_main_name_text_.text   = name;
        // For example, a number of 5 is shown as "×5".
        reward_main_number_text_.text = "×" + in_number;
    }

    private void SetSubReward(int in_master_id, int in_number)
    {
        if(in_master_id == 0)
        {
            reward_sub_parent_.gameObject.SetActive(false);
            reward_sub_name_text_.gameObject.SetActive(false);
            reward_sub_number_text_.gameObject.SetActive(false);

            // A later call that does set a sub reward does not move the main slot's parts back
            // from these fixed positions.
            reward_main_parent_.transform.localPosition			= new Vector3(60, 0, 0);
            reward_main_name_text_.transform.localPosition		= new Vector3(180, 0, 0);
            reward_main_number_text_.transform.localPosition	= new Vector3(270, 0, 0);
            return;
        }

        reward_sub_parent_.gameObject.SetActive(true);
        reward_sub_name_text_.gameObject.SetActive(true);
        reward_sub_number_text_.gameObject.SetActive(true);

        pool_ = GameSystem.instance.pool_system;
        Transform temp_tr = null;
        temp_tr = pool_.Spawn("Menu", common_icon_prefab_, Vector3.zero, Quaternion.identity, reward_sub_parent_.transform);

        temp_tr.localScale = Vector3.one;
        temp_tr.localPosition = Vector3.zero;

        MenuCommonIcon icon = temp_tr.GetComponent<MenuCommonIcon>();
        icon.SetIcon(in_master_id, false);

        string      name = Seven.GetName(in_master_id);
        reward_sub_name_text_.text = name;
        reward_sub_number_text_.text = "×" + in_number;
    }
}
