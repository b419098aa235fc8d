namespace WebClient
{
	/// <summary>
	/// Called when a job's transfer fails; it gets the job, which can be sent again.
	/// </summary>
	public delegate void DelegateFailure(HttpJobParam job);
}
