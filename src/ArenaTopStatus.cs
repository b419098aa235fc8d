/*
 * Status bar group for the arena top screen. InitStatus spawns one gem, one bp and one medal bar
 * from the "Arena" pool and places each under its own holder. It then passes the shared user
 * parameters to each bar's MenuStatusBar. Spawned bars are kept in spawn_list_tr_ so OnDespawned
 * can return them all to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaTopStatus : MenuPrefabBase
{
    private Transform                gem_tr_;
    [SerializeField]
    private Transform                gem_parent_tr_;
    [SerializeField]
    private Transform                gem_prefab_;
                                     
    private Transform                bp_tr_;
    [SerializeField]
    private Transform                bp_parent_tr_;
    [SerializeField]
    private Transform                bp_prefab_;
                                     
    private Transform                medal_tr_;
    [SerializeField]
    private Transform                medal_parent_tr_;
    [SerializeField]                 
    private Transform                medal_prefab_;

    //１つのみのオブジェクトの待機破壊用
    private List<Transform>			 spawn_list_tr_ = new List<Transform>();

    // Use this for initialization
    void Start ()
    {
    }

    /// <summary>
    /// 再アクティブ化時
    /// </summary>
    void OnSpawned()
    {
    }

    public void InitStatus()
    {
        // The list is emptied before the three new bars are added, so afterwards it holds only the
        // bars from this call.
        spawn_list_tr_.Clear();

        Transform		temp_tr = GameSystem.instance.pool_system.Spawn("Arena", gem_prefab_, new Vector3(), new Quaternion(), null);
        // Each bar is spawned with no parent and then reparented. It is set to zero local position
        // and unit scale so it sits at its holder's origin.
        temp_tr.parent = gem_parent_tr_;
        temp_tr.localPosition = Vector3.zero;
        temp_tr.localScale = Vector3.one;

        gem_tr_ = temp_tr;
        spawn_list_tr_.Add(gem_tr_);
        
        Transform		bp_temp_tr = GameSystem.instance.pool_system.Spawn("Arena", bp_prefab_, new Vector3(), new Quaternion(), null);
        bp_temp_tr.parent = bp_parent_tr_;
        bp_temp_tr.localPosition = Vector3.zero;
        bp_temp_tr.localScale = Vector3.one;

        bp_tr_ = bp_temp_tr;
        spawn_list_tr_.Add(bp_tr_);
        
        Transform		medal_temp_tr = GameSystem.instance.pool_system.Spawn("Arena", medal_prefab_, new Vector3(), new Quaternion(), null);
        medal_temp_tr.parent = medal_parent_tr_;
        medal_temp_tr.localPosition = Vector3.zero;
        medal_temp_tr.localScale = Vector3.one;

        medal_tr_ = medal_temp_tr;
        spawn_list_tr_.Add(medal_tr_);

        SetStatus();
    }

    void OnDespawned()
    {
        // Null entries are skipped. The list is cleared afterwards, so a second despawn does not
        // return the same bars again.
        foreach(Transform tr in spawn_list_tr_)
        {
            if(tr != null)
            {
                GameSystem.instance.pool_system.Despawn("Arena", tr, 0.0f);
            }
        }
        spawn_list_tr_.Clear();
    }

    /// <summary>
    /// The null checks skip bars that have not been spawned, so calling this before InitStatus does
    /// nothing. Otherwise every bar receives the same user_param object.
    /// </summary>
    public void SetStatus()
    {
        if(gem_tr_ != null)
        {
            MenuStatusBar		gem_bar = gem_tr_.GetComponent<MenuStatusBar>();
            gem_bar.SetParam(GameSystem.instance.data_system.user_param);			
        }

        if(bp_tr_ != null)
        {
            MenuStatusBar		bp_bar = bp_tr_.GetComponent<MenuStatusBar>();
            bp_bar.SetParam(GameSystem.instance.data_system.user_param);			
        }

        if(medal_tr_ != null)
        {
            MenuStatusBar		medal_bar = medal_tr_.GetComponent<MenuStatusBar>();
            medal_bar.SetParam(GameSystem.instance.data_system.user_param);			
        }
    }
}
