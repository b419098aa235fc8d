/*
 * Builds teams from the user's owned costumes, weapons and summons. CreateTeams sorts each pool
 * once: costumes by computed hp, weapons by computed attack, summons by limit_break. It then calls
 * Single repeatedly on the same lists. Single removes what it uses, so later teams draw only from
 * leftovers and never reuse an item, and once the pools run out, teams come back with null slots
 * and no summon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebClient.Struct;

namespace MelraLio
{
	public class AutoOrganization
	{
		private static UserParam user_param { get { return GameSystem.instance.data_system.user_param; } }

		public static List<Team> CreateTeams(int team_count){

			List<Team> teams = new List<Team>();
			List<UserEquipParam> ordered_costumes = EquipsOrderBy(user_param.costume_list, calculated_param => calculated_param.hp);
			List<UserEquipParam> ordered_weapons = EquipsOrderBy(user_param.weapon_list, calculated_param => calculated_param.attack);
			List<SummonData> ordered_summonses = SummonsesOrderBy(user_param.summon_list);

			for(int i=0; i<team_count; ++i)
			{
				teams.Add(Single(ordered_costumes, ordered_weapons, ordered_summonses));
			}
			return teams;
		}

		public static List<UserEquipParam> EquipsOrderBy(List<UserEquipParam> own_equips, Func<CalculatedEquipParam, int> target_stat)
		{
			// Stats are computed once per instance and looked up by instance_id. Ties fall back to
			// id, then instance_id; for example, two weapons with attack 500 put the smaller id
			// first.
			Dictionary<long, CalculatedEquipParam> stats = own_equips.ToDictionary(eq => eq.instance_id, eq => new CalculatedEquipParam(eq, CalculatedEquipParam.CalculationType.RackSymbol));
			return own_equips.OrderByDescending(eq => target_stat(stats[eq.instance_id])).ThenBy(eq => eq.id).ThenBy(eq => eq.instance_id).ToList();
		}
		public static List<SummonData> SummonsesOrderBy(List<SummonData> own_summonses)
		{
			// Ties on limit_break are broken by summon_id, so the ranking is
			// deterministic.
			return own_summonses.OrderByDescending(summons => summons.limit_break).ThenBy(summons => summons.summon_id).ToList();
		}

		static private Team Single(List<UserEquipParam> ordered_costumes, List<UserEquipParam> ordered_weapons, List<SummonData> ordered_summonses)
		{
			List<UserEquipParam> costumes = new List<UserEquipParam>();
			List<UserEquipParam> weapons = new List<UserEquipParam>();
			List<int> character_ids = new List<int>();

			// equip
			for(var i=0; i<ordered_costumes.Count; i++){
				// 同じキャラ選択禁止を先にしないと、無効な希望ペアが見つかった時点でbreakして、ペアにあぶれた後ろの装備が選択されないことがある
				if(character_ids.Contains(ordered_costumes[i].id.GetCharacterId_Full())){
					continue;
				}
				// The first weapon in attack order that both sides accept is taken; if none
				// matches, the costume stays in the pool for later teams.
				for(var j=0; j<ordered_weapons.Count; j++){
					if(ordered_costumes[i].requirement.IsPairableWith(ordered_weapons[j].id)== RequirementTuple.PairableResult.OK && ordered_weapons[j].requirement.IsPairableWith(ordered_costumes[i].id) == RequirementTuple.PairableResult.OK){
						costumes.Add(ordered_costumes[i]);
						weapons.Add (ordered_weapons[j]);
						character_ids.Add (ordered_costumes[i].id.GetCharacterId_Full());
						ordered_costumes.RemoveAt(i);
						ordered_weapons.RemoveAt(j);
						// Removing item i shifts the next costume into slot i, so i is decremented
						// to examine it next.
						i--;
						break;
					}
				}
				if(costumes.Count >= 4) { break; }
			}

			// summon
			SummonData summons = null;
			if(costumes.Any()){
				for(int i=0; i<ordered_summonses.Count; i++){
					// The summon must accept both the first costume and its paired weapon; the
					// first such summon is removed from the pool.
					if(ordered_summonses[i].IsPairableWith(costumes[0].id) == RequirementTuple.PairableResult.OK && ordered_summonses[i].IsPairableWith(weapons[0].id) == RequirementTuple.PairableResult.OK){
						summons = ordered_summonses[i];
						ordered_summonses.RemoveAt(i);
						break;
					}
				}
			}

			// Padding with null gives each team exactly four costume and weapon slots.
			while(costumes.Count < 4) { costumes.Add(null); weapons.Add(null); }

			Team team = new Team(summons, costumes, weapons);

			return team;
		}
	}
}
