/// <summary>
/// パッシブスキルの種類 (cast from the server's skill_type)
/// </summary>
public enum PassiveActionType
{
	Add_attack		= 1,	//!< 追撃
}
