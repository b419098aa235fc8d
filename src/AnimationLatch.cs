/*
 * While is_latch is false, LateUpdate samples the target's local rotation each frame; once it
 * turns true, that last sample is written back every frame, freezing the rotation over any
 * animation.
 */
using UnityEngine;

/// <summary>
/// AninationでぐりぐりされるOBjectの子供にアタッチします.
/// 
/// 回転のみの対応となります.
/// 
/// </summary>
public class AnimationLatch : MonoBehaviour
{
	[SerializeField]
	private Transform target_ = null; //<! 対象トランスフォーム.
	
	[SerializeField]
	public bool is_latch = false; //<! 対象トランスフォームのラッチ情報.

	private Quaternion latchRotation; //<! 回転ラッチ情報.
	
	private bool enable = false;

	//! 初期化.
	private void Awake() {
		
		// ターゲットが無い場合、
		// 自分自身をターゲットに指定.
		if(this.target_ == null) this.target_ = this.transform;
	}
	void Enable() {
	}//! 有効時.
	
	//! 反映.
	private void LateUpdate()
	{
		// ラッチ.
		if (is_latch) {

			// 有効状態になった場合には、ラッチ位置を決定.
			if (!enable) {
				
				enable = true;
			}

			// 回転を固定.
			target_.localRotation = latchRotation;
		}
		else {
			
			// 無効状態になった場合には、ラッチ情報を初期化.
			if (enable) {
				
				enable = false;
			}
			// Sampled in LateUpdate, after animation has posed the object, so latching holds the
			// pose from the last unlatched frame.
			latchRotation = target_.localRotation;
		}
	}

}
