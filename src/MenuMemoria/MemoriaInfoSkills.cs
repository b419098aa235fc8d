/*
 * Skills panel that numbers its nested skill panels 0, 1, 2 and so on, so each one shows the skill
 * at its own index.
 */
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaInfoSkills : MemoriaInfoBase
	{
		protected override void Awake()
		{
			base.Awake();

			for ( int i = 0; i < nested_instance_list_.Count; i++ )
			{
				( nested_instance_list_[i] as MemoriaInfoSkillStatusBasic ).skill_index_ = i;
			}
		}
	}
}
