/*
 * Fills a name board from text keys: a name label, a flavor label sized to its text, and an
 * optional back button that calls the parent ComprehensiveMenu's callback.
 */
using UnityEngine;
using AssemblyCSharp;
using Common.UI;

public class HomeNameBoard : MenuPrefabBase
{
	[SerializeField]
	private ButtonObj				back_button_;
	
	[SerializeField]
	private UILabel					name_text_;

	[SerializeField]
	private UILabel					flavor_text_;

	public void SetNameText(string key)
	{
		TextManager text_manager								= GameSystem.instance.text_manager;
		TextManager.TextData data								= text_manager.GetTextData(key);

		name_text_.text											= data.text;
		// The flavor key is the name key plus "_text", so "abc" reads "abc_text".
		SetFlavorText(key + "_text");
		// An ExternalizedUILabel with parameter objects keeps its own font; other labels take the
		// font from the text data.
		if (name_text_ is ExternalizedUILabel && (name_text_ as ExternalizedUILabel).param_objects_.Count > 0)
		{
			return;
		}
		name_text_.bitmapFont									= data.font_;
	}

	public void SetFlavorText(string key)
	{
		TextManager text_manager								= GameSystem.instance.text_manager;
		TextManager.TextData data								= text_manager.GetTextData(key);

		// A missing flavor key only logs a warning and leaves the label as it was.
		if(data == null)
		{
			Debug.LogWarning("SetFlavorText NULL!!  Key = " + key);
			return;
		}

		flavor_text_.text										= data.text;
		flavor_text_.MakePixelPerfect();
		// After MakePixelPerfect, the width is set to the printed text width.
		flavor_text_.width                                      = (int)flavor_text_.printedSize.x;
		if (flavor_text_ is ExternalizedUILabel && (flavor_text_ as ExternalizedUILabel).param_objects_.Count > 0)
		{
			return;
		}
		flavor_text_.bitmapFont									= data.font_;
	}

	public void SetNameBoard(string key, bool back_button_enabled )
	{
		back_button_.gameObject.SetActive(back_button_enabled);
		SetNameText(key);
	}

	public override void SetButtonGroup(ButtonState group)
	{
		base.SetButtonGroup(group);

		// ボタンにもステートの変更を伝える
		back_button_.state										= group;
	}

	private void PushBackButton()
	{
		// Requires the parent object to have a ComprehensiveMenu component.
		transform.parent.GetComponent<ComprehensiveMenu>().back_button_callback_();
	}
}
