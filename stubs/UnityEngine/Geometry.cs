// Stand-in for UnityEngine's Rect and Bounds value types.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Rect : IEquatable<Rect>
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		/// <summary>
		/// center has only a getter here, while Unity's Rect.center can also be set to move the
		/// rectangle.
		/// </summary>
		public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }
		public bool Contains(Vector2 p) { return p.x >= Mathf.Min(x, x + width) && p.x < Mathf.Max(x, x + width) && p.y >= Mathf.Min(y, y + height) && p.y < Mathf.Max(y, y + height); }
		public static bool operator ==(Rect a, Rect b) { return a.Equals(b); }
		public static bool operator !=(Rect a, Rect b) { return !a.Equals(b); }
		public bool Equals(Rect o) { return x.Equals(o.x) && y.Equals(o.y) && width.Equals(o.width) && height.Equals(o.height); }
		public override bool Equals(object o) { return o is Rect r && Equals(r); }
		public override int GetHashCode() { return HashCode.Combine(x, y, width, height); }
		public override string ToString()
		{
			var c = CultureInfo.InvariantCulture;
			return "(x:" + x.ToString("F2", c) + ", y:" + y.ToString("F2", c) + ", width:" + width.ToString("F2", c) + ", height:" + height.ToString("F2", c) + ")";
		}
	}

	public struct Bounds : IEquatable<Bounds>
	{
		Vector3 c, e;
		/// <summary>
		/// Half the size is stored, but no public extents property exists here, unlike Unity's
		/// Bounds, which exposes it.
		/// </summary>
		public Bounds(Vector3 center, Vector3 size) { c = center; e = size * 0.5f; }
		public Vector3 center { get { return c; } set { c = value; } }
		public Vector3 size { get { return e * 2f; } set { e = value * 0.5f; } }
		public Vector3 min { get { return c - e; } }
		public Vector3 max { get { return c + e; } }
		public void Encapsulate(Vector3 p)
		{
			Vector3 mn = Vector3.Min(min, p), mx = Vector3.Max(max, p);
			e = (mx - mn) * 0.5f;
			c = mn + e;
		}
		public static bool operator ==(Bounds a, Bounds b) { return a.c == b.c && a.e == b.e; }
		public static bool operator !=(Bounds a, Bounds b) { return !(a == b); }
		public bool Equals(Bounds o) { return c.Equals(o.c) && e.Equals(o.e); }
		public override bool Equals(object o) { return o is Bounds b && Equals(b); }
		public override int GetHashCode() { return HashCode.Combine(c, e); }
		public override string ToString() { return "Center: " + c + ", Extents: " + e; }
	}
}
