/*
 * Drives a quest result screen in phases that a caller starts through the public methods and then
 * polls through the matching is_* flags. Init fills the rank, exp, stone and coin labels from the
 * user's stored values. On success it also spawns an icon, an effect and a capsule for each drop,
 * keeping them in three lists with a shared index. play animates the exp gauge through any
 * rank-ups, reveals the capsules one at a time and plays the emblem when a kind 4 drop exists.
 * wait holds for a time, open and close scale the body in and out, and push lets the running phase
 * skip ahead.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ResultCtrl : MonoBehaviour {
	/// <summary>
	/// Pairs a spawned icon object with its drop id and a UserEquipParam that CreateIcon fills from
	/// that id and rarity.
	/// </summary>
	public class IconData
	{
		public GameObject obj;
		public int id;
		public UserEquipParam equip = new UserEquipParam();
		
		public void SetIcon()
		{
			// Kinds 2 and 3 both go through MenuEquipIcon, as CreateIcon spawns their own prefabs
			// for them. Any other kind uses MenuCommonIcon, on the prefab of slot 0.
			int icon_kind = Seven.GetDictionaryKind(id);
			switch(icon_kind)
			{
			case 2:
				MenuEquipIcon buki_icon = obj.GetComponent<MenuEquipIcon>();
				buki_icon.InitIcon(equip);
				break;
				
			case 3:
				MenuEquipIcon shield_icon = obj.GetComponent<MenuEquipIcon>();
				shield_icon.InitIcon(equip);
				break;
				
			default:
				MenuCommonIcon common_icon = obj.GetComponent<MenuCommonIcon>();
				common_icon.SetIcon(id, false);
				break;
			}
		}
	}
	
	[SerializeField] private GameObject body_ = null;
	[SerializeField] private ScaleAnimation scale_anime_ = null;
	/// <summary>
	/// Set true when capsuleCoroutine finishes both waits; playCoroutine polls it to move on to the
	/// next capsule.
	/// </summary>
	private bool is_capsule_ = false;
	private IEnumerator capsuleEnumerator_;
	/// <summary>
	/// Set true once pushWaitCoroutine's timer runs out; waitCoroutine polls it alongside is_push_.
	/// </summary>
	private bool is_push_wait_ = false;
	private IEnumerator pushWaitEnumerator_;
    /// <summary>
    /// Each phase flag is cleared when its coroutine starts and set when it finishes, so a caller
    /// can wait on it.
    /// </summary>
    private bool is_open_ = false;
    private bool is_close_ = false;
    private bool is_play_ = false;
    private bool is_wait_ = false;
    private bool is_stop_ = false;
    public bool is_open { get{ return is_open_; } }
    public bool is_close { get{ return is_close_; } }
    public bool is_play { get{ return is_play_; } }
    public bool is_wait { get{ return is_wait_; } }
    public bool is_stop { get{ return is_stop_; } }
	private bool is_end_ = false;
	public bool is_end{ get{ return is_end_; } }
	/// <summary>
	/// Set by push and cleared by the loop that reacts to it, so one push skips one step.
	/// waitCoroutine and playCoroutine also clear it before steps where an earlier push must not
	/// count.
	/// </summary>
	private bool is_push_ = false;
	
	[SerializeField] private GameObject frame_body_ = null;
	[SerializeField] private GameObject icon_body_ = null;
	private List<IconData> icon_list_ = new List<IconData>();
	
	[SerializeField] private GameObject emblem_body_ = null;
	[SerializeField] private ResultEmblemCtrl result_emblem_ctrl_ = null;
	
	/// <summary>
	/// This class enables it only during steps that poll is_push_: the rank-up, the capsule reveals
	/// and wait.
	/// </summary>
	[SerializeField] private BoxCollider skip_colider_ = null;
	[SerializeField] private UILabel label_title_ = null;
	[SerializeField] private UILabel label_rank_ = null;
	[SerializeField] private UILabel label_exp_ = null;
	[SerializeField] private UILabel label_next_ = null;
	/// <summary>
	/// Exp still to animate: Init and playCoroutine load it from the result data, and
	/// rankUpCoroutine counts it down.
	/// </summary>
	private int get_exp_ = 0;
	[SerializeField] private UILabel label_stone_ = null;
	[SerializeField] private UILabel label_coin_ = null;
	[SerializeField] private UILabel label_itme_ = null;
	[SerializeField] private UILabel label_not_ = null;
	[SerializeField] private UISprite sprite_gauge_ = null;
	[SerializeField] private List<GameObject> icon_prefab_list_ = null;
	private ParticleCtrl rank_up_effect_ = null;
	[SerializeField] private GameObject rank_up_effect_prefab_ = null;
	private IEnumerator rankUpEnumerator_;
	private bool is_rank_up_ = false;
	[SerializeField] private List<GameObject> effect_prefab_list_ = null;
	/// <summary>
	/// effect_list_ and capsule_list_ run in step with icon_list_, since CreateIcon adds one entry
	/// to each, so index i names the same drop in all three.
	/// </summary>
	private List<GameObject> effect_list_ = new List<GameObject>();
	[SerializeField] private List<GameObject> capsule_prefab_list_ = null;
	private List<GameObject> capsule_list_ = new List<GameObject>();

	// アイコンを作成する
	private void CreateIcon( int in_icon_id, int in_rarity, Vector3 in_pos )
	{
		GameSystem game_system = GameSystem.instance;
		
		// アイコンの作成
		int kind = Seven.GetDictionaryKind( in_icon_id );
		int index = 0;
		switch( kind ) {
		case 2:	// 武器
			index = 1;
			break;
			
		case 3:	// 盾
			index = 2;
			break;
			
		default:		// それ以外
			index = 0;
			break;
		}
		GameObject icon_prefab = game_system.pool_system.Spawn( "QuestResult", icon_prefab_list_[index].transform,
			Vector3.zero, Quaternion.identity, null ).gameObject;
		icon_prefab.transform.parent = icon_body_.transform;
		icon_prefab.transform.localPosition = in_pos;
		icon_prefab.transform.localScale = new Vector3 ( 0.8f, 0.8f, 0.8f );
		Utility.SetLayerAll( icon_prefab.transform, LayerMask.NameToLayer("UIMain") );
		Utility.AddPanelDepth( icon_prefab.transform, 100 );
		icon_prefab.SetActive( false );
		
		IconData data = new IconData();
		data.obj = icon_prefab;
		data.id = in_icon_id;
		
		// MenuEquipIcon.InitIcon gets a param built only from the drop id and rarity, with level
		// and rack fixed at 1.
		data.equip.instance_id = 0;
		data.equip.id = in_icon_id;
		data.equip.level = 1;
		data.equip.rare = in_rarity;
		data.equip.rack = 1;
		data.equip.skill_level = null;
		data.equip.status = 0;
		
		icon_list_.Add( data );
		
		// エフェクトの作成
		GameObject effect_prefab = game_system.pool_system.Spawn( "QuestResult", effect_prefab_list_[in_rarity].transform,
			Vector3.zero, Quaternion.identity, null ).gameObject;
		effect_prefab.transform.parent = icon_body_.transform;
		effect_prefab.transform.localPosition = in_pos;
		effect_prefab.transform.localScale = new Vector3 ( 0.8f, 0.8f, 0.8f );
		Utility.SetLayerAll( effect_prefab.transform, LayerMask.NameToLayer("UIMain") );
		effect_prefab.AddComponent<RenderFrontThanNGUI>();
		effect_prefab.SetActive( false );
		effect_list_.Add( effect_prefab );
		
		// カプセルの作成
		GameObject capsule_prefab = game_system.pool_system.Spawn( "QuestResult", capsule_prefab_list_[in_rarity].transform,
			Vector3.zero, Quaternion.identity, null ).gameObject;
		capsule_prefab.transform.parent = icon_body_.transform;
		capsule_prefab.transform.localPosition = in_pos;
		capsule_prefab.transform.localScale = new Vector3 ( 0.8f, 0.8f, 0.8f );
		Utility.SetLayerAll( capsule_prefab.transform, LayerMask.NameToLayer("UIMain") );
		capsule_prefab.SetActive( false );
		capsule_list_.Add( capsule_prefab );
	}
	
	/// <summary>
	/// Shows every capsule but keeps the emblem body hidden, and turns the skip collider off so
	/// opening can't be skipped; is_open turns true once the scale animation ends.
	/// </summary>
	private IEnumerator openCoroutine()
	{
		is_open_ = false;
		
		body_.SetActive( true );
		frame_body_.SetActive( true );
		icon_body_.SetActive( true );
		emblem_body_.SetActive( false );
		
		foreach( GameObject obj in capsule_list_ ) {
			obj.SetActive( true );
		}
		
		skip_colider_.enabled = false;
		
		scale_anime_.play();
		while(true) {
			if( scale_anime_.isEnd() ) break;
			
			yield return null;
		}
		
		is_open_ = true;
		
		yield return null;
	}
	
	private IEnumerator closeCoroutine()
	{
		is_close_ = false;
		
		// Plays the scale animation backwards, then hides the whole body once it ends.
		scale_anime_.reverse();
		while(true) {
			if( scale_anime_.isEnd() ) break;
			
			yield return null;
		}
		
		body_.SetActive( false );
		
		is_close_ = true;
		
		yield return null;
	}
	
	/// <summary>
	/// Swaps capsule in_capsule_id for its effect, shows the icon after 1.5 s and finishes 0.5 s
	/// later. The effect stays on until playCoroutine hides it.
	/// </summary>
	private IEnumerator capsuleCoroutine( int in_capsule_id )
	{
		is_capsule_ = false;
		
		// カプセルを非表示
		capsule_list_[ in_capsule_id ].SetActive( false );
		// エフェクトを表示
		effect_list_[ in_capsule_id ].SetActive( true );
		
		yield return new WaitForSeconds( 1.5f );
		
		// アイコンを表示
		icon_list_[ in_capsule_id ].obj.SetActive( true );
		icon_list_[ in_capsule_id ].SetIcon();
		
		yield return new WaitForSeconds( 0.5f );
		
		// Clearing the handle here tells playCoroutine there is no running coroutine left to stop.
		capsuleEnumerator_ = null;
		
		is_capsule_ = true;
	}
	
	/// <summary>
	/// Fills the gauge toward the result in steps of 1/30 of the exp still needed per frame, and
	/// plays the rank-up effect at each boundary. Example: 3000 exp needed gives rate 100, so the
	/// gauge fills in 30 frames. A gap under 30 moves 1 exp a frame.
	/// </summary>
	private IEnumerator rankUpCoroutine()
	{
		is_rank_up_ = false;
		
		GameSystem game_system = GameSystem.instance;
		
		UserParam user = game_system.data_system.user_param;
		int rank_num = user.level;
		DictionaryUserRank now_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary( rank_num );	// 現在のランク
		DictionaryUserRank next_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary( rank_num + 1 );	// １ランク後
		
		// Without rank data for both ranks there is nothing to animate, so the flag is set at once
		// and playCoroutine moves on.
		if( now_rank == null || next_rank == null ) {
			is_rank_up_ = true;
			
			yield break;
		}
		
		int exp_num = user.exp;
		int next_num = next_rank.exp - user.exp;
		
		int up_time = 30;
		int rate = Mathf.Max( next_num / up_time, 1 );
		
		while (true)
		{
			if( get_exp_ > 0 )
			{
				get_exp_ -= rate;
				exp_num += rate;
				next_num -= rate;
				
				if( next_num > 0 )
				{
					// Fraction of the current rank's span already covered. Example: now_rank.exp
					// 1000, next_rank.exp 2000 and next_num 250 give 1 - 250/1000 = 0.75.
					sprite_gauge_.fillAmount = 1.0f - (float)next_num / (float)(next_rank.exp - now_rank.exp);
					label_exp_.text = String.Format( "{0:#,0}", exp_num );
					label_next_.text = String.Format( "{0:#,0}", next_num );
				}
				else
				{
					// Each boundary shows the full gauge with the effect for 2 s, then pauses 1 s
					// before filling the next rank.
					rank_num ++;
					sprite_gauge_.fillAmount = 1.0f;
					label_rank_.text = rank_num.ToString();
					label_exp_.text = String.Format( "{0:#,0}", next_rank.exp );
					label_next_.text = String.Format( "{0:#,0}", 0 );
					
					rank_up_effect_.play();
					yield return new WaitForSeconds(2.0f);
					rank_up_effect_.stop();
					yield return new WaitForSeconds(1.0f);
					
					now_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary( rank_num );
					next_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary( rank_num + 1 );
					
					// The top rank has no next rank: the gauge stays full with 0 to next.
					if( next_rank == null )
					{
						break;
					}
					
					// Measured from exp_num, which can be past the old threshold by part of a
					// step, so the remainder carries into the next rank.
					next_num = next_rank.exp - exp_num;
					rate = Mathf.Max( next_num / up_time, 1 );
				}
			}
			else
			{
				break;
			}
			
			yield return null;
		}
		
		is_rank_up_ = true;
	}
	
	/// <summary>
	/// Runs the gauge animation until it ends or a push stops it, then writes the final values from
	/// the result data either way, so both paths end in the same display. After a 1 s pause it
	/// reveals each capsule, then waits on the emblem if one dropped.
	/// </summary>
	private IEnumerator playCoroutine()
	{
		is_play_ = false;
		
		rankUpEnumerator_ = rankUpCoroutine();
		StartCoroutine( rankUpEnumerator_ );
		
		skip_colider_.enabled = true;
		
		while( true )
		{
			if( is_rank_up_ == true )
			{
				break;
			}
			
			if( is_push_ == true )
			{
				is_push_ = false;
				
				StopCoroutine( rankUpEnumerator_ );
				
				break;
			}
			
			yield return null;
		}
		
		GameSystem game_system = GameSystem.instance;
		
		QuestDataSystem quest_data_system = game_system.data_system.quest_data_system;
		
		UserParam user = game_system.data_system.user_param;
		int rank_num = user.level;
		DictionaryUserRank now_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary( rank_num );	// 現在のランク
		DictionaryUserRank next_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary( rank_num + 1 );	// １ランク後
		
		// rankUpCoroutine counted get_exp_ down, so it is loaded again before the final rank is
		// found.
		get_exp_ = quest_data_system.result_data.exp;
		
		// Moves up ranks while user exp plus gained exp reaches the next rank's exp threshold, which
		// finds the rank that holds the final total. The top rank has no next rank: its gauge shows
		// full with 0 to next.
		while( true )
		{
			// Example: user.exp 900 and 600 gained, with next thresholds 1000, 1400 and 2000, pass
			// the first two and stop at 2000 > 1500, two ranks up.
			if( next_rank == null || next_rank.exp > ( user.exp + get_exp_ ) )
			{
				break;
			}
			
			rank_num ++;
			now_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary( rank_num );
			next_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary( rank_num + 1 );
		}
		
		int exp_num = quest_data_system.result_data.total_exp;
		// The final labels use result_data.total_exp, while the rank search above used user.exp
		// plus the gained exp.
		int next_num = ( next_rank == null ) ? 0 : next_rank.exp - quest_data_system.result_data.total_exp;
		
		sprite_gauge_.fillAmount = ( next_rank == null ) ? 1.0f : 1.0f - (float)next_num / (float)(next_rank.exp - now_rank.exp);
		label_rank_.text = rank_num.ToString();
		label_exp_.text = String.Format( "{0:#,0}", exp_num );
		label_next_.text = String.Format( "{0:#,0}", next_num );
		
		// The gauge coroutine may have been stopped during the effect's 2 s play, so the effect is
		// stopped here as well.
		if( rank_up_effect_ != null )
		{
			rank_up_effect_.stop();
		}
		
		// Taps are ignored during the 1 s pause, and is_push_ is cleared after it, so only a push
		// made once the capsules start can skip one.
		skip_colider_.enabled = false;
		
		yield return new WaitForSeconds( 1.0f );
		
		is_push_ = false;
		skip_colider_.enabled = true;
		
		// カプセル演出が存在する時は
		if( capsule_list_.Count > 0 )
		{
			for( int i = 0; i < capsule_list_.Count; i ++ )
			{
				capsuleEnumerator_ = capsuleCoroutine( i );
				StartCoroutine( capsuleEnumerator_ );
				
				// Either a push or the reveal finishing ends this capsule. Both leave the same
				// view, with capsule and effect hidden and the icon shown, so SetIcon runs twice
				// for a capsule that completed.
				while( true )
				{
					if( is_push_ == true || is_capsule_ == true )
					{
						is_push_ = false;
						
						if( capsuleEnumerator_ != null )
						{
							StopCoroutine( capsuleEnumerator_ );
							capsuleEnumerator_ = null;
						}
						
						capsule_list_[ i ].SetActive( false );
						effect_list_[ i ].SetActive( false );
						icon_list_[ i ].obj.SetActive( true );
						icon_list_[ i ].SetIcon();
						
						break;
					}
					
					yield return null;
				}
			}
		}
		
		skip_colider_.enabled = false;
		
		bool is_emblem = false;
		int equip_id = 0;
		// When several kind 4 drops exist, the last one's id goes to the emblem.
		foreach( IconData icon in icon_list_ )
		{
			int icon_kind = Seven.GetDictionaryKind( icon.id );
			if( icon_kind == 4 )
			{
				is_emblem = true;
				equip_id = icon.id;
			}
		}
		if( is_emblem == true )
		{
			result_emblem_ctrl_.play( equip_id );
			while(true) {
				if( result_emblem_ctrl_.is_end == true ) break;
				
				yield return null;
			}
		}
		
		is_play_ = true;
		
		yield return null;
	}
	
	private IEnumerator pushWaitCoroutine( float in_wait )
	{
		is_push_wait_ = false;
		
		yield return new WaitForSeconds( in_wait );
		
		is_push_wait_ = true;
	}
	
	/// <summary>
	/// Ends at the first of a push or the timer. is_push_ is cleared first so that a push from an
	/// earlier phase doesn't end it at once.
	/// </summary>
	private IEnumerator waitCoroutine( float in_wait )
	{
		is_wait_ = false;
		
		is_push_ = false;
		skip_colider_.enabled = true;
		
		pushWaitEnumerator_ = pushWaitCoroutine( in_wait );
		StartCoroutine( pushWaitEnumerator_ );
		
		while( true )
		{
			if( is_push_ == true || is_push_wait_ == true )
			{
				is_push_ = false;
				
				if( pushWaitEnumerator_ != null )
				{
					StopCoroutine( pushWaitEnumerator_ );
					pushWaitEnumerator_ = null;
				}
				
				break;
			}
			
			yield return null;
		}
		
		skip_colider_.enabled = false;
		
		is_wait_ = true;
		
		yield return null;
	}
	
	/// <summary>
	/// StartCoroutine runs this up to its first yield at once, so is_stop is already true when stop
	/// returns; endCoroutine does the same for is_end.
	/// </summary>
	private IEnumerator stopCoroutine()
	{
		is_stop_ = false;
		
		is_stop_ = true;
		
		yield return null;
	}
	
	private IEnumerator endCoroutine()
	{
		is_end_ = false;
		
		is_end_ = true;
		
		yield return null;
	}
	
	/// <summary>
	/// Shows the user's stored rank and exp from before the gain, since play animates from there.
	/// Only a successful quest spawns the drop objects and the rank-up effect. All bodies end
	/// hidden and the scale animation is reset for open.
	/// </summary>
	public void Init()
	{
		GameSystem game_system = GameSystem.instance;
		
		QuestDataSystem quest_data_system = game_system.data_system.quest_data_system;
		
		UserParam user = game_system.data_system.user_param;
		int now_num = user.level;
		DictionaryUserRank now_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary( now_num );	// 現在のランク
		DictionaryUserRank next_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary( now_num + 1 );	// １ランク後
		
		int rank_num = user.level;
		int exp_num = user.exp;
		// The top rank has no next rank: its gauge shows full with 0 to next.
		int next_num = ( next_rank == null ) ? 0 : next_rank.exp - user.exp;
		int coin_num = quest_data_system.result_data.gold;
		int stone_num = quest_data_system.result_data.material;
		
		get_exp_ = quest_data_system.result_data.exp;
		
		if( quest_data_system.is_success == true )
		{
			label_title_.text = "ミッション完了";
			
			// Example: stored exp 1250 with thresholds 1000 and 2000 gives next_num 750 and a fill
			// of 1 - 750/1000 = 0.25.
			sprite_gauge_.fillAmount = ( next_rank == null ) ? 1.0f : 1.0f - (float)next_num / (float)(next_rank.exp - now_rank.exp);
			label_rank_.text = rank_num.ToString();
			label_exp_.text = String.Format( "{0:#,0}", exp_num );
			label_next_.text = String.Format( "{0:#,0}", next_num );
			label_stone_.text = stone_num.ToString();
			label_coin_.text = coin_num.ToString();
			
			label_itme_.text = "獲得アイテム";
			
			if( quest_data_system.result_data.drop.Count > 0 )
			{
				label_not_.text = "";
			}
			else
			{
				label_not_.text = "獲得したアイテムはありません";
			}
			
			rank_up_effect_ = game_system.pool_system.Spawn( "QuestResult", rank_up_effect_prefab_.transform,
				Vector3.zero, Quaternion.identity, null ).GetComponent<ParticleCtrl>();
			// The rank-up effect is detached from any parent and put on the Effect layer at the
			// origin, not under the UI body.
			rank_up_effect_.gameObject.transform.parent = null;
			rank_up_effect_.gameObject.transform.localPosition = new Vector3 ( 0.0f, 0.0f, 0.0f );
			rank_up_effect_.gameObject.transform.localScale = new Vector3 ( 1.0f, 1.0f, 1.0f );
			Utility.SetLayerAll( rank_up_effect_.gameObject.transform, LayerMask.NameToLayer("Effect") );
			rank_up_effect_.stop();
			
			int drop_count = quest_data_system.result_data.drop.Count;
			float space = 120.0f;
			// Centres drop_count icons 120 apart around x = 0. Example: with 3 icons, top_x is -120,
			// giving -120, 0, 120. With 2 icons, top_x is -60, giving -60 and 60.
			float top_x = -( space * (drop_count/2) - ((drop_count+1)%2) * (space/2.0f) );
			
			int i = 0;
			foreach( QuestDataSystem.ItemData item in quest_data_system.result_data.drop )
			{
				float x = top_x + space * i;
				Vector3 pos = new Vector3 ( x, 0.0f, 0.0f );
							
				int id = item.drop_id;
				int rarity = item.rarity;
				CreateIcon( id, rarity, pos );
				
				i ++;
			}
		}
		else
		{
			label_title_.text = "ミッション失敗";
			
			sprite_gauge_.fillAmount = ( next_rank == null ) ? 1.0f : 1.0f - (float)next_num / (float)(next_rank.exp - now_rank.exp);
			label_rank_.text = rank_num.ToString();
			label_exp_.text = String.Format( "{0:#,0}", exp_num );
			label_next_.text = String.Format( "{0:#,0}", next_num );
			label_stone_.text = stone_num.ToString();
			label_coin_.text = coin_num.ToString();
			
			label_itme_.text = "獲得アイテム";
			label_not_.text = "獲得したアイテムはありません";
		}
		
		body_.SetActive( false );
		frame_body_.SetActive( false );
		icon_body_.SetActive( false );
		emblem_body_.SetActive( false );
		
		scale_anime_.reset();
	}
	
	/// <summary>
	/// Each call starts a new coroutine, so calling one again while its phase runs starts a second
	/// copy.
	/// </summary>
	public void open()
	{
		StartCoroutine( openCoroutine() );
	}
	
	public void close()
	{
		StartCoroutine( closeCoroutine() );
	}
	
	public void play()
	{
		StartCoroutine( playCoroutine() );
	}
	
	public void wait( float in_wait )
	{
		StartCoroutine( waitCoroutine( in_wait ) );
	}
	
	public void stop()
	{
		StartCoroutine( stopCoroutine() );
	}
	
	public void end()
	{
		StartCoroutine( endCoroutine() );
	}
	
	/// <summary>
	/// Only sets the flag, which acts on whichever loop polls it next.
	/// </summary>
	public void push()
	{
		is_push_ = true;
	}
}
