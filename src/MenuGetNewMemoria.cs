using System.Collections;
using UnityEngine;

/// <summary>
/// The production shown when a memoria is got for the first time: its name over the effect. It ends when its animation has played through or when it is
/// tapped, and then calls the end callback once.
/// </summary>
public class MenuGetNewMemoria : MonoBehaviour
{
	[SerializeField]
	private BaseAnimation animation_ = null;	//!< 演出アニメーション
	[SerializeField]
	private UILabel name_label_ = null;			//!< メモリア名

	private System.Action end_call_back_ = null;

	public void StartEffect( int master_id, System.Action end_call_back )
	{
		StartEffect( master_id, 0, end_call_back );
	}

	/// <summary>
	/// The still that comes with the memoria is shown by the caller's own flow, not here.
	/// </summary>
	public void StartEffect( int master_id, int still_id, System.Action end_call_back )
	{
		end_call_back_ = end_call_back;
		name_label_.text = Seven.GetName( master_id );
		animation_.setTimeAt( animation_.start_time );
		animation_.play();
		StartCoroutine( WaitEffect() );
	}

	IEnumerator WaitEffect()
	{
		yield return new WaitUntil( animation_.isEnd );
		EndEffect();
	}

	/// 演出のタップでスキップ
	void OnClick()
	{
		EndEffect();
	}

	void EndEffect()
	{
		StopAllCoroutines();
		System.Action call_back = end_call_back_;
		end_call_back_ = null;
		if( call_back != null )
		{
			call_back();
		}
	}
}
