/*
 * Drives facial expressions from three float fields that can be animated. On each LateUpdate it
 * floors the eyebrow, eye and mouth values. When a floored value changes, it asks ctrl_ to
 * cross-fade to it over cross_fade_time.
 */
using UnityEngine;

public class FaceControl : MonoBehaviour
{
	/*
	 * パブリック変数
	 */
	
	public float eyebrow_id = 0F;
	public float eye_id = 0F;
	public float mouth_id = 0F;
	
	
	/*
	 * プライベート変数
	 */
	
	[SerializeField] MotionControlBase ctrl_;
	/// <summary>
	/// These start at 0, so a field left at 0 triggers no cross-fade until its value changes.
	/// </summary>
	int current_eyebrow_id;					// フェイシャルＩＤ(現在)
	int current_eye_id;						// フェイシャルＩＤ(現在)
	int current_mouth_id;					// フェイシャルＩＤ(現在)
	float cross_fade_time = 3.0F;
	
	
	/*
	 * プロパティ
	 */
	public MotionControlBase ctrl{
		set{
			this.ctrl_ = value;
		}
	}
	
	
	void LateUpdate()
	{
		FacialUpdate();
	}
	
	
	void FacialUpdate()
	{
		int id;
		
		id = Mathf.FloorToInt( this.eyebrow_id );
		if( id != this.current_eyebrow_id )
		{
			this.current_eyebrow_id = id;
			// Face ids are offset by part: eyes from 100, eyebrows from 200 and mouths from 300.
			// For example, eyebrow_id 2.7 requests 202.
			ctrl_.FaceCrossFade( 200+this.current_eyebrow_id, cross_fade_time );
		}
		
		id = Mathf.FloorToInt( this.eye_id );
		if( id != this.current_eye_id )
		{
			this.current_eye_id = id;
			ctrl_.FaceCrossFade( 100+this.current_eye_id, cross_fade_time );
		}
		
		id = Mathf.FloorToInt( this.mouth_id );
		if( id != this.current_mouth_id )
		{
			this.current_mouth_id = id;
			ctrl_.FaceCrossFade( 300+this.current_mouth_id, this.cross_fade_time );
		}
	}
}
