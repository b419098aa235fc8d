/// <summary>
/// キャラクターの性格 (the master data's number; its lower-case name names the animator controller)
/// </summary>
public enum CharacterPersonality
{
	Cool,	//!< クール
}
