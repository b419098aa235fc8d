/*
 * Animates a floor point counter and an optional sub counter from given start values to end values
 * in the #,0 format. Init sets both ranges and frame counts, and play restarts a coroutine that
 * starts both and keeps is_play true until they stop. stop halts the coroutine and both counters.
 * label_sub_count_ may be unassigned, and each use checks it for null.
 */
using System.Collections;
using UnityEngine;

public class SpeedrunResultFloorPoint : MonoBehaviour
{
	private bool is_play_;

	private IEnumerator playEnumerator_;

	[SerializeField]
	private CountAnimation label_num_;

	[SerializeField]
	private CountAnimation label_sub_count_;

	public bool is_play
	{
		get
		{
			return is_play_;
		}
	}

	public void Init(int init_count, int count, int in_frame, bool count_up, int sub_init_count = 0, int sub_count = 0)
	{
		// Both branches assign init_count as the start and count as the end, so count_up does not
		// change the setup.
		if (count_up)
		{
			label_num_.now = init_count;
			label_num_.end = count;
			if (label_sub_count_ != null)
			{
				label_sub_count_.now = sub_init_count;
				label_sub_count_.end = sub_count;
			}
		}
		else
		{
			label_num_.now = init_count;
			label_num_.end = count;
			if (label_sub_count_ != null)
			{
				label_sub_count_.now = sub_init_count;
				label_sub_count_.end = sub_count;
			}
		}
		label_num_.frame = in_frame;
		label_num_.format = "#,0";
		label_num_.init();
		if (label_sub_count_ != null)
		{
			label_sub_count_.frame = in_frame;
			label_sub_count_.format = "#,0";
			label_sub_count_.init();
		}
	}

	public void play(int in_frame)
	{
		// Stopping an earlier run first keeps a single coroutine driving the counters.
		stopCoroutine();
		playEnumerator_ = playCoroutine(in_frame);
		StartCoroutine(playEnumerator_);
	}

	public void stop()
	{
		stopCoroutine();
		label_num_.stop();
		if (label_sub_count_ != null)
		{
			label_sub_count_.stop();
		}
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
		label_num_.frame = in_frame;
		label_num_.play();
		if (label_sub_count_ != null)
		{
			label_sub_count_.frame = in_frame;
			label_sub_count_.play();
		}
		while (true)
		{
			if (!label_num_.is_play)
			{
				break;
			}
			yield return null;
		}
		// The sub counter is awaited after the main one; since both were started together,
		// is_play_ clears once the later of the two stops.
		if (label_sub_count_ != null)
		{
			while (true)
			{
				if (!label_sub_count_.is_play)
				{
					break;
				}
				yield return null;
			}
		}
		is_play_ = false;
		yield return null;
	}
}
