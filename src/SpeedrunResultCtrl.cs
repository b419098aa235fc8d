/*
 * Holds the dungeon result and title controllers and plays one shared transition animation, with
 * is_change true while it runs. change() plays it and then invokes change_callback once.
 * EndAnimation() first copies the current local position into the animation's base_trans and only
 * clears is_change when done.
 */
using UnityEngine;
using System.Collections;

public class SpeedrunResultCtrl : MonoBehaviour {
  public delegate void Callback();

	private bool is_change_ = false;
  public bool is_change { get { return is_change_; } }
 	private Callback change_callback_ = null;
 	public Callback change_callback { get { return change_callback_; } set { change_callback_ = value; }}
  
  [SerializeField]
  private GameObject body_;
	[SerializeField]
	private SpeedrunDungeonResultCtrl dungeon_result_ctrl_;
	public SpeedrunDungeonResultCtrl dungeon_result_ctrl{ get { return dungeon_result_ctrl_; } }
	[SerializeField]
	private SpeedrunResultTitleCtrl result_title_ctrl_;
	public SpeedrunResultTitleCtrl result_title_ctrl{ get { return result_title_ctrl_; } }

  [SerializeField]
  private TransAnimation trans_anime_;

	/// <summary>
	/// The body stays hidden until Init.
	/// </summary>
	void Start () {
		body_.SetActive(false);
	}

  private IEnumerator changeCoroutine(){
    is_change_ = true;
    trans_anime_.play();
    while( true ){
      if( trans_anime_.isEnd() ){
        break;
      }
      yield return null;
    }
    is_change_ = false;
    // The callback is cleared after it fires, so a later change() calls nothing unless a new one
    // is assigned.
    if( change_callback_ != null ){
      change_callback_();
      change_callback_ = null;
    }
    yield return null;
  }
  
  public void EndAnimation(){
  	// base_trans is taken from where the object sits now, before play starts.
  	trans_anime_.base_trans = trans_anime_.transform.localPosition;
  	is_change_ = true;
  	trans_anime_.play();
  	
  	StartCoroutine( EndAnimationCoroutine() );
  }

  private IEnumerator EndAnimationCoroutine(){
  	while( !trans_anime_.isEnd() ){
  		yield return null;
  	}
  	is_change_ = false;
  }

  public void change(){
    StartCoroutine( changeCoroutine() );
  }

  public void Init(){
    body_.SetActive(true);
  }
}
