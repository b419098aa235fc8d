/*
 * Shows one package item as its icon and a label made of the item name, " ×" and the count.
 */
using UnityEngine;
public class ShopPackageItem : MonoBehaviour
{
    [SerializeField]
    MenuCommonIcon icon_;

    [SerializeField]
    UILabel label_;
    public void SetData(int id, int count)
    {
        icon_.SetIcon(id, false);
        label_.text = Seven.GetName(id);
        label_.text += " ×";
        label_.text += count.ToString();
    }
}
