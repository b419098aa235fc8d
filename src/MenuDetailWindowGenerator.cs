/*
 * Opens a pooled detail window for an icon and picks an equipment, item or skill window from the
 * kind of master ID it was given. Setting master_id or equip_data clears the other value and
 * reclassifies through CheckDetailType. CheckDetailType maps Seven.GetDictionaryKind to an
 * IconKind and, for skills, also builds a SkillStatus. SetTriggerActivity turns the tap button and
 * the long-press notifier on or off according to control_type_. OpenDetail spawns the window under
 * the "UICenter" object, and EndWindow despawns it and raises on_completely_closed.
 */
using UnityEngine;

public class MenuDetailWindowGenerator : MonoBehaviour
{
    private IconKind    detail_kind_ = IconKind.OTHER;      // 開く詳細ウィンドウの種類.
    private int         master_id_;                         // 詳細情報を開くオブジェクトのマスターID.
    [SerializeField, EnumFlags(typeof(EquipCondition))]
    private EquipCondition condition_flag_;                 // 暫定装備品の能力条件(レプリカなので無いであろう状況でも条件を適用する.)
    private UserEquipParam  equip_data_;                    // ユーザーデータ持ちの装備品データ.
    private Transform   detail_window_;                     // 詳細ウィンドウ.
    private SkillStatus skill_data_;
    [SerializeField]
    private Transform   detail_window_prefab_;              // メモリアの詳細画面.
    [SerializeField]
    private Transform   item_detail_window_prefab_;         // アイテムの詳細画面.
    [SerializeField]
    private Transform   skill_detail_window_prefab_;        // スキルの詳細画面.

    [SerializeField]
    private Common.UI.ButtonObj button_obj_;

    [SerializeField]
    private Common.UI.LongPressNotifier long_press_notifier_;

    [SerializeField]                                        // 詳細ウィンドウを起動するタイプ.
    private DetailControlType  control_type_ = DetailControlType.ByLongPress;
    public System.Action    on_start_closing;               // 詳細画面閉じるイベント登録用.
    public System.Action    on_completely_closed;               // 詳細画面閉じる動作終了イベント登録用.
    
    /// <summary>
    /// The two setters are mutually exclusive: setting master_id nulls equip_data_ so OpenDetail
    /// builds equipment from the ID, and setting equip_data zeroes master_id_.
    /// </summary>
    public int          master_id               { get{ return master_id_; } set{ master_id_ = value; equip_data_ = null; UpdateDetailType(); }}
    public UserEquipParam  equip_data      { get{ return equip_data_; } set{ equip_data_ = value; master_id_ = 0; UpdateDetailType(); }}
    /// <summary>
    /// The setter applies the new type immediately, and Start applies the serialized value.
    /// </summary>
    public DetailControlType control_type  { set{ control_type_ = value; SetTriggerActivity();  }}
    public EquipCondition  equip_condition { set{ condition_flag_ = value; }}

    /// <summary>
    /// データ内容により開く詳細ウィンドウを判定する.
    /// </summary>
    private void UpdateDetailType()
    {
        if ( equip_data_ != null )
        {
            CheckDetailType( equip_data_.id );
        }
        else
        {
            CheckDetailType( master_id_ );
        }
    }

    private void Start()
    {
        SetTriggerActivity();
    }

    private void OpenDetail()
    {
        switch ( detail_kind_ )
        {
            // 装備品と付加効果の対象となるメモリアの場合.
            case IconKind.MEMORIA:
                if ( detail_window_prefab_ != null )
                {
                    // GameObject.Find needs an active object named "UICenter"; without one,
                    // .transform throws.
                    detail_window_ = GameSystem.instance.pool_system.Spawn( "Menu", detail_window_prefab_, Vector3.zero, Quaternion.identity, GameObject.Find( "UICenter" ).transform );
                    detail_window_.localPosition = Vector3.zero;
                    detail_window_.localScale    = Vector3.one;

                    EquipDetailWindow   window = detail_window_.GetComponent< EquipDetailWindow >();
                    // Real user data is used when present. Otherwise an equipment object is built
                    // from master_id_, and the closing callbacks fire at the start and at the end
                    // of closing.
                    window.Open( equip_data_ ?? CreateDummyEquip( master_id_),
                                () => { if ( on_start_closing != null ) on_start_closing(); },
                                EndWindow);
                }
            break;

            // アイテムの場合.
            case IconKind.ITEM:
                if ( item_detail_window_prefab_ != null )
                {
                    detail_window_ = GameSystem.instance.pool_system.Spawn( "Menu", item_detail_window_prefab_, Vector3.zero, Quaternion.identity, GameObject.Find( "UICenter" ).transform );
                    detail_window_.localPosition = Vector3.zero;
                    detail_window_.localScale    = Vector3.one;

                    ItemInformationPopup   window = detail_window_.GetComponent< ItemInformationPopup >();
                    window.close_callback += EndWindow;
                    window.Open(master_id_);
                }
            break;
            // スキルの場合.
            case IconKind.SKILL:
                // skill_data_ is set only by CheckDetailType for skill kinds, so without it no
                // window opens.
                if(skill_data_ == null)
                {
                    return;
                }
                
                if ( skill_detail_window_prefab_ != null )
                {
                    detail_window_ = GameSystem.instance.pool_system.Spawn( "Menu", skill_detail_window_prefab_, Vector3.zero, Quaternion.identity, GameObject.Find( "UICenter" ).transform );
                    detail_window_.localPosition = Vector3.zero;
                    detail_window_.localScale    = Vector3.one;

                    SkillDetailWindow   window = detail_window_.GetComponent<SkillDetailWindow>();
                    window.close_callback += EndWindow;
                    window.Open(skill_data_);
                }
            break;
            // SUMMON and OTHER open nothing.
            case IconKind.SUMMON:
            break;
            case IconKind.OTHER:
            break;
        }

    }

