/*
 * Runs the gacha result screen. Init spawns one pooled capsule per drawn item into the scroll
 * list, and StartEffect then opens the capsules one at a time. An ordinary item continues straight
 * to OpenNextCapsule, while a new item goes through NewEffectStart and NewEffectEnd, which show a
 * full-screen effect before moving on; icon_index_ tracks the current item. After the last
 * capsule, EndOpenCapsule refreshes the lottery list, shows the still popup or the OK and retry
 * buttons, and enables capsule taps so PushGachaCapsule can open a costume or weapon detail
 * window. push_button_ and push_icon_ block taps while a state change or a detail window is in
 * progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Common.UI;

/// <summary>
/// ガチャ結果
/// </summary>
public class MenuGachaResult : MenuPrefabBase
{

    [SerializeField] private ScrollList scroll_list_;

    [SerializeField] private Transform capsule_prefab_;

    [SerializeField] private Transform new_get_memoria_prefab_;

    /// <summary>
    /// 一番下にいる時の位置調整
    /// </summary>
    private float list_obj_move_y = 1000f;

    [SerializeField] private GameObject list_obj_;

    [SerializeField] private GameObject ok_button_;

    /// <summary>
    /// ガチャ
    /// </summary>
    [SerializeField] private GameObject retry_button_;

    [SerializeField] private UILabel stepup_text_;

    [SerializeField] private GameObject stepup_obj_;

    /// <summary>
    /// 直前のガチャID
    /// </summary>
    private int before_lottery_id_;

    /// <summary>
    /// Holds one capsule per entry of gacha_system_.get_item_list, in the same order, so
    /// icon_index_ indexes both lists.
    /// </summary>
    private List<MenuGachaCapsule> icon_list_ = new List<MenuGachaCapsule>();

    /// <summary>
    /// Set by PushButton so capsule taps are ignored after OK or retry. It is cleared when the
    /// watched popup closes or when the update notice is dismissed.
    /// </summary>
    private bool push_button_;

    /// <summary>
    /// True while a detail window is open; EndWindow clears it.
    /// </summary>
    private bool push_icon_;

    /// <summary>
    /// flg_popup_open_ asks Update to watch for a popup after a retry, and flg_popup_ records that
    /// the Popup state was reached so that leaving it can be detected.
    /// </summary>
    private bool flg_popup_open_;

    private bool flg_popup_;

    /// <summary>
    /// Written only by CostConnect and polled by EndOpenCapsule, which reruns the request while the
    /// error flag is set.
    /// </summary>
    private bool cost_connect_is_end_;

    private bool cost_connect_is_error_;

    [SerializeField] private BoxCollider collider_whole_;

    /// <summary>
    /// Enabled only when more than ten items were drawn; see Init.
    /// </summary>
    [SerializeField] private BoxCollider collider_area_;

    private MenuGachaCapsule now_gacha_capsule_;

    [SerializeField] private Transform costume_detail_prefab_;
    [SerializeField] private Transform weapon_detail_prefab_;

    private Transform detail_window_;

    /// <summary>
    /// The list's resting y, captured in Init and restored after each new-item effect moves the
    /// list.
    /// </summary>
    private float list_obj_base_y;

    /// <summary>
    /// Passed to OpenCapsule. It is set by PushFull and cleared by OpenNextCapsule, so a skip
    /// covers only the capsule that was showing.
    /// </summary>
    private bool quick_flag_;

    private Transform new_effect_;

    private PoolSystem pool_;
	private MenuGachaMain main_;

    private GachaSystem gacha_system_;

    public override void Init()
    {

        // main_ is found once by its GameObject name and kept across later Init calls.
        if (main_ == null)
        {
            GameObject obj = GameObject.Find("MenuGachaMain");
            main_ = obj.GetComponent<MenuGachaMain>();
        }

        pool_ = GameSystem.instance.pool_system;
        gacha_system_ = GameSystem.instance.data_system.gacha_system;

        // pool_ and gacha_system_ must be assigned before this call: Reset despawns through pool_,
        // and SetButtonActive reads gacha_system_.select_data.
        Reset();
        icon_index_ = 0;
        list_obj_.SetActive(true);

        // Read after the list is activated; every later move of the list is measured from this
        // value.
        list_obj_base_y = list_obj_.transform.localPosition.y;

        flg_popup_ = false;
        flg_popup_open_ = false;
        push_button_ = false;
        push_icon_ = false;

        // アイコン作る
        for (int i = 0; i < gacha_system_.get_item_list.Count;i++)
        {
            Transform tf = null;

            // プレハブを生成
            PoolSystem pool = null;
            pool = GameSystem.instance.pool_system;
            tf = pool.Spawn("Menu", capsule_prefab_, Vector3.zero, Quaternion.identity, this.transform);
            MenuGachaCapsule gacha_capsule = tf.GetComponent<MenuGachaCapsule>();

            // Rarity chooses both the capsule sprite and its aura.
            gacha_capsule.SetSpriteName(gacha_system_.get_item_list[i].equip_data_.rarity);
            gacha_capsule.SetCapsuleAura(gacha_system_.get_item_list[i].equip_data_.rarity);

            icon_list_.Add(gacha_capsule);

            scroll_list_.SetList(tf);
            gacha_capsule.SetNew(false);

            Common.UI.MenuGachaCapsuleButton btn = tf.GetComponent<Common.UI.MenuGachaCapsuleButton>();
            // Capsule taps stay off during the opening sequence; EndOpenCapsule turns each
            // collider back on.
            btn.collider_.enabled = false;

        }

        // Aligned once after all capsules are added, then returned to its starting position.
        scroll_list_.AlignmentList();
        scroll_list_.Reset();

        // Ten or fewer items leave collider_area_ off; eleven or more turn it on.
        if (gacha_system_.get_item_list.Count <= 10)
        {
            collider_area_.enabled = false;
        }
        else
        {
            collider_area_.enabled = true;
        }

		main_.SetResultBgActive (true);


        // Stops the gacha sound IDs before the first capsule opens.
        GameSystem.instance.data_system.gacha_system.gacha_sound_manager.StopAllSE();

        // Starts the chain at capsule 0; each opening ends in OpenNextCapsule, which moves to the
        // next index.
        StartCoroutine(StartEffect(0));


    }

    /// <summary>
    /// A two-step watch after a retry: first wait until the button system reports the Popup state,
    /// then wait until it leaves that state. Only then is push_button_ released, so input does not
    /// unlock before the popup has even appeared.
    /// </summary>
    private void Update()
    {
        // ポップ起動チェック
        if (flg_popup_open_ == true)
        {
            if (flg_popup_ == false)
            {
                if (GameSystem.instance.button_system.state == ButtonState.Popup)
                {
                    flg_popup_ = true;
                }
            }
            else
            {

                if (GameSystem.instance.button_system.state != ButtonState.Popup)
                {
                    flg_popup_ = false;
                    flg_popup_open_ = false;

                    push_button_ = false;

                }
            }
        }

    }

	private void OnDespawned()
	{
		// Hides the result background when this object is despawned.
		main_.SetResultBgActive (false);
	}

    /// <summary>
    /// 次のカプセルを開けます
    /// </summary>
    public void OpenNextCapsule()
    {

        // Both paths end here: the OpenCapsule callback for ordinary items and NewEffectEnd for
        // new ones. Full-screen taps stay off until StartEffect turns them on for the next
        // capsule.
        collider_whole_.enabled = false;

        quick_flag_ = false;


        // リストを元に戻す
        list_obj_.SetActive (true);
		// Restores the resting y in case a new-item effect moved the list.
		Vector3 new_listPos = new Vector3(list_obj_.transform.localPosition.x, list_obj_base_y);
		list_obj_.transform.localPosition = new_listPos;

        // Example with 10 items: indexes 0 to 9 open through StartEffect, and the call after the
        // tenth capsule raises the index to 10, which ends the sequence.
        icon_index_++;

        if (icon_index_ < gacha_system_.get_item_list.Count)
        {
            StartCoroutine(StartEffect(icon_index_));
        }
        else
        {
            StartCoroutine(EndOpenCapsule());
        }
    }

    private IEnumerator EndOpenCapsule()
    {
        // Remembered so that retry can find the same lottery after the list has been refreshed.
        before_lottery_id_ = gacha_system_.select_data.lottery_id_;

		// Outside the newbie tutorial the lottery list is fetched again, and the request is
		// repeated until one attempt ends without an error. Each attempt is waited on frame by
		// frame through cost_connect_is_end_.
		if (false == GameSystem.instance.tutorial_system.is_newbie_tutorial) {

			while (true) {
				// CostConnect clears both flags before its first yield, so the wait below sees
				// only the current attempt.
				StartCoroutine (CostConnect ());

				while (true) {
					if (cost_connect_is_end_)
						break;

					yield return null;

				}

				if (!cost_connect_is_error_)
					break;
			}

		}
        yield return null;

        // When a still was obtained, the buttons appear only after the popup's OK, through
        // PopupStillClose.
        if (gacha_system_.get_still_flag)
        {
            StartCoroutine(PopupStillCoroutine());
        }
        else
        {
            SetButtonActive(true);
        }

        // From here on, capsule taps reach PushGachaCapsule.
        foreach (MenuGachaCapsule capsule in icon_list_)
        {

            Common.UI.MenuGachaCapsuleButton btn = capsule.GetComponent<Common.UI.MenuGachaCapsuleButton>();
            btn.collider_.enabled = true;

        }

        // Returns each drawn item's still transform to the pool.
        foreach (GetGachaItemData item_data in GameSystem.instance.data_system.gacha_system.get_item_list)
        {
            if (item_data.still_tf_ != null)
            {
                GameSystem.instance.pool_system.Despawn("Menu", item_data.still_tf_);
            }
        }


    }

    private IEnumerator PopupStillCoroutine()
    {
        bool popup_closed = false;

        PopupSystem popup_system = GameSystem.instance.popup_system;

        // Opens a normal popup with the still-obtained texts; its OK handler closes the popup and
        // shows the result buttons.
        PopupParam popup_param = new PopupParam();

        popup_param.popup_mode_ = PopupMode.Normal;
        popup_param.header_text_key_ = "gacha_still_open_title";
        popup_param.popup_text_key_ = "gacha_still_open_contents";

        popup_param.ok_call_back_ = () =>
        {
            PopupStillClose();
        };

		popup_param.end_animation_call_back_ = () =>
		{
			popup_closed = true;
		};

		popup_system.param_ = popup_param;
		popup_system.OpenWindow();

		while (popup_closed) 
		{
			yield return null;
		}
    }

    private void PopupStillClose()
    {
        PopupSystem popup_system = GameSystem.instance.popup_system;
        popup_system.Close();

        SetButtonActive(true);
    }

    private IEnumerator PopupUpdateCoroutine()
    {
        bool popup_closed = false;
        PopupSystem popup_system = GameSystem.instance.popup_system;

        // Opened by PushRetryButton when the previous lottery is gone from the list. Closing it
        // releases push_button_ so the other buttons work again.
        PopupParam popup_param = new PopupParam();

        popup_param.popup_mode_ = PopupMode.Normal;
		popup_param.header_text_key_ = "gacha_pull_late_title";
        popup_param.popup_text_key_ = "gacha_pull_late_contents";

        popup_param.ok_call_back_ = () =>
        {
            PopupUpdateClose();
        };

		popup_param.end_animation_call_back_ = () =>
		{
			popup_closed = true;
		};

		popup_system.param_ = popup_param;
		popup_system.OpenWindow();

		while (popup_closed) {
			yield return null;
		}
    }

    /// <summary>
    /// ガチャ更新通知を閉じる
    /// </summary>
    private void PopupUpdateClose()
    {
        PopupSystem popup_system = GameSystem.instance.popup_system;
        popup_system.Close();

        push_button_ = false;
    }

    private IEnumerator CostConnect()
    {
        // Requests the lottery list and polls is_end each frame while the loading animation plays.
        // The outcome goes only into the two flags that EndOpenCapsule reads.
        gatshaGetLotteryListAPI get_list_api = new gatshaGetLotteryListAPI();



        cost_connect_is_end_ = false;
        cost_connect_is_error_ = false;

        main_.PlayLoadingAnim(true);

        get_list_api.Request();

        while (true)
        {
            if (get_list_api.is_end)
            {
                break;
            }
            yield return null;
        }

        // Both outcomes stop the loading animation and mark the attempt as ended; only the error
        // flag differs.
        if (get_list_api.is_error)
        {
            main_.StopLoadingAnim(true);
            cost_connect_is_end_ = true;
            cost_connect_is_error_ = true;
            yield break;
        }
        else
        {
            main_.StopLoadingAnim(true);
            cost_connect_is_end_ = true;
            cost_connect_is_error_ = false;
            yield return null;
            yield break;
        }

    }

    public IEnumerator StartEffect(int i)
    {
        // Full-screen collider is on while this capsule plays.
        collider_whole_.enabled = true;

        // The half-second pause comes only before the first capsule.
        if (i == 0)
        {
            yield return new WaitForSeconds(0.5f);
        }

        MenuGachaCapsule gacha_capsule = icon_list_[i];
        now_gacha_capsule_ = gacha_capsule;


        // The capsule is reset and rebuilt with its item and the PushGachaCapsule tap callback
        // before it opens.
        gacha_capsule.Reset();
        gacha_capsule.CreateIcon(gacha_system_.get_item_list[i].item_kind, gacha_system_.get_item_list[i], new MenuGachaCapsuleCallBack(PushGachaCapsule));


        yield return null;

        // New items continue to NewEffectStart with the last OpenCapsule argument set to true.
        // Other items play the open sound and continue straight to OpenNextCapsule.
        if (gacha_capsule.item_data_.new_get)
        {
            gacha_capsule.OpenCapsule(NewEffectStart, quick_flag_, true);
        }
        else
        {
            GameSystem.instance.data_system.gacha_system.gacha_sound_manager.PlaySEGachaOpenCapsule();
            gacha_capsule.OpenCapsule(OpenNextCapsule, quick_flag_, false);
        }

    }

    public void NewEffectStart()
    {

        // 新規獲得

        collider_whole_.enabled = false;

        // The full effect plays when the item has a still or when skip is off. A skipped item
        // without a still goes straight to NewEffectEnd, so skipping never hides a still.
        if (now_gacha_capsule_.item_data_.still || quick_flag_ == false)
        {
            // The 3D camera is turned off and the list is shifted by list_obj_move_y (1000) on y
            // while the effect shows; NewEffectEnd reverses both.
            main_.camera3d_tf_.gameObject.SetActive(false);

            // リストを下に移動
            list_obj_.transform.localPosition = new Vector3(list_obj_.transform.localPosition.x, list_obj_base_y + list_obj_move_y);

            // 演出生成
            new_effect_ = pool_.Spawn("Menu", new_get_memoria_prefab_, Vector3.zero, Quaternion.identity);

            new_effect_.localScale = Vector3.one;
            new_effect_.localPosition = Vector3.zero;
            new_effect_.parent = null;

            main_.back_obj.SetActive(false);

            // 演出の再生
            MenuGetNewMemoria new_obj = new_effect_.GetComponent<MenuGetNewMemoria>();
            // Uses the current item's master id and still id, and calls NewEffectEnd when the
            // effect finishes.
            new_obj.StartEffect(gacha_system_.get_item_list[icon_index_].equip_data_.master_id, gacha_system_.get_item_list[icon_index_].still_id, NewEffectEnd);
        }
        else
        {
            NewEffectEnd();
        }
    }

    public void NewEffectEnd()
    {

        // リストを上に戻す
        list_obj_.SetActive(true);
        list_obj_.transform.localPosition = new Vector3(list_obj_.transform.localPosition.x, list_obj_base_y);

        // 演出オブジェクトを消す
        if (new_effect_ != null)
        {
            pool_.Despawn("Menu", new_effect_, 0.0f);
            // Cleared so that a later call, including the skip path where no effect was spawned,
            // finds nothing to despawn.
            new_effect_ = null;
        }

        // new表記を行う
        now_gacha_capsule_.SetNew(true);
        // The new mark is set only after the effect, once the list is back in place.
        now_gacha_capsule_.UpdateNew();

        main_.back_obj.SetActive(true);

        GameSystem.instance.data_system.gacha_system.gacha_sound_manager.StopAllSE();

        // OpenNextCapsule returns once its coroutine reaches its first yield, so the camera and
        // tutorial lines below still run in this call.
        OpenNextCapsule();

        main_.camera3d_tf_.gameObject.SetActive(true);

        // Notifies the tutorial system under this class's name.
        GameSystem.instance.tutorial_system.Call_OnCommunicationEnded(typeof(MenuGachaResult).Name);


    }

    /// <summary>
    /// リセットする
    /// </summary>
    public void Reset()
    {
        // Each capsule is reset before it goes back to the pool. The list is then emptied so Init
        // rebuilds it, the buttons are hidden, and full-screen input is enabled again.
        foreach (MenuGachaCapsule capsule in icon_list_)
        {
            capsule.Reset();
            pool_.Despawn("Menu", capsule.transform);
        }

        icon_list_.Clear();
        SetButtonActive(false);
        quick_flag_ = false;

        collider_whole_.enabled = true;

    }

    /// <summary>
    /// OKボタンを押す
    /// </summary>
    public void PushOkButton()
    {
        // Despawns the capsules before leaving through the OK state.
        Reset();
        PushButton();
        NextState("OK");
    }

    /// <summary>
    /// リトライボタンを押す
    /// </summary>
    public void PushRetryButton()
    {
        // Retries the lottery stored in before_lottery_id_. If the refreshed list no longer
        // contains it, the update notice opens and the state does not change.
        PushButton();

        GachaSystem gacha_system = GameSystem.instance.data_system.gacha_system;

        MenuGachaData gacha_data = gacha_system.gacha_data_list.Find((MenuGachaData _gacha) => _gacha.lottery_id_ == before_lottery_id_);

        if (gacha_data == null)
        {
            StartCoroutine(PopupUpdateCoroutine());
            return;
        }

        // The found lottery becomes the selection that IsPlayGacha checks.
        gacha_system.select_data = gacha_data;

        string next_state_str = "RETRY";

        // A shortage or full result replaces RETRY with the state for the matching window. A gem
        // shortage also records Menu_Gacha as the return scene, and a full result records which
        // kind is full; any other result keeps RETRY.
        MenuGachaMain.IsPlayGachaResult play_result = main_.IsPlayGacha();

        switch (play_result)
        {
            case MenuGachaMain.IsPlayGachaResult.GemShortage_:
                GameSystem.instance.data_system.menu_system.back_scene_ = "Menu_Gacha";
                next_state_str = "GemShortage";
                break;
            case MenuGachaMain.IsPlayGachaResult.FriendShortage_:
                next_state_str = "FriendShortage";
                break;
            case MenuGachaMain.IsPlayGachaResult.CostumeFull_:
                main_.memoria_full = GachaMemoriaFull.Costume_;
                next_state_str = "CostumeFull";
                break;

            case MenuGachaMain.IsPlayGachaResult.WeaponFull_:
                main_.memoria_full = GachaMemoriaFull.Weapon_;
                next_state_str = "WeaponFull";
                break;

            default:
                break;
        }
        // Update now watches for a popup opened by this state change and releases push_button_
        // when it closes.
        flg_popup_open_ = true;
        NextState(next_state_str);
    }

    /// <summary>
    /// Frees unused assets and forces a garbage collection, asks to stop StartEffect by name,
    /// blocks capsule taps and plays the select sound.
    /// </summary>
    private void PushButton()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        StopCoroutine("StartEffect");
        push_button_ = true;
        GameSystem.instance.data_system.gacha_system.gacha_sound_manager.PlaySESelect();
    }

    private void PushGachaCapsule(GetGachaItemData item_data)
    {

        // Ignored after OK or retry, or while a detail window is already open.
        if (push_button_)
        {
            return;
        }


        if (push_icon_)
        {
            return;
        }

        int m_id = item_data.equip_data_.master_id;

        // Integer division keeps the leading digits as the type: for example, 23456789 / 10000000
        // = 2 is a costume and 3 is a weapon. Any other value only logs a warning.
        int item_type = m_id / 10000000;

        switch (item_type)
        {
            case 2: // costume
            case 3: // weapon

                UserEquipParam eqParam = new UserEquipParam(item_data.equip_data_);

                // Items of kind Other open no window and leave push_icon_ false.
                if (eqParam.kind_ != MemoriaKind.Other)
                {
                    if (item_type == 2)
                    {
                        // The window is parented under the object named UICenter, then reset to
                        // the local origin at unit scale.
                        detail_window_ = GameSystem.instance.pool_system.Spawn("Menu", costume_detail_prefab_, Vector3.zero, Quaternion.identity,GameObject.Find("UICenter").transform);

                    }
                    else if (item_type == 3)
                    {
                        detail_window_ = GameSystem.instance.pool_system.Spawn("Menu", weapon_detail_prefab_, Vector3.zero, Quaternion.identity,GameObject.Find("UICenter").transform);
                    }

                    detail_window_.localPosition = Vector3.zero;
                    detail_window_.localScale = Vector3.one;

                    if (item_type == 2)
                    {

                        CostumeWindowManager costume_window = detail_window_.GetComponent<CostumeWindowManager>();
                        // EndWindow is registered as the close callback, and Start is called by
                        // hand before SetWindowData so that setup runs first.
                        costume_window.SetCallBack(EndWindow);
                        costume_window.Start();

                        costume_window.SetWindowData(eqParam);

                    }
                    else if (item_type == 3)
                    {
                        WeaponWindowManager weapon_window = detail_window_.GetComponent<WeaponWindowManager>();
                        weapon_window.SetCallBack(EndWindow);
                        weapon_window.Start();
                        weapon_window.SetWindowData(eqParam);
                    }
                    // Set once the window exists, so further taps wait for EndWindow.
                    push_icon_ = true;
                }
                break;

            default:
                Debug.LogWarning("MenuGachaResult InvalidItemType " + m_id);
                break;
        }

    }

    /// <summary>
    /// 詳細を終了
    /// </summary>
    public void EndWindow()
    {
        // Releases the tap lock and returns the window to the pool.
        push_icon_ = false;
        GameSystem.instance.pool_system.Despawn("Menu", detail_window_);
        detail_window_ = null;
    }

    /// <summary>
    /// スキップ
    /// </summary>
    private void PushFull()
    {
        // Skips the current capsule's animation and sets quick_flag_, which lasts until
        // OpenNextCapsule; the full-screen collider is turned off.
        if (now_gacha_capsule_ != null)
        {
            now_gacha_capsule_.Skip();
            
        }
        quick_flag_ = true;

        transform.localScale = Vector3.one;

        collider_whole_.enabled = false;

    }

    // ボタンの表示を切り替える
    private void SetButtonActive(bool in_on)
    {
        // Also refreshes before_lottery_id_ from the current selection and looks that lottery up.
        // Retry is shown only if the lottery still exists, and the step-up label shows its
        // step_help_ for the selected button.
        ok_button_.SetActive(in_on);

        // リトライ機構
        before_lottery_id_ = gacha_system_.select_data.lottery_id_;

        GachaSystem gacha_system = GameSystem.instance.data_system.gacha_system;
        MenuGachaData gacha_data = gacha_system.gacha_data_list.Find((MenuGachaData _gacha) => _gacha.lottery_id_ == before_lottery_id_);

        // Hidden on every call; it stays hidden when the lottery is missing or its step_help_ is
        // empty.
        stepup_obj_.SetActive(false);

        if (gacha_data != null)
        {
            retry_button_.SetActive(in_on);
            // Indexed by select_button_id, which must be valid for this lottery's button_param_.
            stepup_text_.text = gacha_data.button_param_[gacha_system.select_button_id].step_help_;
            if (stepup_text_.text != string.Empty)
            {
                stepup_obj_.SetActive(true);
            }
        }
        else
        {
            retry_button_.SetActive(false);
        }
    }

    /// <summary>
    /// 現在のアイコンのインデックス
    /// </summary>
    private int icon_index_ = 0;
}
