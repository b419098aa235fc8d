/*
 * Drives a cancel button's translation and alpha animations as one group, so a single Play,
 * Reverse or reset call reaches every animation. is_end is true only when every animation in both
 * lists has ended, and also when both lists are empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class CancelButtonControl : MonoBehaviour {
	[SerializeField]
	private List<TransAnimation> tras_anime_ = new List<TransAnimation> ();
	[SerializeField]
	private List<AlphaAnimation> alpha_anime_ = new List<AlphaAnimation> ();

	public bool is_end {
		get {
			foreach (TransAnimation temp in tras_anime_) {
				if (temp.isEnd () == false) {
					return false;
				}
			}
			foreach (AlphaAnimation temp in alpha_anime_) {
				if (temp.isEnd () == false) {
					return false;
				}
			}
			return true;
		}
	}

	public void Play ()
	{
		foreach (TransAnimation temp in tras_anime_) {
			temp.play ();
		}
		foreach (AlphaAnimation temp in alpha_anime_) {
			temp.play ();
		}
	}

	public void Reverse ()
	{
		foreach (TransAnimation temp in tras_anime_) {
			temp.reverse ();
		}
		foreach (AlphaAnimation temp in alpha_anime_) {
			temp.reverse ();
		}
	}

	public void ResetEnd ()
	{
		foreach (TransAnimation temp in tras_anime_) {
			// Translations use resetEnd while alpha animations use reset.
			temp.resetEnd ();
		}
		foreach (AlphaAnimation temp in alpha_anime_) {
			temp.reset ();
		}
	}
}
