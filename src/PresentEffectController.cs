using System.Collections;
using UnityEngine;

/// <summary>
/// The rank-up effect of the present screen: it is shown while its animation plays, and is_end
/// tells when it has played through.
/// </summary>
public class PresentEffectController : MonoBehaviour
{
	[SerializeField]
	private BaseAnimation animation_ = null;	//!< 演出アニメーション

	public bool is_end { get; private set; }

	public void StartEffectPlay()
	{
		is_end = false;
		gameObject.SetActive( true );
		animation_.setTimeAt( animation_.start_time );
		animation_.play();
		StartCoroutine( WaitEnd() );
	}

	IEnumerator WaitEnd()
	{
		yield return new WaitUntil( animation_.isEnd );
		gameObject.SetActive( false );
		is_end = true;
	}
}
