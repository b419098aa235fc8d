/// <summary>
/// 感情アイコンの種類 (EmotionalManager's icons ui_emotions_00 to ui_emotions_15, in that order)
/// </summary>
public enum EmotionalKind
{
	/// <summary>
	/// Each member's number picks ui_emotions_NN, so inserting a member shifts every later icon.
	/// </summary>
	Emotions00,	//!< ui_emotions_00
	Emotions01,	//!< ui_emotions_01
	Emotions02,	//!< ui_emotions_02
	Emotions03,	//!< ui_emotions_03
	Emotions04,	//!< ui_emotions_04
	Emotions05,	//!< ui_emotions_05
	Emotions06,	//!< ui_emotions_06
	Emotions07,	//!< ui_emotions_07
	Emotions08,	//!< ui_emotions_08
	Emotions09,	//!< ui_emotions_09
	Emotions10,	//!< ui_emotions_10
	Emotions11,	//!< ui_emotions_11
	Emotions12,	//!< ui_emotions_12
	Emotions13,	//!< ui_emotions_13
	Emotions14,	//!< ui_emotions_14
	Emotions15,	//!< ui_emotions_15
}
