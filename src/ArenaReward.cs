/*
 * Shows the player's arena score and rank on the reward screen. Awake finds the object named
 * "ArenaMain" and caches the arena system, and Start reads the player's own data into the labels.
 * OnSpawned pushes PushBackKey onto the back-key handler stack and OnDespawaned pops it, so the
 * two calls must come in pairs.
 */
using UnityEngine;

public class ArenaReward : MonoBehaviour
{
	ArenaMain 	main_;
	
	ArenaSystem arena_system_;
	
	[SerializeField]
	private	MenuPrefabBase	menu_base_;

	[SerializeField]
	private UILabel score_text_;
	[SerializeField]
	private UILabel ranking_text_;
	[SerializeField]
	private UILabel time_text_;

	void Awake()
	{
		GameObject obj = GameObject.Find("ArenaMain");
		main_ = obj.GetComponent<ArenaMain>();
		
		arena_system_ = GameSystem.instance.data_system.arena_system;
	}

	void Start()
	{
		SetScore(arena_system_.self_data.score);
		SetRanking(arena_system_.self_data.rank);
	}

	void OnSpawned()
	{
		main_.SetNameBoard("arena_title_reward");
		
		GameSystem.instance.button_system.back_key.enabled = true;
		GameSystem.instance.button_system.back_key.Push( PushBackKey );
	}
	
	void OnDespawaned()
	{
		GameSystem.instance.button_system.back_key.Pop();
	}

	private void SetScore(int in_score)
	{
		score_text_.text = in_score.ToString();
	}

	private void SetRanking(int in_rank)
	{
		// A rank of 0 is shown as a dash, the same rule the result plate uses.
		if( in_rank == 0 )
		{
			ranking_text_.text = "-";
		}
		else
		{
			ranking_text_.text = in_rank.ToString();
		}
	}

	private void SetTime(int in_time)
	{
		time_text_.text = in_time.ToString();
	}

	private void PushBackKey()
	{
		ArenaSystem aq = GameSystem.instance.data_system.arena_system;
		
		// The back key only acts while the button system is in the All or Normal state; otherwise
		// the press is ignored.
		if(GameSystem.instance.button_system.state == ButtonState.All || GameSystem.instance.button_system.state == ButtonState.Normal)
		{
			aq.arena_sound_manager.PlaySECancel();
			menu_base_.NextState("BackButton");
		}		
	}
}
