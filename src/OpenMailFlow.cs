/*
 * Opens one mailbox gift chosen from Lua and walks the player through the result. The gift id is
 * parsed and looked up in the mail holder, and the kind of its first item picks one of three
 * flows: a plain open, a gacha-ticket open behind a yes/no popup, or a character-select ticket
 * that shows a character picker and then a confirmation. Each accepted flow reaches OpenFlow,
 * which calls the matching mailbox API and hands the returned MailData to OnOpenSucceeded or
 * OnOpenFailed. Invalid input, cancels, failures and completed opens all finish with NextState.
 */
using System.Collections;
using System.Linq;
using Common.UI;
using UnityEngine;
using WebClient.Struct;

public class OpenMailFlow : MenuPrefabBase, ILuaMessageReciever {

    [Header("IDisplayMail"), SerializeField] MailPopup mail_popup_;
    [Header("IDisplayMail"), SerializeField] GiftPopup gift_popup_;
    [Header("IDisplayMail"), SerializeField] GiftPopup inventory_is_full_popup;
    [SerializeField, Header("ガチャチケット使用確認のテキストキー")]
    string use_ticket_text_key_;
    [SerializeField] SelectCharacterPopup select_popup_prefab_;
    [SerializeField] string use_select_ticket_header_key_;
    [SerializeField] string use_select_ticket_body_key_;
    SelectCharacterPopup select_popup_instance_;

    /// <summary>
    /// Entry point from Lua; the message must be the gift id as a decimal integer. A message that
    /// does not parse is logged and ends the flow at once with NextState, without touching buttons
    /// or loading.
    /// </summary>
    public void OnRecieveLuaMessage(string message)
    {
        int gift_id;
        if (int.TryParse(message, out gift_id)) {
            RequestOpenPopup(gift_id);
        } else {
            Debug.LogError(string.Format("Try to open mail, but invalid message \"{0}\" was passed from Lua.", message));
            NextState();
        }
    }
    #region open_logic
    enum GiftFlow {
        Other,
        GachaTicket,
        SelectCharacterTicket
    }
    /// <summary>
    /// Only the first item of a gift decides the flow. A gift without items, or one whose first
    /// item is neither ticket kind, is Other.
    /// </summary>
    GiftFlow JudgeGiftFlow(GiftData gift_data) {
        GiftFlow flow = GiftFlow.Other;
        if (gift_data.has_item) {
            GameDefine.ITEM_KIND item_kind = Seven.GetItemKind(gift_data.item_info[0].id);
            if(item_kind == GameDefine.ITEM_KIND.ITEM_KIND_TICKET) {
                flow = GiftFlow.GachaTicket;
            } else if(item_kind == GameDefine.ITEM_KIND.ITEM_KIND_SELECT_TICKET) {
                flow = GiftFlow.SelectCharacterTicket;
            }
        }
        return flow;
    }