    /// <summary>
    /// InstanceIDを持たないダミー装備品を生成.
    /// </summary>
    /// <param name="master_id"></param>
    /// <returns></returns>
    private UserEquipParam CreateDummyEquip( int master_id )
    {
        var equip = new UserEquipParam();
        equip.instance_id = 0;
        equip.id          = master_id;
        // Example: with the rare and level flags set and the rack flag clear, the result has
        // rarity 6, GetLevelMax() as its level, rack 1 and every skill at level 1.
        equip.rare        = ((condition_flag_ & EquipCondition.rare) == 0) ? equip.dictionary_data.rare : 6;
        equip.level       = ((condition_flag_ & EquipCondition.level) == 0) ? 1 : equip.GetLevelMax();
        equip.rack        = ((condition_flag_ & EquipCondition.rack) == 0) ? 1 : 10;
        
        var skill_level   = ((condition_flag_ & EquipCondition.skill_level_) == 0) ? 1 : 5;
        for ( int skill_index = 0; skill_index < equip.skill_level.Count; ++skill_index )
        {
            equip.skill_level[skill_index] = skill_level;
        }
        return equip;
    }

    /// <summary>
    /// 詳細ウィンドウを閉じる.
    /// </summary>
    private void EndWindow()
    {
        // With no open window, for example on a second call, EndWindow returns without raising the
        // event.
        if ( detail_window_ == null )
        {
            return;
        }
        GameSystem.instance.pool_system.Despawn( "Menu", detail_window_ );
        detail_window_ = null;

        if ( on_completely_closed != null )
        {
            on_completely_closed.Invoke();
        }
    }

    /// <summary>
    /// 詳細ウィンドウを開くトリガーの起動状態変更.
    /// </summary>
    private void SetTriggerActivity()
    {
        if (button_obj_ != null)
        {
            // Both enables both triggers, ByTap enables only the button and ByLongPress enables
            // only the notifier. Unassigned components are skipped.
            button_obj_.enabled = (control_type_ == DetailControlType.Both) || (control_type_ == DetailControlType.ByTap);
        }
        if (long_press_notifier_ != null)
        {
            long_press_notifier_.enabled = (control_type_ == DetailControlType.Both) || (control_type_ == DetailControlType.ByLongPress);
        }
    }

    /// <summary>
    /// マスターデータから、開く詳細ウィンドウを判定.
    /// </summary>
    /// <param name="in_master_id"></param>
    private void CheckDetailType( int in_master_id )
    {
        // Kinds 2 and 3 are equipment, 5, 8 and 26 are skills, 7 is an item, and anything else
        // logs a warning and becomes OTHER.
        int dictionary_kind = Seven.GetDictionaryKind( in_master_id ); 
        switch ( dictionary_kind )
        {
            // 装備品.
            case 2:
            case 3:
                detail_kind_ = IconKind.MEMORIA;
            break;
            // スキル.
            case 5:
            case 8:
            case 26:
                detail_kind_ = IconKind.SKILL;
                // Only the master ID varies here; the other constructor arguments are fixed.
                skill_data_  = new SkillStatus( 1, 1, in_master_id, 1, false );
            break;
            case 7:
                detail_kind_ = IconKind.ITEM;
            break;
            default:
                // skill_data_ is left as it was for non-skill kinds, but OpenDetail reads it only
                // for SKILL.
                Debug.LogWarning("DEFAULT!!");
                detail_kind_ = IconKind.OTHER;
                break;
        }
    }
}
