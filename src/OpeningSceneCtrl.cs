/*
 * Exposes the scene's serialized MovieCtrl, which the opening movie state loads and plays.
 */
using UnityEngine;

public class OpeningSceneCtrl : MonoBehaviour
{
	[SerializeField]
	private MovieCtrl movie_ctrl_ = null;

	public MovieCtrl movie_ctrl{get{return movie_ctrl_;}}

	// 初期化
	void Awake()
	{
		
		return;
	}

	// 開始時
	void Start()
	{
		
		return;
	}
}
