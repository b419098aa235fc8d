/*
 * Drives the experience part of a result screen: it animates a gauge and three labels from the
 * user's stored rank and experience toward the values after the quest's gained experience is
 * added. It plays a pooled particle effect each time a rank is reached. Init sets the starting
 * display and has to run before the other calls. A caller then starts open, play, wait, close and
 * end in turn, polling the matching is_ flag, which each coroutine clears on entry and sets when
 * done. push is a shared skip signal: during play it cuts the animation short, and during wait it
 * ends the wait early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExpResultCtrl : MonoBehaviour {
	/// <summary>
	/// Set by pushWaitCoroutine when its timer runs out; waitCoroutine treats it the same as a
	/// push.
	/// </summary>
	private	bool							is_push_wait_ = false;
	private IEnumerator						pushWaitEnumerator_ = null;
	private	bool							is_open_ = false;
	public	bool							is_open { get { return is_open_; } }
	private	bool							is_close_ = false;
	public	bool							is_close { get { return is_close_; } }
	private bool							is_play_ = false;
	public	bool							is_play { get { return is_play_; } }
	private	bool							is_wait_ = false;
	public	bool							is_wait { get { return is_wait_; } }
	private	bool							is_stop_ = false;
	public	bool							is_stop { get { return is_stop_; } }
	private bool							is_end_ = false;
	public	bool							is_end { get { return is_end_; } }
	/// <summary>
	/// Raised by push and cleared by whichever of playCoroutine or waitCoroutine consumes it;
	/// waitCoroutine also clears it on entry, so an earlier press can't end the wait at once.
	/// </summary>
	private bool							is_push_ = false;

	[SerializeField] GameObject				body_ = null;
	[SerializeField] TransAnimation			trans_anime_ = null;
	[SerializeField] GameObject				frame_body_ = null;

	[SerializeField] UILabel				label_rank_ = null;
	[SerializeField] UILabel				label_exp_ = null;
	[SerializeField] UILabel				label_next_ = null;
	[SerializeField] UISprite				sprite_gauge_ = null;
	/// <summary>
	/// Full gauge width; the shown width is this value times the fill ratio.
	/// </summary>
	[SerializeField] int					sprite_gauge_size_;
	
	/// <summary>
	/// Experience still to be added; rankUpCoroutine counts it down to zero, and playCoroutine
	/// reloads it from the quest result.
	/// </summary>
	private int								get_exp_;
	/// <summary>
	/// Set by GetNextExp when a rank past the table's maximum is requested; it zeroes the next
	/// label and pins playCoroutine's final rank to the maximum. No code in this class clears it.
	/// </summary>
	private bool							counter_stop_ = false;

	[SerializeField] GameObject				rank_up_effect_prefab_;
	private ParticleCtrl					rank_up_effect_;
	private IEnumerator						rankUpEnumerator_ = null;
	private bool							is_rank_up_ = false;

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

	/// <summary>
	/// Plays the transition in reverse and hides only body_ afterward; frame_body_ stays active.
	/// </summary>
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

	/// <summary>
	/// Animates the gain frame by frame, with next_num as the experience still missing for the next
	/// rank. The gauge fill is 1 minus next_num over the width of the current rank band: a band
	/// from 100 to 200 with next_num 25 fills 0.75 of the gauge. A missing dictionary entry ends
	/// the animation at once with is_rank_up_ set.
	/// </summary>
	private IEnumerator rankUpCoroutine() {
		is_rank_up_ = false;

		GameSystem				game_system = GameSystem.instance;
		UserParam				user = game_system.data_system.user_param;
		int						rank_num = user.level;
		DictionaryUserRank		now_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary(rank_num);
		DictionaryUserRank		next_rank = GetNextExp(rank_num + 1);
		if(now_rank == null || next_rank == null) {
			is_rank_up_ = true;
			yield break;
		}
	
		int						exp_num = user.exp;
		int						plus_exp_num = 0;
		int						next_num = next_rank.exp - user.exp;

		int						up_time = 30;
		int						rate = next_num / up_time;
		if(rate > get_exp_) {
			rate = get_exp_;
		}
		// Any positive gain forces a step of 1 per frame on the first rank, overriding the ratio
		// computed above.
		if(get_exp_ > 0) {
			rate = 1;
		}

		while(true) {
			if(get_exp_ > 0) {
				get_exp_ -= rate;
				exp_num += rate;
				plus_exp_num += rate;
				next_num -= rate;
				if(next_num > 0) {
					SetGauge((1.0f - ((float)next_num / (float)(next_rank.exp - now_rank.exp))), sprite_gauge_size_);
					ShowExpLabel(rank_num, plus_exp_num, next_num);
				}
				else {
					SetGauge(1.0f, sprite_gauge_size_);
					ShowExpLabel(rank_num, plus_exp_num, 0);

					rank_num += 1;
					if(rank_up_effect_ != null) {
						rank_up_effect_.play();
					}

					yield return new WaitForSeconds(2.0f);
					if(rank_up_effect_ != null) {
						rank_up_effect_.stop();
					}
					yield return new WaitForSeconds(1.0f);

					now_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary(rank_num);
					next_rank = GetNextExp(rank_num + 1);
					// Measured from the running total exp_num, so a step that overshot the last
					// threshold carries its excess into the new rank.
					next_num = next_rank.exp - exp_num;
					// Later ranks fill in about 30 frames: 300 missing gives 10 per frame. The
					// step is at least 1 and no more than get_exp_, so get_exp_ lands exactly on
					// 0.
					rate = next_num / up_time;
					if(rate < 1) {
						rate = 1;
					}
					else if(rate > get_exp_) {
						rate = get_exp_;
					}
				}
			}
			else {
				break;
			}

			yield return null;
		}

		is_rank_up_ = true;
	}

	/// <summary>
	/// Runs the animation until it finishes or push skips it, then recomputes the end state
	/// directly from the stored rank and experience plus the gain, so both paths leave the same
	/// gauge and labels.
	/// </summary>
	private IEnumerator playCoroutine() {
		is_play_ = false;

		rankUpEnumerator_ = rankUpCoroutine();
		StartCoroutine(rankUpEnumerator_);

		while(true) {
			if(is_rank_up_) {
				break;
			}

			if(is_push_) {
				is_push_ = false;
				// Stopping mid-effect can leave the particles running; they are stopped further
				// down.
				StopCoroutine(rankUpEnumerator_);
				break;
			}

			yield return null;
		}

		bool					flg_rankup = false;
		GameSystem				game_system = GameSystem.instance;
		QuestDataSystem 		quest_data_system = game_system.data_system.quest_data_system;
		UserParam				user = game_system.data_system.user_param;
		int						rank_num = user.level;
		DictionaryUserRank		now_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary(rank_num);
		DictionaryUserRank		next_rank = GetNextExp(rank_num + 1);

		// Reloaded because rankUpCoroutine consumed it; user.exp is still the value before the
		// gain, so user.exp + get_exp_ is the total.
		get_exp_ = quest_data_system.result_data.exp;
		// Climbs ranks while the total reaches the next threshold: exp 150 plus 120, with
		// thresholds 200 and 400, ends one rank higher with 130 to go. Past the table's top, the
		// int.MaxValue threshold from GetNextExp halts the climb, and counter_stop_ pins the rank
		// to the maximum.
		while(true) {
			if(counter_stop_) {
				rank_num = game_system.data_system.dictionary_data_system.GetMaxUserRank();
				break;
			}
			if(next_rank.exp > user.exp + get_exp_) {
				break;
			}

			rank_num += 1;
			flg_rankup = true;
			now_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary(rank_num);
			next_rank = GetNextExp(rank_num + 1);
		}
		int							plus_exp_num = quest_data_system.result_data.exp;
		int							next_num = next_rank.exp - (user.exp + get_exp_);
		now_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary(rank_num);
		next_rank = GetNextExp(rank_num + 1);
		SetGauge((1.0f - ((float)next_num / (float)(next_rank.exp - now_rank.exp))), sprite_gauge_size_);
		ShowExpLabel(rank_num, plus_exp_num, next_num);

		if(rank_up_effect_ != null) {
			rank_up_effect_.stop();
		}

		// Gaining any rank refills arena_point to its maximum.
		if(flg_rankup) {
			game_system.data_system.menu_system.arena_point = game_system.data_system.menu_system.max_arena_point;
		}

		yield return new WaitForSeconds(0.2f);
		is_play_ = true;

		yield return null;
	}

	private IEnumerator pushWaitCoroutine(float in_wait) {
		is_push_wait_ = false;

		yield return new WaitForSeconds(in_wait);

		is_push_wait_ = true;
	}

	/// <summary>
	/// StartCoroutine runs pushWaitCoroutine up to its first yield at once, so is_push_wait_ is
	/// already false when the loop first checks it. The timer is stopped once either signal fires,
	/// so it can't raise its flag later.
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

	/// <summary>
	/// StartCoroutine runs this up to its first yield immediately, so is_stop_ is already true when
	/// stop() returns; endCoroutine behaves the same way.
	/// </summary>
	private IEnumerator stopCoroutine() {
		is_stop_ = false;

		is_stop_ = true;

		yield return null;
	}

	private IEnumerator endCoroutine() {
		is_end_ = false;

		is_end_ = true;

		yield return null;
	}

	/// <summary>
	/// Draws the start state from the stored rank and experience. next_num equals the band width
	/// here, so the fill ratio is 0 and SetGauge hides the gauge, while the exp label shows the
	/// stored experience. Only a win spawns the rank-up effect, taken from the pool named by tag,
	/// detached at the origin on the Effect layer, and stopped until a rank is reached.
	/// </summary>
	public void Init(string tag, bool win) {
		GameSystem					game_system = GameSystem.instance;
		QuestDataSystem 			quest_data_system = game_system.data_system.quest_data_system;
		UserParam					user = game_system.data_system.user_param;
		DictionaryUserRank			rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary(user.level);
		DictionaryUserRank			next_rank = GetNextExp(user.level + 1);
		int							now_rank = user.level;
		int							now_exp = user.exp;
		int							next_num = next_rank.exp - rank.exp;
		get_exp_ = quest_data_system.result_data.exp;
		if(win) {
			SetGauge((1.0f - ((float)next_num / (float)(next_rank.exp - rank.exp))), sprite_gauge_size_);
			ShowExpLabel(now_rank, now_exp, next_num);

			rank_up_effect_ = game_system.pool_system.Spawn(tag, rank_up_effect_prefab_.transform, Vector3.zero, Quaternion.identity, null).GetComponent<ParticleCtrl>();
			rank_up_effect_.gameObject.transform.parent = null;
			rank_up_effect_.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			rank_up_effect_.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			Utility.SetLayerAll(rank_up_effect_.gameObject.transform, LayerMask.NameToLayer("Effect"));
			rank_up_effect_.stop();
		}
		else {
			SetGauge((1.0f - ((float)next_num / (float)(next_rank.exp - rank.exp))), sprite_gauge_size_);
			ShowExpLabel(now_rank, now_exp, next_num);
		}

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

	/**
	 * アイコンデータ
	 */
	public class IconData {
		public GameObject		obj = null;
		public int				id = 0;

		public UserEquipParam	equip = new UserEquipParam();

		/// <summary>
		/// Equipment and weapon ids both fill a MenuEquipIcon from equip; any other kind gets a
		/// MenuCommonIcon set from id alone.
		/// </summary>
		public void SetIcon() {
			switch(Seven.GetDictionaryKind(id)) {
			case Seven.DICTIONARY_KIND_EQUIP:
				MenuEquipIcon	equip_icon = obj.GetComponent<MenuEquipIcon>();
				equip_icon.InitIcon(equip);
				break;
			case Seven.DICTIONARY_KIND_WEAPON:
				MenuEquipIcon	weapon_icon = obj.GetComponent<MenuEquipIcon>();
				weapon_icon.InitIcon(equip);
				break;
			default:
				MenuCommonIcon	common_icon = obj.GetComponent<MenuCommonIcon>();
				common_icon.SetIcon(id, false);
				break;
			}
		}
	}

	/// <summary>
	/// A width of 0 or less hides the sprite instead of sizing it; the sprite is shown again once
	/// the width turns positive.
	/// </summary>
	void SetGauge(float per, int size) {
		int		width = GetGaugeWidth(per, size);
		if(width <= 0) {
			if(sprite_gauge_.gameObject.activeSelf) {
				sprite_gauge_.gameObject.SetActive(false);
			}
		}
		else {
			if(!sprite_gauge_.gameObject.activeSelf) {
				sprite_gauge_.gameObject.SetActive(true);
			}
			sprite_gauge_.width = width;
		}
	}

	int GetGaugeWidth(float per, int size) {
		int		width = 0;

		// The cast truncates toward zero: size 200 at 0.755 gives 151.
		width = (int)(size * per);

		return width;
	}

	/// <summary>
	/// Past the maximum rank it raises counter_stop_ and returns the top rank's entry, through
	/// Clone, with exp set to int.MaxValue, a threshold no int total can pass.
	/// </summary>
	DictionaryUserRank GetNextExp(int rank) {
		DataSystem					data_system = GameSystem.instance.data_system;
		if(rank > data_system.dictionary_data_system.GetMaxUserRank()) {
			counter_stop_ = true;
			DictionaryUserRank		max_rank = data_system.dictionary_data_system.GetUserRankDictionary(rank - 1).Clone();
			max_rank.exp = int.MaxValue;
			return max_rank;
		}
		return data_system.dictionary_data_system.GetUserRankDictionary(rank);
	}

	void ShowExpLabel(int rank, int plus_exp, int next_exp) {
		if(counter_stop_) {
			next_exp = 0;
		}

		label_rank_.text = rank.ToString();
		// #,0 groups thousands with the current culture's separator, so 12345 shows as 12,345
		// under an English culture.
		label_exp_.text = string.Format("{0:#,0}", plus_exp);
		label_next_.text = string.Format("{0:#,0}", next_exp);
	}
}
