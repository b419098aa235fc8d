/*
 * Sets localization keys on the _L labels at start, built from the selected member's master_id;
 * the plain UILabel and _HL fields are not set here.
 */
using UnityEngine;

public class ProfileViewManager : MonoBehaviour
{
	#region field
	public UILabel
		Name,
		BirthDay,
		Constellation,
		BloodType,
		Height,
		Hobby,
		Like,
		Hate,
		CV,
		SelfIntro;

	[Space(10f)]
	public LocalizeUILabel
		Name_L,
		BirthDay_L,
		Constellation_L,
		BloodType_L,
		Height_L,
		Hobby_L,
		Like_L,
		Hate_L,
		CV_L,
		SelfIntro_L;

	[Space(10f)]
	public LocalizeUILabel
		BirthDay_HL,
		Constellation_HL,
		BloodType_HL,
		Height_HL,
		Hobby_HL,
		Like_HL,
		Hate_HL,
		CV_HL,
		SelfIntro_HL;
	#endregion

	#region mb
	void Start()
	{
		SetProfile ();
	}
	#endregion

	private void SetProfile()
	{
		var id = GameSystem.instance.data_system.menu_system.SelectedMemberData.master_id.ToString();
		{
			// The full name key uses only the last two characters, so id 1203 gives
			// character_full_name_03, while the other keys use the whole id; an id shorter than
			// two characters makes Substring throw.
			var member_id = id.Substring(id.Length-2,2);

			Name_L.Key = "character_full_name_"+member_id;
		}
		BirthDay_L.Key	= "birthday_"+id;
		Hobby_L.Key		= "hobby_"+id;
		Constellation_L.Key =  "constellation_"+id;
		Like_L.Key = "like_"+id;
		BloodType_L.Key = "bloodtype_" + id;
		Hate_L.Key = "hate_" + id;
		Height_L.Key = "height_" + id;
		CV_L.Key = "cv_" + id;
		SelfIntro_L.Key = "selfintro_" + id;
	} // private void SetProfile ()
}
