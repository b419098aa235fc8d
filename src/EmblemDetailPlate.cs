/*
 * Shows one emblem effect row as a name label and a value label, either for the main effect or for
 * a sub effect picked by index.
 */
using UnityEngine;

public class EmblemDetailPlate : MonoBehaviour {

	[SerializeField]
	UILabel text_ = null;
	[SerializeField]
	UILabel value_text_ = null;



	public void SetData (SymbolParam in_data,int index) {
		// Index -1 marks an empty slot: the name shows "---" and the value is blank.
		if( index == - 1 )
		{
			text_.text = "---";
			value_text_.text = string.Empty;
		}else
		{
			text_.text = in_data.GetSubEffectName(index);
			value_text_.text = in_data.GetSubEffectValue(index).ToString();
		}
	}

	public void SetMainData (SymbolParam in_data) {
		
		text_.text = in_data.GetMainEffectName();
		value_text_.text = in_data.GetMainEffectValue().ToString();
		
	}

}
