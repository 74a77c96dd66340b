using UnityEngine;

/// <summary>
/// Keeps its quad in front of an orthographic camera (the one set here, else the one it sits
/// under), sized to cover exactly what that camera sees.
/// </summary>
public class FullScreenQuad : MonoBehaviour
{
	public Camera viewCamera;
	public float distance = 1f;

	void OnEnable()
	{
		Stretch();
	}

	// The screen size can change while shown (resolution options), so this runs every frame.
	void LateUpdate()
	{
		Stretch();
	}

	void Stretch()
	{
		if (viewCamera == null)
		{
			viewCamera = GetComponentInParent<Camera>();
		}

		float height = viewCamera.orthographicSize * 2f;
		float width = height * Screen.width / Screen.height;

		transform.position = viewCamera.transform.position + viewCamera.transform.forward * distance;
		transform.rotation = viewCamera.transform.rotation;
		transform.localScale = new Vector3(width, height, 1f);
	}
}
