/*
 * Keeps a list of menu animation components and drives them by the name of the GameObject they sit
 * on. Entries enter the list in one of two ways: CreateAnimation adds a new component and
 * configures it, while SetAnimation adopts one already on the object. Every other method finds an
 * entry by object name through GetAnimation and does nothing when none matches. RemoveAnimation
 * takes the entry out of the list before destroying it, so later lookups by that name miss.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuAnimationManager : MonoBehaviour
{
    public List<IMenuAnimationBase> anim_list_ = new List<IMenuAnimationBase>();

    /// <summary>
    /// アニメーションを作成
    /// </summary>
    /// <param name="in_obj"></param>
    /// <param name="start"></param>
    /// <param name="end"></param>
    /// <param name="axis"></param>
    public void CreateAnimation <T>(GameObject in_obj, float start, float end, int axis) where T : BaseAnimation,IMenuAnimationBase
    {
        // The check is per component type, not per name, so it stops a second T on the same
        // object. Two objects sharing a name can both be added, and GetAnimation will only ever
        // return the first.
        if (in_obj.GetComponent<T>() != null)
        {
            return;
        }

        T anim = in_obj.AddComponent<T>();

        anim.SetParam(start, end, axis);
        
        anim_list_.Add(anim);
    }

    public void SetAnimation(GameObject in_obj)
    {
        // Skips objects whose name is already registered, and objects with no IMenuAnimationBase.
        if(GetAnimation(in_obj.name) != null)
        {
            return;
        }
       
        var anim = in_obj.GetComponent<IMenuAnimationBase>();

        // Casting to UnityEngine.Object makes the comparison use Unity's overloaded ==, which
        // treats a destroyed or missing component as null as well as a plain C# null reference.
        if ((anim as UnityEngine.Object) == null)
        {
            return;
        }

        anim_list_.Add(anim);
    }

    /// <summary>
    /// スピード設定
    /// </summary>
    /// <param name="prefab_name"></param>
    /// <param name="speed"></param>
    public void SetSpeed(string prefab_name, float speed)
    {
        IMenuAnimationBase anim = GetAnimation(prefab_name);

        if (anim != null)
        {
            // One value drives both directions, so after this call forward and reverse playback
            // run at the same speed.
            anim.play_speed = speed;
            
            anim.reverse_speed = speed;
        }
    }

    /// <summary>
    /// ウェイト設定
    /// </summary>
    /// <param name="prefab_name"></param>
    /// <param name="wait"></param>
    public void SetWait(string prefab_name, float wait)
    {
        IMenuAnimationBase anim = GetAnimation(prefab_name);

        if (anim != null)
        {
            anim.wait_time = wait;
        }
    }

    /// <summary>
    /// アニメーション再生
    /// </summary>
    /// <param name="prefab_name"></param>
    public void Play(string prefab_name)
    {
        IMenuAnimationBase anim = GetAnimation(prefab_name);

        if (anim != null)
        {
            anim.play();
        }
    }

    /// <summary>
    /// アニメーション逆再生
    /// </summary>
    /// <param name="prefab_name"></param>
    public void Reverse(string prefab_name)
    {
        IMenuAnimationBase anim = GetAnimation(prefab_name);

        if (anim != null)
        {
            anim.reverse();
        }
    }

    /// <summary>
    /// アニメーションが終了したか（リストにないものはtrue）
    /// </summary>
    /// <param name="prefab_name"></param>
    /// <returns></returns>
    public bool IsEndAnimation(string prefab_name)
    {
        IMenuAnimationBase anim = GetAnimation(prefab_name);

        if (anim == null)
        {
            return true;
        }

        return anim.isEnd();
    }

    /// <summary>
    /// 指定されたアニメーションがあるなら外す
    /// </summary>
    /// <param name="prefab_name"></param>
    public void RemoveAnimation(string prefab_name)
    {
        IMenuAnimationBase anim = GetAnimation(prefab_name);

        if (anim != null)
        {
            anim_list_.Remove(anim);

            Destroy(anim.anim);
        }
    }

    /// <summary>
    /// 指定された名前のアニメーションを返します
    /// </summary>
    /// <param name="prefab_name"></param>
    /// <returns></returns>
    public IMenuAnimationBase GetAnimation(string prefab_name)
    {
        // The scan runs in insertion order and the first entry whose GameObject name equals
        // prefab_name wins, so the cost grows with the list and later entries with the same name
        // are shadowed.
        foreach (var anim in anim_list_)
        {
            if (anim.gameObject.name == prefab_name)
            {
                return anim;
            }
        }

        return null;
    }
}
