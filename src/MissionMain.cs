/*
 * Drives the mission selection menu. On wake it reads the mission id stored in the quest data,
 * decodes its kind, story, chapter and section, and stores them as the current selection. It then
 * turns off the background indicator, resets the battle type and mission stamina, and only after
 * that runs the base menu setup. Start fades in the mission BGM and creates the "Mission" pool,
 * which EndCallBack later empties together with the "Menu" pool. FadeIn unlocks the buttons once
 * the fade and loading tips end, and the Check helpers compare the current selection with the last
 * one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionMain : MenuMainBase
{
	[SerializeField]
	private MenuBackGround back_ground_;
	public int												adjust_number_ = 1;
	public int event_count_ = 3;

	public MissionType mission_type = MissionType.None;//ミッションの種類を制御

	public MissionSystem mission_system {
		get {return mission_system_;}
	}
	private MissionSystem	mission_system_;

	public int		select_mission_kind {
		get{ return this.select_mission_kind_;}
		set{ this.select_mission_kind_ = value;}
	}
	private int		select_mission_kind_ = -1;

	public int		now_select_status {
		get{ return this.now_select_status_;}
		set{ this.now_select_status_ = value;}
	}
	private int		now_select_status_;

	public bool	next_;
	public bool   fade_end_;

	public int		select_story_id {
		get{ return this.select_story_id_;}
		set{ this.select_story_id_ = value;}
	}
	private int		select_story_id_ = -1;
	public int select_chapter_id {
		get { return this.select_chapter_id_; }
		set { this.select_chapter_id_ = value; }
	}
	private int select_chapter_id_;

	public int		select_mission_id {
		get{ return this.select_mission_id_;}
		set{ this.select_mission_id_ = value;}
	}
	private int		select_mission_id_  = 1;

	public int		last_select_kind {
		get{ return this.last_select_kind_;}
		set{ this.last_select_kind_ = value;}
	}
	/// <summary>
	/// Starts at -1, which neither CheckKindIsMission nor CheckKindIsEvent accepts, so
	/// CheckSameMission returns false until both the current and last kinds hold a kind from the
	/// same family.
	/// </summary>
	private int		last_select_kind_ = -1;

	public int		last_select_story {
		get{ return this.last_select_story_;}
		set{ this.last_select_story_ = value;}
	}

	private int		last_select_story_ = -1;

	public int		last_select_chapter {
		get{ return this.last_select_chapter_;}
		set{ this.last_select_chapter_ = value;}
	}
	private int		last_select_chapter_ = -1;

	public List<int> mission_type_status {
		get { return this.mission_type_status_;}
		set{ this.mission_type_status_ = value;}
	}
	private List<int> mission_type_status_ = new List<int>();

	protected override void Awake ()
	{
		// Buttons stay off from here until FadeIn or another caller sets them back to Normal.
		GameSystem.instance.button_system.state = ButtonState.Off;

		// 各種データのインスタンスを取っておく
		mission_system_ = GameSystem.instance.data_system.mission_system;
		QuestDataSystem quest_data = GameSystem.instance.data_system.quest_data_system;

		next_ = false;
		int next_mission = quest_data.mission_id;
		// A zero mission id leaves every selection field at its initializer, for example
		// select_mission_id_ at 1 and select_story_id_ at -1.
		if (next_mission != 0) {
			int mission_kind = Seven.ID_Kind.Mission.ReturnTypeNumber (next_mission);
			// For any kind other than 1, 2, 4, 5 or 6 this freshly constructed value is kept, and
			// the selection below is only overwritten when its mission_id is nonzero.
			DictionarySectionData temp = new DictionarySectionData ();
			switch (mission_kind) {
			case 1: // 通常クエスト
			case 5: // ハードクエスト
			case 6: // エクストラクエスト
				temp = GameSystem.instance.data_system.dictionary_data_system.GetSectionDataDictionary( next_mission );
				// Quest kinds take the story number straight from the id digits, while events and
				// advents ask mission_system for it.
				select_story_id = Seven.ID_Kind.Mission.ReturnStoryNumber( temp.mission_id );
				break;
			case 2:// イベント
				temp = mission_system.GetEventSectionDataDictionary( next_mission );
				select_story_id = mission_system.GetEventStoryId( temp.mission_id );
				break;
			case 4: // アドベント
				temp = mission_system.GetAdventSectionDataDictionary( next_mission );
				select_story_id = mission_system.GetAdventStoryId( temp.mission_id );
				break;
			}
			if (temp.mission_id != 0) {
				// Kind, chapter and section come from the resolved section's id rather than from
				// next_mission, so they match the data that was looked up.
				select_mission_kind = Seven.ID_Kind.Mission.ReturnTypeNumber( temp.mission_id );
				select_chapter_id = Seven.ID_Kind.Mission.ReturnChapterNumber( temp.mission_id );
				select_mission_id = Seven.ID_Kind.Mission.ReturnSectionNumber( temp.mission_id );
			}
		}

		// ストーリーメニューの背景を暗くしている(モダル表示した際に) -> 負荷削減
		back_ground_.sprite_.SetDrawIndicator(false);
		back_ground_.sprite_.SetLoadingTexture(null);

		// 出撃人数の制限を通常モードにしておく
		GameSystem.instance.data_system.battle_data_system.battle_type = BattleDataSystem.BATTLE_TYPE.NORMAL;

		//体力を初期化しておく
		GameSystem.instance.data_system.mission_system.mission_stamina = 0;
		// The base setup runs last, after the selection and the shared battle and stamina state
		// are in place.
		base.Awake();
	}

	protected override void EndCallBack()
	{
		base.EndCallBack();

		GameSystem.instance.pool_system.DespawnAll("Menu");
		// Both pools are emptied after the base end handling has run.
		GameSystem.instance.pool_system.DespawnAll("Mission");
	}


    protected override void Start()
	{
		GameSystem.instance.sound_ctrl.FadeBGMIn("bgm", "bgm/", "bgm_mission_0001", true, 15);

		// ミッション用のプールを用意しておく
		GameSystem.instance.pool_system.CreateTag("Mission");
		// The "Mission" tag exists before base.Start runs.
		base.Start();
    }

 
	public IEnumerator FadeIn()
	{
		// fade_end_ makes the body run once; later calls finish at once without touching the
		// buttons.
		if( !fade_end_ )
		{
			//画面のフェードが終わるまではボタンを押せなくする
			GameSystem.instance.button_system.state = ButtonState.Off;
			
			//フェード処理
			if( !Fade.instance.is_fade )
			{
				// A fade is started and waited on only when none is running; if one already is,
				// this step does not wait for it to end.
				Fade.instance.fade_in(0);
				while( true )
				{
					if( Fade.instance.is_end )
					{
					break;
					}
					yield return null;
				}
			}
			
			//ローディングの	Tips が終わるまでは動けなくする
			if( GameSystem.instance.loading_tips_ctrl.is_play )
			{
				// The tips are stopped and then polled once per frame until they report that they
				// are no longer playing.
				GameSystem.instance.loading_tips_ctrl.stop();
				while( true )
				{
					if( !GameSystem.instance.loading_tips_ctrl.is_play )
					{
						break;
					}
					yield return null;
				}
			}
			
			//操作できるように
			GameSystem.instance.button_system.state = ButtonState.Normal;
			
			// The tutorial is told the menu is ready only after the buttons are enabled again.
			GameSystem.instance.tutorial_system.Call_OnCommunicationEnded(typeof(MissionMain).Name);
			fade_end_ = true;
		}
	}

	public bool CheckKindIsMission( int kind )
	{
		switch ( kind )
		{
		case 1:
		case 5:
		case 6:
			return true;
			
		default:
			break;
		}
		return false;
	}
	public bool CheckKindIsEvent( int kind )
	{
		// Kind 0 counts as an event here, so a selection with kind 0 passes the event-family test.
		if( kind == 2 || kind == 0 )
		{
			return true;
		}
		return false;
	}

	public bool CheckKindIsAdvent( int kind )
	{
		if( kind == 4 )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true only when CheckOtherMissionType finds both kinds in one family and both the
	/// story and the chapter equal their last values. The section number is not compared.
	/// </summary>
	public bool CheckSameMission()
	{
		if( CheckOtherMissionType() )
		{
			return false;
		}

		// ストーリーIDが異なったら false
		if( select_story_id_ != last_select_story_ )
		{
			return false;
		}

		//チャプターが違ったら false
		if( select_chapter_id_ != last_select_chapter_ )
		{
			return false;
		}

		return true;
	}

	private bool CheckOtherMissionType()
	{
		// Returns true when the current and last kinds are not both in the family that fits
		// mission_type: kinds 1, 5 and 6 for CollaborationQuest, and kinds 0 and 2 for any other
		// type. Kind 4 is in neither family, so two kind-4 selections still give true.
		bool		flag = true;

		if( mission_type == MissionType.CollaborationQuest )
		{
			if( CheckKindIsMission( select_mission_kind_ ) && CheckKindIsMission( last_select_kind_ ) )
			{
				flag = false;	
			}
		}
		else
		{
			if( CheckKindIsEvent( select_mission_kind_ ) && CheckKindIsEvent( last_select_kind_ ) )
			{
				flag = false;
			}
		}
		return flag;
	}

	public int ChangeDifficultyId( int difficulty )
	{
		// Maps a kind to an index: 1 gives 0, 5 gives 1 and 6 gives 2. Kind 2 and every unlisted
		// kind give 0.
		switch ( difficulty )
		{
		//通常
		case 1:
			return 0;
		//ハード
		case 5:
			return 1;
		//エクストラ
		case 6:
			return 2;

		//イベント
		case 2:
			return 0;

		default:
			return 0;
		}
	}


	//背景を変更
	public void ChangeBackGround(string asset_name,System.Action call_back = null)
	{
		// The texture is reloaded only when the name changes, with buttons set Off first and
		// call_back handed to the loader. An unchanged name skips the load and invokes call_back
		// at once.
		if (asset_name != back_ground_.asset_data_name_)
		{
			GameSystem.instance.button_system.state = ButtonState.Off;
			back_ground_.asset_data_name_ = asset_name;
			back_ground_.sprite_.LoadTexture("AssetBundle/BackGround/Menu/", asset_name, asset_name, true, call_back);
		}
		else if (call_back != null)
		{
			call_back();
		}
    }

    // 一番上の路線が退場するフラグが立ったら、待機中の路線を一番上に持ってこさせる処理
    // "close_missions" は、退場する予定のミッション数
    public void PickUpNewMission( UIScrollView list_, UIGrid grid_, int close_missions )
    {
        // With cellHeight 100, close_missions 2 and a clip height of 350, the closing rows take
        // 200, the visible remainder is 350 % 100 = 50, and the list is shifted by 150 on y.
        if ( close_missions <= 0 ) { return; }
        // 退場分のミッション数
        float delete_mission_height = grid_.cellHeight * close_missions;
        // 現在、見えている高さ
        float view_mission_height = list_.panel.clipRange.w % grid_.cellHeight;
        // 交換位置
        float replace_height = delete_mission_height - view_mission_height;

        // フラグによって上に移動させる量を決める
        Vector3 up_amount = new Vector3 ( 0f, replace_height, 0f );
        // 動かす
        list_.MoveRelative ( up_amount );
        list_.UpdatePosition();
    }
}
