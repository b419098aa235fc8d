/*
 * Runs a result panel through four steps: open, reward playback, stop and close. Each step runs as
 * a coroutine that resets its own flag and sets it again when the step finishes, so callers poll
 * is_open, is_play, is_stop and is_close to find out when a step is done. Opening plays the
 * transition animation with the body visible and enables the skip collider only at the end.
 * Closing disables the collider, plays the animation backward and then hides the body.
 */
using UnityEngine;
using System.Collections;

public class SpeedrunDungeonResultCtrl : MonoBehaviour {
  public delegate void Callback();

	private bool is_open_ = false;
  public bool is_open { get { return is_open_; } }
  private bool is_close_ = false;
  public bool is_close { get { return is_close_; } }
 	private bool is_play_ = false;
 	public bool is_play { get { return is_play_; } }
 	private bool is_stop_ = false;
 	public bool is_stop { get { return is_stop_; } }
 	
 	private Callback play_callback_ = null;
 	public Callback play_callback { get { return play_callback_; } set { play_callback_ = value; }}
  
  [SerializeField]
  private GameObject body_;
  [SerializeField]
  private BoxCollider skip_colider_;
  [SerializeField]
  private TransAnimation trans_anime_;
  [SerializeField]
  private ResultGetReward result_reward_;
  public ResultGetReward result_reward{ get { return result_reward_; } }
  
	/// <summary>
	/// Keeps the panel hidden and the skip collider off until open or Init is called.
	/// </summary>
	void Start () {
		body_.SetActive(false);
		skip_colider_.enabled = false;
	}

	private IEnumerator openCoroutine(){
		// Reset first so that a second open reports false again while its animation runs.
		is_open_ = false;
    body_.SetActive(true);
		trans_anime_.reset();
		trans_anime_.play();
		while( true ){
			if( trans_anime_.isEnd() ){
				break;
			}
			yield return null;
		}
		// The skip collider turns on only after the transition finishes, so a tap cannot land
		// mid-animation.
		skip_colider_.enabled = true;
		is_open_ = true;
		yield return null;
	}

  private IEnumerator closeCoroutine(){
		is_close_ = false;
		// The collider is turned off before the reverse animation starts, so skips are ignored
		// while closing.
		skip_colider_.enabled = false;
    trans_anime_.resetEnd();
    trans_anime_.reverse();
    while( true ){
      if( trans_anime_.isEnd() ){
        break;
      }
      yield return null;
    }
    body_.SetActive(false);
    is_close_ = true;
    yield return null;
  }

  private IEnumerator playCoroutine(int in_frame){
    // Here is_play_ becomes true only once the reward's own is_play has gone false, so it signals
    // that playback has completed.
    is_play_ = false;
		result_reward_.play();
		while( true ){
			if( !result_reward_.is_play ){
				break;
			}
			yield return null;
		}
		is_play_ = true;
    yield return null;
  }

  private IEnumerator stopCoroutine(){
    is_stop_ = false;
		result_reward.stop();
   	is_stop_ = true;
    yield return null;
  }

	public void open(){
		StartCoroutine( openCoroutine() );
	}

  public void close(){
    StartCoroutine( closeCoroutine() );
  }

  public void play(int in_frame){
    StartCoroutine( playCoroutine(in_frame) );
  }

  public void stop(){
    StartCoroutine( stopCoroutine() );
  }

  /// <summary>
  /// Shows the panel and enables skipping at once, with no transition, after initialising the
  /// reward display.
  /// </summary>
  public void Init(){
    result_reward_.Init();
    body_.SetActive(true);
    skip_colider_.enabled = true;
  }
}
