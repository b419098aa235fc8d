/// <summary>
/// パッシブスキルの発動範囲 (cast from the server's invocation_range)
/// </summary>
public enum TARGET_SIDE
{
}
