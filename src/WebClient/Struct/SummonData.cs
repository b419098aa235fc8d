/*
 * Carries a summon's id and limit-break level, and answers requirement questions by lazily loading
 * the RequirementTuple for summon_id from the master dictionary. IsPairableWith and First both
 * load it through InitRequirement before use.
 */
using System;
using MsgPack;

namespace WebClient.Struct
{
    [Serializable]
    public class SummonData: ApiStructBase
    {
        public int summon_id;
        public int limit_break;

        RequirementTuple cached_requirement_ = null;

        public RequirementTuple.PairableResult IsPairableWith(int master_id)
        {
            InitRequirement();
            return cached_requirement_.IsPairableWith(master_id);
        }

        public int First()
        {
            InitRequirement();
            return cached_requirement_.First();
        }

        void InitRequirement()
        {
            // The cache is kept only while its require_master_id equals summon_id. Changing
            // summon_id makes the next call fetch the matching requirement.
            if (cached_requirement_ != null && cached_requirement_.require_master_id == summon_id) {
                return;
            }
            var dict = GameSystem.instance.data_system.dictionary_data_system;
            cached_requirement_ = dict.requirement.GetRequirement(summon_id);
        }

		/// <summary>
		/// Recomputed from limit_break on every read, so it always follows the current limit-break
		/// value.
		/// </summary>
		public int skill_level { get { return Seven.GetSummonSkillLevel( limit_break ); } }
    }
}