    /// <summary>
    /// character_id is passed only to the select-ticket API. Buttons are switched off and loading
    /// starts before the request; loading is ended later by OnOpenSucceeded or OnOpenFailed.
    /// </summary>
    IEnumerator OpenFlow(int gift_id, int character_id = -1) {
        button_system.state = ButtonState.Off;
        loading.play();
        // The gift is looked up again by id and classified with the same first-item rule that
        // RequestOpenPopup used.
        GiftData open_target_gift = mail_holder.UnsortedMailList.Find(gift => gift.gift_id == gift_id);
        var flow = JudgeGiftFlow(open_target_gift);
        I_APICommon api_interface;
        switch (flow)
        {
            case GiftFlow.GachaTicket:
                // ガチャチケ時は通常とは違うAPIを叩く
                var gacha_ticket_api = new MailboxAPI.OpenAsGatshaAPI();
                gacha_ticket_api.Request(gift_id);
                api_interface = gacha_ticket_api;
                break;
            case GiftFlow.SelectCharacterTicket:
                var select_character_api = new MailboxAPI.OpenAsSelectGachaAPI();
                select_character_api.Request(gift_id, character_id);
                api_interface = select_character_api;
                break;
            default:
                var other_api = new MailboxAPI.OpenSingleAPI();
                other_api.Request(gift_id);
                api_interface = other_api;
                break;
        }
        yield return api_interface.WaitForEnd();
        if (!api_interface.is_error) {
            MailData result_mail_data;
            // Each case casts to the API type created for the same flow above, so the response
            // read is the one from the request actually sent.
            switch (flow)
            {
                case GiftFlow.GachaTicket:
                    result_mail_data = (api_interface as MailboxAPI.OpenAsGatshaAPI).response.mail_data;
                    break;
                case GiftFlow.SelectCharacterTicket:
                    result_mail_data = (api_interface as MailboxAPI.OpenAsSelectGachaAPI).response.mail_data;
                    break;
                default:
                    result_mail_data = (api_interface as MailboxAPI.OpenSingleAPI).response.mail_data;
                    break;
            }
            // The follow-up coroutine is started rather than awaited, so OpenFlow itself ends
            // here.
            StartCoroutine(OnOpenSucceeded(result_mail_data));
        } else {
            StartCoroutine(OnOpenFailed(api_interface.error_info));
        }
    }
    IEnumerator OnOpenSucceeded(MailData res_mail_data) {
        // gift_data is the mailbox entry matching the returned mail id, and it is handed to the
        // result popup together with the server's MailData.
        GiftData gift_data = mail_holder.UnsortedMailList.Find(gift => gift.gift_id == res_mail_data.mail_id);

        loading.end();
        // The first-get production for any received memoria plays to its end before anything else
        // is shown.
        yield return StartCoroutine(mailbox_main.StartFirstGettingProduction(res_mail_data.memoria_info));

        // Each received still item runs its still flow in turn. The loop polls is_running every
        // frame, so each still waits until the previous one has finished.
        var still_ids = res_mail_data.item_info.Where(item => item.id.GetDictionaryKind_Enum() == GameDefine.TYPE.ITEM_TYPE_STIL).Select(item => item.id);
        var still_flow_ctrl = StillAdvFlowCtrl.instance;
        foreach (var still_id in still_ids) {
            still_flow_ctrl.RunFlow(still_id, true, Color.white);
            while (still_flow_ctrl.is_running) {
                yield return null;
            }
        }

        // Summon info from the response is stored on the menu system before the result popup is
        // spawned and initialized.
        game_system.data_system.menu_system.summon_info = res_mail_data.summon_info;
        // A mail with items opens in the gift popup, and one without items opens in the mail
        // popup.
        Transform spawn_prefab_for_result = res_mail_data.has_item ? gift_popup_.transform : mail_popup_.transform;
        var spawned = GameSystem.instance.pool_system.Spawn("Menu", spawn_prefab_for_result, Vector3.zero, Quaternion.identity, transform.parent);
        spawned.localPosition = Vector3.zero;
        var mail_interface = spawned.GetComponent<IDisplayMail>();
        mail_interface.Initialize(gift_data, res_mail_data);

        loading.play();
        {
            // User data is requested again between Initialize and Open, with loading shown, and
            // the popup opens only after that request has finished.
            var get_active_gacha_api = new getUserDataAPI();
            get_active_gacha_api.Request();
            yield return get_active_gacha_api.WaitForEnd();
        }
        loading.end();

        mail_interface.Open();

        int kind = 0;
        int shop_only_type = 0;
        var user = GameSystem.instance.data_system.user_param;
        foreach (var info in res_mail_data.item_info) {
            // Characters of the decimal item id choose which HUD gauge to refresh: kind is the two
            // characters after the first, and shop_only_type is the fifth character. For an id
            // written as 1090100, kind is 9 and shop_only_type is 1. Ids need at least five
            // digits, or Substring throws.
            kind = int.Parse(info.id.ToString().Substring(1, 2));
            shop_only_type = int.Parse(info.id.ToString().Substring(4, 1));
            // && binds tighter than ||, so this reads as kind 9, or kind 16 with shop_only_type 1.
            // The next test likewise reads as kind 8, or kind 16 with shop_only_type 2.
            if (kind == 9 || kind == 16 && shop_only_type == 1) {
                mailbox_main.stamina.SetParam(user);                
            } else if (kind == 8 || kind == 16 && shop_only_type == 2) {
                mailbox_main.battle_poiont.SetParam(user);                
            } else if (kind == 1) {
                mailbox_main.jem.SetParam(user);                
            }
        }

        // Received memoria are added to the cached user lists by item_type: 3 goes to weapons and
        // 2 to costumes, and any other type is not added.
        foreach (var equip_still_pair in res_mail_data.memoria_info) {
            if (equip_still_pair.memoria_data.item_type == 3) {
                user.weapon_list.Add(new UserEquipParam(equip_still_pair.memoria_data));                
            } else if (equip_still_pair.memoria_data.item_type == 2) {
                user.costume_list.Add(new UserEquipParam(equip_still_pair.memoria_data));                
            }
        }

        // 開封ポップアップが閉じられるまで待つ
        yield return new WaitWhile(() => mail_interface.is_mail_opening);
        // The popup is despawned only once it reports that it is no longer opening.
        GameSystem.instance.pool_system.Despawn("Menu", spawned);

        // This branch only runs when there are no items, so the popup is the MailPopup spawned
        // above and the cast is valid. Here buttons are re-enabled and the mail is deleted, which
        // advances the state.
        if(!res_mail_data.has_item && (mail_interface as MailPopup).is_deletion_required) {
            // いや，NextStateしちゃだめでしょ．
            game_system.button_system.state = ButtonState.Normal;
            StartCoroutine(DeleteFlow(res_mail_data.mail_id));
        } else {
            // Mails with items, and item-less mails that do not ask for deletion, end the flow
            // here.
            NextState();
        }
    }
    /// <summary>
    /// error is not read, which is why the cancel paths pass null; this only ends loading and
    /// advances the state.
    /// </summary>
    IEnumerator OnOpenFailed(WebClient.API.ErrorClass error) {
        loading.end();
        NextState();
        yield break;
    }

