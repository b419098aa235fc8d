/*
 * Holds plain data records for tutorial flags, guidance scripts and newbie scripts. Each Clone is
 * a shallow MemberwiseClone, which for these int, bool, enum and string fields gives an
 * independent copy. GuidanceData has no Equals override, so as a dictionary key it compares by
 * reference.
 */
using System;
using static GameDefine;

namespace Tutorial
{
	/// <summary> Serialize用データ </summary>
	[Serializable]
	public class TutorialFlag
	{
		public int flag_id_;
		public bool is_undone_;
		public int returning_point_;
		public string target_scene_name_;

		#region -* UTILITY *-
		public TutorialFlag Clone()
		{
			return this.MemberwiseClone() as TutorialFlag;
		}
		#endregion
	}

	[Serializable]
	public class GuidanceData
	{
		public int flag_id;
		public bool is_done;
		public string file_name;
		public string target_scene;

		#region -* UTILITY *-
		public GuidanceData Clone()
		{
			return this.MemberwiseClone() as GuidanceData;
		}
		#endregion
	}

	/// <summary> 新規チュートリアル用データ </summary>
	public class NewbieTutorialData
	{
		public string file_name;
		public TUTORIAL_FLAG target_flag;
		public int order;
		public string script;
		public string target_scene;

		#region -* UTILITY *-
		public NewbieTutorialData Clone()
		{
			return this.MemberwiseClone() as NewbieTutorialData;
		}
		#endregion
	}
}
