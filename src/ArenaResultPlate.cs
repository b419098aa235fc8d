/*
 * Fills an arena result panel with ranking, score and attack and defense statistics from one
 * ArenaResultSoloData record. SetPlate works out whole-number win percentages and total battle
 * counts, then passes each value to a setter that writes one label. The rate, win and battle
 * setters fetch a localized template from the game's text manager, and attack and defense share
 * the same template keys.
 */
using UnityEngine;

public class ArenaResultPlate : MenuPrefabBase
{
	private ArenaResultSoloData data_;

	[SerializeField]
	private UILabel ranking_text_;
	[SerializeField]
	private UILabel score_text_;

	[SerializeField]
	private UILabel attack_rate_text_;
	[SerializeField]
	private UILabel attack_win_text_;
	[SerializeField]
	private UILabel attack_total_text_;

	[SerializeField]
	private UILabel defense_rate_text_;
	[SerializeField]
	private UILabel defense_win_text_;
	[SerializeField]
	private UILabel defense_total_text_;

	public void SetPlate(ArenaResultSoloData data)
	{
		int attack_per = 0;
		int def_per = 0;

		data_ = data;

		// Integer division drops the fraction, so 2 wins and 1 loss gives 200 / 3 = 66. The guard
		// stops a division by zero when no battles were fought, and the rate then shows 0.
		if(data_.victory_ + data_.defeat_ > 0) attack_per = data_.victory_ * 100 / (data_.victory_ + data_.defeat_);
		else attack_per = 0;
		
		// Defense uses the same rule: 1 defense win out of 4 defense battles gives 100 / 4 = 25.
		if(data_.def_victory_ + data_.def_defeat_ > 0) def_per = data_.def_victory_ * 100 / (data_.def_victory_ + data_.def_defeat_);
		else def_per = 0;
		
		// Update text
		SetRanking( data_.ranking_ );
		SetScore( data_.score_ );
		
		SetWinRate(attack_per);
		SetWinNumber(data_.victory_);
		// The battle count passed on is wins plus losses, the same sum used as the divisor above.
		SetBattleNumber(data_.victory_ + data_.defeat_);
		
		SetDefWinRate(def_per);
		SetDefWinNumber(data_.def_victory_);
		SetDefBattleNumber(data_.def_victory_ + data_.def_defeat_);
	}

	public void SetRanking(int in_number)
	{
		// A ranking of 0 is shown as a dash instead of a number.
		if( in_number == 0 )
		{
			ranking_text_.text = "-";
		}
		else
		{
			ranking_text_.text = in_number.ToString();
		}
	}
	
	public void SetScore(int in_number)
	{
		score_text_.text = in_number.ToString();
	}
	
	public void SetWinRate(int in_number)
	{
		TextManager tm = GameSystem.instance.text_manager;
		// The fetched text is used as a composite format string, and the number is passed as
		// argument 0.
		TextManager.TextData data = tm.GetTextData( "arena_result_per" );
		attack_rate_text_.text = string.Format(data.text,in_number);
	}
	
	public void SetWinNumber(int in_number)
	{
		TextManager tm = GameSystem.instance.text_manager;
		TextManager.TextData data = tm.GetTextData( "arena_result_win" );
		attack_win_text_.text = string.Format(data.text,in_number);
	}
	
	public void SetBattleNumber(int in_number)
	{
		TextManager tm = GameSystem.instance.text_manager;
		TextManager.TextData data = tm.GetTextData( "arena_result_battle" );
		attack_total_text_.text = string.Format(data.text,in_number);
	}

	public void SetDefWinRate(int in_number)
	{
		TextManager tm = GameSystem.instance.text_manager;
		// Defense reuses the attack template keys, so both columns are worded the same way.
		TextManager.TextData data = tm.GetTextData( "arena_result_per" );
		defense_rate_text_.text = string.Format(data.text,in_number);
	}
	
	public void SetDefWinNumber(int in_number)
	{
		TextManager tm = GameSystem.instance.text_manager;
		TextManager.TextData data = tm.GetTextData( "arena_result_win" );
		defense_win_text_.text = string.Format(data.text,in_number);
	}
	
	public void SetDefBattleNumber(int in_number)
	{
		TextManager tm = GameSystem.instance.text_manager;
		TextManager.TextData data = tm.GetTextData( "arena_result_battle" );
		defense_total_text_.text = string.Format(data.text,in_number);
	}
}
