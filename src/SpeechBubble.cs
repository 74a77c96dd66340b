using UnityEngine;

public class SpeechBubble : MonoBehaviour 
{
	public Animation anim;					// Makes the pop up animation happen, actually scales the object.
	public Transform pivot;					// Might be redundant, the speech pops out of this pivot's position
	
	public UILabel bubbleText;				// The text to fill the bubble with
	public UISprite bubbleSprite;			// The speech sprite under the text
	public UISprite tailSprite;				// The sprite that determines the "speech" or "thought" pointed towards the speaker
	
	public bool fitBubble; 					// Automatically set the sprite size to fit the text.
	public int addedWidth = 40;				// Determines how much space left in the box when scaling only W
	public int addedHeight = 40;			// Determines how much space left in the box when scaling only H
	
	
	// Persists the animation and lineup where the NextLine is inputted
	public void NextLine(string dialogue)
	{
		NextLine(dialogue, true);
	}
	public void NextLine(string dialogue, bool animate)
	{
		SpeechTail();
		bubbleText.text = dialogue;
		ScaleBubble();
		ShowBubble(animate);
	}
	
	// Persists the animation and lineup where the NextThought is inputted 
	public void NextThought(string thought)
	{
		NextThought(thought, true);
	}
	public void NextThought(string thought, bool animate)
	{
		ThoughtTail();
		bubbleText.text = thought;
		ScaleBubble();
		ShowBubble(animate);
	}
	
	// Persists the animation and lineup where the NextText is inputted
	public void NextLineSmall(string thought)
	{
		NextLineSmall(thought, true);
	}
	public void NextLineSmall(string thought, bool animate)
	{
		SmallTail();
		// This sets ResizeHeight even when fitBubble is off.
		bubbleText.overflowMethod = UILabel.Overflow.ResizeHeight;	// Resize method
		bubbleText.text = thought;
		ScaleBubble();
		ShowBubble(animate);
	}

	// Resume animation when game is paused
	public void NextLineSmallWhenPaused(string line)
	{
		SmallTail();
		bubbleText.overflowMethod = UILabel.Overflow.ResizeHeight;
		bubbleText.text = line;
		ScaleBubble();
		// The bubble is hidden first so BounceIn starts from zero scale. ActiveAnimation advances
		// on real time, so the animation still plays while the game is paused.
		Hide();

		NGUITools.SetActive(gameObject, true);
		ActiveAnimation.Play(anim, "BounceIn", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
	}

	// Show/Hide and animate the bubble in/out
	public void ShowBubble( bool animate)
	{
		if (animate) 
		{
			// Hiding first resets the pivot to zero scale, so BounceIn always starts from nothing.
			Hide();
			NGUITools.SetActive(gameObject, true);
			anim.Play("BounceIn");
		} 
		else 
		{
			ShowWithoutAnim() ;
		}
	}
	
	// Actually hide the bubble
	public void Hide()
	{
		// Z stays at 1 and only X and Y collapse.
		pivot.transform.localScale = new Vector3(0, 0, 1);
		NGUITools.SetActive(gameObject, false);
	}
	
	// Specify the type of sprite tail used for "thought" bubbles
	public void ThoughtTail()
	{
		tailSprite.spriteName = "thought_tail";
		tailSprite.MakePixelPerfect();
	}
	
	// Specify the type of sprite tail used for "speech" bubbles
	public void SpeechTail()
	{
		tailSprite.spriteName = "speech_tail";
		tailSprite.MakePixelPerfect();
	}
	
	// Specify the type of sprite tail used for "small speech" bubbles
	public void SmallTail()
	{
		tailSprite.spriteName = "speech_tail02";
		tailSprite.MakePixelPerfect();
	}
	
	// No tail for these kind of bubbles
	public void HideTail()
	{
		NGUITools.SetActive(tailSprite.gameObject, false);
	}
	
	// Display the tail sprite for highlighted areas in puzzles
	public void UnHideTail()
	{
		NGUITools.SetActive(tailSprite.gameObject, true);
	}
	
	// Make the object active and set it at scale 1, 1, 1 without an anim played
	private void ShowWithoutAnim()
	{
		pivot.transform.localScale = new Vector3(1, 1, 1);
		NGUITools.SetActive(gameObject, true);
	}
	
	// Determines how far outside the text boundary the sprite needs to be.
	public void ScaleBubble()
	{
		// Bounds are recalculated first so the width and height below match the new text.
		bubbleText.CalculateBounds();
		
		if(fitBubble)
		{
			// The sprite is the text size plus padding, e.g. 200x60 text with the defaults gives a
			// 240x100 sprite.
			bubbleSprite.width = bubbleText.width + addedWidth;
			bubbleSprite.height = bubbleText.height + addedHeight;
			bubbleText.overflowMethod = UILabel.Overflow.ResizeHeight;
			
			// If the text still does not fit after resizing height, it is shrunk instead.
			if(!bubbleText.fitsInLabel)
				bubbleText.overflowMethod = UILabel.Overflow.ShrinkContent;
		}
	}
}
