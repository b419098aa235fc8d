/*
 * Shows what a sent present brought back. Open sorts the items in add_result[0] into episode, pose
 * and other. It spawns a pooled icon for each other item and picks the popup position and size
 * from what was found. It sets the intimacy rank change text and opens only when there is at least
 * one item. PushOkButton closes the popup and then runs Clear, which despawns the icons and hides
 * the labels again for the next Open.
 */
using UnityEngine;
using System.Collections;
using WebClient.Struct;
using WebClient.API.character;
using System.Collections.Generic;

public class PresentReturnPopup : PopupBase
{
    public const string ITEM_GET_TEXT_KEY = "get_item_and_num";

    private IntimacyViewControll intimacy_;

    public UIGrid grid;
    public GameObject PrefItemNameText;

    public WindowCallBack ok_call_back;
    public WindowCallBack no_call_back;

    [SerializeField] private Transform      return_icon_prefab_;
    [SerializeField] private UIGrid         icon_grid_;
    [SerializeField] private UIGrid         text_grid_;
    [SerializeField] private LocalizeUILabel   episode_open_label_;
    [SerializeField] private LocalizeUILabel   pose_open_label_;

    [SerializeField] public LocalizeUILabel      intimacy_rank_label_;

    [SerializeField] private MenuWindowBase     window_base_;

    private List<Transform>     return_icon_list_ = new List<Transform>();

    enum PopupPos
    {
        POS_TOP = 0 , POS_MID , POS_BOT
    }

    public List<Vector3>        popup_pos_;

    /// <summary>
    /// Caches the intimacy view here, so PresentMain.Instance must already exist when this popup
    /// wakes.
    /// </summary>
    public override void Awake()
    {
        intimacy_ = PresentMain.Instance.IntimacyView;
    }

    public void Open( sendPresentResponse res)
    {
        GameSystem game_system = GameSystem.instance;

        bool episode_logic = false;
        bool pose_logic = false;
        int item_count = 0;
        int episode = 0;
        int pose = 0;

        bool is_dress = false;	//衣装を獲得したか

        // Each later episode or pose overwrites the earlier one, so the labels show the last of
        // each kind.
        foreach (GetItemData item in res.add_result[0].item)
        {
            int item_category = Seven.GetDictionaryKind(item.drop_id);

            item_count++;
            if (item_category == 22)
            {
                episode_logic = true;
                // Keeps only the last two digits. For example, a drop_id ending in 15 gives
                // episode 15.
                episode = item.drop_id % 100;
            }
            else if (item_category == 32)
            {
                //ポーズ獲得によるポップアップ演出
                pose_logic = true;
                pose = item.drop_id;
            }
            else
            {
                is_dress = true;
                Transform return_icon_obj = game_system.pool_system.Spawn("Menu", return_icon_prefab_, 
                                                                  Vector3.zero, Quaternion.identity, icon_grid_.transform);
                return_icon_obj.localPosition = Vector3.zero;
                return_icon_obj.localScale = Vector3.one;

                return_icon_obj.GetComponent<PresentReturnIcon>().SetIconData(item.drop_id, item.drop_cnt);
                return_icon_list_.Add(return_icon_obj);
            }
        }

        // Defaults to the bottom position. An episode or pose moves the popup to the middle, and
        // any icon moves it to the top, with height 350 when an episode is also shown.
        transform.localPosition = popup_pos_[(int)PopupPos.POS_BOT];
        window_base_.SetSize(750, 300);

        if (episode_logic)
        {
            episode_open_label_.gameObject.SetActive(true);

            episode_open_label_.Key = "release_episode";
            episode_open_label_.InsertText = new string[] { episode.ToString() };

            transform.localPosition = popup_pos_[(int)PopupPos.POS_MID];
            window_base_.SetSize(750, 300);
        }

        if (pose_logic)
        {
            pose_open_label_.gameObject.SetActive(true);

            pose_open_label_.Key = "present_pose_" + pose;
            pose_open_label_.InsertText = new string[] { pose.ToString() };

            /* 「を獲得しました」テキストを付け加えます。 */
            pose_open_label_.SetText(pose_open_label_.GetTextData().text + GameSystem.instance.text_manager.GetTextData("floor_point_title").text);

            transform.localPosition = popup_pos_[(int)PopupPos.POS_MID];
            window_base_.SetSize(750, 300);
        }

        /* 親愛度取得部分の取得テキストをセットします。 */

        intimacy_rank_label_.InsertText = new string[] { intimacy_.rememberd_intimacy_rank.ToString(), intimacy_.now_rank.ToString() };

        if (!is_dress)                  //着せ替え取得無し
        {
            icon_grid_.gameObject.SetActive(false);
        }
        else
        {
            transform.localPosition = popup_pos_[(int)PopupPos.POS_TOP];
            window_base_.SetSize(750, 300);
            if(episode_logic)
            {
                window_base_.SetSize(750, 350);
            }
        }

        icon_grid_.Reposition();
        text_grid_.Reposition();

        // With no items nothing is opened, and the back key stays as it was.
        if (item_count > 0)
        {
            grid.enabled = true;
            _animation.init();
            gameObject.transform.localScale = new Vector3(1, 0, 1);

            // Starts a second icon grid Reposition one frame later, once the popup has begun
            // opening.
            StartCoroutine(IconDeleteWaitCoroutine());
            base.Open(() => {
                // Enables the back key only once the opening has completed, and PushOkButton
                // disables it again.
                game_system.button_system.back_key.enabled = true;
            });
        }
    }

    IEnumerator IconDeleteWaitCoroutine()
    {
        yield return null;

        icon_grid_.Reposition();
    }

    public void PushOkButton()
    {
        if (ok_call_back != null)
        {
            ok_call_back();
        }

        // Clear runs only after the close finishes, so the icons stay visible during the closing
        // animation.
        Close(()=>{ Clear(); } );
        GameSystem.instance.button_system.back_key.enabled = false;
    }

    protected override void OnBackKey()
    {
        PushOkButton();
    }

    /// <summary>
    /// Puts every spawned icon back into the "Menu" pool and restores the default visibility that
    /// Open relies on.
    /// </summary>
    void Clear()
    {
        foreach (Transform item in return_icon_list_)
        {
            GameSystem.instance.pool_system.Despawn("Menu", item, 0);
        }
        return_icon_list_.Clear();
        icon_grid_.gameObject.SetActive(true);
        episode_open_label_.gameObject.SetActive(false);
        pose_open_label_.gameObject.SetActive(false);
    }
}
