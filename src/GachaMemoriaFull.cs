/// <summary>
/// Which memoria box is full when a draw is refused.
/// </summary>
public enum GachaMemoriaFull
{
	Costume_,	//!< コスチューム
	Weapon_,	//!< 武器
}
