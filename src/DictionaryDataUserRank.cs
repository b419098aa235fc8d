/*
 * Builds the user rank table from the user_rank rows of an AllDictionary, one entry per row with
 * its exp, stamina, arena and friend values, or takes a prepared list through SetParam.
 */
using System.Collections.Generic;
using WebClient.Struct;

/// ユーザーランク辞書
public class DictionaryDataUserRank : DictionaryDataBase<DictionaryParamUserRank, DictionaryUserRank>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<DicUserRank> in_list = dic_struct.user_rank;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_.Clear();
		foreach( DicUserRank in_data in in_list )
		{
			DictionaryUserRank member = new DictionaryUserRank();
			member.user_rank	= in_data.user_rank;
			member.exp			= in_data.exp;
			member.stamina		= in_data.stamina;
			member.arena		= in_data.arena;
			member.friend		= in_data.friend;
			param_.list_.Add( member );
		}
	}

	public override void SetParam(DictionaryParamUserRank in_param)
	{
		// A copied list, so clearing the table later leaves the caller's list as it was.
		param_.list_ = new List<DictionaryUserRank>( in_param.list_ );
	}
}
