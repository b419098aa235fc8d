/*
 * Declares a gacha debug menu that adds nothing to MenuPrefabBase.
 */
using UnityEngine;

public class MenuGachaDebug : MenuPrefabBase
{
}
