/*
 * Shows the link effects of one piece of equipment one at a time in a single reused
 * LinkEffectOverview. Initialize fetches the list by equipment id and shows the first entry. The
 * previous and next handlers wrap around the list and re-initialize the same overview, then reset
 * the scroll.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WebClient.Struct;
using Object = UnityEngine.Object;

public class EquipDetailLinkPage : MonoBehaviour
{
	[SerializeField] LinkEffectOverview link_overview_prefab_;
	[SerializeField] GameObject no_effect_label_;
	[SerializeField] List<GameObject> paging_buttons_;

	[SerializeField, Header("Refer in prefab")]
	UIScrollView scroll_;

	LinkEffectOverview link_overview_instance_;

	List<LinkDataAccessor.LinkData> links_;
	UserEquipParam owner_;
	SkillInfoCallBack OpenSkillDetail;
	int current_index;

	void PrepareObjects()
	{
		if (link_overview_instance_ == null)
		{
			link_overview_instance_ = Seven.Instantiate(link_overview_prefab_, scroll_.transform);
		}
	}

	void ActivateObjects(int data_count)
	{
		// With no links, the "no effect" label replaces the overview; paging buttons appear only
		// when there are at least two links.
		var exists = 0 < data_count;
		link_overview_instance_.gameObject.SetActive(exists);
		no_effect_label_.SetActive(!exists);

		var has_pagings = 2 <= data_count;
		foreach (var paging in paging_buttons_)
		{
			paging.SetActive(has_pagings);
		}
	}

	public void Initialize(UserEquipParam data, SkillInfoCallBack skill_detail)
	{
		OpenSkillDetail = skill_detail;
		links_ = GameSystem.instance.data_system.dictionary_data_system.link_data.GetData(data.id);
		PrepareObjects();
		ActivateObjects(links_.Count);
		current_index = 0;

		if (links_.Any())
		{
			link_overview_instance_.Initialize(data, links_.First(), skill_detail);
		}

		// The owner and callback are kept so the paging handlers can re-initialize the overview;
		// those handlers depend on Initialize having run first.
		owner_ = data;
	}

	public void ResetScroll()
	{
		scroll_.ResetPosition();
	}

	// UI called.
	void GoPreviousEffect()
	{
		// Wraps backward: with 3 links, stepping back from index 0 lands on 2.
		if (--current_index < 0)
		{
			current_index = links_.Count - 1;
		}

		link_overview_instance_.Initialize(owner_, links_[current_index], OpenSkillDetail);
		scroll_.ResetPosition();
	}

	// UI called.
	void GoNextEffect()
	{
		// Wraps forward: with 3 links, stepping on from index 2 returns to 0.
		if (++current_index >= links_.Count)
		{
			current_index = 0;
		}

		link_overview_instance_.Initialize(owner_, links_[current_index], OpenSkillDetail);
		scroll_.ResetPosition();
	}

	// Ditto.
	void CallEffectListPopup()
	{
	}
}
