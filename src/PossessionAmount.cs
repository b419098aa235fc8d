/*
 * Shows the owned count of one item next to its icon. The count is either read from user_param for
 * the id set by SetAmount, or pushed in as a UserItem through the IObserver interface.
 */
using System;
using UnityEngine;
using WebClient.Struct;

// アイテムの所持数を監視して自動更新する
public class PossessionAmount : MonoBehaviour, IObserver<UserItem>
{
    [SerializeField]
    private ExternalizedUILabel label_ = null;

    [SerializeField]
    private MenuCommonIcon icon_ = null;

    private int id; // 監視しているアイテムのマスターID

    // 表示するIDのアイテムを監視する
    public void SetAmount(int master_id)
    {
        id = master_id;
        icon_.SetIcon(master_id, false);
        UpdateAmount();
    }

    public void UpdateAmount()
    {
        // An id of 0 means nothing is watched, which is the state OnCompleted leaves behind, so
        // the label is not touched.
        if(id != 0)
        {
            label_.text = GameSystem.instance.data_system.user_param.get_item_count(id).ToString();
        }
    }

    protected virtual void OnSpawned()
    {
        UpdateAmount();
    }

    public void OnNext(UserItem user_item)
    {
        icon_.SetIcon(user_item.master_id, false);
        label_.text = user_item.num.ToString();
    }

    public void OnError(System.Exception e)
    {
        Debug.LogError(e.Message);
    }

    public void OnCompleted()
    {
        label_.text = string.Empty;
        id = 0;
    }
}
