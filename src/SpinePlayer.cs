/*
 * Loads a Spine skeleton from an asset bundle, shows it through its own camera, plays a summon
 * cut-in over it, and then tears it down. Init starts loadCoroutine, which passes CreateSpine to
 * the asset loader as its callback. CreateSpine runs initCoroutine, which waits for the shared
 * shaders, instantiates the first GameObject asset, freezes it at timeScale 0 and turns the camera
 * on. BattleAnimePlay adds the cut-in and background and resumes playback. End plays the scale
 * animation, then destroys the objects and frees memory.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class SpinePlayer : MonoBehaviour
{
	public float spine_play_time = 0f;

	public  bool is_loading = false;
	public SkeletonAnimation bone;
	GameObject	spine_obj_;
	GameObject	bg_obj_;

	Animator play_animator_;

	[SerializeField]
	Camera spine_canmera_;
	[SerializeField]
	GameObject root_obj_;
	[SerializeField]
	GameObject bg_root_obj_;
	[SerializeField]
	GameObject front_root_obj_;

	[SerializeField]
	ScaleAnimation scale_anim_;

	public GameObject spine_obj
	{
		get
		{
			return spine_obj_;
		}
	}
	public GameObject root_obj
	{
		get
		{
			return root_obj_;
		}
	}
	public void Init(string path_name)
	{
		StartCoroutine(loadCoroutine(path_name));
	}

	IEnumerator loadCoroutine(string path_name)
	{
		// is_loading is cleared only at the end of initCoroutine, not when the load loop below
		// exits.
		is_loading = true;

		GameSystem game_system = GameSystem.instance;
		AssetsDataLoad.AssetsData data = new AssetsDataLoad.AssetsData();
		data.path = "AssetBundle/Battle/summons" + "/spine/";
		data.name = path_name;
		data.is_platform = true;
		data.callback = CreateSpine;
		StartCoroutine(game_system.assets_data_load.loadAsset(data));
		// Polls once per frame until the loader marks the request finished.
		while (true)
		{
			if (data.is_end){break;}
			yield return null;
		}
	}
	public void CreateSpine(AssetsDataLoad.AssetsData in_data)
	{
		StartCoroutine(initCoroutine(in_data));
	}
	public void End()
	{
		scale_anim_.reset();
		scale_anim_.play();
		StartCoroutine( end_col()  );
	}

	IEnumerator end_col()
	{
		while(!scale_anim_.isEnd() )
		{
			yield return null;
		}
			// Clears mainTexture on the shared materials so the textures lose their references
			// before UnloadUnusedAssets runs.
			ReleaseTextur(spine_obj_.transform);
			bone = null;
			Destroy(spine_obj_);
			Destroy(bg_obj_);
			bg_obj_ = null;

			spine_obj_ = null;
			spine_canmera_.enabled = false;

			// Destroy takes effect at the end of the frame, so waiting frames lets the objects go
			// before the unload and the GC pass.
			yield return null;
			yield return null;
			yield return null;
			Resources.UnloadUnusedAssets();
			yield return null;
			yield return null;
			yield return null;
			System.GC.Collect();

	}


	public void BattleAnimePlay(SummonResourcesParamClass anim_param)
	{
		play_animator_ = Instantiate(anim_param.bg_cutin_);
	    Transform tf_play = play_animator_.transform;
	    Utility.FindSetShader(tf_play);
	    tf_play.parent = front_root_obj_.transform;
		tf_play.localScale = Vector3.one;
		tf_play.localPosition = Vector3.zero;
		Utility.SetLayerAll(tf_play,LayerMask.NameToLayer("Spine"));
		play_animator_.gameObject.SetActive(true);


		bg_obj_ = Instantiate(anim_param.bg_cutin_back);
		Utility.FindSetShader(bg_obj_.transform);
		Utility.SetLayerAllChildren(bg_obj_.transform,LayerMask.NameToLayer("Spine"));
		bg_obj_.transform.parent = bg_root_obj_.transform;
		bg_obj_.transform.localScale = Vector3.one;


		// bone is set by initCoroutine, so this call needs loading to have finished, that is,
		// is_loading must be false.
		bone.timeScale = 1f;
		scale_anim_.reverse();
		GameSystem.instance.sound_ctrl.PlaySE ("se_bt_sub_123",false);
	}

	public void AnimeStop()
	{
		// Destroys the cut-in created in BattleAnimePlay; calling this twice would dereference the
		// null play_animator_.
		Destroy(play_animator_.gameObject);
		play_animator_ = null;
	}
	public IEnumerator initCoroutine(AssetsDataLoad.AssetsData in_data)
	{
		spine_play_time = 0f;
		scale_anim_.resetEnd();
		CharacterCommonResources 	common_resources 	= GameSystem.instance.common_resources;
		spine_canmera_.enabled = false;

		while(true)
		{
			if(common_resources.shadar_loaded)
			{
				break;
			}
			yield return null;
		}
		// Only the first GameObject in the loaded assets is used; any others are ignored.
		foreach (Object game_object in in_data.assets_list)
		{
			if (game_object is GameObject)
			{
				spine_obj_ = Instantiate(game_object as GameObject) as GameObject;
				spine_obj_.transform.parent = root_obj_.transform;
				spine_obj_.transform.localScale = Vector3.one;

				bone = spine_obj_.GetComponent<SkeletonAnimation>();
				break;
			}
		}

		yield return null;
		SetShader(spine_obj_.transform);
		spine_obj_.layer = LayerMask.NameToLayer("Spine");
		// The skeleton stays frozen until BattleAnimePlay sets timeScale back to 1.
		bone.timeScale = 0f;
		yield return null;

		spine_canmera_.enabled = true;
		is_loading = false;
		// spine_play_time ends as the longest animation duration; durations of 1.5 and 3.2 give
		// 3.2.
		foreach (var data in bone.SkeletonDataAsset.GetAnimationStateData().SkeletonData.Animations)
		{
					if(spine_play_time<data.Duration)
					{
						spine_play_time = data.Duration;
					}
		}

	}

	 /// <summary>
	 /// Walks the whole hierarchy depth first and clears the textures of every MeshRenderer it
	 /// finds.
	 /// </summary>
	 void ReleaseTextur(Transform trans)
	{
		var comps = trans.GetComponents<Component>();
		foreach (var c in comps)
		{
			if (c is MeshRenderer)
			{
				MeshRenderer meshrenderer = (c as MeshRenderer);
				foreach (Material material in meshrenderer.sharedMaterials)
				{
					material.mainTexture = null;
				}
			}
		}
		foreach (Transform t in trans)
		{
			ReleaseTextur(t);
		}
	}
	private void SetShader(Transform trans)
	{
	}

}
