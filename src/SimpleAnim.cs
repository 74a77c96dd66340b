using UnityEngine;

public class SimpleAnim : MonoBehaviour 
{
	public UISprite sprite;				// The sprite that we need to be changing
	public string[] spriteNames;		// Strings of all the atlas names for this sprite
	public int spriteNumber;			// Determines which string in this array we need
	private float timer;				// That timer spin by spin time, used to change the above variable/atlas reference
	public float swapTime = 0.1f;		// This is how long the player needs to wait before the string changes
	
	private void Start()
	{
		SwapSprite();
	}
		
	private void Update()
	{
		timer += Time.deltaTime;
		if(timer > swapTime)
			SwapSprite();
	}
	
	/// <summary>
	/// spriteNumber is advanced before it is used, so the first frame shown is the one after the
	/// Inspector value. The index wraps to 0 past the end. Resetting timer to 0 discards any
	/// overshoot beyond swapTime.
	/// </summary>
	private void SwapSprite()
	{
		timer = 0;
		spriteNumber++;
		if(spriteNumber >= spriteNames.Length)
			spriteNumber = 0;
		
		sprite.spriteName = spriteNames[spriteNumber];
		sprite.MakePixelPerfect();
	}
}
