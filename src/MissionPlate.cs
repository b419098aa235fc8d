/*
 * Shows one mission entry in the list: SetPlateData fills the labels, the clear-state marker and
 * the open flag from a section record and an optional server status. It then picks the normal or
 * raid layout and starts a coroutine that cycles the matching boost texts. The plate keeps a
 * lazily built reward icon and a fixed pool of five enemy icons that are reused between fills.
 * Taps are forwarded through callBack_tap, with -1 meaning a closed plate. FlashBoost runs on the
 * shared coroutine manager and is restarted on enable and stopped on disable, so the plate must
 * not outlive the game system without being disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionPlate : MonoBehaviour
{
	[SerializeField]
	private UISprite					bg_sprite_;

	[SerializeField]
	private GameObject		quest_plate_object_;

	[SerializeField]
	private GameObject		adv_plate_object_;

	[SerializeField]
	private List<BoxCollider>		all_collider_	= new List<BoxCollider>() ;

	[SerializeField]
	private Transform					common_icon_;

	[SerializeField]
	private Transform					enemy_icon_parent_;

	[SerializeField]
	private List<GameObject>	state_prefab_list_;

	[SerializeField]
	private UILabel						area_name_label_;
	[SerializeField]
	private UILabel						mission_index_;

	[SerializeField]
	private UILabel						adv_name_label_;

	[SerializeField]
	private UILabel						stage_rank_index_;
	[SerializeField]
	private UILabel						stage_stamina_index_;

	[SerializeField]
	private List<UISprite>		sub_mission_sprite_;
	[SerializeField]
	private string[]					sub_mission_sprite_path_;

	[SerializeField]
	private GameObject		close_sprite_;

	[SerializeField]
	private Transform					no_dead_reward_parent_;

	[SerializeField]
	private GameObject		reward_get_sprite_;

	[SerializeField]
	private ExternalizedUILabel adventure_label_;
	[SerializeField]
	private ExternalizedUILabel adventure_title_label_;

	[SerializeField]
	public	UIParameter.LabelParamObjectType		black_label_param_;
	[SerializeField]
	public	UIParameter.LabelParamObjectType		white_label_param_;
	[SerializeField]
	public	UIParameter.LabelParamObjectType		large_outline_label_param_;
	[SerializeField]
	public	UIParameter.LabelParamObjectType		small_outline_label_param_;

	[SerializeField]
	private	UILabel		boost_label_;
	
	[SerializeField]
	private MenuAlphaAnimationLabel		alpha_animation_;

	//クエストの時だけ表示、ないプレートももちろんあるので、その際はnullにしておく
	[SerializeField]
	private UIGrid	icon_grid_;

	/// <summary>
	/// Must be assigned before OnPush runs; it receives the mission id and stamina, or -1 and 0 for
	/// a closed plate.
	/// </summary>
	public System.Action<int,int>	callBack_tap;

	private int		status_index_ = 0;

	private int	quest_type_ = -1;
	
	private List<Transform>		enemy_icon_list = new List<Transform>();	// 敵のアイコンリスト
	/// <summary>
	/// Indexed in step with enemy_icon_list; OnDestroy removes from both by the same index.
	/// </summary>
	private List<MenuCommonIcon>		enemy_icon_ = new List<MenuCommonIcon>();			// 敵のアイコンのスクリプトリスト（enemy_icon_list と同じ数）
	
	private Transform		reward_icon_trans_ = null;	// 素材のアイコン

	private MenuCommonIcon		reward_icon_;	// 素材のアイコンのスクリプト
	
	private bool first_ = true;
	
	private bool				open_;

	public MissionMain			main_;

	[HideInInspector]
	public int					mission_id_;

	public string				id_list = string.Empty;

	private	DictionarySectionData mission_info_;
	
	private List<WebClient.Struct.BoostData> boost_list_ = new List<WebClient.Struct.BoostData>();

	private ManagedCoroutine boost_coroutine_ = null;

	private GameSystem	system_;
	//体力
	private int		stamina;

	public	GameObject			adv_plate_object{ get{ return this.adv_plate_object_; } set{ this.adv_plate_object_ = value; } }
	public int status_index { get { return this.status_index_; } }
	public int quest_type { get { return this.quest_type_; } }

	void Awake()
	{
		this.system_		= GameSystem.instance;
	}

	void OnEnable()
	{
		// The coroutine handle stays set after OnDisable stops it, so re-enabling a non-raid plate
		// that ran a boost cycle starts a fresh FlashBoost.
		if( this.boost_coroutine_ != null && this.quest_type_ != (int)QuestType.RaidQuest ) {
			this.boost_coroutine_ = this.system_.coroutine_manager.Run( this.FlashBoost() );
		}
	}

	void OnDisable()
	{
		if( this.boost_coroutine_ != null && GameSystem.instance != null ) {
			this.system_.coroutine_manager.Stop( this.boost_coroutine_ );
		}
	}

	public void OnDestroy()
	{
		// 素材アイコン
		if( this.reward_icon_trans_ != null ){
			Destroy( this.reward_icon_trans_.gameObject );
		}

		// Walks backwards so RemoveAt does not shift the entries still to be visited.
		for (int i = this.enemy_icon_list.Count - 1 ; i >= 0 ; i--)
		{
			if( this.enemy_icon_list[i] != null ) {
				Destroy( this.enemy_icon_list[i].gameObject );
			}
			this.enemy_icon_list.RemoveAt( i );
			this.enemy_icon_.RemoveAt( i );
		}
	}

	public void SetPlateData( DictionarySectionData mission, MissionMain main,WebClient.Struct.ReleaseStatus mission_status,bool open )
	{
		// The first MissionMain passed in is kept, and later calls cannot replace it.
		if( main_ == null )
		{
			main_ = main;
		}

		stamina = mission.stamina;

		mission_info_	= mission;

		// The layout is chosen before the boost coroutine starts below, because ChangePlateStatus
		// stops any running boost on non-raid plates.
		ChangePlateStatus( mission );
		
		base.gameObject.SetActive(true);

		close_sprite_.SetActive(!open);
		foreach( GameObject gameobject in state_prefab_list_ )
		{
			gameobject.SetActive( false );
		}

		// Only these two menu types honor the open flag; every other type makes the plate always
		// tappable.
		if ( main_.mission_type == MissionType.CollaborationQuest ||
		     main_.mission_type == MissionType.MainStory)
		{
			open_ = open;
		}
		else
		{
			open_			= true;
		}
		
		stage_rank_index_.text		= mission.rank.ToString();
        stage_stamina_index_.text   = mission.stamina.ToString();

		if (mission_status != null)
		{
			status_index_ = mission_status.status;
			
			// Status 0 shows marker 0, and statuses 2 and 3 share marker 1. Any other status, for
			// example 1, shows no marker and sets status_index_ to -1.
			if (mission_status.status == 0)
			{
				// 未クリア
				state_prefab_list_[0].SetActive(true);
			}
			else if (mission_status.status == 2 || mission_status.status == 3)
			{
				// クリア済み
				state_prefab_list_[1].SetActive(true);
			}
			else
			{
				status_index_ = -1;
			}
		}
		else if ( main_.mission_type != MissionType.MainStory )
		{
			// Local data is used only outside MainStory. In this branch status_index_ is not set
			// from mission.status, so it keeps its earlier value unless set to -1.
			if (mission.status == 0)
			{
				// 未クリア
				state_prefab_list_[0].SetActive(true);
			}
			else if (mission.status == 2 || mission.status == 3)
			{
				// クリア済み
				state_prefab_list_[1].SetActive(true);
			}
			else
			{
				status_index_ = -1;
			}
		}
		else
		{
			status_index_ = -1;
		}
		
		// 全ての路線ブーストを停止
		if ( this.boost_coroutine_ != null ) {
			this.system_.coroutine_manager.Stop ( this.boost_coroutine_ );
		}

		// A plate gets a boost cycle and a reward icon only when a server status exists or the
		// menu is one of the four listed types; any other type with no status gets neither.
		if ( mission.type != (int)QuestType.RaidQuest ) {	// レイドクエストは路線ブースト(フィーバー)を適用しない
			if ( mission_status != null ) {	// ソーシャルで受信したミッションデータのリスト
				this.SetBoost ( mission.mission_id );
				this.SetReWardIcon ( mission.nodeath_reward.id, mission_status.status );
			} else if ( main_.mission_type == MissionType.SpecialMission || main_.mission_type == MissionType.AdventMission )	// ローカルで読み込んだイベント中の路線
			{
				this.SetBoost ( mission.mission_id );
				this.SetReWardIcon( mission.nodeath_reward.id, mission.status );
			}
			else if ( main_.mission_type == MissionType.CollaborationQuest || main_.mission_type == MissionType.MainStory )// ローカルで読み込んだクエスト
			{
				this.SetBoost ( mission.mission_id );
				// Status 0 is passed, so the reward-obtained mark stays hidden for these local
				// quests.
				this.SetReWardIcon( mission.nodeath_reward.id, 0 );
			}
		} else {			// 路線ブースト関連の表示領域をクリアする。
			// Raid plates start no coroutine; the list is cleared so a later FlashBoost would show
			// an empty label.
			this.boost_list_.Clear ();
		}
	}

	// 倒せなかった時も貰えるアイテムの一番初め
	void SetReWardIcon( int item_id ,int status)
	{
		reward_get_sprite_.SetActive( false );
		// The icon is instantiated once and reused; later calls only reactivate it and change the
		// item.
		if( reward_icon_trans_ == null )
		{
			reward_icon_trans_		= (Transform)Instantiate( common_icon_ );
			reward_icon_trans_.parent	= no_dead_reward_parent_;
			reward_icon_trans_.localPosition	= Vector3.zero;
			reward_icon_trans_.localScale	= Vector3.one;
			reward_icon_ = reward_icon_trans_.GetComponent<MenuCommonIcon>();
			reward_icon_.SetIcon( item_id, false );
			reward_icon_.SetBoxCollider (false);
			// Depth 9 is set only at creation.
			reward_icon_.SetIconDepth ( 9 );
		}
		else
		{
			reward_icon_trans_.gameObject.SetActive( true );
			reward_icon_.SetIcon( item_id, false );
			reward_icon_.SetBoxCollider (false);
		}

		// 報酬獲得済み
		if( status == 3 )
		{
			reward_get_sprite_.SetActive( true );
		}
	}

	public void ResetAllActive()
	{
		foreach( UISprite sprite in sub_mission_sprite_ )
		{
			// Every sub mission sprite gets the second configured name, so
			// sub_mission_sprite_path_ needs at least two entries.
			sprite.spriteName = sub_mission_sprite_path_[1];
		}
	}

	public void OnPush()
	{
		if (open_)
		{
			this.system_.sound_ctrl.PlaySE("se_co_0002", false);
			callBack_tap( mission_id_ ,stamina);
		}
		else if (open_ == false)
		{
			callBack_tap( -1 ,0);
		}
	}

	//ステータスでアイコンの場所などを変更
	void ChangePlateStatus( DictionarySectionData mission )
	{
		quest_type_ = mission.type;
		// Raid plates use the adv layout and write new label parameters into slots 1 and 2 before
		// ReflectParam applies them; every other type uses the quest layout and stops any running
		// boost.
		if( mission.type == (int)QuestType.RaidQuest )
		{
			quest_plate_object_.SetActive( false );
			adv_plate_object_.SetActive( true );

			bg_sprite_.enabled = false;
			adv_name_label_.text = mission.name;
			adventure_label_.text = mission.adventure_number;

			adventure_label_.param_objects_[1] = this.black_label_param_;
			adventure_label_.param_objects_[2] = this.large_outline_label_param_;

			adventure_title_label_.param_objects_[1] = this.black_label_param_;
			adventure_title_label_.param_objects_[2] = this.small_outline_label_param_;

			this.adventure_label_.ReflectParam();
			this.adventure_title_label_.ReflectParam();
		}
		else
		{
			quest_plate_object_.SetActive( true );
			adv_plate_object_.SetActive( false );

			bg_sprite_.enabled = true;
			area_name_label_.text = mission.name;
			mission_index_.text = "";
			if ( this.boost_coroutine_ != null ) {
				this.system_.coroutine_manager.Stop ( this.boost_coroutine_ );
			}
		}
	}

	
	public void CreateEnemyIcon()
	{
		Transform createTrans			= null;
		int createIcon					= 0;
		
		// 最初にアイコンを生成
		if (first_)
		{
			// Five icons are built on the first call only; later calls reuse them, and ClearIcon
			// hides them between uses.
			for (int j = 0; j < 5; j++)
			{
				createTrans			= (Transform)Instantiate( common_icon_ );
				createTrans.parent	= enemy_icon_parent_;
				createTrans.localPosition = Vector3.zero;
				createTrans.localScale	= new Vector3(0.7f, 0.7f, 1f);

				createTrans.gameObject.SetActive( false );
				enemy_icon_.Add( createTrans.GetComponent<MenuCommonIcon>() );
				enemy_icon_list.Add( createTrans );
			}
		}
		
		// The first enemy with is_boss 1 or 2 takes slot 0; the next loop fills the rest with
		// is_boss 0 enemies until five slots are used. Slots past the last filled one keep their
		// previous active state.
		foreach( DictionaryEnemyInfo enemy in mission_info_.enemy_list )
		{
			if ( enemy.is_boss == 1 || enemy.is_boss == 2 )
			{
				enemy_icon_list[createIcon].gameObject.SetActive( true );
				enemy_icon_[createIcon].SetIcon ( enemy.enemy_id, false );
				enemy_icon_[createIcon].SetBoxCollider(false);
				createIcon++;
				break;
			}
		}
		
		foreach( DictionaryEnemyInfo enemy in mission_info_.enemy_list )
		{
			if (enemy.is_boss == 0)
			{
				enemy_icon_list[createIcon].gameObject.SetActive( true );
				enemy_icon_[createIcon].SetIcon ( enemy.enemy_id, false );
				enemy_icon_[createIcon].SetBoxCollider(false);
				createIcon++;
				
				if (createIcon >= 5)
				{
					break;
				}
			}
		}
		
		// icon_grid_ is repositioned after filling, so it must be assigned on plates that call
		// this.
		icon_grid_.Reposition();
		
		first_ = false;
	}

	public void ClearIcon()
	{
		foreach( Transform trans in enemy_icon_list )
		{
			trans.gameObject.SetActive( false );
		}
		
		if( reward_icon_trans_ != null )
		{
			reward_icon_trans_.gameObject.SetActive( false );
		}
	}

	public void ChangeColliderEnabled(bool flag)
	{
		foreach( BoxCollider collider in all_collider_ )
		{
			collider.enabled	= flag;
		}
	}

	public void PlateInit()
	{
		// Resets ids and labels to empty; icons and the boost coroutine are not touched.
		status_index_	= -1;

		mission_id_		= -1;

		area_name_label_.text	= "";
		adv_name_label_.text	= "";
		mission_index_.text		= "";

		stage_rank_index_.text	= "";
		stage_stamina_index_.text = "";
		
		if( state_prefab_list_.Count > 0 )
		{
			foreach( GameObject obj in state_prefab_list_ )
			{
				obj.SetActive( false );
			}
		}
	}

	private void SetBoost( int id )
	{
		List<WebClient.Struct.BoostData>	data_list	= new List<WebClient.Struct.BoostData>();

		// The third digit of the id picks which boost list to fetch, so the id needs at least
		// three digits.
		string target_id_length	= id.ToString().Substring(2,1); // 第3桁で属性を見る

		string compare_id = string.Empty;

		// Kindごとのデータを取ってくる
		data_list	= this.system_.data_system.mission_system.GetKindBoost( target_id_length );
		this.boost_list_.Clear();

		// 見やすさのため、今の所は書いときます
		foreach( WebClient.Struct.BoostData data in data_list )
		{
			compare_id	= data.target_id.ToString();
			// Targets of 3, 5 or 7 digits match when they equal that many leading digits of the
			// mission id, so target 12345 matches mission 1234567. Targets of other lengths are
			// ignored.
			switch ( compare_id.Length )
			{
			case 3:
				if( compare_id == mission_info_.mission_id.ToString().Substring(0,3) )
				{
					boost_list_.Add( data );
				}
				break;

			case 5:
				if( compare_id == mission_info_.mission_id.ToString().Substring(0,5) )
				{
					boost_list_.Add( data );
				}
				break;

			case 7:
				if( compare_id == mission_info_.mission_id.ToString().Substring(0,7) )
				{
					boost_list_.Add( data );
				}
				break;
			}
		}

		// Starts the cycle even when no boost matched; FlashBoost then just blanks the label and
		// ends.
		this.boost_coroutine_ = this.system_.coroutine_manager.Run( this.FlashBoost() );
	}

	private IEnumerator FlashBoost()
	{
		int		count			= 0;
		string	dialog_label		= string.Empty;
		TextManager manager	= this.system_.text_manager;
		
		// With no boosts the label is blanked and the coroutine ends; otherwise the loop runs
		// until the coroutine is stopped from outside.
		if( boost_list_.Count == 0 ){
			boost_label_.text = string.Empty;
		} else {
			boost_label_.alpha = 1f;
			alpha_animation_.reset();

			while( true ){
				dialog_label			= "boost_type_";
				dialog_label			+= boost_list_[count].type.ToString();

				// 効果量から倍率を決める
				int magnification	= 0;
				// An effect value of exactly 100 shows a multiplier of 2, exactly 200 shows 3, and
				// any other value shows 1.
				if ( boost_list_[count].effect_value == 100d ) {
					magnification = 2;
				} else if ( boost_list_[count].effect_value == 200d ) {
					magnification = 3;
				} else {
					magnification = 1;
				}
				// The text is looked up under "boost_type_" plus the boost type, and the
				// multiplier fills its first format slot.
				boost_label_.text	= string.Format( manager.GetTextData( "menu_mission", dialog_label ).text, magnification );

				yield return new WaitForSeconds( 2f );
				
				alpha_animation_.play();
                count++;
                // Advances the index and wraps it to 0, so two boosts show as 0, 1, 0 and so on.
                if ( boost_list_.Count <= count ) { count = 0; }
				yield return new WaitForSeconds( 1f );

				alpha_animation_.reverse();
				
				// Waits a frame at a time until the reverse animation has ended.
				while ( true )
				{
					if( alpha_animation_.isEnd() )
					{
						break;
					}
					yield return null;
				}
				
				// One extra frame passes before the next text is written.
				yield return null;
			}
		}
		boost_label_.text	= string.Empty;
	}
}
