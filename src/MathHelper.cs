/*
 * Clamps a value between two bounds given in either order.
 */
using System;

public static class MathHelper
{
	public static T Clamp<T>(T value, T threshold1, T threshold2)
		where T : struct, IComparable, IEquatable<T>
	{
		if (threshold1.Equals(threshold2))
		{
			return threshold1;
		}

		// For example, Clamp(5, 10, 1) swaps the bounds to min 1 and max 10 and returns 5, and
		// Clamp(0, 1, 999999) returns 1.
		var reversed = threshold1.CompareTo(threshold2) > 0;
		var min = reversed ? threshold2 : threshold1;
		var max = reversed ? threshold1 : threshold2;

		var maxcapped = value.CompareTo(max) >= 0 ? max : value;
		var mincapped = maxcapped.CompareTo(min) <= 0 ? min : maxcapped;

		return mincapped;
	}
}
