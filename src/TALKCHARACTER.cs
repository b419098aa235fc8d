/// <summary>
/// ボイスの発言者
/// </summary>
public enum TALKCHARACTER
{
}
