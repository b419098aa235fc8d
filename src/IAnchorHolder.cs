using UnityEngine;

/// <summary>
/// The object of a scene that holds its screen anchors (a menu's prefab manager, the battle's UI control): the
/// tutorial puts its guides under them.
/// </summary>
public interface IAnchorHolder
{
	Transform GetAnchor(Anchor anchor);
}
