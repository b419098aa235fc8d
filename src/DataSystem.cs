using UnityEngine;

//--------------------------------------
/// <summary>
/// データシステム.
/// Holds the player's data and the data systems of each screen, and keeps the save data.
/// </summary>
//--------------------------------------
public class DataSystem : MonoBehaviour
{
	/// <summary>
	/// The same name is passed to save, load and clear, so all three act on one file.
	/// </summary>
	const string SAVE_DATA_NAME = "save_data";		//!< セーブデータのファイル名

	[SerializeField]
	BattleDataSystem		battle_data_system_		= null;		//!< バトルデータ
	[SerializeField]
	DictionaryDataSystem	dictionary_data_system_	= null;		//!< 辞書データ
	[SerializeField]
	MenuSystem				menu_system_			= null;		//!< メニュー
	[SerializeField]
	QuestDataSystem			quest_data_system_		= null;		//!< クエストデータ
	[SerializeField]
	ArenaSystem				arena_system_			= null;		//!< アリーナ
	[SerializeField]
	GachaSystem				gacha_system_			= null;		//!< ガチャ
	[SerializeField]
	ResourcesDataSystem		resources_data_system_	= null;		//!< リソースデータ
	[SerializeField]
	MissionSystem			mission_system_			= null;		//!< ミッション
	[SerializeField]
	AdventureDataSystem		adventure_data_system_	= null;		//!< アドベンチャーデータ
	[SerializeField]
	SaveDataSystem			save_data_system_		= null;		//!< セーブ

	[SerializeField]
	SaveDataObj				save_data_obj_			= null;		//!< セーブデータの初期値

	[SerializeField]
	UserParam				user_param_				= new UserParam();		//!< ユーザー
	[SerializeField]
	DataParam				data_param_				= new DataParam();		//!< シーン間のデータ
	[SerializeField]
	GameParam				game_param_				= new GameParam();		//!< ゲームの設定

	SpeedrunSystem			speedrun_system_		= new SpeedrunSystem();	//!< スピードラン
	SaveData				save_data_				= null;		//!< セーブデータ
	/// <summary>
	/// Starts true: nothing is pending until SaveParam or LoadParam runs.
	/// </summary>
	bool					is_end_					= true;		//!< セーブ、ロードが終わったか

	public string			game_url				= string.Empty;	//!< ゲームサーバーのURL
	public string			resource_url			= string.Empty;	//!< リソースのURL
	public string			aterm_url				= string.Empty;	//!< 引き継ぎのURL
	public string			info_url				= string.Empty;	//!< お知らせのURL
	public int				is_review				= 0;			//!< 審査中か

	void Awake()
	{
		if( save_data_obj_ == null )
		{
			// With no asset set in the inspector, a fresh SaveDataObj supplies the first values.
			save_data_obj_ = ScriptableObject.CreateInstance<SaveDataObj>();
		}
		// save_data_ is taken from these first values here and again in ClearParam.
		save_data_ = save_data_obj_.param.Clone();
	}

	//--------------------------------------
	/// <summary>
	/// セーブデータの保存. is_end turns true when written.
	/// </summary>
	//--------------------------------------
	public void SaveParam()
	{
		// is_end turns true only in the callback SaveJson is given, not when this method returns.
		is_end_ = false;
		save_data_system_.SaveJson( save_data_, SAVE_DATA_NAME, () => { is_end_ = true; } );
	}

	//--------------------------------------
	/// <summary>
	/// セーブデータの読み込み. Without a save, the data stays as it is; is_end turns true when done.
	/// </summary>
	//--------------------------------------
	public void LoadParam()
	{
		is_end_ = false;
		save_data_system_.LoadJson( ref save_data_, SAVE_DATA_NAME );

		// 音量の設定
		SoundCtrl sound_ctrl = GameSystem.instance.sound_ctrl;
		// Stored volumes are 0-100 and the sound control takes 0-1: 80 becomes 0.8. They are
		// applied even when no save was found.
		sound_ctrl.VolumeBGM( save_data_.bgm_volume / 100.0f );
		sound_ctrl.VolumeSE( save_data_.se_volume / 100.0f );
		sound_ctrl.VolumeVoice( save_data_.voice_volume / 100.0f );
		// LoadJson fills save_data_ by ref within this call, so is_end is true before returning.
		is_end_ = true;
	}

	//--------------------------------------
	/// <summary>
	/// セーブデータの消去. The data goes back to its first values.
	/// </summary>
	//--------------------------------------
	public void ClearParam()
	{
		// ClearJson is given the data being discarded, before save_data_ is replaced.
		save_data_system_.ClearJson( save_data_, SAVE_DATA_NAME );
		save_data_ = save_data_obj_.param.Clone();
	}

