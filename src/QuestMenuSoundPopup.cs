/*
 * Pop-up holding BGM, SE and voice volume bars, each spawned from one prefab under the "QuestMenu"
 * pool tag. Init creates the bars and Despawn returns them to the pool. Open records which parent
 * menu the pop-up came from, so that the back button can reopen it. The OK path closes the pop-up,
 * despawns the bars and then invokes callBack_retireok. The label setters swap localization keys
 * and insert texts.
 */
using UnityEngine;

public class QuestMenuSoundPopup : PopupBase
{
    [SerializeField]
    QuestMainMenu parent_popup_;
    [SerializeField]
    QuestAdvMainMenu parent_adv_popup_;
    /// <summary>
    /// Set by Open; BackButtonCallBack uses it to decide which parent menu to reopen.
    /// </summary>
    QuestMenu.ScenType parent_type_ = QuestMenu.ScenType.BATTLE;
    /// <summary>
    /// callBack_backbutton is optional and null-checked. callBack_retireok is invoked without a
    /// check, so it must be assigned before OK is pressed.
    /// </summary>
    public System.Action callBack_backbutton = null;
    public System.Action callBack_retireok = null;


    // Prefab
    [SerializeField]
    Transform soundbar_prefab_obj_;

    //サウンドバー
    Transform bgm_bar_tf_;
    /// <summary>
    /// The transforms are kept for Despawn; the OptionVolume components are kept for SetDefault.
    /// </summary>
    Transform se_bar_tf_;
    Transform voice_bar_tf_;
    OptionVolume bgm_bar_ ;
    OptionVolume se_bar_ ;
    OptionVolume voice_bar_ ;

    //生成管理
    PoolSystem pool_;
    [SerializeField]
    Transform anchor_;

    public void Open(QuestMenu.ScenType type = QuestMenu.ScenType.BATTLE)
    {
        parent_type_ = type;
        base.Open();
    }

    /// <summary>
    /// Must run before OnDefaultButton or Despawn, since pool_ and the bars are set here. Each call
    /// spawns three new bars and overwrites the stored references, so pair each Init with one
    /// Despawn.
    /// </summary>
    public void Init()
    {
        pool_ = GameSystem.instance.pool_system;
        pool_.CreateTag("QuestMenu");

        // The bars sit at y = 80, -60 and -200 under anchor_, each 140 units below the previous
        // one, with BGM at the top.
        Vector3 vec = new Vector3(0.0f, 80.0f, 0.0f);
        bgm_bar_tf_ = MakeBar(out bgm_bar_, OptionVolume.SoundType.BGM, vec);

        vec = new Vector3(0.0f, -60, 0.0f);
        se_bar_tf_ = MakeBar(out se_bar_, OptionVolume.SoundType.SE, vec);

        vec = new Vector3(0.0f, -200.0f, 0.0f);
        voice_bar_tf_ = MakeBar(out voice_bar_, OptionVolume.SoundType.VOICE, vec);
    }

    /// <summary>
    /// Spawns one bar under anchor_ and places it at the given local position. It returns the
    /// transform and hands back the bar's OptionVolume through the out parameter.
    /// </summary>
    Transform MakeBar(out OptionVolume bar, OptionVolume.SoundType type, Vector3 vec)
    {
        var bgm_bar_tf = pool_.Spawn("QuestMenu", soundbar_prefab_obj_, Vector3.zero, Quaternion.identity, anchor_);
        bgm_bar_tf.localPosition = vec;
        bgm_bar_tf.localScale = Vector3.one;

        var bgm_bar = bgm_bar_tf.GetComponent<OptionVolume>();
        bgm_bar.Initialize(type);
         bar = bgm_bar;

        return bgm_bar_tf;
    }

    public void Despawn()
    {
        pool_.Despawn("QuestMenu", bgm_bar_tf_);
        pool_.Despawn("QuestMenu", se_bar_tf_);
        pool_.Despawn("QuestMenu", voice_bar_tf_);
        // Only the transforms are cleared; the OptionVolume references still point at the pooled
        // bars.
        bgm_bar_tf_ = null;
        se_bar_tf_ = null;
        voice_bar_tf_ = null;
    }

