/*
 * Drives the pointer that rests against the wheel pegs. OnTriggerEnter records the touched peg and
 * reads the spin direction from the sign of fortune.WheelVelocity. Update grips the peg only after
 * it crosses to the far side of the arrow, then keeps the arrow aimed at it until the peg is more
 * than maxAttachDistance from the arrow's rest point. On release it raises MovedPastPegEvent and
 * swings back to 0 degrees through MoveBackToCenter. IsMoving is true during that swing, and
 * WheelOfFortune waits for it to end before showing a result.
 */
using UnityEngine;

using AssemblyCSharp;

public class WheelOfFortuneArrow : MonoBehaviour 
{
	public delegate void WheelArrowHandler();
	/// <summary>
	/// Raised once per peg release; WheelOfFortune uses it to sample the wheel angle.
	/// </summary>
	public event WheelArrowHandler MovedPastPegEvent;
	
	public 	WheelOfFortune	fortune;
	public 	AudioSource 	audioSource;
	public 	AudioClip[] 	rotateClickAudio;
	
	private const float 	startAcceleration = 5;
	private const float 	friction = 0.25f;
	/// <summary>
	/// Distance in world units between the peg and colliderStartBottom at which the arrow lets go.
	/// </summary>
	private const float 	maxAttachDistance = 0.12f;
	
	public 	enum 			MoveDirection{ Left, Right}
	
	private bool 			collidingWithPeg;	
	/// <summary>
	/// lastPegCollided is the peg most recently touched, while activePegCollided is the peg
	/// currently gripping the arrow.
	/// </summary>
	private GameObject 		lastPegCollided;
	private GameObject 		activePegCollided;
	
	private bool			moving;
	private float			velocity;
	private float			acceleration = startAcceleration;
	private int				timesPastCenterPoint;
	
	private WheelDirection	spinDirection;
	
	private MoveDirection 	moveDirection = MoveDirection.Right;
	
	/// <summary>
	/// Measured once in Start, at the arrow's pose at that moment, and never updated afterwards.
	/// </summary>
	private Vector3 		colliderStartBottom = Vector3.zero;
	
	public 	bool 			IsMoving
	{
		get{ return moving;}	
	}
	
	public void Reset()
	{
		transform.eulerAngles = new Vector3(0, 0, 0);
		moving = false;
		
		// Unknown direction stops Update from gripping a peg until the next trigger sets a
		// direction.
		spinDirection = WheelDirection.Unknown;
		lastPegCollided = null;
		activePegCollided = null;
		
		velocity = 0;
		acceleration = startAcceleration;
		timesPastCenterPoint = 0;
	}
	
	void Start() 
	{
		colliderStartBottom = new Vector3(transform.position.x, GetComponent<Collider>().bounds.min.y, transform.position.z);
	}
	
	void Update() 
	{
		// A touched peg grips the arrow only once it is past the arrow's x in the spin direction:
		// to the right for clockwise, to the left for counter-clockwise.
		if(lastPegCollided != null && activePegCollided == null)
		{
			if(spinDirection == WheelDirection.Clockwise)
			{
				if(lastPegCollided.transform.position.x > transform.position.x)
				{
					activePegCollided = lastPegCollided;
					PlayPegCollideAudio();
				}
			}
			else if(spinDirection == WheelDirection.Counter_Clockwise)
			{
				if(lastPegCollided.transform.position.x < transform.position.x)
				{
					activePegCollided = lastPegCollided;
					PlayPegCollideAudio();
				}
			}
		}
		
		if(activePegCollided != null)
		{
			float distance = Vector3.Distance(activePegCollided.transform.position, colliderStartBottom);
			// Past 0.12 units the peg releases the arrow, which starts swinging back in the
			// direction opposite to the spin.
			if(distance > maxAttachDistance)
			{
				activePegCollided = null;
				lastPegCollided = null;
				moving = true;
				//Calculate the accel needed
				if(spinDirection == WheelDirection.Clockwise)
				{
					moveDirection = MoveDirection.Left;
					acceleration = -startAcceleration;
				}
				else if(spinDirection == WheelDirection.Counter_Clockwise)
				{
					moveDirection = MoveDirection.Right;
					acceleration = startAcceleration;
				}			
				
				if(MovedPastPegEvent != null)
				{
					MovedPastPegEvent();		
				}
			} 
			else 
			{
				// The arrow points at the peg it is attached to, so it looks as if the peg is
				// dragging it; a gripped peg cancels any return swing.
				moving = false;
				// Atan2(dx, -dy) is 0 for a peg directly below the arrow and 45 degrees for a peg
				// equally far right and below.
				float tanVal = Mathf.Atan2(activePegCollided.transform.position.x - transform.position.x, -(activePegCollided.transform.position.y - transform.position.y));
				transform.eulerAngles = new Vector3(0, 0, tanVal * Mathf.Rad2Deg);
			}
			
		}
		else if(moving)
		{
			MoveBackToCenter();
		}
	
		collidingWithPeg = activePegCollided != null;
	}
	
