/*
 * Builds the ability table from the server's all-dictionary answer, or copies it from a saved
 * param. SetDictionaryData turns each ability's invocation rows into triggers and its effect rows
 * into ability data.
 */
using System.Collections.Generic;
using WebClient.Struct;

/// アビリティ辞書
public class DictionaryDataAbility : DictionaryDataBase<DictionaryParamAbility, DictionaryAbility>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<DicAbility> in_list = dic_struct.ability;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_.Clear();
		foreach( DicAbility in_data in in_list )
		{
			DictionaryAbility member = new DictionaryAbility();
			member.id				= in_data.ability_id;
			member.place			= in_data.place;
			member.icon_type		= in_data.icon_type;
			// The server sends this flag as a number, and any nonzero value means a leader skill.
			member.is_leader_skill	= in_data.is_leader_skill != 0;
			// Copied, so the row's target list and the server's list are separate lists.
			member.target_list		= new List<int>( in_data.target_list );
			foreach( DicAbilityInvocationData invocation in in_data.invocation_list )
			{
				member.trigger.Add( new TriggerData { type = invocation.cond, value = invocation.value } );
			}
			foreach( DicAbilityEffectData effect in in_data.effect_list )
			{
				// The server's incidence becomes rate, and its effect size becomes value.
				member.ability_list.Add( new AbilityData { kind = effect.effect_type, value = effect.effect_size, turn = effect.turn, rate = effect.incidence } );
			}
			param_.list_.Add( member );
		}
	}

	public override void SetParam(DictionaryParamAbility in_param)
	{
		// Copies the list itself. The entries stay shared with in_param.
		param_.list_ = new List<DictionaryAbility>( in_param.list_ );
	}
}
