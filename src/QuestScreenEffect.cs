/*
 * Holds screen effects for quests. ScreenBlur starts a motion blur and a twirl on the assigned
 * filters, passing both the same blur_time as duration so they start together.
 */
using UnityEngine;

/*
 * クエスト内で使用するエフェクトのギミック集
 */

//画面に関わるエフェクトのギミック
public class QuestScreenEffect : MonoBehaviour
{
	//--------------------------------------------------------------------
	// Serialize
	//--------------------------------------------------------------------


	[SerializeField]
	private MotionBlurEffectFilter	screen_blur_ = null;					//ブラー

	[SerializeField]
	private TwirlEffectFilter	screen_twirl_ = null;					//ねじれ(ブラーを使うとき必須)
	//--------------------------------------------------------------------
	

	/* 画面にブラーを掛ける */
	public void ScreenBlur()
	{
		float blur_time = 2.0f;
		screen_blur_.StartBlur( 120.0f, 10.0f, blur_time );
		screen_twirl_.StartTwirl( 300.0f, blur_time );
	}
}
