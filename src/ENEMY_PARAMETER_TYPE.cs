/// <summary>
/// 敵の特性 (cast from the server's characteristic)
/// </summary>
public enum ENEMY_PARAMETER_TYPE
{
}
