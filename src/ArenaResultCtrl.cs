/*
 * Shows the result frame and keeps flags for open and close progress and for whether the player
 * has pressed. It also sets the win or lose title. The state machine calls init, then open, polls
 * is_open and is_push, and finally calls close and polls is_close.
 */
using UnityEngine;
using System.Collections;

public class ArenaResultCtrl : MonoBehaviour
{
	#region プロパティ
	#endregion

	#region プロパティ
	//開いたかのフラグ
	bool is_open_ = false;
	
	//閉じたかのフラグ
	bool is_close_ = false;

	bool is_push_ = false;
	
	//戻りたい位置を記憶する
	Transform back_ground_tr_;
	#endregion
	
	#region メンバ変数
	//メンバ変数
	[SerializeField]
	private GameObject body_;
	
	[SerializeField]
	private ScaleAnimation scale_anime_;

	[SerializeField] private GameObject title_win_obj_;
	[SerializeField] private GameObject title_lose_obj_;

	#endregion
	#region C#プロパティ

	public bool is_open{get { return is_open_; }}
	public bool is_close{get { return is_close_; }}
	public bool is_push{ get { return is_push_; } set { is_push_ = value; } }
	
	public Transform back_ground_tr{ get { return back_ground_tr_; } set { back_ground_tr_ = value; } }
	#endregion

	void Start()
	{
		body_.SetActive (false);
	}
	#region コルーチン
	/// <summary>
	/// Everything here runs before the first yield, and StartCoroutine executes a coroutine up to
	/// its first yield immediately. So is_open is already true when open() returns. A new open also
	/// clears any earlier push.
	/// </summary>
	private IEnumerator openCoroutine()
	{
		is_open_ = false;

		is_push_ = false;
		
	    body_.SetActive (true);
		
		
		//開けた
		is_open_ = true;
		
		yield return null;
	}
	
	//Cubeを閉じる
	private IEnumerator closeCoroutine()
	{
		//閉じてない
		is_close_ = false;

		//閉じた
		is_close_ = true;
		
		
		yield return null;
	}

	#endregion
	#region 関数
	//開く
	public void open()
	{
		StartCoroutine(openCoroutine());
	}
	
	//閉じる
	public void close()
	{
		StartCoroutine(closeCoroutine());
	}
	/// <summary>
	/// Sets the flag that the play state polls. It stays true until that state or a later open
	/// clears it.
	/// </summary>
	public void push()
	{
		is_push_ = true;
	}
	#region データ初期化
	//データ初期化
	public void init()
	{
		GameSystem game_system = GameSystem.instance;
		BattleDataSystem battle_data_system = game_system.data_system.battle_data_system;
		BattleDataSystem.BattleResult br = battle_data_system.battle_result;
		// Only kCLEAR counts as a win. kNONE, kRETIRE, kDEADPARTY and any other value show the
		// lose title.
		bool win = true;
		switch(br.result)
		{
		case BattleDataSystem.BATTLE_RESULT.kNONE:{ win = false; }break;
		case BattleDataSystem.BATTLE_RESULT.kCLEAR:{ win = true; }break;
		case BattleDataSystem.BATTLE_RESULT.kRETIRE:{ win = false; }break;
		case BattleDataSystem.BATTLE_RESULT.kDEADPARTY:{ win = false; }break;
		default:{win = false;}break;
		}

		if(win)
		{
			title_win_obj_.SetActive(true);
			title_lose_obj_.SetActive(false);
		}
		else
		{
			title_lose_obj_.SetActive(true);
			title_win_obj_.SetActive(false);
		}
	}
	#endregion
	#endregion
}
