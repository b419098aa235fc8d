/*
 * Fills the arena rank table from the answer's arena title rows, taking battle score, medal count
 * and title rank.
 */
using System.Collections.Generic;
using WebClient.Struct;

/// アリーナランク辞書
public class DictionaryDataArenaRank : DictionaryDataBase<DictionaryParamArenaRank, DictionaryArenaRank>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<DicArenaTitle> in_list = dic_struct.arena.arena_title;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		// A non-empty answer replaces the whole table instead of merging into it.
		param_.list_.Clear();
		foreach( DicArenaTitle in_data in in_list )
		{
			DictionaryArenaRank member = new DictionaryArenaRank();
			member.score	= in_data.battle_score;
			member.medal	= in_data.acquisition_battle_medal;
			member.rank		= in_data.title_rank;
			param_.list_.Add( member );
		}
	}

	public override void SetParam(DictionaryParamArenaRank in_param)
	{
		// A new list holding the same rank objects as in_param.
		param_.list_ = new List<DictionaryArenaRank>( in_param.list_ );
	}
}
