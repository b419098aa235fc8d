/*
 * Shows floating damage numbers or text labels for a target. A new anchor at the target's position
 * is created for each hit, and a label is spawned from the pool onto it. Each pooled transform's
 * label component is cached on first use.
 */
using UnityEngine;
using System.Collections.Generic;
using Battle.UI;

public class DamageSpriteManager : BattleDamageBase
{
	private Transform trs_;

	[SerializeField]
	private Transform damagePrefab_;
	[SerializeField]
	private Transform missPrefab_;
	[SerializeField]
	protected Transform adjustTransform;

	private Dictionary<Transform, BattlUIDamageLabel> pool_dictionary = new Dictionary<Transform, BattlUIDamageLabel>();

	protected override void Start()
	{
		trs_                  = transform;
		// Every label spawned under this object inherits the 1.5x scale.
		trs_.localScale = Vector3.one * 1.5f;
		base.Start();
	}

	public void SetDamage(Transform target, int damage, AttributeAdvantage advantage, bool invalid_flag, bool miss_flag = false)
	{
		var anchor = new GameObject().transform;
		anchor.name = "DamageSpriteAnchor";
		anchor.parent = target.parent;
		anchor.localPosition = target.localPosition;
		// A miss is shown only when no damage was dealt. A healing hit flagged invalid shows the
		// invalid text for 1.5 seconds instead of 1. Every other hit shows the damage number.
		if (miss_flag && damage <= 0) {
			string str = GameSystem.instance.text_manager.GetTextData("battle", "condition_miss").text;
			float duration = 1f;
			BattlUIDamageLabel label = this.CreateLabel(true);
			label.StartMissDamage(this, anchor, str, duration);
		} else if (advantage == AttributeAdvantage.Healing && invalid_flag != false) {
			string  str      = GameSystem.instance.text_manager.GetTextData("battle", "condition_invalid").text;
			float    duration = 1.5f;
			BattlUIDamageLabel label = this.CreateLabel(true);
			label.StartMissDamage(this, anchor, str, duration);
		} else {
			BattlUIDamageLabel label = this.CreateLabel(false);
			label.StartDamage(this, anchor, damage, advantage);
		}
	}

	private BattlUIDamageLabel CreateLabel(bool miss)
	{
		Transform trs = null;
		if (miss)
			trs = this.damage_pool.Spawn(missPrefab_);
		else
			trs = this.damage_pool.Spawn(damagePrefab_);
		trs.parent     = this.trs_;
		trs.localScale = Vector3.one;
		trs.position   = Vector3.zero;
		BattlUIDamageLabel label = null;
		// Reused pool objects skip GetComponent by using the cached label.
		if (this.pool_dictionary.ContainsKey(trs))
			label = this.pool_dictionary[trs];
		else{
			label = trs.GetComponent<BattlUIDamageLabel>();
			pool_dictionary.Add(trs, label);
		}
		return label;
	}
}
