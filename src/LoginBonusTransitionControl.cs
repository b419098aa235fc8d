/*
 * Plays a slide animation; when it finishes, moves the object right by the animation's move
 * distance and raises TransitedEvent, which sets Transited.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ログインボーナスウィンドウの遷移を制御
/// </summary>
public sealed class LoginBonusTransitionControl : MonoBehaviour
{
	[SerializeField]
	TransAnimation transAnimation;


	public LoginBonusTransitionControl()
	{
		this.ResetTransitedEvent();
	}


	public event EventHandler TransitedEvent;


	public bool Transited{ get; private set; }

	public void StartTransition()
	{
		Debug.Log("LoginBonusTransitionControl::StartTransition");
		this.Transited = false;

		this.transAnimation.play();
		StartCoroutine(this.WaitTransiteCoroutine());
	}

	private void ResetTransitedEvent()
	{
		this.TransitedEvent = (_, __) => this.Transited = true;
	}

	private IEnumerator WaitTransiteCoroutine()
	{
		while (!this.transAnimation.isEnd())
		{
			yield return null;
		}

		this.transAnimation.reset();

		transform.localPosition += Vector3.right * this.transAnimation.param_move;
		this.TransitedEvent(this, EventArgs.Empty);
		// Reassigning the event drops any handlers added from outside, so a subscription lasts for
		// one transition only, while Transited is still set the next time.
		this.ResetTransitedEvent();
	}
}
