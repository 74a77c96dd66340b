using UnityEngine;

/// <summary>
/// This script handles the detection of the button press of the target character
/// </summary>
public class FindInPictureTarget : MonoBehaviour
{
	public FindInPictureGame game;
	public Transform targetTransform;	//The Game Object which identifies the candidate
	/// <summary>
	/// Must be the camera that renders the picture, so the projected pointer and the widget bounds
	/// share one space.
	/// </summary>
	public Camera gameCamera;			//The Game Camera. Used to determine the projection of the mouse pointer to test collision

	/// <summary>
	/// This is called when the collider on this object is clicked. Test to see if the projected mouse pointer is in the boundaries of the collider.
	/// </summary>
	void OnClick()
	{
		//find the projected position of the mouse
		Vector3 mousePosition = gameCamera.ScreenToWorldPoint(Input.mousePosition);
		//get the bounds of the collider
		Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(targetTransform);

		//Check the x's boundaries of the collider
		if(mousePosition.x > bounds.min.x)
		{
			// The pointer must lie strictly inside the candidate's widget bounds in world space. A
			// point exactly on an edge does not count.
			if(mousePosition.x < bounds.max.x)
			{
				//Check the y's boundaries of the collider
				if(mousePosition.y > bounds.min.y)
				{
					if(mousePosition.y < bounds.max.y)
					{
						//If these tests pass then the handler can be called
						game.CandidateClicked();
					}
				}
			}
		}
	}
}
