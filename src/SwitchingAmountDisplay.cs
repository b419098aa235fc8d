/*
 * Cycles a PossessionAmount through a list of item ids, playing a MenuAlphaAnimation, swapping the
 * id and reversing the animation. SetMasterId shows the first id at once and arms the loop only
 * for two or more ids. Update then starts SwitchDisp on the shared coroutine manager and disarms
 * it. SwitchDisp rearms it when the list ends, so only one pass runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 受け取ったIDのアイテム数を順番に表示していくコンポーネント
public class SwitchingAmountDisplay : UnityEngine.MonoBehaviour
{
    [SerializeField]
    private PossessionAmount amount_ = null;

    [SerializeField]
    private MenuAlphaAnimation anim_ = null;

    [SerializeField]
    private float disp_time_ = 0.0f;

    [SerializeField]
    private float hide_time_ = 0.0f;

    private List<int> l_master_id;

    private bool is_loop;

    private bool is_first;

    private ManagedCoroutine current_cor = null;

    // マスターIDリストからアイテム数を順次表示する
    public void SetMasterId(List<int> master_id)
    {
        if(current_cor != null)
        {
            GameSystem.instance.coroutine_manager.Stop(current_cor);
            current_cor = null;
        }

        is_loop = false;
        l_master_id = master_id;

        if(l_master_id.Count > 1)
        {
            is_loop = true;
        }

        // Reads index 0, so the list must hold at least one id.
        amount_.SetAmount(l_master_id[0]);

        is_first = true;
    }

    private void Update()
    {
        if (is_loop)
        {
            current_cor = GameSystem.instance.coroutine_manager.Run(SwitchDisp());
            is_loop = false;
        }
	}

    // 表示とフェードアウトを交互に行いsetされたリストのアイテムを順に切り替える
    private IEnumerator SwitchDisp()
    {
        foreach(var id in l_master_id)
        {
            // is_first skips only the id already shown by SetMasterId; later passes switch to
            // every id, e.g. [A, B, C] shows A, B, C, then A, B, C again.
            if(is_first)
            {
                is_first = false;
            }
            else
            {
                yield return new WaitForSeconds(disp_time_);

                anim_.play();
                while (!anim_.isEnd())
                {
                    yield return null;
                }

                amount_.SetAmount(id);

                yield return new WaitForSeconds(hide_time_);

                anim_.reverse();
                while (!anim_.isEnd())
                {
                    yield return null;
                }
            }
        }

        is_loop = true;

        yield break;
    }

    private void OnDisable()
    {
        if(current_cor != null)
            GameSystem.instance.coroutine_manager.Stop(current_cor);
    }

}
