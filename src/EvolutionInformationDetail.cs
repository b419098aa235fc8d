/*
 * Fills one skill row of an evolution display from a skill id. Name, flavor text and recast wait
 * come from Seven lookups, with dashes shown for id 80000000. The arrow marks the row whose rank
 * matches the current rarity.
 */
using UnityEngine;

public class EvolutionInformationDetail : MonoBehaviour {
	[SerializeField]
	private UILabel rare_index_;
	[SerializeField]
	private UILabel skill_name_;
	[SerializeField]
	private UILabel recast_turn_;
	[SerializeField]
	private UILabel skill_effect_;
	[SerializeField]
	private GameObject new_arrow_;
	public void SetSkillData(int skill_id,int set_rare,int now_rare)
	{
		MotionAttackData motion_attack_data = null; 
		int kind = 0;
		
		// Only kind 8 loads motion attack data, and the recast value below reads it again under
		// the same kind check.
		kind = Seven.GetDictionaryKind(skill_id);
		
		if(kind == 8)
		{
			motion_attack_data = GameSystem.instance.data_system.dictionary_data_system.GetMotionAttackData(skill_id);
		}
		else if(kind == 26)
		{
		}
		else if(kind == 5)
		{
		}
		else
		{
			skill_name_.text = "----------";
			recast_turn_.text = "--";
			skill_effect_.text = "------------------------------------------\n------------------------------------------";
		}
		
		// The manager passes the row's 1-based rank as set_rare and the equipment's rarity as
		// now_rare, so with rarity 3 only the third row shows the arrow.
		if(set_rare == now_rare)
		{
			new_arrow_.SetActive(true);
		}
		else
		{
			new_arrow_.SetActive(false);
		}
		
		
		rare_index_.text = set_rare.ToString();
		if(skill_id == 80000000)
		{
			skill_name_.text = "----------";
			recast_turn_.text = "--";
			skill_effect_.text = "------------------------------------------\n------------------------------------------";
		}
		else
		{
			skill_name_.text = Seven.GetName(skill_id);
			skill_effect_.text = Seven.GetFlavor(skill_id, 0);
			// Recast stays 0 for every kind other than 8.
			recast_turn_.text = "0";
			if(Seven.GetDictionaryKind(skill_id) == 8)
			{
				recast_turn_.text = motion_attack_data.skill_wait_time.ToString();
			}
		}
	}
}
