/*
 * Fills the arena score plate for both fighters from the shared arena data: win or lose titles,
 * class sprites, ranks, names, score changes and totals. OnSpawned first caches the selected
 * enemy, because every setter after it reads enemy_data_, and then calls them all in one pass. The
 * winning side is decided by add_score alone. That one value flips each win/lose and add/reduce
 * pair, so exactly one object of each pair is active.
 */
using UnityEngine;

public class ArenaResultPvpInfoPlate : MenuPrefabBase
{
	#region メンバ変数
	[SerializeField] private GameObject player_win_obj_;
	[SerializeField] private GameObject player_lose_obj_;

	[SerializeField] private GameObject enemy_win_obj_;
	[SerializeField] private GameObject enemy_lose_obj_;

	[SerializeField] private UISprite player_class_sprite_;
	[SerializeField] private UISprite enemy_class_sprite_;

	[SerializeField] private UILabel player_rank_text_;
	[SerializeField] private UILabel enemy_rank_text_;
	
	[SerializeField] private UILabel player_name_text_;
	[SerializeField] private UILabel enemy_name_text_;
	
	[SerializeField] private GameObject player_add_obj_;
	[SerializeField] private GameObject enemy_add_obj_;

	[SerializeField] private UILabel player_add_text_;
	[SerializeField] private UILabel enemy_add_text_;
	
	[SerializeField] private GameObject player_reduce_obj_;
	[SerializeField] private GameObject enemy_reduce_obj_;

	[SerializeField] private UILabel player_reduce_text_;
	[SerializeField] private UILabel enemy_reduce_text_;

	[SerializeField] private UILabel player_score_text_;
	[SerializeField] private UILabel enemy_score_text_;


	private ArenaEnemyBaseData enemy_data_;
	#endregion
	
	#region プロパティ


	private ArenaSystem arena_system
	{ get { return GameSystem.instance.data_system.arena_system; } }
	private UserParam user_param
	{ get { return GameSystem.instance.data_system.user_param; } }

	//自分が勝っているか
	private bool self_win
	{get{ return arena_system.add_score > 0;}}
	#endregion


	#region 汎用

	//初期化
	private void OnSpawned()
	{
		enemy_data_ = arena_system.select_enemy_base_data;

		SetParameter ();
	}

	private void SetParameter()
	{
		SetTitle();
		SetClass();
		SetRank();
		SetName ();
		SetScore ();
	}
	//タイトル
	private void SetTitle()
	{
		if(self_win)
		{
			player_win_obj_.SetActive(true);
			player_lose_obj_.SetActive(false);
			
			enemy_lose_obj_.SetActive(true);
			enemy_win_obj_.SetActive(false);
		}
		else
		{
			player_lose_obj_.SetActive(true);
			player_win_obj_.SetActive(false);
			
			enemy_win_obj_.SetActive(true);
			enemy_lose_obj_.SetActive(false);
		}
	}
	//クラスデザイン指定
	private void SetClass()
	{
		int self_score = arena_system.self_data.score;
		player_class_sprite_.spriteName = arena_system.GetDecorationNameFromScore(self_score);

		// The enemy class uses its stored score minus add_score, floored at 0. With score_ 120 and
		// add_score 15 it picks the sprite for 105; with score_ 10 it picks the one for 0.
		int enemy_score = enemy_data_.score_ - arena_system.add_score;
		enemy_score = Mathf.Max(0,enemy_score);
		enemy_class_sprite_.spriteName = arena_system.GetDecorationNameFromScore(enemy_score);
	}

	//ランク指定
	private void SetRank()
	{
		int self_level = GameSystem.instance.data_system.user_param.level;
		string self_rank = string.Empty;
		
		// A level of 0 is shown as "-" rather than "0"; the same rule applies to the enemy rank
		// below.
		if(self_level == 0)
		{
			self_rank = "-";
		}
		else
		{
			self_rank = string.Empty + self_level.ToString();
		}
		player_rank_text_.text = self_rank;
		
		int enemy_level = enemy_data_.rank_;
		string enemy_rank = string.Empty;
		
		if(enemy_level == 0)
		{
			enemy_rank = "-";
		}
		else
		{
			enemy_rank = string.Empty + enemy_level.ToString();
		}
		enemy_rank_text_.text = enemy_rank;
	}

	//名前指定
	private void SetName()
	{
		player_name_text_.text = user_param.user_name;
		enemy_name_text_.text = enemy_data_.name_;
	}

	//スコア指定
	private void SetScore()
	{
		player_add_obj_.SetActive(self_win);
		player_reduce_obj_.SetActive(!self_win);

		enemy_add_obj_.SetActive(!self_win);
		enemy_reduce_obj_.SetActive(self_win);
		
		// On a win, the player shows the add label and the enemy the reduce label. On a loss it is
		// the other way round.
		UILabel player_score = (!self_win)? player_reduce_text_ : player_add_text_;
		UILabel enemy_score = (!self_win)? enemy_add_text_ : enemy_reduce_text_;
	
		int player_num = arena_system.arena_pvp_response.arena_arena_result.player_battle_score;
		// While the player's score is not negative, the raw battle score is shown, with "+" only
		// on a win. Otherwise the text is player_num minus the score, so player_num -30 with a
		// score of -20 shows -10.
		if(arena_system.self_data.score >= 0)
		{
			player_score.text = (!self_win) ? player_num.ToString() : "+" + player_num.ToString();
		}
		else
		{
			int player_score_under = arena_system.self_data.score;
			player_score.text = (player_num - player_score_under).ToString();
		}
		
		int enemy_num = arena_system.arena_pvp_response.arena_arena_result.enemy_battle_score;

		// The enemy's new total is its stored score plus enemy_num. When that falls below 0, the
		// text becomes enemy_num minus that total: score_ 10 and enemy_num -25 give a total of -15
		// and show -10.
		if(enemy_data_.score_ + enemy_num >=0)
		{
			enemy_score.text = (!self_win) ? "+" + enemy_num.ToString() : enemy_num.ToString();
		}
		else
		{
			int enemy_score_under = enemy_data_.score_ + enemy_num;
			enemy_score.text = (enemy_num - enemy_score_under).ToString();
		}	

		string score_format = "({0})";
		// Totals are shown in parentheses and never below zero, so a score of -20 reads "(0)".
		player_score_text_.text = string.Format(score_format, Mathf.Max(arena_system.self_data.score,0));
		enemy_score_text_.text = string.Format(score_format, Mathf.Max(enemy_data_.score_ + enemy_num,0));
	}

	#endregion
}
