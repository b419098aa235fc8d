using UnityEngine;
using static GameDefine;

public class GiftItemIcon : MonoBehaviour
{
	#region Do not edit with Prefab.
	[Header("プレハブ内参照.")]
	[SerializeField]
	private GameObject icon_parent_;
	[SerializeField]
	private UILabel item_name_label_;
	#endregion

	[Header("以下,リソース参照.")]
	[SerializeField]
    private MenuCommonIcon common_icon_prefab_;
    private MenuCommonIcon common_icon_instance_;


    void Awake()
    {
        common_icon_instance_ = Instantiate(common_icon_prefab_) as MenuCommonIcon;
        Transform common_icon_transform = common_icon_instance_.transform;
        common_icon_transform.SetParent(icon_parent_.transform, false);
    }

    public void Initialize(int item_id, int amount, bool is_stackable)
    {
        common_icon_instance_.SetIcon(item_id, false);
        item_name_label_.text = Seven.GetName(item_id);
        if (is_stackable == true) {
            item_name_label_.text += string.Format("×{0:N0}{1}", amount, "個");
        }
    }
}
