/*
 * Extends the base follow plate to show a follow or unfollow label, a kizuna value of "20" when
 * followed or "10" otherwise, and exactly one of the two follow icons.
 */
using UnityEngine;

public class MenuPartyFollowPlate : FollowPlate 
{
	[SerializeField]
	private UILabel    follow_text_;

	[SerializeField]
	private GameObject follow_icon_;

	[SerializeField]
	private GameObject no_follow_icon_;

    [SerializeField]
    private UILabel kizuna_text_;

	public override void UpdateInformation(FollowAPI.FollowCommonData data, int plate_id )
	{
		// The base update runs first, and the follow fields below are then set on top of it.
		base.UpdateInformation(data,plate_id);
		if(data.is_follow)
		{
			follow_text_.text = GameSystem.instance.text_manager.GetTextData("cancel_follow").text;
            kizuna_text_.text = "20";
		}
		else
		{
			follow_text_.text = GameSystem.instance.text_manager.GetTextData("do_follow").text;
            kizuna_text_.text = "10";
		}

		follow_icon_.SetActive( data.is_follow);

		no_follow_icon_.SetActive( false == data.is_follow);
	}
}
