/*
 * Fills a side-by-side panel for a costume and a weapon, given as two equipment records, with
 * their icons and base stats. OtherUserEquipData takes each record's base parameters and passes
 * them to SetDetailWindow, which first returns the icons of the previous call to the "Menu" pool,
 * then spawns one icon for each kind and fills seven labels per kind. icon_list_ holds the spawned
 * icons between calls so the next call can release them.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 装備の基本情報クラス
/// </summary>
public class EquipmentInformationData : MonoBehaviour
{
    private const int icon_depth = 12;

    /// <summary>
    /// コスチューム用のアイコンプレファブ
    /// </summary>
    [SerializeField]
    private GameObject costume_icon_;

    /// <summary>
    /// 武器用のアイコンプレファブ
    /// </summary>
    [SerializeField]
    private GameObject weapon_icon_;

    /// <summary>
    /// アイコンの親オブジェクト
    /// </summary>
    [SerializeField]
    private Transform costume_icon_parent_;

    /// <summary>
    /// アイコンの親オブジェクト
    /// </summary>
    [SerializeField]
    private Transform weapon_icon_parent_;

    /// <summary>
    /// アイコンリスト
    /// </summary>
    private List<Transform> icon_list_ = new List<Transform>();

    /// <summary>
    /// 装備ステータスリスト
    /// </summary>
    [SerializeField]
    protected List<UILabel> costume_status_list_;

    /// <summary>
    /// 装備ステータスリスト
    /// </summary>
    [SerializeField]
    protected List<UILabel> weapon_status_list_;


    /// <summary>
    /// 他のユーザーのデータ
    /// </summary>
    /// <param name="weapon_param">ユーザー装備（武器）</param>
    /// <param name="costume_param">ユーザー装備（コスチューム）</param>
    public void OtherUserEquipData(UserEquipParam weapon_param, UserEquipParam costume_param)
    {
        // Uses GetBaseParam for each item, and the ids from the same records pick the icons and
        // names.
        BattleParam.EquipmentParam weapon_parameter = weapon_param.GetBaseParam();
        BattleParam.EquipmentParam costume_parameter = costume_param.GetBaseParam();
        SetDetailWindow(costume_param.id, costume_parameter, weapon_param.id, weapon_parameter);
    }

    private void SetDetailWindow(int costume_icon_id, BattleParam.EquipmentParam costume_param, int weapon_icon_id, BattleParam.EquipmentParam weapon_param)
    {
        // Despawns the previous pair of icons first, so repeated calls keep only two icons on
        // screen.
        ResetIcon();
        PoolSystem pool = GameSystem.instance.pool_system;
        Transform costume_icon_obj = pool.Spawn("Menu", costume_icon_.transform, Vector3.zero, Quaternion.identity);
        // Each spawned icon is reparented and reset to local zero position and unit scale under
        // its kind's parent.
        costume_icon_obj.parent = costume_icon_parent_;
        costume_icon_obj.localPosition = Vector3.zero;
        costume_icon_obj.localScale = Vector3.one;
        MenuCommonIcon icon = costume_icon_obj.GetComponent<MenuCommonIcon>();
        icon.SetIcon(costume_icon_id);

        // Label order is fixed: 0 name, 1 HP, 2 attack, 3 defense, 4 speed, 5 critical rate, 6
        // critical power. Each list needs at least seven labels.
        costume_status_list_[0].text = Seven.GetName(costume_icon_id);
        costume_status_list_[1].text = costume_param.max_hp_.ToString();
        costume_status_list_[2].text = costume_param.attack_.ToString();
        costume_status_list_[3].text = costume_param.defense_.ToString();
        costume_status_list_[4].text = costume_param.speed_.ToString();
        costume_status_list_[5].text = costume_param.critical_rate_.ToString();
        // A stored critical_power_ of 50, for example, shows as 150.
        costume_status_list_[6].text = (costume_param.critical_power_ + 100).ToString(); //ベース補正が加算前の値のため、+100で補正する。


        // Kept so ResetIcon can despawn it on the next call.
        icon_list_.Add(costume_icon_obj);

        Transform weapon_icon_obj = pool.Spawn("Menu", weapon_icon_.transform, Vector3.zero, Quaternion.identity);
        weapon_icon_obj.parent = weapon_icon_parent_;
        weapon_icon_obj.localPosition = Vector3.zero;
        weapon_icon_obj.localScale = Vector3.one;
        MenuCommonIcon w_icon = weapon_icon_obj.GetComponent<MenuCommonIcon>();
        w_icon.SetIcon(weapon_icon_id);

        weapon_status_list_[0].text = Seven.GetName(weapon_icon_id);
        weapon_status_list_[1].text = weapon_param.max_hp_.ToString();
        weapon_status_list_[2].text = weapon_param.attack_.ToString();
        weapon_status_list_[3].text = weapon_param.defense_.ToString();
        weapon_status_list_[4].text = weapon_param.speed_.ToString();
        weapon_status_list_[5].text = weapon_param.critical_rate_.ToString();
        weapon_status_list_[6].text = (weapon_param.critical_power_ + 100).ToString(); //ベース補正が加算前の値のため、+100で補正する。

        icon_list_.Add(weapon_icon_obj);
    }

    /// <summary>
    /// 装備の削除
    /// </summary>
    private void ResetIcon()
    {
        // Returns each icon to the "Menu" pool and then empties the list.
        foreach(Transform obj in icon_list_)
        {
            // 膨大になるのでプーリング処理をしてます
            GameSystem.instance.pool_system.Despawn("Menu", obj);
        }
        icon_list_.Clear();
    }
}
