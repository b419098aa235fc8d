/*
 * Fills one buff plate from a BuffParameter: a remaining-turn label, the condition name followed
 * by its power, and the condition icon.
 */
using UnityEngine;

public class BattleConditionInformationPlate : MonoBehaviour
{
	private System.Nullable<BattleParam.BuffParameter> buff_param_;

	[SerializeField]
	private UILabel condition_buff_turn_label_text_;

	[SerializeField]
	private UILabel condition_name_label_text_;

	[SerializeField]
	private UISprite skill_icon_sprite;

	public void SetData(BattleParam.BuffParameter param, IconRenderType icon_type)
	{
		buff_param_ = param;

		string buff_turn = GameSystem.instance.text_manager.GetTextData("battle", "remaining").text;
		string turn_count = buff_param_.Value.BuffTurn.ToString();
		string turn = GameSystem.instance.text_manager.GetTextData("battle", "turn").text;
		condition_buff_turn_label_text_.text = buff_turn + turn_count + turn;

		string text_key = "condition_";
		// The key is the condition mark padded to five digits, so mark 12 gives condition_00012;
		// the icon sprite name below uses the same padding.
		text_key += ((int)buff_param_.Value.Condition_Mark).ToString("D5");

		if(text_key != string.Empty)
		{
			string power = buff_param_.Value.Condition_Power.ToString();
			// Only the POWER icon type adds a percent sign after the power value.
			if( icon_type == IconRenderType.POWER )
			{ 
				power = power + "%";
			}
			condition_name_label_text_.text = GameSystem.instance.text_manager.GetTextData("battle", text_key).text + power;
		}

		string skill_icon = "condition_icon_" + ((int)buff_param_.Value.Condition_Mark).ToString("D5");
		skill_icon_sprite.spriteName = skill_icon;
		skill_icon_sprite.gameObject.SetActive(true);
	}
}
