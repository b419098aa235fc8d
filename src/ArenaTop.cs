/*
 * Top screen of the arena menu. On Start it fills badges, title decoration, rank, score, ranking
 * time and the banner from the arena system's self data. Each pool spawn sets the name board,
 * spawns an ArenaTopStatus child, shows the figure and pushes the back-key handler; OnDespawned
 * undoes these, so spawns and despawns must pair. The Push methods play a select sound, set any
 * shared arena, battle or menu state the next screen reads, and ask menu_base_ for the named next
 * state.
 */
using UnityEngine;
using System.Collections;

public class ArenaTop : MonoBehaviour
{
    private ArenaMain				 main_;
    private ArenaSystem              arena_system_;
    [SerializeField]
    private MenuPrefabBase           menu_base_;
    [SerializeField]
    private AssetBundleSprite		 arena_top_asset_;

    private Transform				 status_tf_;
    [SerializeField]
    private Transform				 status_prefab_;
    private ArenaTopStatus			 arena_top_status_;

    [SerializeField]
    private Transform				 result_popup_prefab_;

    //【 デコレーション 】================================
    [SerializeField]
    private GameObject               defense_badge_;
                                     
    [SerializeField]                 
    private UISprite                 decoration_;
    [SerializeField]                 
    private UILabel                  decoration_name_text_;
    [SerializeField]                 
    private UILabel                  ranking_text_;
    [SerializeField]                 
    private UILabel                  score_text_;
    [SerializeField]
    private UILabel                  time_text_;
                                     
    [SerializeField]                 
    private GameObject               boss_badge_;
    [SerializeField]
    private UILabel                  boss_badge_text_;
                                     
    private Transform                window_;

    /// <summary>
    /// ArenaMain is looked up here and again in Start and OnSpawned, so main_ is set by whichever
    /// of these runs first.
    /// </summary>
    void Awake()
    {
        GameObject			main_go = GameObject.Find("ArenaMain");
        main_ = main_go.GetComponent<ArenaMain>();
    }

    // Use this for initialization
    void Start ()
    {
        GameObject			main_go = GameObject.Find("ArenaMain");
        main_ = main_go.GetComponent<ArenaMain>();
        arena_system_ = GameSystem.instance.data_system.arena_system;

        SetBadgeBoss(arena_system_.self_data.boss_number);
        SetBadgeDefense(arena_system_.self_data.defense_flag);

        SetDecoration();
        SetDecorationName(arena_system_.self_data.title_name);
        SetRanking(arena_system_.self_data.rank);
        SetScore(arena_system_.self_data.score);
        SetTime(arena_system_.self_data.ranking_time);
        SetTopBanner("banner_arena_010001");
    }

    /// <summary>
    /// 再アクティブ化時
    /// </summary>
    void OnSpawned()
    {
        GameObject			main_go = GameObject.Find("ArenaMain");
        main_ = main_go.GetComponent<ArenaMain>();

        main_.SetNameBoard("arena_title_top");

        // The status bar is spawned as a child of this object with zero local position and unit
        // scale. It is kept in status_tf_ so OnDespawned can return it to the "Arena" pool.
        status_tf_ = GameSystem.instance.pool_system.Spawn("Arena", status_prefab_, Vector3.zero, Quaternion.identity, this.transform);
        status_tf_.localPosition = Vector3.zero;
        status_tf_.localScale = Vector3.one;

		arena_top_status_ = status_tf_.GetComponent<ArenaTopStatus>();
		arena_top_status_.InitStatus();

        main_.SetFigureActive(true);

        GameSystem.instance.button_system.back_key.enabled = true;
        GameSystem.instance.button_system.back_key.Push(PushBackKey);
    }

    void OnDespawned()
    {
        main_.SetFigureActive(false);

        if(status_tf_ != null)
        {
            GameSystem.instance.pool_system.Despawn("Arena", status_tf_, 0.0f);
        }

        GameSystem.instance.button_system.back_key.Pop();
    }

    /// <summary>
    /// Spawns the result popup from the "Popup" pool under this transform and keeps it in window_,
    /// which Exit despawns.
    /// </summary>
    IEnumerator PopupCoroutine()
    {
        window_ = GameSystem.instance.pool_system.Spawn("Popup", result_popup_prefab_, new Vector3(), new Quaternion(), transform);
        window_.localPosition = new Vector3(0, 0, 0);
        window_.localScale = new Vector3(1, 1, 1);

        yield return null;
    }

    void Exit()
    {
        GameSystem.instance.pool_system.Despawn("Popup", window_, 0);
    }

    /// <summary>
    /// 画像差し替えメソッド
    /// </summary>
    private void SetTopBanner(string in_filename)
    {
        // Loads in_filename into arena_top_asset_ from the "arenatop" asset bundle under
        // "AssetBundle/Banner/".
        arena_top_asset_.LoadTexture("AssetBundle/Banner/", "arenatop", in_filename, false);
    }

    //===============================================================
    /// <summary>
    /// ディフェンス押した時
    /// </summary>
    public void PushDefense()
    {
        GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySESelect();

        BattleDataSystem		battle = GameSystem.instance.data_system.battle_data_system;
        // Marks the coming battle as an arena battle for the defense team and clears the player
        // and boss battle ids to 0. It also sets return_arena on ArenaMain before moving to the
        // "Defense" state.
        battle.battle_type = BattleDataSystem.BATTLE_TYPE.ARENA;

        GameSystem.instance.data_system.arena_system.defense_team = true;
        GameSystem.instance.data_system.arena_system.battle_Player_id = 0;
        GameSystem.instance.data_system.arena_system.boss_battle_id = 0;

        main_.return_arena = true;

        menu_base_.NextState("Defense");
    }

