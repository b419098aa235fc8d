/*
 * AttackParamBase subclass that adds a weapon kind, Katana by default.
 */
using UnityEngine;
/// <summary>武器</summary>
public class WeaponKindParam : AttackParamBase
{
	[Header("武器の種別")]
	public Weapon weapon_kaind_ = Weapon.Katana;
}
