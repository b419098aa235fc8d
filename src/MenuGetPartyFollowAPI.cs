/*
 * On Start, requests the following list with arguments 0, 100 and true and waits on WaitForEnd. On
 * success it stores the list on the PartyMain attached to the state controller's object and moves
 * to Success. On error it moves to Failure.
 */
using UnityEngine;
using System.Collections;
using FollowAPI;
using Party;

public class MenuGetPartyFollowAPI : MenuPrefabBase
{
    FollowingListAPI followingListAPI_ = new FollowAPI.FollowingListAPI();

    void Start()
    {
        Debug.Log("followingListAPI_ ,Session_id : ");
        StartCoroutine(GetPartyCoroutine());
    }

    private IEnumerator GetPartyCoroutine()
    {
        followingListAPI_.Request(0, 100, true);
        yield return followingListAPI_.WaitForEnd();
        if (!followingListAPI_.is_error)
        {
            // Requires a PartyMain component on the same GameObject as state_control_.
            state_control_.gameObject.GetComponent<PartyMain>().follow_list_ = followingListAPI_.response.ToCastedList();
            NextState("Success");
        }
        else
        {
            NextState("Failure");
        }
    }
}