    /// <summary>
    /// record押した時
    /// </summary>
    public void PushRecord()
    {
        GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySESelect();
        menu_base_.NextState("Record");
    }

    /// <summary>
    /// reward押した時
    /// </summary>
    public void PushReward()
    {
        GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySESelect();
        menu_base_.NextState("Reward");
    }

    /// <summary>
    /// result押した時
    /// </summary>
    public void PushResult()
    {
        GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySESelect();
        menu_base_.NextState("Result");
    }

    /// <summary>
    /// ranking押した時
    /// </summary>
    public void PushRanking()
    {
        ArenaSystem                arena = GameSystem.instance.data_system.arena_system;

        arena.arena_sound_manager.PlaySESelect();
        // Saves the current search-offset flag into before_ranking_search_mode_offset and then
        // clears it. The ranking screen therefore opens with the offset off while the earlier
        // value stays available.
        arena.before_ranking_search_mode_offset = arena.ranking_search_mode_offset;
        arena.ranking_search_mode_offset = false;
        menu_base_.NextState("Ranking");
    }

	/// <summary>
	/// shop押した時
	/// </summary>
	public void PushShop()
	{
        GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySESelect();
        // Records "Menu_Arena" as the scene to come back to and selects the arena shop id before
        // moving to "Shop".
        GameSystem.instance.data_system.menu_system.back_scene_ = "Menu_Arena";
        GameSystem.instance.data_system.menu_system.select_shop_manage_id_ = ManageShopIDs.Arena;
        menu_base_.NextState("Shop");
	}

    /// <summary>
    /// boss押した時
    /// </summary>
    public void PushBoss()
    {
        GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySESelect();
        menu_base_.NextState("Boss");
    }

    /// <summary>
    /// 対戦相手設定画面へ
    /// </summary>
    public void PushPvp()
    {
        GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySESelect();
        menu_base_.NextState("Pvp");
    }


    private void PushBackKey()
    {
        // The back key acts only when the button system state is All or Normal. In any other state
        // the press is ignored and no sound plays.
        if(GameSystem.instance.button_system.state == ButtonState.All || GameSystem.instance.button_system.state == ButtonState.Normal)
        {
            GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySECancel();
            menu_base_.NextState("BackButton");
        }
    }

    //===============================================================

    private void SetDecoration()
    {
        // The sprite name comes from the arena system's mapping of the player's title_type.
        string		name = GameSystem.instance.data_system.arena_system.GetDecorationName(arena_system_.self_data.title_type);
        decoration_.spriteName = name;
    }

    private void SetDecorationName(int type)
    {
        // Builds the text key from 14 minus type as two digits. For example, type 3 gives
        // "arena_mydata_class_rank11" and type 12 gives "arena_mydata_class_rank02".
        string name_num = string.Empty + (14 - type).ToString("D2");
        string      name = GameSystem.instance.text_manager.GetTextData("arena_mydata_class_rank" + name_num).text;
        decoration_name_text_.text = name;
    }

    private void SetDecorationName(string key_name)
    {
        // Uses the text for the key, or clears the label when the text manager returns null.
        TextManager.TextData		temp = GameSystem.instance.text_manager.GetTextData(key_name);

        if(temp != null)
        {
            decoration_name_text_.text = temp.text;
        }
        else
        {
            decoration_name_text_.text = string.Empty;
        }
    }

    private void SetRanking(int in_num)
    {
        // Rank 0 is shown as "-". Other ranks use the current culture's group separator, e.g.
        // 12345 becomes "12,345" where that separator is a comma.
        if(in_num == 0)
        {
            ranking_text_.text = "-";
        }
        else
        {
            ranking_text_.text = in_num.ToString("#,0");
        }
    }

    private void SetScore(int in_num)
    {
        score_text_.text = in_num.ToString();
    }

    private void SetTime(int in_num)
    {
        // The unix time is converted once to read the hour and minute and separately to a date
        // string. The label is joined as "date HH:MM", e.g. 9:05 is shown as "09:05" after the
        // date.
        System.DateTime			temp = Seven.fromUnixTime(in_num);

        string					day_str = Seven.ConvertUnixTimeToDate(in_num);
        int						minute = temp.Minute;
        int						hour = temp.Hour;

        time_text_.text = day_str + " " + hour.ToString("D2") + ":" + minute.ToString("D2");        
    }

    public void SetBadgeBoss(int in_num)
    {
        // Positive counts show the badge with the number capped at 99, e.g. 150 is shown as "99".
        // Zero or negative counts hide the badge.
        if(in_num > 0)
        {
            int			temp = in_num;
            if(temp > 99)
            {
                temp = 99;
            }
            boss_badge_.SetActive(true);
            boss_badge_text_.text = string.Empty + temp;
        }
        else
        {
            boss_badge_.SetActive(false);
        }
    }

    public void SetBadgeDefense(bool in_battle)
    {
        if(in_battle)
        {
            defense_badge_.SetActive(true);
        }
        else
        {
            defense_badge_.SetActive(false);
        }
    }

}
