/// <summary>
/// Sets the two labels of a drop list heading, either directly or as a localized stage name plus a
/// number.
/// </summary>
public class DropItemLine : UnityEngine.MonoBehaviour
{
	[UnityEngine.SerializeField]
	private UILabel chapter_label_;
	[UnityEngine.SerializeField]
	private UILabel number_label_;

	public void SetText(string text_)
	{
		this.chapter_label_.text = text_;
	}

	public void SetText(int floor_number)
	{
		TextManager.TextData text_data = GameSystem.instance.text_manager.GetTextData("stage");

		if (text_data == null)
		{
			text_data = new TextManager.TextData();

			text_data.text = "ステージ";
		}

		// The number is padded to two digits, e.g. floor 3 gives the stage text followed by 03.
		chapter_label_.text = string.Format("{0}{1:D2}", text_data.text, floor_number);
	}

	public void SetNumber(string text_)
	{
		this.number_label_.text = text_;
	}
}
