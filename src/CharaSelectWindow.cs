/*
 * Stores the left and right button callbacks for a character selection board and forwards button
 * presses to them. SetCallBack gives one selection callback to every MenuSelectUnit in the board
 * list. ExecuteInEditMode also runs the component in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CharaSelectWindow : MonoBehaviour
{
	public PiyoLeftCallBack call_back_left_;				//左ボタンのコールバック
	public PiyoRightCallBack call_back_right_;				//右ボタンのコールバック
	public Vector2 scale_ = new Vector2();					//盤面の大きさ
	[SerializeField]public MenuSelectUnit[] board_coordinate_list_ = new MenuSelectUnit[28];
	
//左ボタンのコールバックを設定
	public void SetCallBackLeft( PiyoLeftCallBack call_back )
	{
		call_back_left_ = call_back;
	}
//右ボタンのコールバックを設定
	public void SetCallBackRight( PiyoRightCallBack call_back )
	{
		call_back_right_ = call_back;
	}

	//RightButtonを押したときに実行
	public void PushRightButton()
	{
		// Invoking an unset delegate throws, so SetCallBackRight must run first. The same holds
		// for the left button.
		call_back_right_.Invoke();
	}
//LeftButtonを押したときに実行
	public void PushLeftButton()
	{
		call_back_left_.Invoke();
	}


	// Use this for initialization
	void Start ()
	{
	}
	public void SetCallBack(SelectUnitCallBack func)
	{
		// Every unit in the list gets the same func.
		foreach( MenuSelectUnit unit in board_coordinate_list_ )
		{
			unit.SetCallBack( func );
		}
	}
}
