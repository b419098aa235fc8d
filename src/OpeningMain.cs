/*
 * Scene root that holds the serialized OpeningSceneCtrl, through which the opening states reach
 * the movie player.
 */
using UnityEngine;

public class OpeningMain : MonoBehaviour
{
	[SerializeField]
	private OpeningSceneCtrl opening_scene_ctrl_ = null;

	public OpeningSceneCtrl opening_scene_ctrl{get{return opening_scene_ctrl_;} }

	// 初期化
	void Awake()
	{

	}

	// Use this for initialization
	void Start()
	{

	}
}