    IEnumerator DeleteFlow(int gift_id) {
        // origin_state is restored after the request. When this is called from OnOpenSucceeded,
        // that state is Normal, which was set just before the call.
        var origin_state = button_system.state;
        button_system.state = ButtonState.Off;
        loading.play();
        var api = new MailboxAPI.DeleteSingleAPI();
        api.Request(gift_id);
        yield return api.WaitForEnd();

        loading.end();
        // こっちで戻さないとトランザクションが回収されるたびに戻されちゃう
        button_system.state = origin_state;
        NextState();
    }
    void RequestOpenPopup(int gift_id) {
        // Classifies the gift with the same first-item rule as JudgeGiftFlow; the two ticket kinds
        // differ, so at most one of the tests matches.
        var gift_data = mail_holder.UnsortedMailList.Find((gift) => gift.gift_id == gift_id);
        GiftFlow flow = GiftFlow.Other;
        if (gift_data.has_item) {
            GameDefine.ITEM_KIND item_kind = Seven.GetItemKind(gift_data.item_info[0].id);
            if (item_kind == GameDefine.ITEM_KIND.ITEM_KIND_TICKET) {
                flow = GiftFlow.GachaTicket;
            }
            if (Seven.GetItemKind(gift_data.item_info[0].id) == GameDefine.ITEM_KIND.ITEM_KIND_SELECT_TICKET) {
                flow = GiftFlow.SelectCharacterTicket;
            }
        }
        switch (flow) {
            case GiftFlow.Other:
                StartCoroutine(OpenFlow(gift_id));
                break;
            // ガチャチケットを開く時は確認ポップアップを出す
            case GiftFlow.GachaTicket:
                var popup = GameSystem.instance.popup_system;
                // The confirmation header is the fixed name of the ticket item, and the body comes
                // from use_ticket_text_key_.
                var header = Seven.GetName(gift_data.item_info[0].id);
                popup.param_ = new PopupParam {
                    header_fixed_text_ = header,
                    popup_text_key_ = use_ticket_text_key_,
                    popup_mode_ = PopupMode.Select,
                    ok_call_back_ = () => {
                        popup.Close(
                            () => {
                                // OpenFlow starts only inside Close's callback, after the
                                // confirmation window has closed.
                                StartCoroutine(OpenFlow(gift_id));
                            }
                        );
                    },
                    no_call_back_ = () => {
                        // Declining ends the flow without any API call.
                        StartCoroutine(OnOpenFailed(null));
                        popup.Close();
                    }
                };
                popup.OpenWindow();
                break;
            case GiftFlow.SelectCharacterTicket:
                // true makes the picker preselect its first character.
                OpenSelectPopup(gift_id, true);
                break;
        }
    }
    void OpenSelectPopup(int gift_id, bool is_new_select) {
        var trans = game_system.pool_system.Spawn("Menu", select_popup_prefab_.transform, Vector3.zero, Quaternion.identity, mailbox_main.prefab_manager_.GetAnchor(Anchor.Centor));
        trans.localPosition = Vector3.zero;
        select_popup_instance_ = trans.GetComponent<SelectCharacterPopup>();
        // Handlers are attached on each spawn and detached in DespawnSelectPopup, so a picker
        // returned to the pool does not carry them into its next use.
        select_popup_instance_.on_decide += ShowConfirmationOfSelect;
        select_popup_instance_.on_cancel += CancelSelecting;
        select_popup_instance_.Open(gift_id, is_new_select);
    }
    void ShowConfirmationOfSelect(int gift_id, int character_id) {
        // The picker is despawned before the confirmation opens. The body text fills {0} with the
        // character's full name and {1} with the ticket item's name.
        DespawnSelectPopup();
        var popup = GameSystem.instance.popup_system;
        PopupParam param = new PopupParam {
            header_text_key_ = use_select_ticket_header_key_,
            popup_fixed_text_ = string.Format(game_system.text_manager.GetTextData(use_select_ticket_body_key_).text, Seven.GetCharaFullName(character_id), Seven.GetName(mail_holder.UnsortedMailList.Find(gift => gift.gift_id == gift_id).item_info[0].id)),
            popup_mode_ = PopupMode.Select,
            ok_call_back_ = () => {
                popup.Close(
                    () => {
                        // On yes, the chosen character id goes to OpenFlow for the select-ticket
                        // API.
                        StartCoroutine(OpenFlow(gift_id, character_id));
                    }
                );
            },
            no_call_back_ = () => {
                popup.Close(() => {
                    // On no, a picker opens again with false, so Open does not push the first icon
                    // and the picker's current selection is left as it is.
                    OpenSelectPopup(gift_id, false);
                });
            }
        };
        popup.param_ = param;
        popup.OpenWindow();
    }
    void CancelSelecting() {
        // Cancelling the picker ends the flow in the same way as a failed open.
        StartCoroutine(OnOpenFailed(null));
        DespawnSelectPopup();
    }
    void DespawnSelectPopup() {
        select_popup_instance_.on_decide -= ShowConfirmationOfSelect;
        select_popup_instance_.on_cancel -= CancelSelecting;
        game_system.pool_system.Despawn("Menu", select_popup_instance_.transform);
        select_popup_instance_ = null;
    }
    #endregion
    #region utils
    /// <summary>
    /// These shortcuts read the singletons on each access instead of caching them.
    /// </summary>
    GameSystem game_system { get { return GameSystem.instance; } }
    Loading loading { get { return game_system.loading; } }
    ButtonSystem button_system { get { return game_system.button_system; } }
    MailboxMain mailbox_main { get { return MenuMainBase.current_scene_main as MailboxMain; } }
    MailListHolder mail_holder { get { return mailbox_main.mail_list_holder; } }
    #endregion

    /// <summary>
    /// Contract shared by the two result popups; OnOpenSucceeded reaches either one through
    /// GetComponent after spawning it.
    /// </summary>
    public interface IDisplayMail {
        void Initialize(GiftData gift, MailData mail);
        // 開封ポップアップが開かれてから閉じられるまでの間 true を返す
        bool is_mail_opening { get; }
        void Open();
    }
}
