/*
 * Checks one team or a list of teams and reports the first problem found as a
 * TeamValidationResult. The list overload first rejects summon ids or equip instance ids repeated
 * across teams. It then runs ValidateEach on each team, skipping empty teams but requiring at
 * least one team that passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelraLio
{
	public class Validation
	{
		public static TeamValidationResult ValidateTeam(Team team){

			if(team.all_equip_instance_ids.Count() != team.all_equip_instance_ids.Distinct().Count()) { return TeamValidationResult.SameInstances;}

			return ValidateEach(team);
		}

		public static TeamValidationResult ValidateTeam(List<Team> teams){
			// Teams without a summon are left out, so several summonless teams are not counted as
			// duplicates.
			var all_summons = teams.Where(team => team.summon != null).Select(team => team.summon.summon_id);
			if(all_summons.Count() != all_summons.Distinct().Count()) { return TeamValidationResult.SameSummons; }
			var all_equips = teams.SelectMany(team => team.all_equip_instance_ids);
			if(all_equips.Count() != all_equips.Distinct().Count()) { return TeamValidationResult.SameInstances; }

			bool has_at_least_one_OK = false;
			foreach (Team team in teams)
			{
				TeamValidationResult validation_result = ValidateEach(team);
				// The first team that fails for any reason other than being empty decides the
				// result; teams [AllEmpty, OK, NoLeader] return NoLeader.
				switch (validation_result)
				{
				case TeamValidationResult.OK:
					has_at_least_one_OK = true;
					break;
				case TeamValidationResult.AllEmpty:
					continue;
				default:
					return validation_result;
				}
			}
			// An empty list, or one where every team is empty, returns AllEmpty.
			return has_at_least_one_OK ? TeamValidationResult.OK : TeamValidationResult.AllEmpty;
		}

		private static TeamValidationResult ValidateEach(Team team){
						
			if (!team.all_paired) { return TeamValidationResult.NotPaired; }
			// A team without a leader counts as AllEmpty when nothing is equipped, which the list
			// overload skips.
			if (!team.has_leader) { return team.all_empty ? TeamValidationResult.AllEmpty : TeamValidationResult.NoLeader;}
			if (team.has_same_character) { return TeamValidationResult.SameCharacter; }

			switch (team.is_requirement_passed)
			{
			case RequirementTuple.PairableResult.InvalidEquip:
				return TeamValidationResult.MissingRequiredEquip;
			case RequirementTuple.PairableResult.InvalidCharacter:
				return TeamValidationResult.MissingRequiredCharacter;
			// Any other requirement result, including OK, passes.
			default:
				return TeamValidationResult.OK;
			}
		}

		public enum TeamValidationResult
		{
			OK,
			AllEmpty,
			NotPaired,
			NoLeader,
			SameCharacter,
			MissingRequiredEquip,
			MissingRequiredCharacter,
			SameSummons,
			SameInstances
		}
	}
}
