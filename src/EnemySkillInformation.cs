/*
 * A popup window that opens and closes by playing a scale animation forward or in reverse. Buttons
 * are switched off while the animation runs. They are set to Window state once opening finishes
 * and to Normal once closing finishes, after which NextState is called.
 */
using UnityEngine;
using System.Collections;

public class EnemySkillInformation : MenuPrefabBase
{
	[SerializeField]
	ScaleAnimation      scale_animation_;

	[SerializeField]
	UIScrollView        scroll_view_;

	[SerializeField]
	UIGrid              grid_;

	public void SetEnemySkillData()
	{
		grid_.Reposition();

		scroll_view_.ResetPosition();
	}

	/// <summary>
	/// 窓を閉じるボタンを押した
	/// </summary>
	public void PushClose()
	{
		StartCoroutine( CloseWindow() );
	}

	/// <summary>
	/// 開く
	/// </summary>
	public virtual IEnumerator OpenWindow()
	{
		scale_animation_.play();

		GameSystem.instance.button_system.state = ButtonState.Off;

		while( true )
		{
			if( scale_animation_.isEnd() )
			{
				break;
			}

			// Waits one frame at a time until the scale animation reports that it has ended.
			yield return null;
		}

		GameSystem.instance.button_system.state = ButtonState.Window;
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public virtual IEnumerator CloseWindow()
	{
		scale_animation_.reverse();

		GameSystem.instance.button_system.state = ButtonState.Off;

		while( true )
		{
			if( scale_animation_.isEnd() )
			{
				break;
			}

			yield return null;
		}

		GameSystem.instance.button_system.state = ButtonState.Normal;

		NextState();
	}
}
