// Stand-in for the NGUI toolkit: NGUITools, the object helpers that the game calls.
using UnityEngine;

public static class NGUITools
{
	/// The first T on go or one of its parents, or null.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	/// Activates or deactivates go; compatibility_mode activates everything under it too.
	public static void SetActive(GameObject go, bool state, bool compatibility_mode)
	{
		if (go == null) return;
		if (state && compatibility_mode)
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(true);
		else go.SetActive(state);
	}

	/// Puts t and everything under it on the layer.
	public static void SetChildLayer(Transform t, int layer)
	{
		t.gameObject.layer = layer;
		foreach (Transform child in t) SetChildLayer(child, layer);
	}
}
