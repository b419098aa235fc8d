/*
 * Spawns an icon from the Mission pool as a child of this object, offset to the left, and sets the
 * label; each SetData call spawns another icon.
 */
using UnityEngine;

public class PopEnemyData : MonoBehaviour {

	[SerializeField]	private GameObject	icon_;
	[SerializeField]	private UILabel		name_;

	public void SetData(){
		GameObject obj = null;
		UIPanel panel = null;

		name_.text = "enemy";

		obj = GameSystem.instance.pool_system.Spawn("Mission",icon_.transform,Vector3.zero,Quaternion.identity,null).gameObject;
		obj.transform.parent = this.transform;
		obj.transform.localPosition = new Vector3(-150,0,0);
		obj.transform.localScale = Vector3.one;

		panel = obj.GetComponent<UIPanel>();
		panel.depth = 42;

	}
	
}
