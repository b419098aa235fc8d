/*
 * Shows the passive (friendship) skill start effect on init and hides it on delete.
 */
using UnityEngine;

/// <summary>
/// パッシブ(友情)スキル開始の演出
/// </summary>
public class PassiveStartEffectController : BattleUIBase
{
	[SerializeField]
	GameObject effect_;		//!< 演出

	public void PassiveStartEffectInit()
	{
		effect_.SetActive( true );
	}

	public void PassiveStartEffectDelete()
	{
		effect_.SetActive( false );
	}
}
