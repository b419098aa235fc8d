/*
 * Plays a result scene with a figure and a message window, then shows a label sprite chosen by how
 * the speedrun ended. Init must run first. It spawns the fade popup, message window, message
 * button and figure from the "SpeedrunResult" pool and parents them under anchors taken from
 * SpeedrunResultMain. StartResultADV picks the line and sprite, starts loading the figure and
 * hands off to AnimationCoroutine. That coroutine starts EndAnimation, which sets is_end once the
 * message stops playing. Close runs the sequence backward and sets is_close.
 */
using UnityEngine;
using System.Collections;

public class SpeedrunResultAdvCtrl : MonoBehaviour {
	[SerializeField]
	private BoxCollider box_colliser_;
  [SerializeField]
  private GameObject body_;
  [SerializeField]
  private Transform parent_;
  [SerializeField]
  private Transform prefab_message_window_;
  [SerializeField]
  private Transform prefab_figure_;
  [SerializeField]
  private Transform prefab_popup_fade_;
  [SerializeField]
  private Transform prefab_message_button_;

	[SerializeField]
	private SpeedrunResultSkip result_skip_;
	public SpeedrunResultSkip result_skip{ get { return result_skip_; } }

	[SerializeField]
	private GameObject result_type_object_;
	[SerializeField]
	private UISprite result_type_sprite_;

	private Transform popup_fade_trans_;
	private FigureCtrl figure_object_ctrl_;
	public FigureCtrl figure_object_ctrl{ get { return figure_object_ctrl_; } set { figure_object_ctrl_ = value; }}
	private MessageButton message_button_;
	private MessageObj message_object_ctrl_;
	public MessageObj message_object_ctrl{ get { return message_object_ctrl_; } set { message_object_ctrl_ = value; }}

	private TransAnimation figure_animation_;

  private bool is_end_ = false;
  public bool is_end{ get { return is_end_; } set { is_end_ = value; }}
  private bool is_close_ = false;
  public bool is_close{ get { return is_close_; } }

	public string text_ = string.Empty;

  private string sprite_name_ = string.Empty;

  public void StartResultADV(){
		GameSystem game_system = GameSystem.instance;

    is_end_ = false;
    body_.SetActive(true);

  	// The result type is checked in order: Return, then Retire, then mission_id 0. If none match,
  	// text_ and sprite_name_ keep their previous values, which are empty on a fresh component.
  	if( game_system.data_system.speedrun_system.result_type_ == SpeedrunResultType.Return ){
			text_ = game_system.text_manager.GetTextData( "speedrun_return_result_line" ).text;
			sprite_name_ = "result_speedrun_text_return";
  	}else if( game_system.data_system.speedrun_system.result_type_ == SpeedrunResultType.Retire ){
			text_ = game_system.text_manager.GetTextData( "speedrun_retire_result_line" ).text;
			sprite_name_ = "result_speedrun_text_failure";
    }else if( game_system.data_system.quest_data_system.mission_id == 0 ){
			text_ = game_system.text_manager.GetTextData( "speedrun_clear_result_line" ).text;
			sprite_name_ = "result_speedrun_text_finish";
		}
		
		// The figure loads asynchronously, so AnimationCoroutine waits for is_load before touching
		// figure_model_list.
		figure_object_ctrl_.load( "data/figure/", "figure_1001" );
		StartCoroutine( AnimationCoroutine() );
	}

	private IEnumerator AnimationCoroutine(){
  	// The text is handed to the window first; the window is opened only after the figure has
  	// loaded and its animation has ended.
  	message_object_ctrl_.setMessage( text_ );
		
		while( true ){
			if( figure_object_ctrl_.is_load ){
				break;
			}
			yield return null;
		}
		
		// A Retire result sets type 5 on the first figure model, and every other result sets type
		// 3.
		if( GameSystem.instance.data_system.speedrun_system.result_type_ == SpeedrunResultType.Retire ){
			figure_object_ctrl_.figure_model_list[0].setType( 5 );
		}else{
			figure_object_ctrl_.figure_model_list[0].setType( 3 );
		}
		
  	figure_animation_.play();
  	
		while( true ){
			if( figure_animation_.isEnd() ){
				break;
			}
			yield return null;
		}

    while( true ){
      // open() is called every frame until it returns true.
      if( message_object_ctrl_.open() ){
        break;
      }
      yield return null;
    }

		message_object_ctrl_.setNamePlate( GameSystem.instance.text_manager.GetTextData( "sirube" ).text, 0 );
		message_object_ctrl_.play( message_button_ );

		// The label appears only once message playback has begun. MakePixelPerfect then sizes the
		// sprite to the pixel size of the newly chosen image.
		result_type_object_.gameObject.SetActive( true );
		result_type_sprite_.spriteName = sprite_name_;
		result_type_sprite_.MakePixelPerfect();

		// EndAnimation runs in parallel and is the only place that sets is_end_. This coroutine
		// just waits for is_message_end.
		StartCoroutine( EndAnimation() );

		while( true ){
			if( message_object_ctrl_.is_message_end ){
				break;
			}
			yield return null;
		}
	}
	
