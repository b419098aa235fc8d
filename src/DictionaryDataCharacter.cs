/*
 * Builds the character table from the character rows of an AllDictionary, storing the server's
 * str, def and agi as attack, defence and speed, or takes a prepared list through SetParam.
 */
using System.Collections.Generic;
using WebClient.Struct;

/// キャラクター辞書
public class DictionaryDataCharacter : DictionaryDataBase<DictionaryParamCharacter, DictionaryCharacter>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<DicCharacter> in_list = dic_struct.character;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_.Clear();
		foreach( DicCharacter in_data in in_list )
		{
			DictionaryCharacter member = new DictionaryCharacter();
			member.id				= in_data.character_id;
			member.personality		= (CharacterPersonality)in_data.personality;
			// Any nonzero select_flag reads as true, so 2 gives true just as 1 does.
			member.select_flag		= in_data.select_flag != 0;
			member.hp				= in_data.hp;
			member.attack			= in_data.str;
			member.defence			= in_data.def;
			member.speed			= in_data.agi;
			member.critical_rate	= in_data.critical_rate;
			member.critical_power	= in_data.critical;
			param_.list_.Add( member );
		}
	}

	public override void SetParam(DictionaryParamCharacter in_param)
	{
		param_.list_ = new List<DictionaryCharacter>( in_param.list_ );
	}
}
