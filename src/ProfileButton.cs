/*
 * Forwards a button press to ProfileMain, keyed by this GameObject's name.
 */
using UnityEngine;

public class ProfileButton : MonoBehaviour {

	public void OnPushButton()
	{
		MemberBase<ProfileMain>.Instance.OnPushButton(this.gameObject.name);
	}
}
