/*
 * Debug harness for the thread system. Pressing R queues a job that saves version data with no
 * callback, and pressing S queues the same job with a callback that logs. A label shows the
 * running time on each GUI pass, so stalls on the main thread are visible.
 */
using System;
using UnityEngine;

public class ThreadCtrl : MonoBehaviour
{
	[SerializeField] private ThreadSystem thread_system_ = null;

	private static Action<ThreadProcess> dep;

	public void Calc()
	{
		GameSystem system = GameSystem.instance;
		system.version_data_ctrl.SaveData();
	}

	// Use this for initialization
	void Awake()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown (KeyCode.R)) {
			thread_system_.EntryProcess(Calc, null);
		}
		if (Input.GetKeyDown (KeyCode.S)) {
			thread_system_.EntryProcess(Calc, (ThreadProcess in_thread_process) => { Debug.Log("call back called."); });
		}
	}

	void OnGUI()
	{
		GUIStyle style = new GUIStyle();
		GUIStyleState styleState = new GUIStyleState();
		Color backup = GUI.backgroundColor;
		// Draws white text on a translucent black background, and the previous background color is
		// restored afterwards.
		GUI.backgroundColor = new Color(0, 0, 0, 0.5f);
		styleState.background = Texture2D.whiteTexture;
		styleState.textColor = Color.white;
		style.normal = styleState;
		GUI.Label( new Rect( 100, 100, 100, 20 ), Time.realtimeSinceStartup.ToString( "0.00000" ), style );
		GUI.backgroundColor = backup;
	}

}
