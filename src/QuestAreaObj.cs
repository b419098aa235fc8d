/*
 * Scrolls a child object named body along its local x axis in an endless loop, and gathers every
 * descendant whose name contains "area" into a name-sorted list. Awake collects and sorts that
 * list and looks up body. Start begins reverse scrolling only when at least one area was found.
 * play and reverse each start a new endless coroutine, and neither stops one already running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestAreaObj : MonoBehaviour
{
	private float speed_ = 0.15f;
	private float length_ = 15.6f;
	[SerializeField]
	private GameObject body_ = null;
	[SerializeField]
	private List<GameObject> area_list_  = new List<GameObject>();

	public List<GameObject>	area_list		{get{return area_list_;}}
	public float			speed			{get{return speed_;}set{speed_=value;}}
	public float			length			{get{return length_;}set{length_=value;}}

	// Awake
	void Awake()
	{
		// エリアを検索する
		SearchArea(transform);

		// 名前順に並びかえ
		area_list_.Sort((obj1,obj2) => string.Compare(obj1.name,obj2.name));

		// Replaces any serialized body_ with the direct child named body; if no such child exists,
		// the gameObject access throws a NullReferenceException.
		body_ = transform.FindChild("body").gameObject;
	}

	// Start
	void Start()
	{
		if(area_list_.Count>0)
		{
			reverse();
		}
	}

	//---------
	// エリアオブジェクトを検索して格納
	private void SearchArea(Transform trans)
	{
		// 名前にareaが入っているものを格納する
		if(trans.gameObject.name.Contains("area"))
			area_list_.Add(trans.gameObject);

		// Searches depth-first and also tests the starting transform, so this object is included
		// if its own name contains "area".
		foreach(Transform child in trans)
		{
			SearchArea(child);
		}
	}

	//---------
	// 再生
	private IEnumerator playCoroutine()
	{
		float pos = 0.0f;
		while(true)
		{
			pos += speed_ * Time.timeScale;
			// Advances by speed_ times Time.timeScale each frame, not by deltaTime, and wraps past
			// length_. For example, 15.55 + 0.15 = 15.70 is greater than 15.6, which gives 0.10.
			pos = (pos>length_)?pos-length_:pos;
			body_.transform.localPosition = new Vector3(pos,0.0f,0.0f);
			yield return null;
		}
	}

	//---------
	// 逆再生
	private IEnumerator reverseCoroutine()
	{
		float pos = 0.0f;
		while(true)
		{
			pos -= speed_ * Time.timeScale;
			// Going below zero jumps straight to length_ instead of carrying the remainder. For
			// example, 0.10 - 0.15 = -0.05 becomes 15.6.
			pos = (pos<0)?length_:pos;
			body_.transform.localPosition = new Vector3(pos,0.0f,0.0f);
			yield return null;
		}
	}

	//---------
	// 再生
	public void play()
	{
		StartCoroutine(playCoroutine());
	}

	//---------
	// 逆再生
	public void reverse()
	{
		StartCoroutine(reverseCoroutine());
	}

}
