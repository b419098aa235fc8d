using UnityEngine;

/// <summary>
/// 更新順の制御. The head look runs after the frame's animation (in LateUpdate).
/// </summary>
public class UpdateOrderController : MonoBehaviour
{
	public GameSystem			game_system_;		//!< ゲームシステム
	public System.Action		HeadLookUpdate;		//!< 首の向きの更新

	void LateUpdate()
	{
		if( HeadLookUpdate != null )
		{
			HeadLookUpdate();
		}
	}
}
