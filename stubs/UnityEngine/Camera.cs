// Stand-in for the Unity engine: UnityEngine.Camera, a plain holder of a camera's settings, with its screen, viewport and world conversions as plain math.
using System;

namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		// the part of the screen drawn to, in viewport units (0..1)
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		Rect PixelRect { get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } }
		float Aspect { get { Rect p = PixelRect; return p.height > 0f ? p.width / p.height : 1f; } }
		// half the view's height at distance z from the camera
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		// viewport: (0,0) bottom left to (1,1) top right, z the distance along the camera's forward axis
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(p.z);
			if (h == 0f) return new Vector3(0.5f, 0.5f, p.z);
			return new Vector3(0.5f + p.x / (2f * h * Aspect), 0.5f + p.y / (2f * h), p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			Vector3 p = new Vector3((position.x - 0.5f) * 2f * h * Aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * p;
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect r = PixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect r = PixelRect;
			float vx = r.width != 0f ? (position.x - r.x) / r.width : 0f;
			float vy = r.height != 0f ? (position.y - r.y) / r.height : 0f;
			return ViewportToWorldPoint(new Vector3(vx, vy, position.z));
		}
		// from the screen point on the near plane, away from the camera
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4,
	}
}
