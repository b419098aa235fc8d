/*
 * Shows the boss arena result panel and exposes its progress as flags that the result state
 * machine polls each frame. open and close run one-frame coroutines that set is_open and is_close,
 * push records a tap in is_push, and init picks the win or lose title from the stored battle
 * result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class BossArenaResultCtrl : MonoBehaviour {
	
	bool is_open_ = false;
	public bool is_open { get { return is_open_; } }

	bool is_close_ = false;
	public bool is_close { get { return is_close_; } }

	bool is_push_ = false;
	public bool is_push { get { return is_push_; } set { is_push_ = value; } }

	Transform back_ground_tr_ = null;
	public Transform back_ground_tr { get { return back_ground_tr_; } set { back_ground_tr_ = value; } }

	[SerializeField]
	GameObject body_ = null;
	[SerializeField]
	ScaleAnimation scale_anime_ = null;
	[SerializeField]
	GameObject title_win_obj_ = null;
	[SerializeField]
	GameObject title_lose_obj_ = null;

	void Start () {
		// The panel stays hidden until open is called.
		body_.SetActive( false );
	}

        IEnumerator openCoroutine() {

		is_open_ = false;
		// A tap left over from earlier is discarded when the panel opens.
		is_push_ = false;

		body_.SetActive( true );

		is_open_ = true;

		yield return null;
	}

	IEnumerator closeCoroutine() {

		is_close_ = false;

		// close() returns with is_close already true, because StartCoroutine runs the body up to
		// its first yield at once.
		is_close_ = true;

		yield return null;
	}

	public void open() {
		StartCoroutine( openCoroutine() );
	}

	public void close() {
		StartCoroutine( closeCoroutine() );
	}

	public void push() {
		is_push_ = true;
	}

	public void init(){
		GameSystem game_system = GameSystem.instance;
		BattleDataSystem.BattleResult param = game_system.data_system.battle_data_system.battle_result;
		// Only kCLEAR counts as a win; kNONE, kRETIRE, kDEADPARTY and any other value show the
		// lose title.
		bool result_is_clear = true;
		switch( param.result ){
		      case BattleDataSystem.BATTLE_RESULT.kNONE:
				    result_is_clear = false;
				    break;
	              case BattleDataSystem.BATTLE_RESULT.kCLEAR:
					    result_is_clear = true;
			              break;
	              case BattleDataSystem.BATTLE_RESULT.kRETIRE:
					    result_is_clear = false;
			              break;
	              case BattleDataSystem.BATTLE_RESULT.kDEADPARTY:
					    result_is_clear = false;
					    break;
	              default:
					    result_is_clear = false;
					    break;
		}
		//勝利 敗北表示
		if( result_is_clear ){
		      title_win_obj_.SetActive( true );
		      title_lose_obj_.SetActive( false );
		}else{
		      title_lose_obj_.SetActive( true );
		      title_win_obj_.SetActive( false );
		}
	}
}
