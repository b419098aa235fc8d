using System.Collections.Generic;

/// <summary>
/// 攻撃対象の決定: from the acting character's selected skill's target type and its chosen target
/// (targetCtrl), the characters the skill hits.
/// </summary>
public class TargetController
{
	public void SetTargetlist( CharacterControl action_character, List<CharacterControl> target_list )
	{
		BattleStateManager manager = action_character.GetManager;
		MotionTarget target = action_character.SelectSkill.attackTarget;
		switch( target )
		{
		case MotionTarget.Myself:
			target_list.Add( action_character );
			break;
		case MotionTarget.CurrentTarget:
		case MotionTarget.Target:
			target_list.Add( action_character.targetCtrl != null ? action_character.targetCtrl : action_character );
			break;
		case MotionTarget.DifferentRandom:
			// One random character of the other side for each hit of the skill.
			List<CharacterControl> candidates = manager.GetAliveForceList( action_character, target );
			if( candidates.Count == 0 )
			{
				break;
			}
			foreach( DamageData data in action_character.SelectSkill.attackEffect.DamageDatas )
			{
				target_list.Add( candidates[ BattleRandom.Range( 0, candidates.Count ) ] );
			}
			break;
		case MotionTarget.SecondaryEffect:
			// The chosen target first, then the rest of its side for the secondary hits.
			if( action_character.targetCtrl != null )
			{
				target_list.Add( action_character.targetCtrl );
			}
			foreach( CharacterControl chara in manager.GetAliveForceList( action_character, target ) )
			{
				if( !target_list.Contains( chara ) )
				{
					target_list.Add( chara );
				}
			}
			break;
		default:
			target_list.AddRange( manager.GetAliveForceList( action_character, target ) );
			break;
		}
	}

	/// <summary>
	/// 連携攻撃のとどめ: every living character of the other side.
	/// </summary>
	public void SetUnisonLastAttackTargetlist( CharacterControl action_character, List<CharacterControl> target_list )
	{
		target_list.AddRange( action_character.GetManager.GetAliveForceList( action_character, MotionTarget.DifferentSide ) );
	}
}
