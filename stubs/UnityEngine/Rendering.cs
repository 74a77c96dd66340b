// Stand-in for UnityEngine's Camera, GL, Renderer/MeshRenderer, ParticleSystem and Gradient: they hold their state and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float? fixedAspect;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public RenderTexture targetTexture { get; set; }
		public float aspect { get { return fixedAspect ?? (float)Width / Mathf.Max(1, Height); } set { fixedAspect = value; } }
		public void ResetAspect() { fixedAspect = null; }
		int Width { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		int Height { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		static List<Camera> Live()
		{
			var r = new List<Camera>();
			foreach (Object o in Snapshot()) if (o is Camera c && c.isActiveAndEnabled) r.Add(c);
			return r;
		}
		/// <summary>The camera tagged MainCamera, else the first live camera.</summary>
		public static Camera main
		{
			get
			{
				List<Camera> l = Live();
				return l.Find(c => c.tag == "MainCamera") ?? (l.Count > 0 ? l[0] : null);
			}
		}
		public static Camera[] allCameras { get { return Live().ToArray(); } }

		/// <summary>Screen pixels (z = distance in front of the camera) to world space, for an orthographic or perspective view.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float hh = orthographic ? orthographicSize : p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float vx = p.x / Mathf.Max(1, Width) * 2f - 1f, vy = p.y / Mathf.Max(1, Height) * 2f - 1f;
			return transform.position + transform.rotation * new Vector3(vx * hh * aspect, vy * hh, p.z);
		}

		/// <summary>World space to screen pixels (z = distance in front of the camera): the inverse of ScreenToWorldPoint.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float hh = orthographic ? orthographicSize : v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3((v.x / (hh * aspect) + 1f) * 0.5f * Mathf.Max(1, Width), (v.y / hh + 1f) * 0.5f * Mathf.Max(1, Height), v.z);
		}
	}

	public static class GL
	{
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	public class Renderer : Component
	{
		Material shared, own;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get { return shared; } set { shared = value; own = null; } }
		/// <summary>The renderer's own copy of its material, made on first use (as in Unity).</summary>
		public Material material
		{
			get { if (own == null && shared != null) own = new Material(shared); return own ?? shared; }
			set { shared = value; own = null; }
		}
	}
	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}

	public struct GradientColorKey { public Color color; public float time; public GradientColorKey(Color col, float time) { color = col; this.time = time; } }
	public struct GradientAlphaKey { public float alpha, time; public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; } }

	/// <summary>Colour keys and alpha keys; Evaluate blends linearly between them.</summary>
	[System.Serializable]
	public class Gradient
	{
		public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
		public Color Evaluate(float time)
		{
			Color c = Color.white;
			for (int i = 0; i < colorKeys.Length; i++)
			{
				GradientColorKey k = colorKeys[i];
				if (i == 0 && time <= k.time || i == colorKeys.Length - 1) { c = k.color; break; }
				GradientColorKey n = colorKeys[i + 1];
				if (time <= n.time) { c = Color.Lerp(k.color, n.color, (time - k.time) / Mathf.Max(1e-6f, n.time - k.time)); break; }
			}
			float a = 1f;
			for (int i = 0; i < alphaKeys.Length; i++)
			{
				GradientAlphaKey k = alphaKeys[i];
				if (i == 0 && time <= k.time || i == alphaKeys.Length - 1) { a = k.alpha; break; }
				GradientAlphaKey n = alphaKeys[i + 1];
				if (time <= n.time) { a = Mathf.Lerp(k.alpha, n.alpha, (time - k.time) / Mathf.Max(1e-6f, n.time - k.time)); break; }
			}
			c.a = a;
			return c;
		}
	}
}
