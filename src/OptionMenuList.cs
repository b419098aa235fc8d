/*
 * Option menu list whose buttons open the config popup or advance the menu to download or cache
 * clearing.
 */
using UnityEngine;

public class OptionMenuList : MenuPrefabBase
{
    ConfigPopup config_popup_ = null;

    [SerializeField]
    Transform config_popup_prefab_;

    [SerializeField]
    BoxCollider scroll_collider_;

    #region ボタン
    //　各ボタンについて
    //コンフィグボタンを押されたとき
    void PushConfigButton()
    {
        scroll_collider_.enabled = false;
        // The config popup is spawned once and reused on later pushes.
        if (config_popup_ == null)
        {
            Transform inst_ = GameSystem.instance.pool_system.Spawn("Menu", config_popup_prefab_, Vector3.zero, Quaternion.identity, transform);
            inst_.localPosition = Vector3.zero;
            config_popup_ = inst_.gameObject.GetComponent<ConfigPopup>();
            config_popup_.Init();
        }
        // The close handler is added on each open and removes itself on close; until then the
        // scroll collider stays disabled, so the list cannot scroll behind the popup.
        config_popup_.close_callback += ConfigPopupCloseCallback;
        config_popup_.Open();
    }
    void ConfigPopupCloseCallback()
    {
        config_popup_.close_callback -= ConfigPopupCloseCallback;
        scroll_collider_.enabled = true;
    }

    //ダウンロードボタンを押されたとき
    void PushDownloadButton() 
    {
        NextState("DownloadButton");
    }

    //キャッシュ削除ボタンを押されたとき
    void PushCacheClearButton()
    {
        NextState("ClearCacheButton");
    }
    #endregion
}
