/// <summary>
/// 攻撃の型 (cast from the server's type; numbered as GameDefine.MASTER_ATTACK_TYPE)
/// </summary>
public enum AttackAttribyute
{
}
