/*
 * Turns touch drags on the wheel into spins through NGUI's OnPress and OnDrag. While the touch
 * stays between 0.1 and 1.1 units from the centre, the wheel follows the finger and the last five
 * drag speeds and angular velocities are stored. Lifting the finger or dragging past 1.1 calls
 * CheckAndDoSpin, which hands fortune.SpinWheel a velocity whose sign is the majority sign of that
 * history. Update clears the history after more than five frames without drag movement, so a stale
 * flick is not reused.
 */
using UnityEngine;

public class WheelOfFortuneWheel : MonoBehaviour 
{
	public 	WheelOfFortune 	fortune;
	
	/// <summary>
	/// The spin speed is clamp(drag speed, 8.5, 20) × 60, giving 510–1200; a drag speed of 12 with
	/// a mostly negative history gives -720.
	/// </summary>
	private const int 		maxDragSpeed 					= 20;
	private const float 	minDragSpeed 					= 8.5f;
	private const float 	minDragSpeedToRegister 			= 1.5f;
	private const float 	dragSpeedToWheelVelocity 		= 60;
	
	private const float 	distanceFromCenterBeforeRelease = 1.1f;
	private const float 	distanceFromCenterBeforeCancel 	= 0.1f;
	
	// Wheel drag values
	private float 			angularVelocity;
	private float 			dragSpeed;
	
	private int				framesWithoutDragging;
	
	/// <summary>
	/// Index 0 holds the newest value; int.MinValue marks an empty angular slot.
	/// </summary>
	private float[]			dragSpeedPrevFrames 		= new float[5];
	private float[]			angularVelocityPrevFrames 	= new float[5];
	
	private Vector3 		currentTouchPos;
	private Vector3 		lastTouchPos;
	
	private bool 			isDragging;
	
	public bool IsDragging { 
		get{ return isDragging;}
	}
	
	void Update()
	{
		framesWithoutDragging ++;
		
		if(framesWithoutDragging > 5)
		{
			ResetDragSpeedAndAngularVelPrevFrames();
		}
	}
	
	void OnPress(bool down)
	{
		if(!down)
		{
			if(isDragging)
			{
				//Spin wheel
				CheckAndDoSpin();
			}
		}
		else
		{
			ResetDragSpeedAndAngularVelPrevFrames();
		}
	}
	
	void OnDrag()
	{
		// The touch point is converted to world space through the UI camera so it can be compared
		// with the wheel's position.
		currentTouchPos = new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, 0);	
		currentTouchPos = UICamera.current.GetComponent<Camera>().ScreenToWorldPoint(currentTouchPos);
				
		//If over wheel
		if(UICamera.currentTouch.current == gameObject || isDragging)
		{
			
			// A drag must start on the wheel but keeps working after the finger leaves it.
			if(!isDragging)
			{
				ResetDragSpeedAndAngularVelPrevFrames();
				dragSpeed = 0;
				lastTouchPos = currentTouchPos;
				isDragging = true;
			}

			//Check 'lever' distance
			float distanceFromCenter = Vector3.Distance(currentTouchPos, transform.position);

			if(distanceFromCenter > distanceFromCenterBeforeRelease)
			{
				CheckAndDoSpin();
			}
			else if(distanceFromCenter < distanceFromCenterBeforeCancel)
			{
				// Near the centre the drag stops without calling CheckAndDoSpin, so no spin
				// happens.
				isDragging = false;
			}
			else
			{		

				// The previous speed is stored before the new one is computed, so the history lags
				// one frame behind.
				UpdateDragSpeedPrevFrames(dragSpeed);					
				dragSpeed = Vector3.Distance(currentTouchPos, lastTouchPos)/Time.deltaTime;
				
				Vector3 vect1 	= (currentTouchPos 	- transform.position).normalized;
				Vector3 vect2 	= (lastTouchPos 	- transform.position).normalized;
	
				// Clamp01 keeps the dot product in [0, 1], so any turn above 90 degrees in one
				// frame reads as 90 degrees.
				float angle 	= Mathf.Acos(Mathf.Clamp01(Vector3.Dot(vect1, vect2)));
				
				float sign 		= Vector3.Dot(transform.rotation * Vector3.forward, (Vector3.Cross(vect1, vect2)));
	
				if(sign > 0)
				{
					angle = -angle;
				}
				
				// Converting to degrees per second and then multiplying by deltaTime again rotates
				// the wheel by exactly the finger's angle.
				angularVelocity = (180 / Mathf.PI) * angle/ Time.deltaTime;
				UpdateAngularVelocityPrevFrames(angularVelocity);
				transform.Rotate(0, 0, angularVelocity * Time.deltaTime);
				
				framesWithoutDragging = 0;
			}
		}
		
