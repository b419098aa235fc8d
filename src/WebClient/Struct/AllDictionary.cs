/*
 * Gathers every master table of one answer in a single serializable object of public fields, so
 * one parse fills all tables and each reader picks its own field later. Every field starts as an
 * empty collection or, for arena, an empty object, so readers can iterate or read without a null
 * check. Keep field names as they stand, odd spellings such as accesary included, since the fields
 * of a serializable class like this are matched to the answer by name.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	/// <summary>
	/// The master data that master/get_dictionary answers with, one list a table (the story list
	/// gives both stories and chapters); each DictionaryData holder takes its own list from it. A
	/// list the answer leaves out stays empty.
	/// </summary>
	[Serializable]
	public class AllDictionary : ApiStructBase
	{
		/// <summary>
		/// Each list holds one record type, kept in the order the answer gives them, since a List
		/// keeps insertion order.
		/// </summary>
		public List<DicUserRank>					user_rank				= new List<DicUserRank>();
		public List<DicWeapon>						weapon					= new List<DicWeapon>();
		public List<DicCostume>						costume					= new List<DicCostume>();
		public List<DicAccesary>					accesary				= new List<DicAccesary>();
		public List<DictionaryBack>					back					= new List<DictionaryBack>();
		public List<DicCostumeSet>					costume_set				= new List<DicCostumeSet>();
		public List<DicCharacter>					character				= new List<DicCharacter>();
		public List<DicAbility>						ability					= new List<DicAbility>();
		public List<StoryData>						story_list				= new List<StoryData>();
		public List<DictionaryStrategyShop>			strategy_shop			= new List<DictionaryStrategyShop>();
		public List<DicItem>						item					= new List<DicItem>();
		public List<DicEnemy>						enemy					= new List<DicEnemy>();
		public List<DicBattleDialog>				battle_dialog			= new List<DicBattleDialog>();
		public List<DicPauseData>					pause_data				= new List<DicPauseData>();
		public List<DicSubSkill>					sub_skill				= new List<DicSubSkill>();
		public List<DicPassiveAction>				passive_action			= new List<DicPassiveAction>();
		public List<DicExchangeRecipe>				exchange				= new List<DicExchangeRecipe>();
		public List<DicMemoriaDismantle>			dismantle				= new List<DicMemoriaDismantle>();
		public List<DicPowerUp>						powerup					= new List<DicPowerUp>();
		public List<DicEvolution>					evolution				= new List<DicEvolution>();
		public List<DicAwakeCost>					awake_cost				= new List<DicAwakeCost>();
		public List<DicRarity>						rarity					= new List<DicRarity>();
		public List<DicSymbol>						symbol					= new List<DicSymbol>();
		public List<DicSymbolCost>					symbol_cost				= new List<DicSymbolCost>();
		public List<DicCharacterIntimacyRank>		character_intimacy_rank	= new List<DicCharacterIntimacyRank>();
		public List<DicChainBonusPackage>			chain_bonus_package		= new List<DicChainBonusPackage>();
		public List<DicChainBonus>					chain_bonus				= new List<DicChainBonus>();
		/// <summary>
		/// The only field that is a single object rather than a list: the arena table is one
		/// record, and it starts as a new DicArena rather than null.
		/// </summary>
		public DicArena								arena					= new DicArena();
		/// <summary>
		/// Bare integers with no record type around them; this class gives them no meaning beyond
		/// their order.
		/// </summary>
		public List<int>							magic_num				= new List<int>();
		public List<DicSkillGrowth>					skill_growth			= new List<DicSkillGrowth>();
		public List<DicEnemyAvatar>					enemy_avatar			= new List<DicEnemyAvatar>();
		public List<DicSummon>						summon					= new List<DicSummon>();
		public List<DicRequirement>					requirement				= new List<DicRequirement>();
		public List<DicLinkPairData>				link_pair_data			= new List<DicLinkPairData>();
		public List<DicLinkEffectData>				link_effect_data		= new List<DicLinkEffectData>();
	}
}
