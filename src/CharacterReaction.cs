/// <summary>
/// How a character takes a costume category (ResourcesAvatar): it picks the voice, motion and face that answer it.
/// </summary>
public enum CharacterReaction
{
	Like,		//!< 好き
	Normal,		//!< 普通
	Hate,		//!< 嫌
	Shy,		//!< シャイ
}
