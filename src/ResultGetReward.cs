/*
 * Runs the reward part of a quest or speed-run result screen. Init reads the user's rank, exp and
 * the battle outcome, fills the title, labels and exp gauge, and spawns a stopped rank-up
 * particle. On a win it also builds one icon, effect and capsule per drop in a centered row.
 * playCoroutine then animates the gained exp through any rank-ups (skippable) and writes the final
 * rank, exp, stamina and arena values. It opens the capsules one at a time, waits for
 * ResultGetRewardPush, reverses the scale animations and plays the emblem step. The three item
 * lists share one index per drop, so play relies on Init running first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

public class ResultGetReward : MonoBehaviour
{
	/// <summary>
	/// Per-drop record pairing the pooled icon object with the item id, count and a filled-in
	/// equipment parameter that SetIcon passes on.
	/// </summary>
	public class IconData
	{
		public GameObject obj;

		public int id;

		public int cnt;

		public UserEquipParam equip = new UserEquipParam();

		/// <summary>
		/// Picks the icon setup by dictionary kind: kind 2 goes through SetCostumeIcon and kind 3
		/// through SetWeaponIcon, both with equip, while every other kind uses just the id and
		/// count; obj must carry a StrategyItemIcon.
		/// </summary>
		public void SetIcon()
		{
			switch (Seven.GetDictionaryKind(id))
			{
			case 2:
				obj.GetComponent<StrategyItemIcon>().SetCostumeIcon(equip, cnt, false);
				break;
			case 3:
				obj.GetComponent<StrategyItemIcon>().SetWeaponIcon(equip, cnt, false);
				break;
			default:
				obj.GetComponent<StrategyItemIcon>().SetIcon(id, cnt);
				break;
			}
		}
	}

	[SerializeField]
	private SpeedrunResultSkip result_skip_;

	[SerializeField]
	private BoxCollider skip_colider_;

	[SerializeField]
	private GameObject icon_body_;

	[SerializeField]
	private GameObject emblem_body_;

	[SerializeField]
	private UISprite sprite_title_;

	[SerializeField]
	private UILabel label_rank_;

	[SerializeField]
	private UILabel label_exp_;

	[SerializeField]
	private UILabel label_stone_;

	[SerializeField]
	private UILabel label_next_;

	[SerializeField]
	private UISprite sprite_gauge_;

	[SerializeField]
	private List<GameObject> icon_prefab_list_;

	[SerializeField]
	private List<GameObject> effect_prefab_list_;

	[SerializeField]
	private List<GameObject> capsule_prefab_list_;

	[SerializeField]
	private GameObject rank_up_effect_prefab_;

	[SerializeField]
	private ResultEmblemCtrl result_emblem_ctrl_;

	[SerializeField]
	private GameObject not_item_object_;

	[SerializeField]
	private ScaleAnimation scale_anime_frame_;

	[SerializeField]
	private ScaleAnimation scale_anime_icon_;

	[SerializeField]
	private BoxCollider push_colider_;

	private StillAdvFlowCtrl still_ctrl_;

	/// <summary>
	/// Set by capsuleCoroutine when one capsule finishes opening; playCoroutine polls it to move on
	/// to the next capsule.
	/// </summary>
	private bool is_capsule_;

	/// <summary>
	/// True once rankUpCoroutine has finished or returned early; playCoroutine waits on it.
	/// </summary>
	private bool is_rank_up_;

	private bool is_play_;

	private bool is_stop_;

	private bool is_push_;

	/// <summary>
	/// True when the user's level equals the dictionary's highest rank or no entry exists for the
	/// next level; it makes playCoroutine skip the exp animation and the rank recalculation.
	/// </summary>
	private bool now_max_rank;

	/// <summary>
	/// Set when a kind-25 item ran the still flow, which adds a one-second pause at the end of
	/// playCoroutine.
	/// </summary>
	private bool open_still_;

	/// <summary>
	/// Exp gained in this battle. rankUpCoroutine spends it while animating, so playCoroutine
	/// reloads it from the result data before the final calculation.
	/// </summary>
	private int get_exp_;

	private ParticleCtrl rank_up_effect_;

	private List<IconData> icon_list_ = new List<IconData>();

	private List<GameObject> effect_list_ = new List<GameObject>();

	private List<GameObject> capsule_list_ = new List<GameObject>();

	/// <summary>
	/// Handles to the running coroutines, kept so a skip can stop them.
	/// </summary>
	private IEnumerator capsuleEnumerator_;

	private IEnumerator rankUpEnumerator_;

	public SpeedrunResultSkip result_skip
	{
		get
		{
			return result_skip_;
		}
	}

	public bool is_capsule
	{
		get
		{
			return is_capsule_;
		}
	}

	public bool is_rank_up
	{
		get
		{
			return is_rank_up_;
		}
	}

	public bool is_play
	{
		get
		{
			return is_play_;
		}
	}

	public bool is_stop
	{
		get
		{
			return is_stop_;
		}
	}

	public bool is_push
	{
		get
		{
			return is_push_;
		}
	}

	public void play()
	{
		StartCoroutine(playCoroutine());
	}

	public void stop()
	{
		StartCoroutine(stopCoroutine());
	}

	public void Init()
	{
		GameSystem instance = GameSystem.instance;
		UserParam user_param = instance.data_system.user_param;
		BattleDataSystem battle_data_system = instance.data_system.battle_data_system;
		_ = instance.data_system.menu_system.summon_info.Count;
		if (user_param.level == instance.data_system.dictionary_data_system.GetMaxUserRank())
		{
			now_max_rank = true;
		}
		DictionaryUserRank now_rank = instance.data_system.dictionary_data_system.GetUserRankDictionary(user_param.level);
		DictionaryUserRank next_rank = null;
		if (!now_max_rank)
		{
			next_rank = instance.data_system.dictionary_data_system.GetUserRankDictionary(user_param.level + 1);
		}
		int level = user_param.level;
		int exp_num = user_param.exp;
		int next_num = 0;
		// Reached at max rank or when the dictionary has no entry for level + 1: the exp label
		// shows the current rank's threshold and the remaining value is zero.
		if (next_rank == null)
		{
			exp_num = now_rank.exp;
			now_max_rank = true;
			next_num = 0;
		}
		else
		{
			// Exp still needed for the next rank. For example, with the next rank at 1500, the
			// current rank at 1000 and the user at 1200, this gives 300, and the gauges below fill
			// to 1 - 300/500 = 0.4.
			next_num = next_rank.exp - exp_num;
		}
		still_ctrl_ = StillAdvFlowCtrl.instance;
		// Only quest and speed-run battles fill the labels; any other battle type leaves them as
		// they are.
		if (battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.QUEST)
		{
			QuestDataSystem quest_data_system = instance.data_system.quest_data_system;
			get_exp_ = quest_data_system.result_data.exp;
			label_stone_.text = quest_data_system.result_data.material.ToString();
			if (battle_data_system.battle_result.result == BattleDataSystem.BATTLE_RESULT.kCLEAR)
			{
				// Fill is the share of the current rank's span already earned.
				sprite_gauge_.fillAmount = (next_num == 0) ? 0f : 1f - (float)next_num / (float)(next_rank.exp - now_rank.exp);
				sprite_title_.spriteName = "result_text_missionclear";
				label_rank_.text = level.ToString();
				label_exp_.text = $"{exp_num:#,0}";
				label_next_.text = $"{next_num:#,0}";
				// Spawned from the pool, detached from any parent with a reset transform and the
				// Effect layer, then stopped so it only shows when rankUpCoroutine plays it on a
				// rank-up.
				rank_up_effect_ = instance.pool_system.Spawn("QuestResult", rank_up_effect_prefab_.transform, Vector3.zero, Quaternion.identity, null).GetComponent<ParticleCtrl>();
				rank_up_effect_.gameObject.transform.parent = null;
				rank_up_effect_.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				rank_up_effect_.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				Utility.SetLayerAll(rank_up_effect_.gameObject.transform, LayerMask.NameToLayer("Effect"));
				rank_up_effect_.stop();
				int count = quest_data_system.result_data.drop.Count;
				float space = 120f;
				// Centers the row with 120 spacing. Three drops give count/2 = 1 and (count+1)%2 =
				// 0, so top_x = -120 and x = -120, 0, 120. Four drops give top_x = -(240 - 60) =
				// -180 and x = -180, -60, 60, 180.
				float top_x = 0f - (space * (float)(count / 2) - (float)((count + 1) % 2) * (space / 2f));
				int icon_index = 0;
				foreach (QuestDataSystem.ItemData item in quest_data_system.result_data.drop)
				{
					float x = top_x + space * (float)icon_index;
					Vector3 in_pos = new Vector3(x, 0f, 0f);
					int drop_id = item.drop_id;
					int rarity = item.rarity;
					// CreateIcon appends one entry to each of icon_list_, effect_list_ and
					// capsule_list_, so the loop order becomes the capsule opening order.
					CreateIcon(drop_id, rarity, in_pos, item.drop_cnt);
					icon_index++;
				}
			}
			else
			{
				// No drop objects are created on a failed quest.
				sprite_gauge_.fillAmount = (next_num == 0) ? 0f : 1f - (float)next_num / (float)(next_rank.exp - now_rank.exp);
				sprite_title_.spriteName = "result_text_missionfailure";
				label_rank_.text = level.ToString();
				label_exp_.text = $"{exp_num:#,0}";
				label_next_.text = $"{next_num:#,0}";
			}
		}
		else if (battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
		{
			SpeedrunSystem speedrun_system = instance.data_system.speedrun_system;
			get_exp_ = speedrun_system.result_data.get_exp;
			if (speedrun_system.is_success)
			{
				if (next_rank == null)
				{
					sprite_gauge_.fillAmount = 0f;
				}
				else
				{
					sprite_gauge_.fillAmount = 1f - (float)next_num / (float)(next_rank.exp - now_rank.exp);
				}
				label_rank_.text = level.ToString();
				label_exp_.text = $"{exp_num:#,0}";
				label_next_.text = $"{next_num:#,0}";
				// Same setup as the quest branch but under the speed-run pool tag, which matches
				// the tag CreateIcon picks for this battle type.
				rank_up_effect_ = instance.pool_system.Spawn("SpeedrunResult", rank_up_effect_prefab_.transform, Vector3.zero, Quaternion.identity, null).GetComponent<ParticleCtrl>();
				rank_up_effect_.gameObject.transform.parent = null;
				rank_up_effect_.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				rank_up_effect_.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				Utility.SetLayerAll(rank_up_effect_.gameObject.transform, LayerMask.NameToLayer("Effect"));
				rank_up_effect_.stop();
				int count = speedrun_system.get_item_data.Count;
				float space = 120f;
				float top_x = 0f - (space * (float)(count / 2) - (float)((count + 1) % 2) * (space / 2f));
				int icon_index = 0;
				foreach (GetItemData item in speedrun_system.get_item_data)
				{
					float x = top_x + space * (float)icon_index;
					Vector3 in_pos = new Vector3(x, 0f, 0f);
					int drop_id = item.drop_id;
					int rarity = item.rarity;
					CreateIcon(drop_id, rarity, in_pos, item.drop_cnt);
					icon_index++;
				}
			}
			else
			{
				if (next_rank == null)
				{
					sprite_gauge_.fillAmount = 0f;
				}
				else
				{
					sprite_gauge_.fillAmount = 1f - (float)next_num / (float)(next_rank.exp - now_rank.exp);
				}
				label_rank_.text = level.ToString();
				label_exp_.text = $"{exp_num:#,0}";
				label_next_.text = $"{next_num:#,0}";
			}
		}
		// Both scale animations are reset here and reversed near the end of playCoroutine; that
		// closing step only runs when both are assigned.
		if (scale_anime_frame_ != null && scale_anime_icon_ != null)
		{
			scale_anime_frame_.resetEnd();
			scale_anime_icon_.resetEnd();
		}
		// Icons and the emblem stay hidden until play; not_item_object_ shows only when no capsule
		// exists.
		icon_body_.SetActive(false);
		emblem_body_.SetActive(false);
		not_item_object_.SetActive(capsule_list_.Count == 0);
	}

	/// <summary>
	/// Opens one capsule: hides it, shows its rarity effect, then reveals and fills the icon after
	/// 1.5 s. After 0.5 s more it clears its handle and sets is_capsule_. Clearing is_capsule_
	/// first keeps the previous capsule's true value from ending playCoroutine's wait for this one
	/// at once.
	/// </summary>
	private IEnumerator capsuleCoroutine(int in_capsule_id)
	{
		is_capsule_ = false;
		capsule_list_[in_capsule_id].SetActive(false);
		effect_list_[in_capsule_id].SetActive(true);
		yield return new WaitForSeconds(1.5f);
		icon_list_[in_capsule_id].obj.SetActive(true);
		icon_list_[in_capsule_id].SetIcon();
		yield return new WaitForSeconds(0.5f);
		capsuleEnumerator_ = null;
		is_capsule_ = true;
	}

	/// <summary>
	/// Animates the gauge and labels as get_exp_ is spent, raising the shown rank each time the gap
	/// reaches zero. It changes only the display and the local rank_num, leaving user.level to
	/// playCoroutine. Without a current or next rank entry it ends at once with is_rank_up_ set.
	/// </summary>
	private IEnumerator rankUpCoroutine()
	{
		is_rank_up_ = false;
		GameSystem game_system = GameSystem.instance;
		UserParam user = game_system.data_system.user_param;
		int rank_num = user.level;
		DictionaryUserRank now_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary(rank_num);
		DictionaryUserRank next_rank = null;
		if (!now_max_rank)
		{
			next_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary(rank_num + 1);
		}
		if (now_rank == null || next_rank == null)
		{
			is_rank_up_ = true;
			yield break;
		}
		int exp_num = user.exp;
		int next_num = 0;
		if (next_rank == null)
		{
			exp_num = now_rank.exp;
			next_num = 0;
		}
		else
		{
			next_num = next_rank.exp - user.exp;
		}
		// Each step is a thirtieth of the remaining gap, at least 1, so the gauge moves fast and
		// then slows: a gap of 300 steps by 10, then by 9 once 290 remain, and so on.
		int up_time = 30;
		int rate = next_num / up_time;
		if (rate == 0)
		{
			rate = 1;
		}
		while (true)
		{
			// The loop runs while get_exp_ stays positive; a step larger than what remains is
			// still applied in full.
			if (get_exp_ > 0)
			{
				get_exp_ -= rate;
				exp_num += rate;
				next_num -= rate;
				if (next_num > 0)
				{
					sprite_gauge_.fillAmount = 1f - (float)next_num / (float)(next_rank.exp - now_rank.exp);
					label_exp_.text = $"{exp_num:#,0}";
					label_next_.text = $"{next_num:#,0}";
					rate = next_num / up_time;
					if (rate == 0)
					{
						rate = 1;
					}
					yield return null;
					continue;
				}
				// The gap reached zero or below. The code shows the new rank with a full gauge and
				// the next rank's exp, plays the rank-up effect for 2 s, stops it, and waits 1 s
				// before loading the following rank.
				if (next_rank != null)
				{
					rank_num++;
					if (rank_num == game_system.data_system.dictionary_data_system.GetMaxUserRank())
					{
						now_max_rank = true;
					}
					sprite_gauge_.fillAmount = 1f;
					label_rank_.text = rank_num.ToString();
					label_exp_.text = $"{next_rank.exp:#,0}";
					label_next_.text = $"{0:#,0}";
					if (rank_up_effect_ != null)
					{
						rank_up_effect_.play();
					}
					yield return new WaitForSeconds(2f);
					if (rank_up_effect_ != null)
					{
						rank_up_effect_.stop();
					}
					yield return new WaitForSeconds(1f);
					now_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary(rank_num);
					next_rank = null;
					if (!now_max_rank)
					{
						next_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary(rank_num + 1);
					}
					// At the top rank next_num becomes 0, and the next pass falls through to break
					// because next_rank is null.
					if (next_rank != null)
					{
						next_num = next_rank.exp - exp_num;
					}
					else
					{
						next_num = 0;
					}
					rate = next_num / up_time;
					if (rate == 0)
					{
						rate = 1;
					}
					yield return null;
					continue;
				}
			}
			break;
		}
		is_rank_up_ = true;
	}

	private IEnumerator playCoroutine()
	{
		// is_play_ stays true for the whole sequence and is cleared only at the end, so callers
		// can wait on is_play.
		is_play_ = true;
		icon_body_.SetActive(true);
		foreach (GameObject capsule in capsule_list_)
		{
			capsule.SetActive(true);
		}
		// At max rank the exp animation and the rank recalculation are skipped, leaving user.level
		// and user.exp unchanged.
		if (!now_max_rank)
		{
			if (now_max_rank)
			{
				is_rank_up_ = true;
			}
			else
			{
				rankUpEnumerator_ = rankUpCoroutine();
				StartCoroutine(rankUpEnumerator_);
			}
			// While waiting, a push on result_skip_ stops the rank-up animation and jumps straight
			// to the final values.
			skip_colider_.enabled = true;
			while (true)
			{
				if (is_rank_up_)
				{
					break;
				}
				if (result_skip_.is_push)
				{
					result_skip_.is_push = false;
					if (!now_max_rank)
					{
						StopCoroutine(rankUpEnumerator_);
					}
					break;
				}
				yield return null;
			}
			GameSystem game_system = GameSystem.instance;
			QuestDataSystem quest_data_system = game_system.data_system.quest_data_system;
			SpeedrunSystem speedrun_system = game_system.data_system.speedrun_system;
			UserParam user = game_system.data_system.user_param;
			int rank_num = user.level;
			DictionaryUserRank now_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary(rank_num);
			DictionaryUserRank next_rank = null;
			if (!now_max_rank)
			{
				next_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary(rank_num + 1);
			}
			if (game_system.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.QUEST)
			{
				// Reloaded because rankUpCoroutine spent get_exp_ while animating.
				get_exp_ = quest_data_system.result_data.exp;
			}
			else if (game_system.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
			{
				get_exp_ = speedrun_system.result_data.get_exp;
			}
			// Levels the user up while the next rank's threshold lies within user.exp + get_exp_.
			// For example, a user at 1200 gaining 500, with ranks at 1500 and 2200, rises one
			// level and stops, since 2200 > 1700.
			while (true)
			{
				if (next_rank == null)
				{
					break;
				}
				if (next_rank.exp > user.exp + get_exp_)
				{
					break;
				}
				rank_num++;
				user.level++;
				now_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary(rank_num);
				next_rank = null;
				if (rank_num == game_system.data_system.dictionary_data_system.GetMaxUserRank())
				{
					now_max_rank = true;
				}
				if (!now_max_rank)
				{
					next_rank = game_system.data_system.dictionary_data_system.GetUserRankDictionary(rank_num + 1);
				}
				// Stamina and arena values follow the newly reached rank only while a further rank
				// exists. max_stamina is set to the rank's value and that same value is added to
				// stamina, while arena points are set outright.
				if (next_rank != null)
				{
					game_system.data_system.menu_system.max_stamina = now_rank.stamina;
					game_system.data_system.menu_system.stamina += now_rank.stamina;
					game_system.data_system.menu_system.max_arena_point = now_rank.arena;
					game_system.data_system.menu_system.arena_point = now_rank.arena;
				}
			}
			// The shown exp comes from the result's total_exp, or from the current rank's
			// threshold at the top rank, and is written back to user.exp below.
			int exp_num = 0;
			int next_num = 0;
			if (game_system.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.QUEST)
			{
				if (next_rank == null)
				{
					exp_num = now_rank.exp;
					next_num = 0;
				}
				else
				{
					exp_num = quest_data_system.result_data.total_exp;
					next_num = next_rank.exp - quest_data_system.result_data.total_exp;
				}
			}
			else if (game_system.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
			{
				if (next_rank == null)
				{
					exp_num = now_rank.exp;
					next_num = 0;
				}
				else
				{
					exp_num = speedrun_system.result_data.total_exp;
					next_num = next_rank.exp - speedrun_system.result_data.total_exp;
				}
			}
			if (next_rank == null)
			{
				sprite_gauge_.fillAmount = 0f;
			}
			else
			{
				sprite_gauge_.fillAmount = 1f - (float)next_num / (float)(next_rank.exp - now_rank.exp);
			}
			label_rank_.text = rank_num.ToString();
			label_exp_.text = $"{exp_num:#,0}";
			label_next_.text = $"{next_num:#,0}";
			user.exp = exp_num;
			if (rank_up_effect_ != null)
			{
				rank_up_effect_.stop();
			}
			skip_colider_.enabled = false;
		}
		// Clears any skip push left over from the exp step so it does not also open the first
		// capsule instantly.
		result_skip_.is_push = false;
		skip_colider_.enabled = true;
		if (capsule_list_.Count > 0)
		{
			// Capsules open in drop order. Each one waits for its own coroutine or a skip, then
			// forces the final state (capsule and effect hidden, icon shown and filled), so a
			// skipped capsule ends the same as a finished one.
			for (int i = 0; i < capsule_list_.Count; i++)
			{
				capsuleEnumerator_ = capsuleCoroutine(i);
				StartCoroutine(capsuleEnumerator_);
				while (true)
				{
					if (result_skip_.is_push || is_capsule_)
					{
						result_skip_.is_push = false;
						if (capsuleEnumerator_ != null)
						{
							StopCoroutine(capsuleEnumerator_);
							capsuleEnumerator_ = null;
						}
						capsule_list_[i].SetActive(false);
						effect_list_[i].SetActive(false);
						icon_list_[i].obj.SetActive(true);
						icon_list_[i].SetIcon();
						break;
					}
					// For a kind-25 item the still flow is run from inside this wait, and the loop
					// holds until still_ctrl_ stops running.
					if (Seven.GetDictionaryKind(icon_list_[i].id) == 25)
					{
						open_still_ = true;
						still_ctrl_.RunFlow(icon_list_[i].id, true, Color.white);
						while (still_ctrl_.is_running)
						{
							yield return null;
						}
					}
					yield return null;
				}
			}
		}
		// The skip collider gives way to the push collider. is_push_ is cleared first so an
		// earlier push does not count, then the loop waits for ResultGetRewardPush.
		skip_colider_.enabled = false;
		push_colider_.enabled = true;
		is_push_ = false;
		while (true)
		{
			if (is_push_)
			{
				break;
			}
			yield return null;
		}
		push_colider_.enabled = false;
		// Closes the frame and icon by playing both scale animations in reverse, and waits until
		// both report their end.
		if (scale_anime_frame_ != null && scale_anime_icon_ != null)
		{
			scale_anime_frame_.reverse();
			scale_anime_icon_.reverse();
			while (true)
			{
				if (scale_anime_frame_.isEnd() && scale_anime_icon_.isEnd())
				{
					break;
				}
				yield return null;
			}
		}
		// Scans every drop for kind 4. If several match, the last one's id goes to the emblem
		// control, and its is_end is awaited.
		bool is_emblem = false;
		int equip_id = 0;
		foreach (IconData icon in icon_list_)
		{
			int dictionaryKind = Seven.GetDictionaryKind(icon.id);
			if (dictionaryKind == 4)
			{
				is_emblem = true;
				equip_id = icon.id;
			}
		}
		if (is_emblem)
		{
			result_emblem_ctrl_.play(equip_id);
			while (true)
			{
				if (result_emblem_ctrl_.is_end)
				{
					break;
				}
				yield return null;
			}
		}
		if (still_ctrl_ != null && open_still_)
		{
			yield return new WaitForSeconds(1f);
		}
		// Ends the sequence and re-enables the skip collider.
		is_play_ = false;
		skip_colider_.enabled = true;
		yield return null;
	}

	/// <summary>
	/// StartCoroutine runs up to the first yield at once, so is_stop_ is already true when stop
	/// returns.
	/// </summary>
	private IEnumerator stopCoroutine()
	{
		is_stop_ = false;
		is_stop_ = true;
		yield return null;
	}

	/// <summary>
	/// Spawns the three pooled objects for one drop at in_pos under icon_body_, all inactive until
	/// play, and records an IconData; the pool tag follows the battle type.
	/// </summary>
	private void CreateIcon(int in_icon_id, int in_rarity, Vector3 in_pos, int item_cnt = 1)
	{
		Debug.Log("in_icon_id, " + in_icon_id + "_____ int in_rarity," + in_rarity);
		GameSystem instance = GameSystem.instance;
		string pool_tag = string.Empty;
		if (instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.QUEST)
		{
			pool_tag = "QuestResult";
		}
		else if (instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
		{
			pool_tag = "SpeedrunResult";
		}
		int kind = Seven.GetDictionaryKind(in_icon_id);
		// Kind 3 or a piece id uses prefab 2, kind 2 uses prefab 1, and anything else uses prefab
		// 0.
		int prefab_index = (kind == 3) ? 2 : ((kind == 2) ? 1 : 0);
		if (Seven.GetPieceFlag(in_icon_id))
		{
			prefab_index = 2;
		}
		GameObject icon_obj = instance.pool_system.Spawn(pool_tag, icon_prefab_list_[prefab_index].transform, Vector3.zero, Quaternion.identity, null).gameObject;
		icon_obj.transform.parent = icon_body_.transform;
		icon_obj.transform.localPosition = in_pos;
		// Icons use 0.8 scale, the UIMain layer and 100 extra panel depth.
		icon_obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		Utility.SetLayerAll(icon_obj.transform, LayerMask.NameToLayer("UIMain"));
		Utility.AddPanelDepth(icon_obj.transform, 100);
		icon_obj.SetActive(value: false);
		IconData iconData = new IconData();
		iconData.obj = icon_obj;
		iconData.id = in_icon_id;
		// Equipment defaults are no instance, level 1, rack 0 and no skill levels. Rarity comes
		// from the weapon or costume dictionary for kinds 3 and 2, and from in_rarity otherwise.
		iconData.equip.instance_id = 0L;
		iconData.equip.id = in_icon_id;
		iconData.equip.level = 1;
		iconData.equip.rack = 0;
		iconData.equip.skill_level = null;
		iconData.equip.status = 0;
		iconData.cnt = item_cnt;
		if (kind == 3)
		{
			iconData.equip.rare = instance.data_system.dictionary_data_system.GetWeaponDictionary(in_icon_id).rare;
		}
		else if (kind == 2)
		{
			iconData.equip.rare = instance.data_system.dictionary_data_system.GetCostumeDictionary(in_icon_id).rare;
		}
		else
		{
			iconData.equip.rare = in_rarity;
		}
		icon_list_.Add(iconData);
		// Effect and capsule prefabs are indexed by in_rarity, so the rarity must be a valid index
		// into both lists.
		GameObject effect_obj = instance.pool_system.Spawn(pool_tag, effect_prefab_list_[in_rarity].transform, Vector3.zero, Quaternion.identity, null).gameObject;
		effect_obj.transform.parent = icon_body_.transform;
		effect_obj.transform.localPosition = in_pos;
		effect_obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		Utility.SetLayerAll(effect_obj.transform, LayerMask.NameToLayer("UIMain"));
		effect_obj.AddComponent<RenderFrontThanNGUI>();
		effect_obj.SetActive(value: false);
		effect_list_.Add(effect_obj);
		GameObject capsule_obj = instance.pool_system.Spawn(pool_tag, capsule_prefab_list_[in_rarity].transform, Vector3.zero, Quaternion.identity, null).gameObject;
		capsule_obj.transform.parent = icon_body_.transform;
		capsule_obj.transform.localPosition = in_pos;
		capsule_obj.transform.localScale = new Vector3(1f, 1f, 1f);
		Utility.SetLayerAll(capsule_obj.transform, LayerMask.NameToLayer("UIMain"));
		capsule_obj.SetActive(value: false);
		capsule_list_.Add(capsule_obj);
	}

	/// <summary>
	/// Sets the flag that playCoroutine waits on once all capsules are open.
	/// </summary>
	public void ResultGetRewardPush()
	{
		is_push_ = true;
	}
}
