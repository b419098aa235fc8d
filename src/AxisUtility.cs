/*
 * Extension test that reports whether two Axises flag values share any set bit.
 */
using UnityEngine;

public static class AxisUtility {
	public static bool ContainsAxis(this Axises left, Axises right) {
		return (left & right) != 0;
	}
}
