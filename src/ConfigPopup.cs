/*
 * Settings popup that saves the config plates on close and can lead into a retire confirmation.
 * Open registers the controller's save on close_callback, opens from a flattened scale and then
 * refreshes the scroll view. The back and retire buttons close it, and one-shot handlers run the
 * caller's callbacks. OpenRetirePopup closes this popup and spawns a RetirePopup from the pool,
 * then either retires or reopens the config depending on the answer.
 */
using UnityEngine;


public class ConfigPopup : PopupBase
{
    public System.Action back_button_callback;
    public System.Action retire_button_callback;

    [SerializeField]
    GameObject RetireButton;

    [SerializeField]
    ConfigPlateController controller_;

    [SerializeField]
    UIScrollView scroll_view_;

    [SerializeField]
    Transform retire_popup_prefab_;
    Transform retire_popup_;

    string tag_name;

    void Start()
    {
    }


    public void Init(bool retire_button_active = false)
    {
        if (retire_button_active)
        {
            RetireButton.SetActive(true);
        }
    }


    private void PushBackButton()
    {
        if (null != back_button_callback)
        {
            // BackButtonCallBack unsubscribes itself when it runs, so the caller's callback fires
            // once per back press.
            close_callback += BackButtonCallBack;
        }

        Close();
    }


    public override void Open()
    {
        // The controller's save is added on each Open, including the reopen after the retire popup
        // is cancelled.
        close_callback += controller_.CloseCallBack;
        // Y scale 0 is the starting point for the open animation; ReadyScrollView runs once
        // base.Open finishes.
        transform.localScale = new Vector3(1, 0, 1);
        base.Open(ReadyScrollView);
    }

    private void ReadyScrollView()
    {
        scroll_view_.UpdatePosition();
        scroll_view_.OnScrollBar();
    }


    private void PushRetireButton()
    {
        if (null != retire_button_callback)
        {
            RetireCloseCallBack();
        }
        
        Close();
    }


    private void BackButtonCallBack()
    {
        close_callback -= BackButtonCallBack;
        back_button_callback();
    }
    

    private void RetireCloseCallBack()
    {
        close_callback_ -= RetireCloseCallBack;

        retire_button_callback();
    }


    // リタイアボタンを押されてやる事
    void OpenRetirePopup()
    {
        Close(() =>
        {
            // The pool tag depends on the scene: Menu_Option uses "Menu" and any other scene uses
            // "QuestMenu"; DespawnRetirePopup reuses the same tag_name.
            if (GameSystem.instance.scene_ctrl.current_scene.name_ == "Menu_Option")
            {
                tag_name = "Menu";
            }
            else
            {
                tag_name = "QuestMenu";
            }
            retire_popup_ = GameSystem.instance.pool_system.Spawn(tag_name, retire_popup_prefab_, Vector3.zero, Quaternion.identity, transform.parent);
            retire_popup_.localPosition = Vector3.zero;
            retire_popup_.localScale = Vector3.one;

            RetirePopup retire_ = retire_popup_.GetComponent<RetirePopup>();

            // OK retires and then despawns the popup; No reopens this config popup and then
            // despawns it.
            retire_.ok_call_back_ = () =>
            {
                retire_.Close(() =>
                {
                    PushRetireButton();
                    DespawnRetirePopup();
                });
            };

            retire_.no_call_back_ = () =>
            {
                retire_.Close(() =>
                {
                    Open();
                    DespawnRetirePopup();
                });
            };

            retire_.Open();
        });
    }


    protected override void OnBackKey()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0003");
        PushBackButton();
    }

    void DespawnRetirePopup()
    {
        if (null != retire_popup_)
        {
            GameSystem.instance.pool_system.Despawn(tag_name, retire_popup_, 0);
            retire_popup_ = null;
        }
    }


}