	private void MoveBackToCenter()
	{
		// The first crossing of 0 degrees (z wrapping past 360 when moving left, or past 0 when
		// moving right) makes timesPastCenterPoint 1, so the swing ends at once and the arrow
		// snaps to 0.
		if(moveDirection == MoveDirection.Left)
		{
			if(transform.eulerAngles.z > 180)
			{
				if(transform.eulerAngles.z < 360)
				{
					velocity = velocity * friction;
					acceleration = acceleration * -1;
					timesPastCenterPoint += 1;
					moveDirection = MoveDirection.Right;
				}
			}	
			
		}	
		else if(moveDirection == MoveDirection.Right)
		{
			if(transform.eulerAngles.z > 0)
			{
				if(transform.eulerAngles.z < 180)
				{
					velocity = velocity * friction;
					acceleration = acceleration * -1;
					timesPastCenterPoint += 1;
					moveDirection = MoveDirection.Left;
				}
			}	
		}
				
		if(timesPastCenterPoint >= 1)
		{
			moving = false;
			velocity = 0;
			transform.eulerAngles = new Vector3(0, 0, 0);	
			timesPastCenterPoint = 0;		
		} 
		else 
		{
			// Velocity grows by 5 per frame, so after 10 frames the arrow turns at 50 degrees per
			// second.
			velocity += acceleration;		
			transform.Rotate(0, 0, velocity * Time.deltaTime);
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		//Calculate the spin direction, this is based on the arrow hitting the wheel
		if(fortune.WheelVelocity < 0)
		{
			spinDirection = WheelDirection.Clockwise;
		}
		else if(fortune.WheelVelocity > 0)
		{
			spinDirection = WheelDirection.Counter_Clockwise;
		}
		
		lastPegCollided = collider.gameObject;
	}
	
	
	/// <summary>
	/// Determines whether the peg has been collided with and  whether the arrow is in the clockwise peg position. 
	/// </summary>
	/// <returns>
	/// <c>true</c> if the peg has been collided with and is in a clockwise position; otherwise, <c>false</c>.
	/// </returns>
	public bool InClockwisePegPosition()
	{
		if(collidingWithPeg)
		{
			// eulerAngles.z lies in [0, 360), so the first check always passes; both position
			// queries are true at exactly 180.
			if(transform.eulerAngles.z >= 0)
			{
				if(transform.eulerAngles.z <= 180)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	public bool InCounterClockwisePegPosition()
	{
		if(collidingWithPeg)
		{
			if(transform.eulerAngles.z >= 180)
			{
				if(transform.eulerAngles.z <= 360)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	private void PlayPegCollideAudio()
	{
		// Unity's integer Range excludes the maximum, so any clip in the array can play.
		audioSource.PlayOneShot(rotateClickAudio[UnityEngine.Random.Range(0, rotateClickAudio.Length)]);
	}
}