	private IEnumerator EndAnimation(){
  	// The check runs once a frame. If the message is already not playing on the first check, the
  	// scene ends at once: the box collider goes off, the skip button is enabled and is_end_
  	// becomes true.
  	while( true ){
  		if( !message_object_ctrl_.is_play ){
				box_colliser_.enabled = false;
				result_skip_.enabled = true;
  			is_end_ = true;
  			break;
  		}
  		yield return null;
  	}
	}
	
	public void Close(){
		StartCoroutine( CloseAnimation() );
	}
	
	/// <summary>
	/// Steps run in reverse of opening: close the window (polled until true), reverse the figure
	/// animation, then hide the label. The fade popup is scaled to zero rather than returned to the
	/// pool.
	/// </summary>
	private IEnumerator CloseAnimation(){
		is_close_ = false;
    while( true ){
      if( message_object_ctrl_.close() ){
        break;
      }
      yield return null;
    }
    
		figure_animation_.reverse();
  	while( true ){
  		if( figure_animation_.isEnd() ){
  			break;
  		}
  		yield return null;
  	}
  	
		result_type_object_.gameObject.SetActive( false );
  	popup_fade_trans_.localScale = Vector3.zero;
		is_close_ = true;
	}

  public void Init( SpeedrunResultMain main ){
		PoolSystem pool_system = GameSystem.instance.pool_system;
		// This must be assigned before the figure is spawned, because the figure is parented under
		// this animation's transform.
		figure_animation_ = main.adv_figure_parent;

  	// The skip button stays disabled until EndAnimation enables it.
  	result_skip_.enabled = false;
    body_.SetActive(false);

		popup_fade_trans_ = pool_system.Spawn( "SpeedrunResult", prefab_popup_fade_, 
                                       Vector3.zero, Quaternion.identity, null );
  	popup_fade_trans_.parent = parent_;
  	popup_fade_trans_.localPosition = Vector3.zero;
  	popup_fade_trans_.localScale = Vector3.one;
  	// Depth 100 draws the fade panel above panels of lower depth.
  	popup_fade_trans_.GetComponent<UIPanel>().depth = 100;

    message_object_ctrl_ = pool_system.Spawn( "SpeedrunResult", prefab_message_window_,
                                              Vector3.zero, Quaternion.identity, null ).GetComponent<MessageObj>();
    message_object_ctrl_.transform.parent = main.bottom.transform;
	  message_object_ctrl_.transform.localPosition = Vector3.zero;
	  message_object_ctrl_.transform.localScale = Vector3.one;

    message_button_ = pool_system.Spawn( "SpeedrunResult", prefab_message_button_,
                                         Vector3.zero, Quaternion.identity, null ).GetComponent<MessageButton>();
    message_button_.transform.parent = main.UICenter.transform;
	  message_button_.transform.localPosition = Vector3.zero;
	  // Unlike the other spawned objects, the message button is left at zero scale.
	  message_button_.transform.localScale = Vector3.zero;
    
		figure_object_ctrl_ = pool_system.Spawn( "SpeedrunResult", prefab_figure_,
                                             Vector3.zero, Quaternion.identity, null ).GetComponent<FigureCtrl>();
		figure_object_ctrl_.transform.parent = figure_animation_.transform;
		figure_object_ctrl_.transform.localPosition = Vector3.zero;
		figure_object_ctrl_.transform.localScale = Vector3.one;
		// Both root references point at the figure's own game object.
		figure_object_ctrl_.rootMain = figure_object_ctrl_.gameObject;
		figure_object_ctrl_.rootSub = figure_object_ctrl_.gameObject;
		
		result_type_object_.transform.parent = main.UIRight.transform;
		// The label sits at local position (-450, 40) under the right-hand UI anchor.
		result_type_object_.transform.localPosition = new Vector3( -450, 40, 0 );
		result_type_object_.transform.localScale = Vector3.one;
  }
}
