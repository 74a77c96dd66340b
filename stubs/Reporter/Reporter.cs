// Stand-in for the Unity Logs Viewer's Reporter component (drawn by src/ReporterGUI.cs): there is no screen, so it draws nothing.
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public void OnGUIDraw()
	{
	}
}
