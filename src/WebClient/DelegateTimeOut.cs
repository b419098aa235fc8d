namespace WebClient
{
	/// <summary>
	/// Called when a job's transfer stalls past its retries; it gets the job, which can be sent again.
	/// </summary>
	public delegate void DelegateTimeOut(HttpJobParam job);
}
