/*
 * Holds one character icon in an arrangement menu. SetChara stores the id and shows its icon, and
 * PushIcon passes this instance to the callback given by SetCallBack. The rotate methods turn a
 * separate dummy object around Z.
 */
using UnityEngine;

public class ArrangeCharaIcon : MonoBehaviour
{
	[SerializeField]public MenuCommonIcon sprite_;				//スプライトコンポーネント
	[SerializeField] GameObject sprite_select_;					//選択状態のスプライトオブジェクト
	[SerializeField] GameObject dummy_;							//確定時に回転するダミー
	protected ArrangeCharaCallBack call_back_;					//コールバック
	
	[SerializeField]public int chara_id_;

	//キャラを設定
	public void SetChara( int num )
	{
		chara_id_ = num;
		sprite_.SetIcon( num ,false);
	}
	
	//コールバックを設定
	public void SetCallBack( ArrangeCharaCallBack call_back )
	{
		call_back_ = call_back;
	}
	
	//アイコンが押された
	public void PushIcon()
	{
		// SetCallBack must run first. The receiver gets this icon, so it can read chara_id_.
		call_back_( this );
	}
	
	//アクティヴを設定
	virtual public void SetActive( bool in_active )
	{
		sprite_select_.gameObject.SetActive( in_active );
	}
	
	//回転を設定
	public void SetRotate( float rotate )
	{
		// The angle is negated, so SetRotate(90) sets Z to -90.
		dummy_.transform.eulerAngles = new Vector3(0,0,-rotate);
	}
	
	//左に回転
	public void RotateLeft()
	{
		// Adds 45 degrees to the current Z angle, so eight presses make a full turn. RotateRight
		// subtracts the same step.
		dummy_.transform.eulerAngles = new Vector3(0,0,(float)45 + dummy_.transform.eulerAngles.z);
	}
	
	//右に回転
	public void RotateRight()
	{
		dummy_.transform.eulerAngles = new Vector3(0,0,(float)-45 + dummy_.transform.eulerAngles.z);
	}
}
