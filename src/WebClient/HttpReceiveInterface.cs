using UnityEngine;

namespace WebClient
{
	/// <summary>
	/// What HttpRequest reports a job's end to: the answer text to decode, then Success, or Failure or TimeOut.
	/// </summary>
	public interface HttpReceiveInterface
	{
		void decode(string text);
		bool isDecoding();
		void setJsonData();
		void Success(WWW www);
		void Failure(WWW www);
		void TimeOut();
	}
}
