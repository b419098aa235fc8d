/*
 * Panel that shows a summon's limit break rising by one, inside a shop end window whose title and
 * text it sets. SetSummonInfoText fills the before and after labels and sets is_skill_up_ when the
 * new limit break reaches a higher skill level. OpenSkillUpWindow then scales the panel shut,
 * switches the labels to skill levels and scales it open again, with buttons off until the end.
 * Initialized clears the flag and hides the labels.
 */
using System.Collections;
using UnityEngine;
using WebClient.Struct;

public class ShopBoughtSummonWindow : MonoBehaviour
{
	[SerializeField]
	private ScaleAnimation anim_;

	[SerializeField]
	private LocalizeUILabel before_label_;

	[SerializeField]
	private LocalizeUILabel after_label_;

	[SerializeField]
	private GameObject label_object_;

	private ShopEndWindow window;

	private SummonData summon_data;

	private ButtonState origin_button_state;

	public bool is_skill_up_ { get; private set; }

	public void Initialized()
	{
		is_skill_up_ = false;
		label_object_.SetActive(false);
	}

	public void SetSummonInfoText(ShopEndWindow buy_window, SummonData user_summon_data)
	{
		window = buy_window;
		summon_data = user_summon_data;
		label_object_.SetActive(true);
		window.SetTitleKey("memoria_rack");
		int summonSkillLevel = Seven.GetSummonSkillLevel(summon_data.limit_break);
		// If the skill level for limit_break 5 is above the one for 4, the purchase counts as a
		// skill up.
		if (summonSkillLevel > Seven.GetSummonSkillLevel(user_summon_data.limit_break - 1))
		{
			is_skill_up_ = true;
		}
		window.SetKey("summon_buy_raise_rack", new string[] { Seven.GetName(summon_data.summon_id) });
		before_label_.Key = "memoria_rack_only_value";
		// Before shows limit_break minus one and after shows the current value, for example 4 then
		// 5.
		before_label_.InsertText = new string[1] { (summon_data.limit_break - 1).ToString() };
		after_label_.Key = "memoria_rack_only_value";
		after_label_.InsertText = new string[1] { summon_data.limit_break.ToString() };
	}

	private void SetSkillUpInfoText()
	{
		int summonSkillLevel = Seven.GetSummonSkillLevel(summon_data.limit_break);
		before_label_.Key = "memoria_level";
		// Before is the current skill level minus one, for example 2 then 3.
		before_label_.InsertText = new string[1] { (summonSkillLevel - 1).ToString() };
		after_label_.Key = "memoria_level";
		after_label_.InsertText = new string[1] { summonSkillLevel.ToString() };
		window.SetKey("summon_buy_skill_up");
	}

	public void OpenSkillUpWindow()
	{
		// The current button state is saved and then restored when the coroutine ends.
		origin_button_state = GameSystem.instance.button_system.state;
		GameSystem.instance.button_system.state = ButtonState.Off;
		GameSystem.instance.coroutine_manager.Run(WaitSkillUpWindowOpen());
	}

	private IEnumerator WaitSkillUpWindowOpen()
	{
		anim_.reverse();
		while (!anim_.isEnd())
		{
			yield return null;
		}
		SetSkillUpInfoText();
		anim_.play();
		while (!anim_.isEnd())
		{
			yield return null;
		}
		// Cleared once shown, so a caller checking the flag does not open the skill-up view again.
		is_skill_up_ = false;
		GameSystem.instance.button_system.state = origin_button_state;
	}
}
