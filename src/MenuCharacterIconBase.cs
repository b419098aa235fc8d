/*
 * Empty MenuIconBase subclass that MenuCharacterIcon derives from.
 */
using UnityEngine;

public class MenuCharacterIconBase : MenuIconBase
{

}
