// Stand-in for the Unity engine: UnityEngine.Rect, an axis-aligned rectangle.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Rect
	{
		float x_;
		float y_;
		float width_;
		float height_;

		public Rect(float x, float y, float width, float height) { x_ = x; y_ = y; width_ = width; height_ = height; }

		public float x { get { return x_; } set { x_ = value; } }
		public float y { get { return y_; } set { y_ = value; } }
		public float width { get { return width_; } set { width_ = value; } }
		public float height { get { return height_; } set { height_ = value; } }
		public float xMin { get { return x_; } }
		public float yMin { get { return y_; } }
		public float xMax { get { return x_ + width_; } }
		public float yMax { get { return y_ + height_; } }
		public Vector2 center { get { return new Vector2(x_ + width_ / 2f, y_ + height_ / 2f); } }

		public bool Contains(Vector2 point) { return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax; }

		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x_, y_, width_, height_); }
	}
}
