/*
 * Shows banners in an endless scroll that advances by itself and pauses while the user drags.
 * Request turns banner info into texture requests through the base requestor. OnLoaded then sizes
 * the element controller to the banner count, and subclasses fill in SetViewPage, OnSpawnedItem
 * and OnInitializeItem. Update, the drag handlers and OnMoveEndPickup share banner_time,
 * is_dragging_ and last_centered_index_ to decide when and where to jump next.
 */
using Common.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WebClient.Struct;

public class MenuBannerBase : TextureRequestorBase
{
    [SerializeField]
    protected UIScrollView scroll_view_;
    [SerializeField]
    protected EndlessScroll endless_scroll_;
    [SerializeField]
    EndlessScrollElementController element_controller_;

    protected int banner_time;
    /// <summary>
    /// ドラッグ中判定
    /// </summary>
    protected bool is_dragging_ = false;
    /// <summary>
    /// 最後に画面中央に表示したindex
    /// </summary>
    protected int last_centered_index_ = 0;

    /// <summary>
    /// バナーの名前リスト
    /// </summary>
    public List<string> banner_info_name_ = new List<string> { "HomeMissionIcon", "HomeArenaIcon", "HomeMemoriaIcon", "HomeGashaIcon", "HomeMemberIcon", "HomeShopIcon", "HomePackageIcon" };

    /// <summary>
    /// scene_name(key) / tips_type情報(value)
    /// 余計な情報をソースに記載しない様にDictionary化
    /// </summary>

    public Dictionary<string, int> banner_tips_type_dictionary_ = new Dictionary<string, int>
    {
        {"Menu_Mission",    2000},
        {"Menu_Arena",      2020},
        {"Menu_Memoria",    2040},
        {"Menu_Gacha",      2050},
        {"Menu_Member",     2010},
        {"Menu_Shop",       2030},
    };

    /// <summary>
    /// Number of Update calls between automatic jumps. At the default 100 the scroll moves one
    /// banner every 100 frames, so the real interval depends on frame rate.
    /// </summary>
    [SerializeField]
    protected int time_to_move_next_ = 100;

    /// <summary>
    /// バナー情報
    /// </summary>
    protected List<BannerInfo> banner_info_list_ = new List<BannerInfo>();

    protected List<Texture2D> banner_textures_ = new List<Texture2D>();

    void Start()
    {
        scroll_view_.onDragStarted = OnDragStarted;
        scroll_view_.onStoppedMoving = OnMoveEndPickup;
    }

    void Update()
    {
        if (is_dragging_)
        {
            return;
        }

        if (++banner_time >= time_to_move_next_)
        {
            banner_time = 0; 
            // The index only grows here. It is not wrapped before it goes to JumpTo and
            // SetViewPage.
            endless_scroll_.JumpTo(++last_centered_index_);
            SetViewPage(last_centered_index_);

        }

    }

    void OnDragStarted()
    {
        is_dragging_ = true;
    }
    void OnDragFinished()
    {
        is_dragging_ = false;
        banner_time = 0;
    }

    void OnMoveEndPickup()
    {
        is_dragging_ = false;
        banner_time = 0;
        // Start registers this method for onStoppedMoving, so dragging is cleared here as well.
        // The centered index is re-read from where the view came to rest, so the next automatic
        // jump continues from the banner actually shown.
        last_centered_index_ = endless_scroll_.RealIndexOf(scroll_view_.transform.localPosition * -1);
        SetViewPage(last_centered_index_);
    }

    protected virtual void SetViewPage(int real_index)
    {

    }

    protected void Request(List<BannerInfo> list, string bundle_name)
    {
        banner_info_list_ = list;
        // The list is stored even when it is null or empty, but in that case no textures are
        // requested.
        if (banner_info_list_.IsNullOrEmpty())
        {
            return;
        }

        // One request per banner, in list order, all using the same folder and bundle and keyed by
        // banner_name.
        var request = banner_info_list_.Select(info => new TextureRequest("AssetBundle/Banner/", bundle_name, info.banner_name)).ToList();
        Request(request);
    }
    protected override void OnLoaded(List<Texture2D> textures)
    {
        banner_textures_ = textures;
        element_controller_.Initialize(OnInitializeItem, OnSpawnedItem, "Banner");
        // The range follows banner_info_list_, so textures and banner info are expected to line up
        // by index.
        element_controller_.SetRange(0, banner_info_list_.Count);
    }

    protected virtual void OnSpawnedItem(UnityEngine.GameObject go)
    {
    }

    protected virtual void OnInitializeItem(GameObject go, int wrap_index, int real_index)
    {
    }

    protected override void Release()
    {
        base.Release();
        banner_textures_.Clear();
    }
}
