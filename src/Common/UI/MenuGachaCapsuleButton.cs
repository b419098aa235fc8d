/*
 * Adds a public box collider field to a long-press notifier.
 */
using UnityEngine;

namespace Common.UI
{
	public class MenuGachaCapsuleButton : LongPressNotifier
	{
		public BoxCollider collider_;
	}
}
