// Stand-in for NGUI's UIDrawCall: the batch a widget would be drawn with, and the clipping kinds of a panel; this build draws nothing, so no batch is ever made.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, SoftClip }

	public Material dynamicMaterial;
}
