/*
 * Shows the point and item part of a result screen, using the same polled lifecycle as the
 * experience panel: Init, then open, play, wait, close and end, each coroutine clearing its is_
 * flag on entry and setting it when done. AddItem spawns one plate per item from the ArenaResult
 * pool into a grid. endCoroutine returns each plate in the list to that pool. play sets is_play_
 * before play() even returns, since there is nothing to animate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PointResultCtrl : MonoBehaviour {
	private	const		int			ITEM_ID_MEDAL = 70800001;
	private	const		int			ITEM_ID_STONE = 70200001;
	private	bool		is_push_wait_ = false;
	private IEnumerator		pushWaitEnumerator_ = null;
	private	bool		is_open_ = false;
	public	bool		is_open { get { return is_open_; } }
	private	bool		is_close_ = false;
	public	bool		is_close { get { return is_close_; } }
	private bool		is_play_ = false;
	public	bool		is_play { get { return is_play_; } }
	private	bool		is_wait_ = false;
	public	bool		is_wait { get { return is_wait_; } }
	private	bool		is_stop_ = false;
	public	bool		is_stop { get { return is_stop_; } }
	private bool		is_end_ = false;
	public	bool		is_end { get { return is_end_; } }
	private bool		is_push_ = false;

	[SerializeField] GameObject		body_ = null;
	[SerializeField] TransAnimation	trans_anime_ = null;
	[SerializeField] GameObject		frame_body_ = null;

	/// <summary>
	/// Set in Init and used by AddItem and endCoroutine, so Init has to run before either.
	/// </summary>
	PoolSystem						pool_system_ = null;
	[SerializeField] UIGrid			point_grid_ = null;
	[SerializeField] Transform		point_parent_tr_ = null;
	[SerializeField] Transform		point_prefab_ = null;
	/// <summary>
	/// Every plate AddItem spawned, kept so endCoroutine can despawn them.
	/// </summary>
	List<Transform>					point_tr_list_ = new List<Transform>();

	/// <summary>
	/// Activates body and frame and plays the transition forward, setting is_open_ on the first
	/// frame the animation reports its end.
	/// </summary>
	private IEnumerator openCoroutine() {
		is_open_ = false;

		body_.SetActive(true);
		frame_body_.SetActive(true);
		trans_anime_.play();
		while(true) {
			if(trans_anime_.isEnd()) {
				break;
			}

			yield return null;
		}

		is_open_ = true;

		yield return null;
	}

	private IEnumerator closeCoroutine() {
		is_close_ = false;

		trans_anime_.reverse();
		while(true) {
			if(trans_anime_.isEnd()) {
				break;
			}

			yield return null;
		}

		body_.SetActive(false);

		is_close_ = true;

		yield return null;
	}

	private IEnumerator playCoroutine() {
		is_play_ = true;

		yield return null;
	}

	private IEnumerator pushWaitCoroutine(float in_wait) {
		is_push_wait_ = false;

		yield return new WaitForSeconds(in_wait);

		is_push_wait_ = true;
	}

	/// <summary>
	/// A push or the timer ends the wait, and the timer is stopped once either fires so it can't
	/// set its flag later.
	/// </summary>
	private IEnumerator waitCoroutine(float in_wait) {
		is_wait_ = false;
		is_push_ = false;

		pushWaitEnumerator_ = pushWaitCoroutine(in_wait);
		StartCoroutine(pushWaitEnumerator_);

		while(true) {
			if(is_push_ || is_push_wait_) {
				is_push_ = false;
				if(pushWaitEnumerator_ != null) {
					StopCoroutine(pushWaitEnumerator_);
					pushWaitEnumerator_ = null;
				}
				break;
			}

			yield return null;
		}

		is_wait_ = true;

		yield return null;
	}

	private IEnumerator stopCoroutine() {
		is_stop_ = false;

		is_stop_ = true;

		yield return null;
	}

	private IEnumerator endCoroutine() {
		is_end_ = false;

		foreach(Transform tr in point_tr_list_) {
			pool_system_.Despawn("ArenaResult", tr, 0.0f);
		}

		is_end_ = true;

		yield return null;
	}

	public void Init() {
		pool_system_ = GameSystem.instance.pool_system;

		body_.SetActive(false);
		frame_body_.SetActive(false);
		trans_anime_.reset();
	}

	public void open() {
		StartCoroutine(openCoroutine());
	}

	public void close() {
		StartCoroutine(closeCoroutine());
	}

	public void play() {
		StartCoroutine(playCoroutine());
	}

	public void wait(float in_wait) {
		StartCoroutine(waitCoroutine(in_wait));
	}

	public void stop() {
		StartCoroutine(stopCoroutine());
	}

	public void end() {
		StartCoroutine(endCoroutine());
	}

	public void push() {
		is_push_ = true;
	}

	public void AddItem(int item_id, int count) {
		// Spawned from the ArenaResult pool and returned to the same pool in endCoroutine.
		Transform	tr = pool_system_.Spawn("ArenaResult", point_prefab_, new Vector3(), new Quaternion(), point_parent_tr_);
		// Placed at the parent's origin at unit scale, so only the grid decides where the plate
		// sits.
		tr.localPosition = Vector3.zero;
		tr.localScale = Vector3.one;
		tr.parent = point_parent_tr_;
		point_tr_list_.Add(tr);
		ResultPointItemPlate	plate = tr.GetComponent<ResultPointItemPlate>();
		plate.SetItem(item_id, count);

		// Lays the grid out again so it includes the new plate.
		point_grid_.Reposition();
	}
}
