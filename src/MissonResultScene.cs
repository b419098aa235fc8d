/*
 * Runs the end-of-mission result sequence as a coroutine and then records which menu should come
 * next. play starts the coroutine. The coroutine steps the result panel owned by QuestResultMain
 * through open, play, a one-second wait and close. It then either shows the pay panel or records a
 * loss. Each step polls a controller flag once per frame. It then requests user data and the
 * inventory in turn. Only after both requests finish does it set next_scene and raise is_end, so
 * callers should poll is_end before reading next_scene.
 */
using UnityEngine;
using System.Collections;

public class MissonResultScene : MonoBehaviour {
    [SerializeField]
    private QuestResultMain quest_result_main_;

    /// <summary>
    /// This is false while the sequence runs. It becomes true only after both server requests
    /// finish and next_scene_ holds its final value.
    /// </summary>
    private bool is_end_ = false;

    private string next_scene_ = string.Empty;

    /// <summary>
    /// Each request object is created once per component and reused by every run of the coroutine.
    /// </summary>
    private getUserDataAPI get_user_data_API_ = new getUserDataAPI();
    private getAllInventoryAPI getAllInventoryAPI_ = new getAllInventoryAPI();

    public string next_scene
    {
        get { return next_scene_; }
        set { next_scene_ = value; }
    }

    public bool is_end
    {
        get { return is_end_; }
    }

    public void Init(bool is_quest)
    {
	}

    private IEnumerator playCoroutine()
    {
        // This is cleared at the start so that a second call to play reports unfinished until that
        // run completes.
        is_end_ = false;
        GameSystem game_system = GameSystem.instance;

        bool is_lost = false;

		MissionResultCtrl mission_result_ctrl = quest_result_main_.mission_result_ctrl;
        mission_result_ctrl.open();
        while (true)
        {
            if (mission_result_ctrl.is_open)
            {
                break;
            }
            yield return null;
        }
		yield return null;

        mission_result_ctrl.play();
        while (true)
        {
            if (!mission_result_ctrl.is_play)
            {
                break;
            }
            yield return null;
        }
		yield return null;

        mission_result_ctrl.wait(1.0f);
        while (true)
        {
            if (mission_result_ctrl.is_wait)
            {
                break;
            }
            yield return null;
        }
		yield return null;

        mission_result_ctrl.close();
        while (true)
        {
            if (mission_result_ctrl.is_close)
            {
                break;
            }
            yield return null;
        }
		yield return null;

        BattleDataSystem.BattleResult battle_result = game_system.data_system.battle_data_system.battle_result;
        // A non-empty no-death reward list shows the pay panel with a three-second wait and skips
        // the loss check. In that case is_lost stays false and the flow ends on Menu_Mission
        // whatever battle_result holds.
        if (GameSystem.instance.data_system.quest_data_system.result_data.nodeath_reward.Count != 0)
		{
			MissionPayCtrl mission_pay_ctrl = quest_result_main_.mission_pay_ctrl;
			mission_pay_ctrl.open();
			while(true)
			{
				if(mission_pay_ctrl.is_open)
				{
					break;
				}
				yield return null;
			}
			yield return null;
			
			mission_pay_ctrl.play();
			while(true)
			{
				if(mission_pay_ctrl.is_play)
				{
					break;
				}
				yield return null;
			}
			yield return null;
			
			mission_pay_ctrl.wait(3.0f);
			while(true)
			{
				if(mission_pay_ctrl.is_wait)
				{
					break;
				}
				yield return null;
			}
			yield return null;
			
			mission_pay_ctrl.close();
			while(true)
			{
				if(mission_pay_ctrl.is_close)
				{
					break;
				}
				yield return null;
			}
			yield return null;
		}
		else if(battle_result.result != BattleDataSystem.BATTLE_RESULT.kCLEAR)
		{
			is_lost = true;
		}

		// The two requests run one after the other, each polled until its is_end flag is set,
		// before a scene name is chosen.
		get_user_data_API_.Request();
		while(true)
		{
			if(get_user_data_API_.is_end)
			{
				break;
			}
			yield return null;
		}
		
		getAllInventoryAPI_.Request();
		while(true)
		{
			if(getAllInventoryAPI_.is_end)
			{
				break;
			}
			yield return null;
		}
		
		if(is_lost == true)
		{
			next_scene_ = "Menu_Lose";
			is_end_ = true;
			// This ends the coroutine at once so that the Menu_Mission assignment below cannot
			// overwrite the loss scene.
			yield break;
		}
		
		next_scene_ = "Menu_Mission";
		is_end_ = true;
		yield return null;
    }

    public void play()
    {
        StartCoroutine(playCoroutine());
    }

    public void init()
    {
    }
}
