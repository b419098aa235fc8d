// Stand-in for the NGUI toolkit: UICamera, which turns touches into OnPress/OnClick messages on UI objects; Click(go) raises one tap.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	/// One touch (or the mouse): where it is and what it is over and pressing.
	public class MouseOrTouch
	{
		public Vector2 pos;	//!< screen position
		public Vector2 delta;	//!< movement since the last frame
		public GameObject current;	//!< object under the touch
		public GameObject pressed;	//!< object the touch went down on
	}

	public static List<UICamera> list = new List<UICamera>();	//!< every UI camera, highest depth first after a sort
	public static UICamera current;	//!< camera of the event being sent
	public static Camera currentCamera;	//!< its Camera
	public static MouseOrTouch currentTouch;	//!< touch of the event being sent, null between events
	public static GameObject hoveredObject;	//!< object under the touch of the event being sent
	public static Vector2 lastEventPosition = Vector2.zero;

	internal Camera cachedCamera { get { return GetComponent<Camera>(); } }

	/// A touch is on a UI object.
	public static bool isOverUI { get { return currentTouch != null ? currentTouch.current != null : hoveredObject != null; } }

	void Awake()
	{
		list.Add(this);
		list.Sort(CompareFunc);
	}

	void OnDestroy()
	{
		list.Remove(this);
		if (current == this) current = null;
		if (currentCamera != null && currentCamera.gameObject == gameObject) currentCamera = null;
	}

	/// Orders cameras by depth, highest first.
	public static int CompareFunc(UICamera a, UICamera b)
	{
		float da = a.cachedCamera != null ? a.cachedCamera.depth : 0f;
		float db = b.cachedCamera != null ? b.cachedCamera.depth : 0f;
		return db.CompareTo(da);
	}

	/// A touch is holding go down.
	public static bool IsPressed(GameObject go)
	{
		return go != null && currentTouch != null && currentTouch.pressed == go;
	}

	/// Sets touch.current to the topmost object with an enabled collider under touch.pos, seen by the UI cameras in order.
	public static void Raycast(MouseOrTouch touch)
	{
		touch.current = null;
		foreach (UICamera cam in list)
		{
			Camera c = cam.cachedCamera;
			if (!cam.enabled || c == null) continue;
			int best = int.MinValue;
			foreach (Collider col in Object.FindObjectsOfType<Collider>())
			{
				if (!col.enabled || !col.gameObject.activeInHierarchy) continue;
				Vector3 a, b;
				if (!ScreenRect(col, c, out a, out b)) continue;
				if (touch.pos.x < Mathf.Min(a.x, b.x) || touch.pos.x > Mathf.Max(a.x, b.x) || touch.pos.y < Mathf.Min(a.y, b.y) || touch.pos.y > Mathf.Max(a.y, b.y)) continue;
				UIWidget w = col.GetComponent<UIWidget>();
				int depth = w != null ? w.depth : 0;
				if (depth <= best) continue;
				best = depth;
				touch.current = col.gameObject;
			}
			if (touch.current != null) return;
		}
	}

	/// Opposite screen corners of a collider's area: its box, else its widget.
	static bool ScreenRect(Collider col, Camera c, out Vector3 a, out Vector3 b)
	{
		Transform t = col.transform;
		BoxCollider box = col as BoxCollider;
		UIWidget w = col.GetComponent<UIWidget>();
		if (box != null)
		{
			a = c.WorldToScreenPoint(t.TransformPoint(box.center - box.size * 0.5f));
			b = c.WorldToScreenPoint(t.TransformPoint(box.center + box.size * 0.5f));
			return true;
		}
		if (w != null)
		{
			Vector3[] corners = w.worldCorners;
			a = c.WorldToScreenPoint(corners[0]);
			b = c.WorldToScreenPoint(corners[2]);
			return true;
		}
		a = b = Vector3.zero;
		return false;
	}

	/// Taps go as a touch would: OnPress(true), OnPress(false) and then OnClick go to each of its components.
	/// An inactive object, one whose collider is disabled or one with a disabled UIButton gets nothing.
	public static void Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return;
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.enabled) return;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled) return;

		current = null;
		foreach (UICamera cam in list)
			if (cam.enabled && cam.gameObject.activeInHierarchy)
			{
				current = cam;
				if (cam.cachedCamera != null) currentCamera = cam.cachedCamera;
				break;
			}
		MouseOrTouch touch = new MouseOrTouch();
		touch.current = go;
		touch.pressed = go;
		if (currentCamera != null) touch.pos = currentCamera.WorldToScreenPoint(go.transform.position);
		lastEventPosition = touch.pos;
		currentTouch = touch;
		hoveredObject = go;
		try
		{
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (go.activeInHierarchy) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		finally
		{
			currentTouch = null;
			hoveredObject = null;
		}
	}
}
