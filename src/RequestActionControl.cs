/*
 * Manages request-action entries on characters, each made of an id and a remaining-turn count. The
 * add methods create entries with 5 turns, SubtractALLResidualTurn counts them down across players
 * and enemies, and the remaining methods test for or remove entries by id. The class holds no
 * state of its own and changes only the lists it is given.
 */
using UnityEngine;
using System.Collections.Generic;

public class RequestActionControl 
{
    // 指定したキャラに指定した状態を付与する
    public void SetRequestAction(CharacterControl target_chacater, int request_number)
    {
        CharacterControl.RequestAction data = new CharacterControl.RequestAction();
        data.request_action_id = request_number;
        // A new entry survives four calls to SubtractALLResidualTurn (5 to 4 to 3 to 2 to 1) and
        // is removed on the fifth.
        data.residual_turn = 5;
        // Nothing checks for an existing entry, so the same id can be added to one character more
        // than once.
        target_chacater.request_action.Add(data);
    }

    // 全員に指定した状態を付与する
    public void AllSetRequestAction(List<CharacterControl> PlayerList, int RequestNumber)
    {
        for (int i = PlayerList.Count - 1; i >= 0; i--)
        {
            // Each character gets an entry of its own: SubtractALLResidualTurn counts down the
            // entries of every holder, so a shared one would run out once per holder.
            CharacterControl.RequestAction data = new CharacterControl.RequestAction();
            data.request_action_id = RequestNumber;
            data.residual_turn = 5;
            PlayerList[i].request_action.Add(data);
        }
    }

	// ターン経過処理
	public void SubtractALLResidualTurn(List<CharacterControl> PlayerList, List<CharacterControl> enemy_list)
	{
		// プレイヤーリストと敵リストを統合
		List<CharacterControl> all = new List<CharacterControl>();
		// Both lists are copied into one, so the same countdown applies to players and enemies
		// alike.
		foreach(var p in PlayerList)
		{
			all.Add(p);
		}

		foreach (var p in enemy_list) {
			all.Add(p);
		}

		for (int index = 0; index < all.Count; index ++)
		{
			// The backward loop keeps RemoveAt from skipping the next entry. Entries with 0 or
			// fewer turns match neither branch, so they stay and are never decremented.
			for (int j = all[index].request_action.Count - 1; j >= 0; j--){
				// 残りターンが 2 以上なら数値を減らす　1なら削除する
				if (all[index].request_action[j].residual_turn >= 2)
				{
					all[index].request_action[j].residual_turn--;
				}

				else if(all[index].request_action[j].residual_turn == 1)
				{
					all[index].request_action.RemoveAt(j);
				}
			}
		}
	}

	// 指定した状態があるかチェックして結果を返す
	public bool RequestActionCheck(CharacterControl character_target, int request_id)
	{
        // This returns at the first entry whose id matches, and false for a character with no
        // entries.
        for (int j = character_target.request_action.Count - 1; j >= 0; j--)
        {
            if (character_target.request_action[j].request_action_id == request_id)
            {
                return true;
            }
        }
        return false;
    }

	// 全員をチェックして結果を返す
	public bool AllRequestActionCheck(List<CharacterControl> PlayerList, int request_id)
	{
		
		// The result is true if any character in the list holds the id.
		for (int i = PlayerList.Count - 1; i >= 0; i--)
		{
			for (int j = PlayerList[i].request_action.Count - 1; j >= 0; j--){
				if (PlayerList[i].request_action[j].request_action_id == request_id)
				{
					return true;
				}
			}
		}
		
		return false;
	}

	// 対象からステータス補正を削除
	public void RemoveRequestAction(CharacterControl TargetCharacter, int request_id)
	{
        // Every matching entry is removed, including duplicates, because the loop runs backward.
        for (int j = TargetCharacter.request_action.Count - 1; j >= 0; j--)
        {
            if (TargetCharacter.request_action[j].request_action_id == request_id)
            {
                TargetCharacter.request_action.RemoveAt(j);
            }
        }
    }

	// 全員からステータス補正を削除
	public void AllRemoveRequestAction(List<CharacterControl> PlayerList, int request_id)
	{
		for (int i = PlayerList.Count - 1; i >= 0; i--){
			for (int j = PlayerList[i].request_action.Count - 1; j >= 0; j--){
				if (PlayerList[i].request_action[j].request_action_id == request_id){
					PlayerList[i].request_action.RemoveAt(j);
				}
			}
		}
	}

    // 回復時に状態異常を回復する処理
    public void HealingRequestAction(List<CharacterControl> PlayerList,int request_id)
    {
        // This removes the id from every character in the list, the same way
        // AllRemoveRequestAction does.
        for (int i = PlayerList.Count - 1; i >= 0; i--)
        {
            for (int j = PlayerList[i].request_action.Count - 1; j >= 0; j--)
            {
                if (PlayerList[i].request_action[j].request_action_id == request_id)
                {
                    PlayerList[i].request_action.RemoveAt(j);
                }
            }
        }
    }

    // 指定した状態のリストを返す
    public List<CharacterControl> GetRequestActionList(List<CharacterControl> character_list, int request_id)
    {
        List<CharacterControl> list = new List<CharacterControl>();
        // 候補者たちのリクエストアクションを照合
        for (int i = 0; i <= character_list.Count - 1; i++)
        {
            bool is_contracted = false;
			// A character holding the id several times is still added only once, because the flag
			// is checked after the inner loop. The characters keep their input order.
			for (int j = 0; j <= character_list[i].request_action.Count - 1; j++)
            {
                if (character_list[i].request_action[j].request_action_id == request_id)
                {
                    is_contracted = true;
                }
            }
            // リクエストが存在したら対象リストに入れる
            if (is_contracted)
            {
                list.Add(character_list[i]);
            }
        }

        return list;
    }
	
}