		// Updated even when no drag is active, so the next drag step starts from the latest touch.
		lastTouchPos = currentTouchPos;

	}
	
	/// <summary>
	/// Uses the current speed when it exceeds 1.5, or else the newest stored speed above 1.5; if
	/// neither exists, the wheel stays at its dragged angle.
	/// </summary>
	private void CheckAndDoSpin()
	{
		isDragging = false;
		
		if(dragSpeed > minDragSpeedToRegister)
		{
			fortune.SpinWheel( (Mathf.Clamp(dragSpeed, minDragSpeed, maxDragSpeed) * GetSignFromPrevAngularVelocity()) * dragSpeedToWheelVelocity);
		}
		else
		{
			// Check previous frames for drag speed;
			for(int i = 0; i < dragSpeedPrevFrames.Length; i++)
			{
				if(dragSpeedPrevFrames[i] > minDragSpeedToRegister)
				{
					fortune.SpinWheel( (Mathf.Clamp(dragSpeedPrevFrames[i], minDragSpeed, maxDragSpeed) * GetSignFromPrevAngularVelocity()) * dragSpeedToWheelVelocity);
					break;
				}
			}
		}
	}
	
	private void UpdateDragSpeedPrevFrames(float newDragSpeed)
	{
		for(int i = dragSpeedPrevFrames.Length - 1; i >= 1; i--)
		{
			dragSpeedPrevFrames[i] = dragSpeedPrevFrames[i - 1];
		}
		
		dragSpeedPrevFrames[0] = newDragSpeed;
	}
	
	private void UpdateAngularVelocityPrevFrames(float newAngularVelocity)
	{
		for(int i = angularVelocityPrevFrames.Length - 1; i >= 1; i--)
		{
			angularVelocityPrevFrames[i] = angularVelocityPrevFrames[i - 1];
		}
		
		angularVelocityPrevFrames[0] = newAngularVelocity;
	}
	
	private int GetSignFromPrevAngularVelocity()
	{
		int negVelocityCount = 0;
		int tempFrameCount = 0;
		
		for(int i = 0; i < angularVelocityPrevFrames.Length; i++)
		{
			if(angularVelocityPrevFrames[i] > int.MinValue)
			{
				tempFrameCount++;
				
				if(angularVelocityPrevFrames[i] < 0)
				{
					negVelocityCount++;
				}
			}
		}
		
		// Counts only the filled slots and returns -1 when at least half are negative: 3 of 5
		// gives -1, 2 of 5 gives 1, and an empty history gives -1.
		if(negVelocityCount >= tempFrameCount/2.0f)
		{
			return -1;
		}
		else
		{
			return 1;
		}
	}
	
	private void ResetDragSpeedAndAngularVelPrevFrames()
	{
		for(int i = 0; i < dragSpeedPrevFrames.Length; i++)
		{
			dragSpeedPrevFrames[i] = 0;
		}
		
		for(int i = 0; i < angularVelocityPrevFrames.Length; i++)
		{
			angularVelocityPrevFrames[i] = int.MinValue;
		}
	}
}
