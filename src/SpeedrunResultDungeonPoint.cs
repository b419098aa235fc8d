/*
 * Animates a dungeon point tally with two counters: the total counts from now to now + add while
 * the gained amount counts from add down to 0, so 500 plus 120 shows 500→620 beside 120→0. Init
 * configures both, play restarts a coroutine that keeps is_play true until both stop, and stop
 * halts the coroutine and both counters.
 */
using System.Collections;
using UnityEngine;

public class SpeedrunResultDungeonPoint : MonoBehaviour
{
	public class Param
	{
		public int now;

		public int add;
	}

	private bool is_play_;

	private IEnumerator playEnumerator_;

	[SerializeField]
	private UILabel label_title_;

	[SerializeField]
	private UILabel label_title_get_;

	[SerializeField]
	private CountAnimation label_num_total_;

	[SerializeField]
	private CountAnimation label_num_get_;

	public bool is_play
	{
		get
		{
			return is_play_;
		}
	}

	public UILabel label_title
	{
		get
		{
			return label_title_;
		}
	}

	public UILabel label_title_get
	{
		get
		{
			return label_title_get_;
		}
	}

	public void Init(Param in_param, int in_frame)
	{
		int now = in_param.now;
		int add = in_param.add;
		label_num_total_.now = now;
		label_num_total_.end = now + add;
		label_num_total_.frame = in_frame;
		label_num_total_.format = "#,0";
		label_num_total_.init();
		label_num_get_.now = add;
		label_num_get_.end = 0;
		label_num_get_.frame = in_frame;
		label_num_get_.format = "#,0";
		label_num_get_.init();
	}

	public void play(int in_frame)
	{
		// Any earlier run is stopped first, so only one playCoroutine drives the counters.
		stopCoroutine();
		playEnumerator_ = playCoroutine(in_frame);
		StartCoroutine(playEnumerator_);
	}

	public void stop()
	{
		stopCoroutine();
		label_num_total_.stop();
		label_num_get_.stop();
	}

	private void stopCoroutine()
	{
		if (playEnumerator_ != null)
		{
			StopCoroutine(playEnumerator_);
			playEnumerator_ = null;
		}
	}

	private IEnumerator playCoroutine(int in_frame)
	{
		is_play_ = true;
		// The frame count passed to play replaces the one set by Init.
		label_num_total_.frame = in_frame;
		label_num_get_.frame = in_frame;
		label_num_total_.play();
		label_num_get_.play();
		while (true)
		{
			if (!label_num_total_.is_play && !label_num_get_.is_play)
			{
				break;
			}
			yield return null;
		}
		is_play_ = false;
		yield return null;
	}
}
