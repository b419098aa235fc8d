/*
 * Keeps a static reference to the first Fade that wakes, reached through Fade.instance, which logs
 * an error and returns null when none exists.
 */
using UnityEngine;
using AssemblyCSharp;

public class Fade : FadeBase {

	private static Fade instance_ = null;

	public static Fade instance{
		get{ 
			if (instance_==null) {
				Debug.LogError("Not Fade instance !!");
			}
			return instance_;
		} 
	}

	void init()
	{
		if(instance_ == null){
			instance_ = this.gameObject.GetComponent<Fade>();
		}
	}

	void Awake()
	{
		init();
	}


}
