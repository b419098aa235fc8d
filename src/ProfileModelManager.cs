/*
 * Loads and removes the profile character model through a CharacterResourcesManager, which Awake
 * adds to model_object when none is assigned. LoadCostume starts a coroutine that initializes the
 * character, turns its head toward the camera and then reports true. DespawnModel stops a load
 * still in progress before despawning.
 */
using UnityEngine;
using System;
using System.Collections;

public class ProfileModelManager : MonoBehaviour
{
	public bool isLoading = false;
	private IEnumerator load_coroutine_;

	[SerializeField]
	private CharacterResourcesManager resources_manager;
	[SerializeField]
	private GameObject model_object;
	[SerializeField]
	private Camera HeadlockTargetCamera;

	void Awake()
	{
		if(resources_manager == null)
		{
			resources_manager = model_object.AddComponent<CharacterResourcesManager>();
		}
	}

	void Start () {
	}

	public void LoadCostume(int id , Action<bool> cb)
	{
		isLoading = true;
		// Only the latest coroutine is kept, so DespawnModel can stop just that one.
		load_coroutine_ = CreateCostume(id, cb);
		StartCoroutine(load_coroutine_);
	}

	private IEnumerator CreateCostume(int character_id, Action<bool> cb)
	{
		yield return StartCoroutine( resources_manager.loadCoroutine(character_id, CharacterResourcesManager.ControlType.Normal) );
		resources_manager.CharacterInitialize(CharacterResourcesManager.ControlType.Normal, true, false);
		resources_manager.HeadLook(HeadlockTargetCamera.transform);
		yield return null;
		isLoading = false;
		cb(true);
	}

	public IEnumerator DespawnModel()
	{
		if(load_coroutine_ != null)
		{
			StopCoroutine(load_coroutine_);
			load_coroutine_ = null;
		}
		resources_manager.CharacterDespawn();

		yield break;
	}
}
