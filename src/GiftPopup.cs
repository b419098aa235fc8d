/*
 * Detail popup for a gift mail, reused through the pool system. OnSpawned spawns an icon from the
 * "Menu" pool under icon_parent_, and OnDespawned returns it. Initialize chooses which reward to
 * show, memoria first, then summon, then item, and fills the icon and the name label. The close
 * button and the back key share one close path.
 */
using System.Linq;
using UnityEngine;
using WebClient.Struct;
using static GameDefine;

public class GiftPopup : MailPopup
{
	#region Prefab Referencees.
	[SerializeField, Header("プレハブ内参照.")]
	private UILabel item_name_label_;
	[SerializeField]
	private GameObject icon_parent_;
	[SerializeField, Header("リソース参照.")]
	private MenuCommonIcon icon_prefab_;
	#endregion

	private MenuCommonIcon icon_instance_;
	private PoolSystem pool_system { get { return GameSystem.instance.pool_system; } }

    public override void Initialize(GiftData gift, MailData mail)
    {
        base.Initialize(gift, mail);
        int item_id;
        // Memoria and summon rewards are shown with a count of 1; only item rewards use their own
        // cnt.
        int reward_num = 1;
        if (mail.memoria_info.Any()) {
            item_id = mail.memoria_info[0].memoria_data.master_id;
        }
        else if (mail.summon_info.Any()) {
            item_id = mail.summon_info[0].summon_id;
        }
        else {
            // Reached only when both memoria_info and summon_info are empty, and then item_info
            // must hold at least one entry.
            item_id = mail.item_info[0].id;
            reward_num = mail.item_info[0].cnt; 
        }
        // icon_instance_ is set in OnSpawned, so Initialize must come after spawning.
        icon_instance_.SetIcon(item_id, false);
        item_name_label_.text = Seven.GetName(item_id);
        var is_stackable = Seven.IsStackable(item_id);
        if (is_stackable == true) {
            item_name_label_.text += string.Format("×{0:N0}{1}", reward_num, "個");
        }
    }

	protected override void OnSpawned()
	{
		base.OnSpawned();

		Transform icon_transform = pool_system.Spawn("Menu", icon_prefab_.transform,
			Vector3.zero, Quaternion.identity, icon_parent_.transform);

		icon_transform.localPosition = Vector3.zero;
		icon_transform.localScale = Vector3.one;
        // Each child widget's depth is raised by 15 so the icon draws above the popup. OnDespawned
        // subtracts the same 15, and without that the depth of a pooled icon would keep growing on
        // every reuse.
        foreach(UIWidget widget in icon_transform.GetComponentsInChildren<UIWidget>())
            widget.depth += 15;
		icon_instance_ = icon_transform.GetComponent<MenuCommonIcon>();

		is_deletion_required = false;
	}

	protected override void OnDespawned()
	{
        // The depth is restored before the icon goes back to the pool, and only then does the base
        // despawn run.
        foreach(UIWidget widget in icon_instance_.GetComponentsInChildren<UIWidget>())
            widget.depth -= 15;
        pool_system.Despawn("Menu", icon_instance_.transform, 0f);
		base.OnDespawned();
	}

	void OnPushClose()
	{
		// is_mail_opening is reset only in the close callback, once the close has finished.
		base.Close(new WindowCallBack(()=>{
            is_mail_opening = false;
        }));
	}

	protected override void OnBackKey()
	{
		OnPushClose();
	}
}
