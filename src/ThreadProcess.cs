/*
 * One queued job for ThreadSystem. calc_ runs on the worker, then is_end_ is set and callback_
 * receives this job.
 */
using UnityEngine;

[System.Serializable]
public	class ThreadProcess
{
	public	bool			is_end_ = false;
	
	public	System.Action<ThreadProcess>	callback_;
	public	System.Action	calc_;

	public	ThreadProcess( System.Action in_calc , System.Action<ThreadProcess> in_callback )
	{
		is_end_ = false;
		calc_ = in_calc;
		callback_ = in_callback;
	}
}
