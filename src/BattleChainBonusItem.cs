/*
 * Animates one reel of the chain bonus roulette. RouletteStart runs a coroutine that scrolls the
 * item texture downward. Its speed comes from the start tween through the OnTween callback. Each
 * time the reel wraps, the controller picks the next texture. When scrolling ends, the reel snaps
 * to a stop slot and sets roulette_end, and setting skip ends the scroll early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleChainBonusItem : BattleUIBase
{
	[SerializeField]
	VolumAnimation start_anim_   = null;

	[SerializeField]
	GameObject item_body = null;

	[SerializeField]
	UITexture item_tex = null;

	[SerializeField]
	List<Texture> item_texture = new List<Texture>();

	Transform mTrans = null;
	Vector3 pos      = Vector3.zero;
	float speed_     = 0f;

	public bool roulette_end = false;
	public bool skip = false;

	public BattleChainBonusController chainbonus_controller;

	protected override void Start()
	{
		base.Start();

		start_anim_.OnTween += CaleBack;
		mTrans = transform;
	}

	private void CaleBack(float speed)
	{
		speed_ = speed;
	}

	public void RouletteStart()
	{
		pos = mTrans.localPosition;
		skip = false;
		StartCoroutine(RouletteRotation());
	}

	public void change_item_texture (int item_num)
	{
		item_tex.mainTexture = item_texture [item_num];
	}

	IEnumerator RouletteRotation()
	{
		roulette_end = false;
		start_anim_.reset();
		start_anim_.play();

		float time = 0f;
		yield return null;
		while (time < 1)
		{
			if (skip) break;

			time += Time.deltaTime;
			// Each frame moves toward -350 by 50×speed. Below -300 it wraps up by 450 (for
			// example, -310 becomes 140) and takes the next item texture.
			pos.y = Mathf.MoveTowards(pos.y, -350f, 50f * speed_);

			if (pos.y <= -300f) 
			{
				int per = chainbonus_controller.GetRotationItemNum ();
				change_item_texture (per);
				pos.y = 450f + pos.y;
			}

			mTrans.localPosition = pos;

			yield return null;
		}

		float stop_pos = 0f;
		// A reel at or above 0 stops at 0, one between -150 and 0 stops at -150, and anything
		// lower jumps to 150.
		if (pos.y >= 0) 
		{
			stop_pos = 0f;
		} 
		else if(pos.y >= -150)
		{
			stop_pos = -150f;
		}
		else 
		{
			stop_pos = 150f;
			pos.y = 150f;
		}

		while (pos.y < stop_pos) 
		{
			pos.y = Mathf.MoveTowards(pos.y, stop_pos, 50f * speed_);
			mTrans.localPosition = pos;

		}

		pos.y = stop_pos;
		mTrans.localPosition = pos;

		roulette_end = true;
	}

	public void Render(bool flag){
		item_body.SetActive(flag);
	}

	public void SetController(BattleChainBonusController controller){
		chainbonus_controller = controller;
	}

}
