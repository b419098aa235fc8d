/*
 * Shows the follow and follower counts on two labels, redrawing one whenever its setter runs.
 */
using UnityEngine;

public class FollowStatus : MonoBehaviour
{
	[SerializeField] private UILabel follower_count = null;
	[SerializeField] private UILabel follow_count = null;

	private int num_follow_max_ = 0;
	private int num_following_ = 0;
	private int num_follower_ = 0;

	public FollowStatus()
	{
	}

	public void Initialize()
	{
		var rank = GameSystem.instance.data_system.user_param.level;
		DictionaryUserRank param = GameSystem.instance.data_system.dictionary_data_system.GetUserRankDictionary(rank);
		// The limit comes from the rank table for the user's level; before this runs it shows as
		// 0.
		num_follow_max_ = param.friend;
	}

	public int num_following
	{
		get
		{
			return num_following_;
		}

		set
		{
			num_following_ = value;
			// N0 groups digits, so 1234 shows as 1,234 in comma cultures.
			follow_count.text = "フォロー " + num_following_.ToString("N0") + " / " + num_follow_max_.ToString("N0");
		}
	}

	public int num_follower
	{
		get
		{
			return num_follower_;
		}

		set
		{
			num_follower_ = value;
			follower_count.text = "フォロワー " + num_follower.ToString("N0");
		}
	}
}
