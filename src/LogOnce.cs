/*
 * Logs a message as an error only the first time its key is seen, because HashSet.Add returns
 * false for a known key. Launch keys last as long as the component. Reset clears only the login
 * set, so InEveryLogin keys can log again.
 */
using System.Collections.Generic;
using UnityEngine;

public class LogOnce : MonoBehaviour
{
    private HashSet<int> keys_once_every_launch = new HashSet<int>();
    private HashSet<int> keys_once_every_login = new HashSet<int>();

    /// <summary>
    /// アプリケーションを開始して最初に読んだ時のみログに出す。
    /// </summary>
    /// <param name="log_key">タイプごとのキー</param>
    /// <param name="log_message">処理したいメッセージ</param>
    public void InEveryLaunch( int log_key, string log_message )
    {
        if (keys_once_every_launch.Add(log_key)) 
        {
            Utility.ForceLogError(log_message);
        }
    }

    public void InEveryLogin( int log_key, string log_message )
    {
        if (keys_once_every_login.Add(log_key)) 
        {
            Utility.ForceLogError(log_message);
        }
    }

    public void Reset()
    {
        keys_once_every_login.Clear();
    }
}
