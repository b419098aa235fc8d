// Stand-in for the Easy Movie Texture player (MediaPlayerCtrl): a movie is ready once named and, its length unknown here, ends as soon as it plays.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_STATE
	{
		NOT_READY,
		READY,
		END,
		PLAYING,
		PAUSED,
		STOPPED,
		ERROR,
	}

	string file_name_ = string.Empty;
	MEDIAPLAYER_STATE state_ = MEDIAPLAYER_STATE.NOT_READY;

	public string m_strFileName
	{
		get { return file_name_; }
		set
		{
			file_name_ = value;
			state_ = string.IsNullOrEmpty(value) ? MEDIAPLAYER_STATE.NOT_READY : MEDIAPLAYER_STATE.READY;
		}
	}

	public MEDIAPLAYER_STATE CurrentState { get { return state_; } }

	public void Play()
	{
		state_ = MEDIAPLAYER_STATE.END;
	}

	public void Stop()
	{
		state_ = MEDIAPLAYER_STATE.STOPPED;
	}
}
