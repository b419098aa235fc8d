/// <summary>
/// 弱点武器 (one bit for each Weapon number; WeaponCompatibility)
/// </summary>
[System.Flags]
public enum Weakness
{
}
