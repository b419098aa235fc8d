/*
 * Picks battle camera animation names from the acting side, the skill's target kind and the enemy
 * size, then places the manager's Maya camera and plays the chosen animation. GetChangeCameraName
 * maps side and target to a player-side or enemy-side view. For enemy views it picks the small or
 * large variant by size. SetConditionCamera and SecondaryEffectSetCamera pair such names with
 * positions and anchor rotations read from the serialized BattleStateManager. They then hand those
 * values to its Maya camera.
 */
using UnityEngine;

public class SkillCameraChanger : MonoBehaviour
{
	[SerializeField]
	private BattleStateManager			manager_;
	
	public string all_player_view_camera_name = "AllPlayerView";
	/// <summary>
	/// Index 0 serves sizes up to MIDDLE and index 1 larger ones, so each enemy name array needs at
	/// least two entries.
	/// </summary>
	public string[] all_enemy_view_camera_name = new string[2] {"AllEnemyView_s","AllEnemyView_l"};
	public string single_player_view_camera_name = "SinglePlayerView";
	public string[] single_enemy_view_camera_name = new string[2] {"SingleEnemyView_s","SingleEnemyView_l"};
		
	public string secondary_effect_player_camera_name = "SecondaryEffectPlayer";
	public string[] secondary_effect_enemy_camera_name = new string[2] {"SecondaryEffectEnemy_s","SecondaryEffectEnemy_l"};
	
	/// <summary>
	/// 対象に合わせてカメラを変える
	/// </summary>
	/// <param name="character_kind_">発動者</param>
	/// <param name="skill_target_"></param>
	/// <param name="enemy_size"></param>
	public string GetChangeCameraName( CharacterKind character_kind_, MotionTarget skill_target_, EnemySize enemy_size )
	{
		string camera_name = string.Empty;
		
		// Depends on EnemySize's declared order: any size ordered above MIDDLE selects the large
		// variant at index 1, and MIDDLE or below selects index 0.
		var enemy_index = enemy_size > EnemySize.MIDDLE ? 1 : 0;
		
		// Target kinds not listed here fall through and return an empty string.
		switch(skill_target_)
		{
		case MotionTarget.Target:
			// Kinds ordered after kFriend count as the enemy side. An enemy aiming at one target
			// frames a single player, while a player-side actor frames a single enemy by size.
			camera_name = (character_kind_ > CharacterKind.kFriend) ? single_player_view_camera_name : single_enemy_view_camera_name[enemy_index];
			break;
		case MotionTarget.DifferentRandom:
		case MotionTarget.SecondaryEffect:	
		case MotionTarget.DifferentSide:
			camera_name = (character_kind_ > CharacterKind.kFriend) ? all_player_view_camera_name : all_enemy_view_camera_name[enemy_index];
			break;
		case MotionTarget.CurrentSide:
			// The mapping is the reverse of DifferentSide, so an enemy actor here frames the enemy
			// group and a player-side actor frames the player group.
			camera_name = (character_kind_ > CharacterKind.kFriend) ? all_enemy_view_camera_name[enemy_index] : all_player_view_camera_name;
			break;
		case MotionTarget.Myself:
		case MotionTarget.CurrentTarget:
			// Myself and CurrentTarget frame the actor's own side, like CurrentSide but with a
			// single view.
			camera_name = (character_kind_ > CharacterKind.kFriend)  ? single_enemy_view_camera_name[enemy_index]  : single_player_view_camera_name;
			break;
		}
	
		return camera_name;
	}
	
	/// <summary>
	/// 追加演出用のカメラ設定
	/// </summary>
	public void	SecondaryEffectSetCamera()
	{
		// Starts as whether the actor is an enemy, boss or PvP enemy. It may then be flipped by
		// the target check below.
		bool	enemy_flag = false;
		
		if (manager_.battle_main.battle_state.action_chara_.KIND == CharacterKind.kEnemy || manager_.battle_main.battle_state.action_chara_.KIND == CharacterKind.kBoss || manager_.battle_main.battle_state.action_chara_.KIND == CharacterKind.kPvpEnemy)	//発動者が敵
		{
			enemy_flag	= true;
		}
		
		// Relies on MotionTarget's declared order: any target ordered at or below CurrentSide
		// flips the flag.
		if(manager_.last_target_ <= MotionTarget.CurrentSide)
		{
			enemy_flag		= !enemy_flag;
		}
		
		// Rotation comes from the opposite anchor to the flag, while position is the player center
		// when the flag is set and the enemy center otherwise.
		Vector3 camera_rotate = manager_.model_root.GetModelAnchors(!enemy_flag).eulerAngles;
		Vector3	camera_positions	= manager_.enemy_center_position;
		if(enemy_flag)	//発動者が敵だったら
		{
			camera_positions	= manager_.player_center_position;
		}
		
		// A set flag plays the player-side effect name. A cleared flag plays the enemy-side name
		// chosen by enemy size.
		string camera_name = GetSecondaryEffectCameraName(manager_.model_root.enemy_size, enemy_flag);

		manager_.maya_camera.SetPositionRotate(camera_positions, camera_rotate);
		manager_.maya_camera.PlayAnim(camera_name, null);
	}
	
