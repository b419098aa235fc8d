/*
 * Loads the HomeMain prefab asynchronously, parents the instance under this object and exposes its
 * HomeMain component. home_instance stays null until loading ends, and the tutorial is notified
 * only afterwards.
 */
using UnityEngine;
using System.Collections;

public class HomeScene : MonoBehaviour {

	string main_path_ = "Prefabs/Home/HomeMain";

	public HomeMain home_instance {
		get;
		private set;
	}

	void Start () {
		StartCoroutine( HomeMainLoad() );
	}

	IEnumerator HomeMainLoad(){
		ResourceRequest req = Resources.LoadAsync( main_path_ );
		while (!req.isDone) {
			yield return null;
		}
		GameObject main = GameObject.Instantiate(req.asset as GameObject);
		// Copying the asset name drops the "(Clone)" suffix that Unity adds to instantiated
		// objects.
		main.name = req.asset.name;
		main.transform.SetParent( transform );
		home_instance = main.GetComponent<HomeMain>();
		// チュートリアルコール
		GameSystem.instance.tutorial_system.Call_OnCommunicationEnded( typeof(HomeScene).Name );
	}
}