    public void OnDefaultButton()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");
        bgm_bar_.SetDefault();
        se_bar_.SetDefault();
        voice_bar_.SetDefault();
    }

    [SerializeField]
    LocalizeUILabel _message_localize = null;
    // メッセージ差し替え(ノーマルテキストキー)
    public void SetMessage(string key)
    {
        if (_message_localize != null) _message_localize.Key = key;
    }

    // メッセージ差し替え(インサートテキスト)
    public void SetMessage(string key, params object[] insert_texts)
    {
        SetLocalize(_message_localize, key, insert_texts);
    }

    [SerializeField]
    LocalizeUILabel _heading_localize = null;
    // メッセージ差し替え(ノーマルテキストキー)
    public void SetHeading(string key)
    {
        if (_heading_localize != null) _heading_localize.Key = key;
    }

    // メッセージ差し替え(インサートテキスト)
    public void SetHeading(string key, params object[] insert_texts)
    {
        SetLocalize(_heading_localize, key, insert_texts);
    }

    [SerializeField]
    LocalizeUILabel _button_localize = null;
    // ボタンテキスト差し替え(ノーマルテキストキー)
    public void SetButtonText(string key)
    {
        if (_button_localize != null) _button_localize.Key = key;
    }

    public void PushOkButton()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");
        Close(OKButtonCallBack);
    }

    /// <summary>
    /// The bars are returned to the pool before callBack_retireok runs.
    /// </summary>
    public void OKButtonCallBack()
    {
        Debug.Log("OKButtonCallBack()");
        Despawn();
        callBack_retireok();
    }


    [SerializeField]
    LocalizeUILabel _back_button_localize = null;
    // 戻るボタンテキスト差し替え(ノーマルテキストキー)
    public void SetBackButtonText(string key)
    {
        if (_back_button_localize != null) _back_button_localize.Key = key;
    }

    // 戻るボタンテキスト差し替え(インサートテキスト)
    public void SetBackButtonText(string key, params object[] insert_texts)
    {
        SetLocalize(_back_button_localize, key, insert_texts);
    }

    public void PushBackButton()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0003");
        Close(BackButtonCallBack);
    }

    public void BackButtonCallBack()
    {
        // Restores button_system to ButtonState.All before the parent menu is shown again.
        button_system.state = ButtonState.All;
        Debug.Log("BackButtonCallBack()");

        // ADVENTURE reopens parent_adv_popup_ only if it is assigned, then runs the optional
        // callback. BATTLE and every other type reopen parent_popup_.
        if (parent_type_ == QuestMenu.ScenType.BATTLE)
        {
            parent_popup_.Open();
        }
        else if (parent_type_ == QuestMenu.ScenType.ADVENTURE)
        {
            if (parent_adv_popup_ != null)
            {
                parent_adv_popup_.Open();
            }
            if (callBack_backbutton != null)
            {
                callBack_backbutton();
            }
        }
        else
        {
            parent_popup_.Open();
        }
    }

    // ウインドウサイズの変更.
    public void SetWindowSize(float size)
    {
    }

    /// <summary>
    /// Returns silently when the label is missing. A null inserts array clears InsertText;
    /// otherwise each element is converted with ToString, so {3, "abc"} becomes {"3", "abc"}. A
    /// null element inside the array throws.
    /// </summary>
    void SetLocalize(LocalizeUILabel target_localizer, string key, object[] inserts)
    {
        if (target_localizer == null) return;

        // The key is reassigned only when it differs from the current one.
        if (target_localizer.Key != key)
        {
            target_localizer.Key = key;
        }

        if (inserts == null)
        {
            target_localizer.InsertText = null;
        }
        else
        {
            string[] set_texts = new string[inserts.Length];
            for (int i = 0; i < inserts.Length; i++)
            {
                set_texts[i] = inserts[i].ToString();
            }
            target_localizer.InsertText = set_texts;
        }
    }

}
