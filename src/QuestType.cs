/// <summary>
/// The type of a section (DictionarySectionData.type) that the mission plates treat apart.
/// </summary>
public enum QuestType
{
	RaidQuest = 2,			//!< レイドクエスト
}
