/*
 * Empty subclass of LongPressNotifier; it adds no members of its own.
 */
using UnityEngine;

namespace Common.UI
{
    public class MenuGachaLineupPlateButton : LongPressNotifier
    {
    }
}
