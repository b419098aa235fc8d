/*
 * Drives the gacha background animator: it picks one of two states by a rarity flag, pauses or
 * resumes by setting speed, and reads layer 0's current state.
 */
using UnityEngine;

public class MenuGachaBgGacha00 : MonoBehaviour 
{
	[SerializeField] private Animator animator_;

	public void StartAnime()
	{
		Debug.Log("StartAnime");
		animator_.speed = 1.0f;
	}

	public void StopAnime()
	{
		Debug.Log("StopAnime");
		// Speed 0 freezes the current frame, so StartAnime resumes from there.
		animator_.speed = 0.0f;

	}

	public void SetAnime(bool rare)
	{
		if( rare == true )
		{
			animator_.Play("bg_gacha_01");
		}
		else
		{
			animator_.Play("bg_gacha_00");
		}
	}

	public bool IsAnime()
	{
		bool is_playing = false;

		AnimatorStateInfo st = animator_.GetCurrentAnimatorStateInfo(0);
		// Compares normalizedTime, counted in loops, with one full loop.
		if( st.normalizedTime < 1.0f )
		{
			is_playing = true;
		}

		return is_playing;
	}
	//アニメの秒数が欲しい時は記載
	public float GetAnimeTime()
	{
		return animator_.GetCurrentAnimatorStateInfo(0).length;
	}
}
