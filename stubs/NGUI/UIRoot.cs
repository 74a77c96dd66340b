// Stand-in for NGUI's UIRoot: the top of a UI hierarchy; holds its manual height and can broadcast a message to every root.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	public int manualHeight = 720;

	protected void OnEnable() { list.Add(this); }

	protected void OnDisable() { list.Remove(this); }

	/// <summary>Sends the message to every object under every active root.</summary>
	public static void Broadcast(string funcName)
	{
		foreach (UIRoot root in list.ToArray())
		{
			if (root != null) root.BroadcastMessage(funcName);
		}
	}
}
