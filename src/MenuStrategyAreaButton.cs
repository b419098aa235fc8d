/*
 * Shows one floor marker on the area bar: a two-digit floor number, a highlight sprite and figure
 * for the current floor, and a box marker.
 */
using UnityEngine;

public class MenuStrategyAreaButton : MonoBehaviour
{
	[SerializeField]
	private UISprite area_sprite_;

	[SerializeField]
	private GameObject human_object_;

	[SerializeField]
	private GameObject box_object_;

	[SerializeField]
	private UILabel floor_label_;

	public void SetFloorLabel(int floor_number)
	{
		// Pads to at least two digits: 5 gives "05", 12 gives "12", 123 stays "123".
		floor_label_.text = $"{floor_number:D2}";
	}

	public void SetNowArea()
	{
		area_sprite_.spriteName = "speedrun_tactics_stage_floor_02";
		human_object_.SetActive(true);
	}

	public void SetBox()
	{
		box_object_.SetActive(true);
	}
}