	//--------------------------------------
	/// <summary>
	/// お知らせ表示フラグの保存. News newer than the last seen (or any, when in_force) raise the
	/// flag that makes Home show the news, and are saved.
	/// </summary>
	//--------------------------------------
	public static void SaveNoticeFlag( int in_info_time, bool in_force )
	{
		// Static, so it reaches the instance through GameSystem.
		DataSystem	data_system	= GameSystem.instance.data_system;
		UserParam	user_param	= data_system.user_param;
		// Only strictly newer times pass, and an equal time counts as seen. in_force skips this
		// check and stores in_info_time even when it is older.
		if( !in_force && in_info_time <= user_param.info_update_time )
		{
			return;
		}
		user_param.info_update_time	= in_info_time;
		user_param.notice_view_flg	= true;
		data_system.SaveParam();
	}

	//--------------------------------------
	/// <summary>
	/// 音量の設定 (0-100).
	/// </summary>
	//--------------------------------------
	public void VolumeBGM( int in_volume )
	{
		// The value is stored as given and divided by 100. Nothing here clamps it to 0-100.
		save_data_.bgm_volume = in_volume;
		GameSystem.instance.sound_ctrl.VolumeBGM( in_volume / 100.0f );
	}

	public void VolumeSE( int in_volume )
	{
		save_data_.se_volume = in_volume;
		GameSystem.instance.sound_ctrl.VolumeSE( in_volume / 100.0f );
	}

	public void VolumeVoice( int in_volume )
	{
		save_data_.voice_volume = in_volume;
		GameSystem.instance.sound_ctrl.VolumeVoice( in_volume / 100.0f );
	}

	//--------------------------------------
	/// <summary>
	/// クエストデータの初期化.
	/// </summary>
	//--------------------------------------
	public void QuestDataInit()
	{
		quest_data_system_.Init();
	}

	//--------------------------------------
	/// <summary>
	/// クエストデータのリセット.
	/// </summary>
	//--------------------------------------
	public void QuestDataReset()
	{
		quest_data_system_.Reset();
	}

	//--------------------------------------
	/// <summary>
	/// 敵パーティーの読み込み. The enemies of battle in_battle_count, from the dictionary at the
	/// levels the quest gave; those at the boss places are bosses.
	/// </summary>
	//--------------------------------------
	public EnemyParty EnemyPartyLoad( int in_battle_count )
	{
		// The stored party is cleared and refilled in place, so every call for a battle returns
		// the same object. in_battle_count counts from 0, and an index out of range throws.
		EnemyParty party = battle_data_system_.enemy_param_org[ in_battle_count ];
		party.EnemysParamList.Clear();
		for( int i = 0; i < party.enemy_id_list.Count; ++i )
		{
			// The id and level lists are read at the same index, so the level list must be at
			// least as long as the id list.
			BattleParam.CharacterParam param = dictionary_data_system_.GetEnemyParam( party.enemy_id_list[ i ], party.enemy_level_list[ i ] );
			// boss_id holds positions in the party, not enemy ids.
			if( party.boss_id.Contains( i ) )
			{
				param.kind_ = CharacterKind.kBoss;
			}
			party.EnemysParamList.Add( param );
		}
		return party;
	}

	//--------------------------------------
	/// <summary>
	/// ボスパーティーの読み込み (the quest's last battle).
	/// </summary>
	//--------------------------------------
	public EnemyParty BossPartyLoad()
	{
		// When enemy_param_org is empty, this throws because the index is then -1.
		return EnemyPartyLoad( battle_data_system_.enemy_param_org.Count - 1 );
	}

	public BattleParam.CharacterParty battle_player_party	{ get { return battle_data_system_.battle_party; } }

	public BattleDataSystem		battle_data_system		{ get { return battle_data_system_; } }
	public DictionaryDataSystem	dictionary_data_system	{ get { return dictionary_data_system_; } }
	public MenuSystem			menu_system				{ get { return menu_system_; } }
	public QuestDataSystem		quest_data_system		{ get { return quest_data_system_; } }
	public ArenaSystem			arena_system			{ get { return arena_system_; } }
	public GachaSystem			gacha_system			{ get { return gacha_system_; } }
	public ResourcesDataSystem	resources_data_system	{ get { return resources_data_system_; } }
	public MissionSystem		mission_system			{ get { return mission_system_; } }
	public AdventureDataSystem	adventure_data_system	{ get { return adventure_data_system_; } }
	public SaveDataSystem		save_data_system		{ get { return save_data_system_; } }
	public SpeedrunSystem		speedrun_system			{ get { return speedrun_system_; } }
	public UserParam			user_param				{ get { return user_param_; } }
	public DataParam			data_param				{ get { return data_param_; } }
	public GameParam			game_param				{ get { return game_param_; } }
	public SaveDataObj			save_data_obj			{ get { return save_data_obj_; } }
	public SaveData				save_data				{ get { return save_data_; } }
	public bool					is_end					{ get { return is_end_; } }
}
