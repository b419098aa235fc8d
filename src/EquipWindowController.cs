/*
 * Equip screen. On Start it builds the menu window, then passes the user's weapon list to
 * MakeWindowIcon, which collects the weapon ids into a local list. DropIcon matches the
 * DropReleaseCallBack signature and gives a dropped icon to the saucer whose GameObject is the
 * drop surface.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipWindowController : DragDropControllerBase
{
    protected DataSystem data_system_;

    // 武器アイコンのプレハブ
    [SerializeField]
    protected Transform weapon_icon_prefab_;

    [SerializeField]
    protected List<DragDropSaucer> saucer_list_ = new List<DragDropSaucer>();


    public void Start()
    {
        CreateWindow();
        data_system_ = GameSystem.instance.data_system;
        MakeWindowIcon(data_system_.user_param.weapon_list, weapon_icon_prefab_);

    }



    public void MakeWindowIcon(List<UserEquipParam> equip_data, Transform icon_prefab)
    {
        //データ個数計算
        var data_id = new List<int>();

        foreach (var data in equip_data) {
            //idを参照リストにいれる
            data_id.Add(data.id);
        }


    }

        public virtual void DropIcon(GameObject icon, GameObject surface)
    {
        Debug.Log(" DropIcon = " + surface);

        // 選択している武器を登録する
        foreach(var saucer in saucer_list_) {
            // Only the first saucer that matches the surface gets the icon; a surface that matches
            // no saucer is ignored.
            if(saucer.gameObject == surface) {
                saucer.SetIcon(icon);
                return;
            }
        }
    }







}