	/// <summary>
	/// 敵のサイズに合わせたカメラアニメーション名を返す
	/// </summary>
	public string GetCameraAnimationName()
	{
		// Any size other than LARGE or LL keeps the M name. For example, LL with motion skip on
		// yields "cam_btselect_LL_wait".
		string	ret_str = "cam_btselect_M";
		if( manager_.model_root.enemy_size == EnemySize.LARGE )
			ret_str = "cam_btselect_L";
		else if( manager_.model_root.enemy_size == EnemySize.LL )
		{
			ret_str = "cam_btselect_LL";
			if( GameSystem.instance.data_system.user_param.skip_battle_motion )	//モーションスキップしていたら別の動きをする
				ret_str += "_wait";
		}
		return ret_str;
	}
	
	/// <summary>
	/// 対象キャラを基準にカメラを合わせる
	/// </summary>
	/// <param name="target_character">Target_character.</param>
	/// <param name="all_view_camera_flag">全体表示用のカメラを使うかどうか</param>
	public void SetConditionCamera(CharacterControl target_character, bool all_view_camera_flag)
	{
		// With battle motion skip on, nothing is positioned or played.
		if(GameSystem.instance.data_system.user_param.skip_battle_motion) return;
		
		string camera_name = string.Empty;
		// Defaults that every listed case overwrites. Only the default case replaces them with its
		// own values.
		Vector3 camera_positions = manager_.player_center_position;
		Vector3 camera_rotate = manager_.model_root.GetModelAnchors(false).eulerAngles;
		switch(target_character.KIND)
		{
			case CharacterKind.kPlayer:
			case CharacterKind.kFriend:
				if(all_view_camera_flag)
				{
					camera_name	= all_player_view_camera_name;
					camera_positions = manager_.player_center_position;
					camera_rotate = manager_.model_root.GetModelAnchors(false).eulerAngles;
				}
				else
				{
					camera_name	= single_player_view_camera_name;
					camera_positions = target_character.ctrlTransform.position;
					camera_rotate = manager_.model_root.GetModelAnchors(true).eulerAngles;
					// The single player view uses the true anchor turned a half-turn around y.
					camera_rotate.y = camera_rotate.y + 180.0f;
				}
				break;
			case CharacterKind.kEnemy:
			case CharacterKind.kBoss:
			case CharacterKind.kPvpEnemy:
				if(all_view_camera_flag)
				{
					// With an enemy kind and CurrentSide, GetChangeCameraName returns the
					// all-enemy view for the current enemy size.
					camera_name = GetChangeCameraName( target_character.KIND, MotionTarget.CurrentSide, manager_.model_root.enemy_size );
					camera_positions = manager_.enemy_center_position;
					camera_rotate = manager_.model_root.GetModelAnchors(false).eulerAngles;
				}
				else
				{
					// With an enemy kind and Myself, GetChangeCameraName returns the single enemy
					// view for the current enemy size.
					camera_name = GetChangeCameraName( target_character.KIND, MotionTarget.Myself, manager_.model_root.enemy_size );
					camera_positions = target_character.ctrlTransform.position;
					camera_rotate = manager_.model_root.GetModelAnchors(true).eulerAngles;
				}
				// These assignments run after either enemy branch, so both end at the target's
				// position with the true anchor rotation.
				camera_positions = target_character.ctrlTransform.position;
				camera_rotate = manager_.model_root.GetModelAnchors(true).eulerAngles;
				break;
			default:
				// Other kinds use the size-based select animation, rotated by the negation of the
				// first model root's euler angles.
				camera_name = GetCameraAnimationName();
				camera_positions = manager_.player_center_position;
				camera_rotate = -manager_.model_root.model_roots[0].eulerAngles;
				
				break;
		}
		
		//以上の結果をマヤカメラに設定して再生
		manager_.maya_camera.SetPositionRotate(camera_positions, camera_rotate);
		manager_.maya_camera.PlayAnim(camera_name, null);
		manager_.maya_camera.WaitStart(1.5f);
	}

	/// <summary>
	///	SecondaryEffectSetCamera用。敵のサイズと陣営によって呼び出すアニメーションを変える。
	/// </summary>
	/// <returns>The secondary effect camera name.</returns>
	/// <param name="enemy_size">敵のサイズ</param>
	/// <param name="enemy_side">敵側かどうか</param>
	private string GetSecondaryEffectCameraName( EnemySize enemy_size, bool enemy_side)
	{
		string camera_name = string.Empty; 
		
		if (enemy_side == false)
		{
			// Sizes above MIDDLE take the large variant at index 1, as in GetChangeCameraName.
			if(enemy_size > EnemySize.MIDDLE)
			{
				// Chosen when enemy_side is false, so the effect plays over the enemy camp.
				camera_name = secondary_effect_enemy_camera_name[1];//敵陣演出
			}
			else
			{
				camera_name = secondary_effect_enemy_camera_name[0];//敵陣演出
			}
		}
		else
		{
			camera_name = secondary_effect_player_camera_name;//味方陣演出
		}
		
		return camera_name;
	}

}
