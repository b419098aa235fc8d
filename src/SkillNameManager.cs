using System.Collections;
using UnityEngine;

/// <summary>
/// スキル名の表示: shows the name of the skill being used for a while.
/// </summary>
public class SkillNameManager : BattleUIBase
{
	[SerializeField]
	UILabel		name_label_;			//!< スキル名
	[SerializeField]
	float		display_time_	= 1.5f;	//!< 表示する秒数

	public void Open( string skill_name )
	{
		StopAllCoroutines();
		StartCoroutine( Display( skill_name ) );
	}

	IEnumerator Display( string skill_name )
	{
		name_label_.text = skill_name;
		name_label_.gameObject.SetActive( true );
		yield return new WaitForSeconds( display_time_ );
		name_label_.gameObject.SetActive( false );
	}

	public override void OnSceneChange()
	{
		StopAllCoroutines();
		name_label_.gameObject.SetActive( false );
	}
}
