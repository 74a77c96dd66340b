/*
 * Draws the five-segment personality progress bar used while the personality questions are asked.
 * Reset puts a segment back to its neutral icon at small scale with no lights. FillLights lights
 * up to three lights. SetActiveSegment marks the current segment, moves the label under it and
 * retitles it. FillIcon swaps in the chosen answer icon at larger scale and marks the segment
 * complete. Update keeps the label scale pulsing with the current segment's tween.
 */
using UnityEngine;

public class PersonalityProgressBar : MonoBehaviour {
	
	// Editor Variables
	//**********************************
	public CreateScreenPersonality createPersonality;
	/// <summary>
	/// Indexed by category 0 to 4, so it needs at least five entries.
	/// </summary>
	public CreateCharacterProgressBarSegment[] segments;
	public UILabel label;

    public UIAtlas guiAtlas;
    public UIAtlas gameshowAtlas;

    // Public Variables
    //**********************************
    public Vector3 labelMaxScale = Vector3.one;

	// Private Variables
	//**********************************
	private CreateCharacterProgressBarSegment currentSegment;

	// Public Functions
	//**********************************
	public void ResetAll()
	{
		Reset(0);
		Reset(1);
		Reset(2);
        Reset(3);
        Reset(4);
	}

	/// <summary>
	/// Used to clear a segment: neutral icon from the gameshow atlas, scale 0.4 to 0.45, marked
	/// incomplete, no lights.
	/// </summary>
	public void Reset(int personalityCategory)
	{
		segments[personalityCategory].iconSprite.atlas = gameshowAtlas;

		switch(personalityCategory)
		{
		case 0:
			segments[personalityCategory].iconSprite.spriteName = "shop_activity";
			break;
		case 1:
			segments[personalityCategory].iconSprite.spriteName = "shop_controlled";
			break;
		case 2:
			segments[personalityCategory].iconSprite.spriteName = "shop_extrovert";
			break;
        case 3:
			segments[personalityCategory].iconSprite.spriteName = "shop_experimental";
			break;
        case 4:
			segments[personalityCategory].iconSprite.spriteName = "shop_spicy";
			break;
		default:
			Debug.LogWarning("Error with categoryNumber: " + personalityCategory);
			break;
		}
		
        segments[personalityCategory].startScale = .4f;
        segments[personalityCategory].endScale = .45f;
		
		// Scale fields are applied only by this call, so it must follow the two assignments.
		segments[personalityCategory].CommitScaleChanges();
		
		// The sprite is resized after the name change so the new icon keeps its native size.
		segments[personalityCategory].iconSprite.MakePixelPerfect();
		
		segments[personalityCategory].SetIncomplete();
		
		FillLights(personalityCategory, 0);
	}

	public void FillLights(int personalityCategory, int questionNumber)
	{
		// Only 0 to 3 lights are accepted; other counts log a warning and leave the lights
		// unchanged.
		switch(questionNumber)
		{
		case 0:
			segments[personalityCategory].TurnOnLights(0);
			break;
		case 1:
			segments[personalityCategory].TurnOnLights(1);
			break;
		case 2:
			segments[personalityCategory].TurnOnLights(2);
			break;
		case 3:
			segments[personalityCategory].TurnOnLights(3);
			break;
		default:
			Debug.LogWarning("Error with question Number: " + questionNumber);
			break;
		}
	}

	public void SetActiveSegment(int segmentNumber)
	{
		segments[segmentNumber].SetActive();
		currentSegment = segments[segmentNumber];
		// Keeps the label 64 units below whichever segment is active.
		label.transform.localPosition = segments[segmentNumber].transform.localPosition + new Vector3(0, -64, 0);

        SetSegmentTitle(segmentNumber);
	}

	/// <summary>
	/// True picks the first-named option of the pair, matching the left answer stored by
	/// CreateScreenPersonality.ChooseLeft.
	/// </summary>
	public void FillIcon(int personalityCategory, bool isTrue)
	{
        segments[personalityCategory].iconSprite.atlas = guiAtlas;

		switch(personalityCategory)
		{
		case 0:
			if (isTrue)
				segments[personalityCategory].iconSprite.spriteName = "active";
			else
				segments[personalityCategory].iconSprite.spriteName = "relaxed";
			break;
		case 1:
			if (isTrue)
				segments[personalityCategory].iconSprite.spriteName = "control";
			else
				segments[personalityCategory].iconSprite.spriteName = "free";
			break;
		case 2:
			if (isTrue)
				segments[personalityCategory].iconSprite.spriteName = "introvert";
			else
				segments[personalityCategory].iconSprite.spriteName = "extrovert";
			break;
        case 3:
            if (isTrue)
                segments[personalityCategory].iconSprite.spriteName = "oldschool";
            else
                segments[personalityCategory].iconSprite.spriteName = "experimental";
            break;
        case 4:
            if (isTrue)
                segments[personalityCategory].iconSprite.spriteName = "romantic";
            else
                segments[personalityCategory].iconSprite.spriteName = "spicy";
            break;
		default:
			Debug.LogWarning("Error with categoryNumber: " + personalityCategory);
			break;
		}

        // Chosen icons grow to 0.75 to 0.8, almost twice the neutral 0.4 to 0.45, marking the
        // category as answered.
        segments[personalityCategory].startScale = .75f;
        segments[personalityCategory].endScale = .8f;
		
		segments[personalityCategory].CommitScaleChanges();

        segments[personalityCategory].iconSprite.MakePixelPerfect();
		
		segments[personalityCategory].SetComplete();
	}

    void SetSegmentTitle(int segmentIndex)
    {
        // Indices outside 0 to 4 leave the label text unchanged.
        switch (segmentIndex)
        {
            case 0:
                label.text = ConversationData.gameText["#convname09"];
                break;
            case 1:
                label.text = ConversationData.gameText["#convname10"];
                break;
            case 2:
                label.text = ConversationData.gameText["#convname11"];
                break;
            case 3:
                label.text = ConversationData.gameText["#convname12"];  
                break;
            case 4:
                label.text = ConversationData.gameText["#convname13"];
                break;
        }
    }
	
	private void Update()
	{
		if (currentSegment != null)
		{
			// TweenFactor drives the pulse: at 0.5 with labelMaxScale (1.2, 1.2, 1) the label
			// scales to (1.1, 1.1, 1).
			label.transform.localScale = Vector3.Lerp(Vector3.one, labelMaxScale, currentSegment.TweenFactor);
		}
	}
}
