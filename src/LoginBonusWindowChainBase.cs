/*
 * Builds a chain of completed-bonus windows and takes the user through them in order. Interacting
 * with any window except the last starts a slide transition and the got animation on the next
 * window not yet interacted with. The last window fades out instead, and the end of its fade calls
 * CompletedAllInteraction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ログインボーナス（ログインボーナスウィンドウ）のつながり
/// </summary>
public abstract class LoginBonusWindowChainBase : TilingComponentBase<CompletedLoginBonusData>
{
	protected override void ApplyData(GameObject tile, CompletedLoginBonusData data, IEnumerable<CompletedLoginBonusData> sequence)
	{
		// Each tile is compared with the sequence's last element, and the result decides which
		// handler its window gets.
		var is_last = (data == sequence.Last());

		var comp = tile.GetComponent<CompletedLoginBonusWindow>();
		data.Deploy(comp);
		comp.Interacted += is_last ? new EventHandler(this.InteractedLast) : new EventHandler(this.Interacted);
	}

	protected override void CommitProperties()
	{
		base.CommitProperties();
		this.StartGotAnimation();
	}

	// 未クリアのタイルにゲット演出
	private void StartGotAnimation()
	{
		var window = this.Tiles.Select(t => t.GetComponent<CompletedLoginBonusWindow>()).FirstOrDefault(w => !w.AlreadyInteracted);
		if(window != null)
		{
			window.ReserveStartGotAnimation();
			window.StartInteractionTimeout();
		}
	}

	// ゲット演出が終わったら自動でタイルを閉じる
	private void Interacted(object sender, EventArgs e)
	{
		((CompletedLoginBonusWindow)sender).Interacted -= this.Interacted;
		this.GetComponent<LoginBonusTransitionControl>().StartTransition();
		this.StartGotAnimation();	// 再帰
	}

	// 押したら閉じる
	private void InteractedLast(object sender, EventArgs e)
	{
		var tile = (CompletedLoginBonusWindow)sender;
		tile.Interacted -= this.InteractedLast;
		// Fadeouted is subscribed before the fade starts, so its end is not missed.
		tile.Fadeouted += this.Fadeouted;
		tile.StartFadeoutAnimation();
	}

	// タイルが閉じ終わったら次へ
	private void Fadeouted(object sender, EventArgs e)
	{
		((CompletedLoginBonusWindow)sender).Fadeouted -= this.Fadeouted;
		this.CompletedAllInteraction();
	}

	protected abstract void CompletedAllInteraction();
}
