/*
 * Defines a fixed set of shop identifiers, each pairing a display name with an integer master id.
 * Enumerating the type yields the six predefined ids in its own order, with GemToItem first.
 * To_iOSBasedID replaces the last decimal digit with 1. CreateManageShopID builds ids outside that
 * set, and those are not yielded by the enumerator.
 */
using System.Collections;
using System.Collections.Generic;

public class ManageShopIDs : TypeSafeEnumBase<int> {
	protected ManageShopIDs(string name, int value) : base(name, value) {}

	public static readonly ManageShopIDs Payment_Gem = new ManageShopIDs("Payment_Gem", 170200002);
	public static readonly ManageShopIDs Payment_Package = new ManageShopIDs("Payment_Package", 170500002);
	public static readonly ManageShopIDs GemToItem = new ManageShopIDs("GemToItem", 170100001);
	public static readonly ManageShopIDs Arena = new ManageShopIDs("Arena", 170300001);
	public static readonly ManageShopIDs SpeedrunReminiscence = new ManageShopIDs("Reminiscence", 170400001);
	public static readonly ManageShopIDs ShopInSpeedrun = new ManageShopIDs("ShopInSpeedrun", 170600001);
	
	/// <summary>
	/// Yields only the six static ids, in an order that differs from their declaration order.
	/// </summary>
	public override IEnumerator<TypeSafeEnumBase<int>> GetEnumerator()
	{
		yield return GemToItem;
		yield return Payment_Gem;
		yield return Arena;
		yield return SpeedrunReminiscence;
		yield return Payment_Package;
		yield return ShopInSpeedrun;
	}

	/// <summary>
	/// Rounds down to a multiple of ten and adds one, so 170200002 becomes 170200002 - 2 + 1 =
	/// 170200001.
	/// </summary>
	public static int To_iOSBasedID(ManageShopIDs id) {

		return id.Value - (id.Value % 10) + 1;

	}

	public static ManageShopIDs CreateManageShopID(string name, int master_id) {
		return new ManageShopIDs(name, master_id);
	}
}
