/*
 * Gives access to the map's serialized QuestAreaObj, the object that scrolls the area strip.
 */
using UnityEngine;

public class QuestMapObj : MonoBehaviour
{
	[SerializeField]
	private QuestAreaObj	area_	= null;		// エリアオブジェクト

	public QuestAreaObj	area	{get{return area_;}}
}
