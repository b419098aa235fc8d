/*
 * Keeps an inspector-edited list of MotionParam skills. Init splits them into two dictionaries
 * keyed by instance_id: entries flagged special_sub_skill go into one, the rest into the other,
 * each wrapped in a new MotionParamClass. Init then empties the source list, so GetMotionParam and
 * GetMotionParamList see only skills added before Init ran. ListAdd and ListClear edit the list
 * that the next Init reads.
 */
using UnityEngine;
using System.Collections.Generic;


public class KindParamBase : ScriptableObject
{
    [SerializeField]
    [Header("スキル一覧")]
    protected List<MotionParam> skill_list_ = new List<MotionParam>();

    private Dictionary<int, MotionParamClass> skill_param_list_ = new Dictionary<int, MotionParamClass>();
    private Dictionary<int, MotionParamClass> special_skill_param_list_ = new Dictionary<int, MotionParamClass>();


    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        // スキル一覧
        foreach (MotionParam param in skill_list_)
        {
            // エディタで設定した必殺スキルをspecial_skill_param_list_へ移動
            if (param.special_sub_skill)
            {
                // Dictionary.Add throws ArgumentException if two special entries share an
                // instance_id; the same ID may still appear once in each dictionary.
                special_skill_param_list_.Add(param.instance_id, new MotionParamClass(param));
            }
            else
            {
                skill_param_list_.Add(param.instance_id, new MotionParamClass(param));
            }
        }
        // Clearing the source list means a second Init adds nothing new unless ListAdd has
        // refilled it.
        skill_list_.Clear();
    }

    public void ListAdd(MotionParam param)
    {
        skill_list_.Add(param);
    }
    public void ListClear()
    {
        skill_list_.Clear();
    }
    
    /// <summary>
    /// 全スキル情報の取得
    /// </summary>
    /// <returns>Skill Prameter List</returns>
    public List<MotionParamClass> GetMotionParamList()
    {
        List<MotionParamClass> allSkills = new List<MotionParamClass>(skill_param_list_.Values);
        // Normal skills come first, then special ones; order within each group follows Dictionary
        // enumeration, which is not guaranteed.
        allSkills.AddRange(special_skill_param_list_.Values);
        return allSkills;
    }
    /// <summary>
    /// 指定スキルの取得
    /// </summary>
    /// <returns>指定スキル</returns>
    /// <param name="id">スキルID.</param>
    public MotionParamClass GetMotionParam(int id)
    {
        // The normal dictionary is checked first, so an ID present in both returns the normal
        // skill; an unknown ID returns null rather than throwing.
        if (skill_param_list_.ContainsKey(id)) return skill_param_list_[id];
        if (special_skill_param_list_.ContainsKey(id)) return special_skill_param_list_[id];
        return null;
    }

}
