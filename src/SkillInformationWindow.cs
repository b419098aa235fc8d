/*
 * Fills the window from a battle character, a weapon and costume pair, or an enemy id and level:
 * each is turned into a SkillStatus list that SetPlates lays over the fixed plates, then the body
 * is shown; Close hides it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スキル情報ウィンドウ: the name of a character (or memoria pair, or enemy) and a plate for
/// each of its skills.
/// </summary>
public class SkillInformationWindow : MonoBehaviour
{
	[SerializeField]
	GameObject							body_;								//!< ウィンドウ
	[SerializeField]
	UILabel								name_label_;						//!< 名前
	[SerializeField]
	List<BattleSkillInformationPlate>	plate_list_ = new List<BattleSkillInformationPlate>();	//!< スキル毎の表示

	/// <summary> バトル中のキャラ </summary>
	public void Open( CharacterControl character )
	{
		SetNameText( character );
		SetWindow( character );
		body_.SetActive( true );
	}

	/// <summary> メモリア (武器とコスチューム) </summary>
	public void Open( UserEquipParam weapon, UserEquipParam costume )
	{
		// The list is gathered twice with the arguments swapped and appended, the weapon-first
		// list ahead.
		List<SkillStatus> skills = new EquipSkillList( weapon, costume ).sub_skills;
		skills.AddRange( new EquipSkillList( costume, weapon ).sub_skills );
		SetPlates( skills );
		body_.SetActive( true );
	}

	/// <summary> 敵 </summary>
	public void Open( int enemy_id, int enemy_lv )
	{
		BattleParam.CharacterParam param = GameSystem.instance.data_system.dictionary_data_system.GetEnemyParam( enemy_id, enemy_lv );
		name_label_.text = param.CharacterName;
		SetPlates( SkillsOf( param ) );
		body_.SetActive( true );
	}

	public void SetWindow( CharacterControl character )
	{
		SetPlates( SkillsOf( character.CharaParam ) );
	}

	public void SetNameText( CharacterControl character )
	{
		name_label_.text = character.CharaParam.CharacterName;
	}

	public void Close()
	{
		body_.SetActive( false );
	}

	static List<SkillStatus> SkillsOf( BattleParam.CharacterParam param )
	{
		List<SkillStatus> skills = new List<SkillStatus>();
		foreach( int id in param.sub_skill_id_list )
		{
			// Every skill built from a param gets the same 1, 1, 1 and false; only the id comes
			// from the list.
			skills.Add( new SkillStatus( 1, 1, id, 1, false ) );
		}
		return skills;
	}

	void SetPlates( List<SkillStatus> skills )
	{
		// Extra plates hide and extra skills go unshown: with 4 plates and 2 skills, plates 0 and
		// 1 show, 2 and 3 hide.
		for( int i = 0; i < plate_list_.Count; ++i )
		{
			bool active = i < skills.Count;
			plate_list_[i].gameObject.SetActive( active );
			if( active )
			{
				plate_list_[i].SetText( skills[i], null );
			}
		}
	}
}
