/*
 * Base class for battle UI parts; Start removes the part from ui_control's not-started list when a
 * control is set.
 */
using UnityEngine;

public class BattleUIBase : MonoBehaviour
{
	public BattleUIControl ui_control {
		get;
		set;
	}

	protected virtual void Start()
	{
		if( ui_control != null )
		{
			ui_control.ui_not_start_list.Remove(this);
		}
	}

	public virtual void OnSceneChange()
	{
	}
}
