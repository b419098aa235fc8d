/*
 * Wraps Unity's Social API to authenticate the local user, open the leaderboard UI and post a
 * score to the leaderboard with id "score", logging each result after passing the text through
 * Red().
 */
using UnityEngine;
using tm.Extensions;

public class GameCenter
{
	static System.Action<bool> ddk;
    
  	public void Authenticate()
	{
		Social.localUser.Authenticate(ProcessAuthentication);
	}
	
	void ProcessAuthentication(bool success)
	{
		if (success) {
       		string temp = "Authenticated Success!!";
			Debug.Log(temp.Red());
		} else {
			string temp = "Authenticated Failed!!";
			Debug.Log(temp.Red());
		}
	}
    	public void ShowLeaderboardUI()
	{
		Social.ShowLeaderboardUI();
	}

    	public void ReportScore(long score)
	{
        string leaderboardID = "score";

	    string temp_1 = "ReportScore:"+score.ToString();
		Debug.Log(temp_1.Red());


		// The result is only logged; nothing retries a failed report.
		Social.ReportScore( score, leaderboardID, (bool success) => {
            string temp_2 = success ? "ReportScore Succsess!!" : "ReportScore Failed!!";
            Debug.Log(temp_2.Red());

		});
	}
}
