/// レアリティ毎の獲得スキル
[System.Serializable]
public class EarnSkillData
{
}
