/*
 * Drives the mission-result panel. Init resets it to hidden, open activates the body and frame and
 * plays the scale animation, play runs the ResultGetReward sequence, and close reverses the
 * animation and hides the body. Callers start each step and poll the is_* properties; is_play
 * reads straight from result_get_reward_.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionResultCtrl : MonoBehaviour 
{
	private bool is_open_; 
	private bool is_close_;

	private bool is_wait_;
	private bool is_stop_;
	private bool is_end_;

	[SerializeField]
	private GameObject body_;

	[SerializeField]
	private ScaleAnimation scale_anime_;

	[SerializeField]
	private GameObject frame_body_;

	[SerializeField]
	private ResultGetReward result_get_reward_;

	public bool is_open
	{
		get { return is_open_; } 
	}

	public bool is_close
	{
		get { return is_close_; } 
	}

	/// <summary>
	/// Has no flag of its own; it reads true while result_get_reward_ reports that it is playing.
	/// </summary>
	public bool is_play
	{
		get { return result_get_reward_.is_play; } 
	}

	public bool is_wait
	{
		get { return is_wait_; } 
	}

	public bool is_stop
	{
		get { return is_stop_; } 
	}

	public bool is_end
	{
		get { return is_end_; } 
	}

	/// <summary>
	/// Binds a spawned icon object to an id. Kind EQUIP and kind value 1 fill a MenuEquipIcon from
	/// equip, and any other kind sets the MenuCommonIcon by id.
	/// </summary>
	public class IconData {

		public GameObject obj;
		public int 		id;
		public UserEquipParam equip = new UserEquipParam();

		public void SetIcon()
		{
			switch(Seven.GetDictionaryKind(id))
			{
			case Def.KIND.EQUIP:
				MenuEquipIcon equip_icon = obj.GetComponent<MenuEquipIcon>()  as MenuEquipIcon;
				equip_icon.InitIcon(equip);
				break;
				case 1:
				MenuEquipIcon symbol_icon = obj.GetComponent<MenuEquipIcon>() as MenuEquipIcon;
				symbol_icon.InitIcon(equip);
				break;
				default:
				MenuCommonIcon item_icon = obj.GetComponent<MenuCommonIcon>() as MenuCommonIcon;
				item_icon.SetIcon(id, false);
				break;
			}
		}
	}

	#region cycle
	
	IEnumerator openCoroutine()
	{
		is_open_ = false;

		body_.SetActive(true);
		frame_body_.SetActive(true);
		
		// open does not reset the animation; Init does, so Init should run before open.
		scale_anime_.play();
		
		while(true)
		{
			if(scale_anime_.isEnd() == true)
			{
				break;
			}
			
			yield return null;
		}
		
		is_open_ = true;
		
		yield return null;
	}
	
	IEnumerator closeCoroutine()
	{
		is_close_ = false;
		
		scale_anime_.reverse();
		
		while(true)
		{
			if(scale_anime_.isEnd() == true)
			{
				break;
			}
			
			yield return null;
		}

		// Only body_ is hidden here; frame_body_ stays active until the next Init.
		body_.SetActive(false);
		
		is_close_ = true;
		
		yield return null;
	}

	/// <summary>
	/// Sets no flag; callers watch is_play, which turns false when the reward sequence ends.
	/// </summary>
	IEnumerator playCoroutine()
	{
		result_get_reward_.play();

		while(true)
		{
			if(result_get_reward_.is_play == false)
			{
				break;
			}

			yield return null;
		}

		yield return null;
	}
	
	
	/// <summary>
	/// Waits on the same condition as playCoroutine, so is_wait turns true once the reward sequence
	/// started by play has finished.
	/// </summary>
	IEnumerator waitCoroutine(float in_wait)
	{
		is_wait_ = false;

		while(true)
		{
			if(result_get_reward_.is_play == false)
			{
				break;
			}
			
			yield return null;
		}

		is_wait_ = true;
		
		yield return null;
	}
	
	IEnumerator stopCoroutine()
	{
		is_stop_ = false;
		
		is_stop_ = true;
		
		yield return null;
	}
	
	IEnumerator endCoroutine()
	{
		is_end_ = false;
		
		is_end_ = true;
		
		yield return null;
	}

	#endregion
	
	public void Init()
	{
		result_get_reward_.Init(); 
		body_.SetActive(false);
		frame_body_.SetActive(false);
		scale_anime_.reset();
	}

	#region public methods
	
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
	

	public void wait(float in_wait)
	{
		StartCoroutine( waitCoroutine(in_wait) );
	}

	public void stop()
	{
		StartCoroutine( stopCoroutine() );
	}

	public void end()
	{
		StartCoroutine( endCoroutine() );
	}

	#endregion
}
