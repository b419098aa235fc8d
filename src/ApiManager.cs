using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WebClient;

//--------------------------------------
/// <summary>
/// API通信の順番待ち.
/// Orders (the jobs of API calls) are sent one after another, in the order added, through one
/// HttpRequest; begin starts sending, killAllTask drops the orders and cuts the one running.
/// </summary>
//--------------------------------------
public class ApiManager : MonoBehaviour
{
	List<HttpJobParam>	order_list_		= new List<HttpJobParam>();	//!< 送信待ちのジョブ
	HttpRequest			http_request_	= null;						//!< 通信
	Coroutine			coroutine_		= null;						//!< 送信中のコルーチン

	public void AddOrder( HttpJobParam in_job )
	{
		order_list_.Add( in_job );
	}

	public void begin()
	{
		if( coroutine_ == null )
		{
			coroutine_ = StartCoroutine( OrderCoroutine() );
		}
	}

	public bool IsConnect()
	{
		return coroutine_ != null;
	}

	public void killAllTask()
	{
		order_list_.Clear();
		if( coroutine_ != null )
		{
			StopCoroutine( coroutine_ );
			coroutine_ = null;
		}
		if( http_request_ != null )
		{
			http_request_.ResetHttpRequest();
		}
	}

	IEnumerator OrderCoroutine()
	{
		if( http_request_ == null )
		{
			http_request_ = gameObject.AddComponent<HttpRequest>();
		}
		while( order_list_.Count > 0 )
		{
			HttpJobParam job = order_list_[ 0 ];
			order_list_.RemoveAt( 0 );

			// The job's address and its encrypted form, as a call's own Request makes them.
			job.url_ = WebConfig.SERVER_PATH + ( (ApiRequestBase)job.receive_ ).Path;
			job.setPostParameter();
			job.SetEncryptRequestParam();

			http_request_.ResetHttpRequest();
			http_request_.SetHttpJobParam( job );
			http_request_.Begin();
			yield return null;
			while( http_request_.IsConnect )
			{
				yield return null;
			}
		}
		coroutine_ = null;
	}
}
