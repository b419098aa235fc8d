/*
 * Holds a single copy of a dragged object as its child icon and replaces any earlier copy.
 */
using UnityEngine;

public class DragDropSaucer : MonoBehaviour
{
    private Transform   icon_obj_;

	public void SetIcon( GameObject draggedObject ) {
		GameObject	cloned = Instantiate( draggedObject ) as GameObject;
		
		Reset();
		
		icon_obj_ = cloned.transform;
		icon_obj_.parent = gameObject.transform;
		icon_obj_.localScale = new Vector3( 1, 1, 1 );
		icon_obj_.localPosition = new Vector3( 0, 0, 0 );
		
		// The copy's BoxCollider is switched back on so it can take input, so the dragged object
		// must carry a BoxCollider.
		icon_obj_.GetComponent<BoxCollider>().enabled = true;
	}
	
	public void    Reset() {
		if ( icon_obj_ != null ) {
			Destroy( icon_obj_.gameObject );
		}
	}
}
