/*
 * Shows a floor result breakdown of six point rows: floor clear, roulette, speed clear, chain,
 * total damage and total. play fills each row from the speedrun result data and plays all of them
 * together over in_frame frames. is_play stays true while they play and for a further 2.5 second
 * hold. stop halts every row and sets is_stop. open and close switch the body on or off at once,
 * with no transition animation.
 */
using UnityEngine;
using System.Collections;

public class SpeedrunFloorResultCtrl : MonoBehaviour {
  public delegate void Callback();

	private bool is_open_ = false;
  public bool is_open { get { return is_open_; } }
  private bool is_close_ = false;
  public bool is_close { get { return is_close_; } }
  private bool is_play_ = false;
  public bool is_play { get { return is_play_; } }
  private bool is_stop_ = false;
  public bool is_stop { get { return is_stop_; } }

  private Callback end_callback_ = null;
 	public Callback end_callback { get { return end_callback_; } set { end_callback_ = value; }}
  
  [SerializeField]
  private GameObject body_;
  [SerializeField]
  private BoxCollider skip_colider_;

	[SerializeField]
	private SpeedrunResultSkip result_skip_;
	public SpeedrunResultSkip result_skip{ get { return result_skip_; } }

	[SerializeField]
	private SpeedrunResultFloorPoint floor_clear_reward_;
	public SpeedrunResultFloorPoint floor_clear_reward{ get { return floor_clear_reward_; } }
	[SerializeField]
	private SpeedrunResultFloorPoint roulette_bonus_;
	[SerializeField]
	private SpeedrunResultFloorPoint speed_clear_bonus_;
	[SerializeField]
	private SpeedrunResultFloorPoint chain_bonus_;
	[SerializeField]
	private SpeedrunResultFloorPoint total_damage_bonus_;
	[SerializeField]
	private SpeedrunResultFloorPoint total_point_;
  
	void Start(){
		body_.SetActive(false);
		skip_colider_.enabled = false;
	}

  private IEnumerator playCoroutine(int in_frame){
    // Unlike the dungeon panel, is_play_ is true while playback runs and false once it is over.
    is_play_ = true;

		GameSystem game_system = GameSystem.instance;

  	// Every Init gets 0, a value from result_data, in_frame, true and 0. The last argument is the
  	// turn count for speed, the chain count for chain and the attack damage for damage; the other
  	// rows pass 0.
  	floor_clear_reward_.Init( 0, game_system.data_system.speedrun_system.result_data.get_point,
     													in_frame, true, 0, 0 );
  	roulette_bonus_.Init( 0, game_system.data_system.speedrun_system.result_data.chain_speedrun_point,
     										in_frame, true, 0, 0 );
    speed_clear_bonus_.Init( 0, game_system.data_system.speedrun_system.result_data.speed_bonus,
    												 in_frame, true, 0, 
    												 game_system.data_system.speedrun_system.result_data.total_player_turn_count );
   	chain_bonus_.Init( 0, game_system.data_system.speedrun_system.result_data.chain_bonus,
   										 in_frame, true, 0, game_system.data_system.speedrun_system.result_data.total_chain_count );
   	total_damage_bonus_.Init( 0, game_system.data_system.speedrun_system.result_data.damage_bonus,
   													 in_frame, true, 0, game_system.data_system.speedrun_system.result_data.total_player_attack_damage );
   	total_point_.Init( 0, game_system.data_system.speedrun_system.result_data.all_speedrun_point,
   										 in_frame, true, 0, 0 );
   										 
   	// All six rows start in the same frame, so they play side by side rather than one after
   	// another.
   	floor_clear_reward_.play(in_frame);
		roulette_bonus_.play(in_frame);
		speed_clear_bonus_.play(in_frame);
		chain_bonus_.play(in_frame);
		total_damage_bonus_.play(in_frame);
		total_point_.play(in_frame);
		
		while( true ){
			// is_end stays true unless all six rows still report is_play. The loop therefore exits
			// on the first frame in which any one row has stopped playing.
			bool is_end = true;
			if( floor_clear_reward_.is_play &&
					roulette_bonus_.is_play &&
					speed_clear_bonus_.is_play &&
					chain_bonus_.is_play &&
					total_damage_bonus_.is_play &&
					total_point_.is_play ){
				is_end = false;
			}
			
			if( is_end ){
				break;
			}
			
			yield return null;
		}
		
		// is_play_ stays true through this 2.5 second wait, so anything polling it sees playback
		// last that much longer than the rows.
		yield return new WaitForSeconds(2.5f);
    
    is_play_ = false;
    yield return null;
  }

  private IEnumerator stopCoroutine(){
    // is_stop_ goes false and back to true within the same call, before the first yield, because
    // nothing between them waits.
    is_stop_ = false;

		floor_clear_reward_.stop();
		roulette_bonus_.stop();
		speed_clear_bonus_.stop();
		chain_bonus_.stop();
		total_damage_bonus_.stop();
		total_point_.stop();
		
    is_stop_ = true;
    yield return null;
  }

	/// <summary>
	/// No flag is ever reset to false here, so once is_open or is_close becomes true it stays true
	/// for the life of the component.
	/// </summary>
	public void open(){
	  body_.SetActive(true);
		skip_colider_.enabled = true;
	  is_open_ = true;
	}

  public void close(){
    body_.SetActive(false);
    is_close_ = true;
  }

  public void play(int in_frame){
    StartCoroutine( playCoroutine(in_frame) );
  }

  public void stop(){
    StartCoroutine( stopCoroutine() );
  }

  /// <summary>
  /// Shows the panel and enables skipping without touching the rows or any flag.
  /// </summary>
  public void Init(){
    body_.SetActive(true);
    skip_colider_.enabled = true;
  }
}
