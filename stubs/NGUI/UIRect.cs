// Stand-in for NGUI's UIRect: the base of widgets and panels; holds an alpha. No anchors are laid out here.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	/// <summary>Public, as in NGUI, so scripts can refresh a rect on demand; there is no geometry to refresh.</summary>
	public virtual void Update() { }

	/// <summary>Anchors come from scene data, which this build has none of, so there is nothing to follow.</summary>
	public void UpdateAnchors() { }
}
