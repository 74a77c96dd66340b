using System;
using UnityEngine;

public abstract class FlyingDateItem : MonoBehaviour
{
	public FlyingDateItemEvent flyingDateItemEvent;

	/// <summary>
	/// Items spawn at ±650 and end once they pass the opposite ±650. That 1300 unit trip takes
	/// about 2.4 s on easy (550/s) and 1.9 s on hard (675/s).
	/// </summary>
	protected const float offscreenPosition = 650f;

	public float minSpawnPosY = -100f;						//The objects will randomly move during the game, but then settle at position y = 0. This sets the max distance from position y=0
	public float maxSpawnPosY = 100f;
	protected float horizontalMoveSpeed = 10f;				//The movement speed on the x axis
	protected float verticalMoveOffset = 200f;				//The max amount of offset of movment on the y axis
	protected float verticalOffsetSpeed = 1f;				//Sinoidal value to make vertical movement. Affected by verticalMoveOffset

	protected Direction direction;							//Enum with two options. Left to Right and Right to Left
	protected Vector3 position;								//Position to set the transform's localPosition
	protected bool movingAcrossScreen = true;					//Determines whether or not the game should track the position of the game object. False if clicked once.

	private bool canClick = true;

	public enum Direction
	{
		LeftToRight,
		RightToLeft
	}

	public void Populate()
	{
		Setup();
	}
	
	/// <summary>
	/// Resond to player's touch. Disable clickablity if already clicked once already to prevent errors with Object Pools later
	/// </summary>
	void OnPress()
	{
		// Only the first press counts. Setup re-enables it when the item is reused.
		if(canClick == true)
		{
			Clicked();
			canClick = false;
			flyingDateItemEvent.flyLoopAudioSource.Stop();
		}
	}


	protected virtual void Setup()
	{
		//set speed and other offsets based on difficulty
		if(Top.dateVenueDifficulty == 3)	//hard
		{
			horizontalMoveSpeed = 675f;
			verticalMoveOffset = 80f;
			verticalOffsetSpeed = 5f;
		}
		else if(Top.dateVenueDifficulty == 2)	//medium
		{
			horizontalMoveSpeed = 600f;
			verticalMoveOffset = 75f;
			verticalOffsetSpeed = 3.5f;
		}
		else												//easy
		{
			horizontalMoveSpeed = 550f;
			verticalMoveOffset = 40f;
			verticalOffsetSpeed = 2.5f;
		}

		//setup initial values for direction and position
		direction = (Direction)UnityEngine.Random.Range(0, 2);

		if(direction == Direction.LeftToRight)
		{
			position.x = -offscreenPosition;
		}
		else
		{
			position.x = offscreenPosition;
		}

		position.y = UnityEngine.Random.Range(minSpawnPosY, maxSpawnPosY);
		transform.localPosition = position;

		movingAcrossScreen = true;

		canClick = true;
	}

	/// <summary>
	/// Sets up the normal movment of an object that has not yet been clicked.
	/// </summary>
	protected void NormalPositionUpdate()
	{
		//update horizonal position
		if(direction == Direction.LeftToRight)
		{
			position.x += horizontalMoveSpeed * Time.deltaTime;

			if(position.x > offscreenPosition)
			{
				// Crossing the far edge ends the event as not collected.
				EndOfEvent(false);
			}
		}
		else
		{
			position.x -= horizontalMoveSpeed * Time.deltaTime;

			if(position.x < -offscreenPosition)
			{
				EndOfEvent(false);
			}
		}

		//update vertical position
		float verticalOffset = Mathf.Sin(Time.time * verticalOffsetSpeed) * verticalMoveOffset;
		// The bob uses global Time.time, so its phase is not reset per spawn. Its amplitude is
		// verticalMoveOffset, for example ±80 on hard.
		Vector3 verticalCorrectedPos = position + new Vector3(0f, verticalOffset, 0f);

		//set the position
		transform.localPosition = verticalCorrectedPos;
	}

	/// <summary>
	/// Ends the dater minigame, or the hud appearance which the minigame spawned from.
	/// If a cherub is clicked or if the game time expires
	/// </summary>
	protected void EndOfEvent(bool didCollect)
	{
		flyingDateItemEvent.EndOfEvent(didCollect);
	}

	protected abstract void Clicked();
}
