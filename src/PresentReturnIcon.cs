/*
 * Shows one returned item as a pooled common icon with a count label. The child icon is spawned
 * from the "Menu" pool in OnSpawned and returned in OnDespawned, so SetIconData only works on a
 * pooled instance that has been spawned. For example, count 3 shows "x3".
 */
using UnityEngine;

public class PresentReturnIcon : MonoBehaviour {
    private MenuCommonIcon    return_icon_;   
    [SerializeField] private Transform    common_icon_prefab_;
    [SerializeField] private UILabel    return_item_count_;

    private GameSystem          game_system_;

    void OnSpawned() {
        game_system_ = GameSystem.instance;
        Transform   temp = game_system_.pool_system.Spawn("Menu" , common_icon_prefab_ , Vector3.zero , Quaternion.identity , transform);
        temp.localScale = Vector3.one;
        temp.localPosition = Vector3.zero;

        return_icon_ = temp.GetComponent<MenuCommonIcon>();
    }

    void OnDespawned()
    {
        GameSystem.instance.pool_system.Despawn("Menu" , return_icon_.transform , 0);
    }

    public void SetIconData(int id , int count)
    {
        return_icon_.SetIcon(id, false);
        return_item_count_.text = "x" + count;
    }
}
