using System.Collections.Generic;
using UnityEngine;
using System.Threading;
using System;

public class ThreadSystem : MonoBehaviour 
{
	Thread				thread_ = null;
	List< ThreadProcess >	process_list_ = new List< ThreadProcess >();
	UnityEngine.Object sync_obj_ = new UnityEngine.Object();


	//初期化
	void Awake () 
	{
		// Jobs run one at a time, in the order they were added, on this single background thread.
		thread_ = new Thread( this.ThreadCatch );
		thread_.IsBackground = true;
		thread_.Start();
	}
	
	void OnApplicationQuit()
	{
		// Stops the endless worker loop at its next sleep; the resulting ThreadInterruptedException is
		// filtered out in ThreadCatch.
		thread_.Interrupt();
	}


	void ThreadCatch()
	{
		try
		{
			ThreadWork();
		}
		catch( Exception ex )
		{
			// Any other exception, for example one thrown by a job's callback_, ends the worker, and
			// no later job will run.
			if ( ( ex is ThreadAbortException || ex is ThreadInterruptedException ) == false )
			{
				Debug.LogError( "Unexpected Death: " + ex.ToString() );
			}
		}
	}

	void ThreadWork()
	{
		while( true )
		{
			// Sleep(0) only yields the processor, so an empty queue keeps this loop spinning.
			Thread.Sleep(0);

			if ( process_list_.Count <= 0 )
				continue;

			ThreadProcess thread_process = null;
			lock( sync_obj_ )
			{
				// Only the head job is taken, which keeps jobs in order. It stays in the list
				// until it has finished.
				thread_process = process_list_[0];
			}

			if ( thread_process.is_end_ == false )
			{
				try
				{
					thread_process.calc_();
				}
				catch( Exception ex ) when ( ( ex is ThreadAbortException || ex is ThreadInterruptedException ) == false )
				{
					Debug.LogError( "Process Failed: " + ex.ToString() );
				}
				thread_process.is_end_ = true;
				if( thread_process.callback_ != null )
				{
					thread_process.callback_( thread_process );
				}

				//削除
				lock( sync_obj_ )
				{
					// Removed only after the callback has run, so a job counts as pending until
					// its handle reports the end.
					process_list_.Remove( thread_process );
					thread_process = null;
				}
			}
		}
	}



	//プロセス登録
	public void EntryProcess( System.Action in_calc , System.Action<ThreadProcess> in_callback = null )
	{
		lock( sync_obj_ )
		{
			ThreadProcess  new_process = new ThreadProcess( in_calc , in_callback );
			process_list_.Add( new_process );
		}
	}	


	public void EntryProcess( ThreadProcess in_process )
	{
		lock( sync_obj_ )
		{
			process_list_.Add( in_process );
		}
	}	

}
