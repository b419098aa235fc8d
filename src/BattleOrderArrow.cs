/*
 * Scrolls a looping row of arrow sprites leftward, wrapping each arrow back to the right once it
 * leaves the visible span.
 */
using UnityEngine;
using System.Collections.Generic;


public class BattleOrderArrow : MonoBehaviour {
	[SerializeField]
	Transform arrow_object_pref_;

	Vector3 start_pos_ = new Vector3 (864, 0, 0);
	[SerializeField]
	float speed_ = 5;

	int size_ = 288;

	List<Transform> arrow_list_ = new List<Transform>();


	void Start () {

		// 864 / 288 gives three arrows, placed at x 576, 288 and 0.
		for( int i = 0; i < start_pos_.x/size_; i++ ){
			Transform arrow = Transform.Instantiate( arrow_object_pref_ )as Transform;
			arrow.SetParent( this.transform ,false);
			arrow.localScale = Vector3.one;
			arrow.localPosition = start_pos_ + Vector3.left * (i+1) * size_;

			arrow_list_.Add(arrow);
		}

	}
	
	// Update is called once per frame
	void Update () {
		foreach ( Transform arrow in arrow_list_ ) {
			// A full 864-unit span takes speed_ seconds, so a larger speed_ means slower motion.
			arrow.localPosition -= start_pos_ * Time.deltaTime / speed_;
			// Past -size_, the arrow shifts right by a whole span so the row stays continuous.
			if( arrow.localPosition.x < -size_ ){
				arrow.localPosition += start_pos_;
			}
		}
	}
}
