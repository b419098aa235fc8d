/*
 * Writes a character's killer kinds and attack killers into two fixed label lists, clearing every
 * label first so that unused slots stay blank.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleStatusInformation : MonoBehaviour
{
	[SerializeField]
	private List<UILabel> killer_kind_list_ = new List<UILabel>();

	[SerializeField]
	private List<UILabel> attack_killer_list_ = new List<UILabel>();

	public void SetCharacterStatus(BattleParam.CharacterParam param)
	{
		TextManager text_manager = GameSystem.instance.text_manager;

		foreach( UILabel label in killer_kind_list_)
		{
			label.text = string.Empty;
		}

		for(int i = 0; i < param.killer_kind_list.Count; ++i)
		{
			// Zero entries leave their label blank. Label i is written for entry i, so a parameter
			// list needs no more entries than there are labels.
			if(param.killer_kind_list[i] != 0)
			{
				killer_kind_list_[i].text = text_manager.GetTextData("killer_kind_name_" + string.Format("{0:D3}", param.killer_kind_list[i])).text;
				killer_kind_list_[i].text += text_manager.GetTextData("type").text;
			}
		}

		foreach( UILabel label in attack_killer_list_)
		{
			label.text = string.Empty;
		}

		for(int i = 0; i < param.attack_killer_list.Count; ++i)
		{
			if(param.attack_killer_list[i].Killer_kind != 0)
			{
				// The text joins kind name, killer text and power text, with three-digit keys, so
				// kind 7 looks up killer_kind_name_007.
				attack_killer_list_[i].text = text_manager.GetTextData("killer_kind_name_" + string.Format("{0:D3}", param.attack_killer_list[i].Killer_kind)).text;
				attack_killer_list_[i].text += text_manager.GetTextData("killer").text;
				attack_killer_list_[i].text += text_manager.GetTextData("killer_power_"	+ string.Format("{0:D3}", param.attack_killer_list[i].Killer_power_key)).text;
			}
		}
	}
}
