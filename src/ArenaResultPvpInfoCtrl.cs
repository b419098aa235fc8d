/*
 * Animates one result plate in and out and exposes its progress as flags that callers poll each
 * frame. open shows the body and plays the transition forward; close plays it in reverse and then
 * hides the body. Each flag turns true only once its step has finished. wait ends either on a push
 * or after a timeout. Init puts the plate back to hidden with its animation reset.
 */
using UnityEngine;
using System.Collections;

public class ArenaResultPvpInfoCtrl : MonoBehaviour
{
	#region プロパティ

	public bool is_open{get { return is_open_; }}
	public bool is_close{get { return is_close_; }}
	public bool is_play{get { return is_play_; }}
	public bool is_wait{get { return is_wait_; }}
	public bool is_stop{get { return is_stop_; }}
	public bool is_end{get { return is_end_; }}
	#endregion

	#region メンバ変数
	private bool is_push_wait_ = false;//時間経過でプッシュされた事にするフラグ
	private bool is_open_ = false;//開いたかのフラグ
	private bool is_close_ = false;//閉じたかのフラグ
	private bool is_play_ = false;//ゲームが始まる時に使う
	private bool is_wait_ = false;//時間が経過した時に使う
	private bool is_stop_ = false;//プレビューで使う次の動き
	private bool is_end_ = false;//演出が完全に終わった時に使う
	private bool is_push_ = false;

	System.Collections.IEnumerator pushWaitEnumerator_ = null;

	[SerializeField]
	private GameObject body_;
	
	[SerializeField]
	private TransAnimation trans_anime_;

	#endregion

	#region コルーチン

	//Cubeを開く
	private IEnumerator openCoroutine()
	{
		//開いてない
		is_open_ = false;
		
		//Cubeのアクティブを入れて表示する
		body_.SetActive(true);
		
		//アニメーション再生
		trans_anime_.play();
		
		//アニメーションが終わったら
		while(true)
		{
			// is_open stays false until the forward transition reports its end, so pollers wait
			// out the whole animation.
			if(trans_anime_.isEnd())
			{
				break;
			}
			yield return null;
		}
		//開けた
		is_open_ = true;
		
		yield return null;
	}
	
	//Cubeを閉じる
	private IEnumerator closeCoroutine()
	{
		//閉じてない
		is_close_ = false;
		
		//アニメーション再生
		trans_anime_.reverse();
		
		//アニメーションが終わったら
		while(true)
		{
			if(trans_anime_.isEnd())
			{
				break;
			}
			yield return null;
		}
		
		//Cubeを
		body_.SetActive(false);
		
		//閉じた
		is_close_ = true;
		
		yield return null;
	}
	
	private IEnumerator playCoroutine()
	{
		is_play_ = false;
		
		is_play_ = true;
		yield return null;
	}
	
	/// <summary>
	/// Raises is_push_wait_ after in_wait seconds of scaled time, which waitCoroutine treats the
	/// same as a push.
	/// </summary>
	private IEnumerator pushWaitCoroutine(float in_wait)
	{
		is_push_wait_ = false;
		
		yield return new WaitForSeconds(in_wait);

		is_push_wait_ = true;
	}

	private IEnumerator waitCoroutine(float in_wait)
	{
		is_wait_ = false;
		
		is_push_ = false;
	
		pushWaitEnumerator_ = pushWaitCoroutine(in_wait);
		StartCoroutine(pushWaitEnumerator_);

		//ボタンでプッシュ or 時間経過を待つ
		while(true)
		{
			// Whichever comes first ends the wait. With wait(3f), a push at 1 second ends it then,
			// and the timer is stopped so it cannot fire later; with no push, the wait ends at 3
			// seconds.
			if(is_push_ || is_push_wait_ == true)
			{
				//Pushをfalseにして
				is_push_ = false;
				
					if(pushWaitEnumerator_ !=null)
					{
						StopCoroutine(pushWaitEnumerator_);
						pushWaitEnumerator_ = null;
					}
				
				break;
			}
			
			yield return null;
		}
		
		//Waitフラグを立てて
		is_wait_ = true;
		
		yield return null;
	}
	
	private IEnumerator stopCoroutine()
	{
		is_stop_ = false;
		
		//何かするならここを書き換える
		
		is_stop_ = true;
		
		yield return null;
	}
	
	private IEnumerator endCoroutine()
	{
		is_end_ = false;
		
		//何かするならここを書き換える
		
		is_end_ = true;
		
		yield return null;
	}
	#endregion

	#region 関数
	//初期化
	public void Init()
	{
		body_.SetActive (false);
		trans_anime_.reset ();
	}
	//開く
	public void open()
	{
		StartCoroutine(openCoroutine());
	}
	
	//閉じる
	public void close()
	{
		StartCoroutine(closeCoroutine());
	}
	
	public void play()
	{
		StartCoroutine(playCoroutine());
	}
	
	public void wait(float in_wait)
	{
		StartCoroutine(waitCoroutine(in_wait));
	}
	
	public void stop()
	{
		StartCoroutine(stopCoroutine());
	}
	
	public void end()
	{
		StartCoroutine(endCoroutine());
	}
	
	public void push()
	{
		is_push_ = true;
	}
	#endregion
}
