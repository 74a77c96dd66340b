/*
 * Fills a character profile panel from a Character object, then highlights where two characters
 * match. Populate writes names, icons, hobbies, preferences, personality traits, job stars and
 * horoscope, and stores the text that the tooltip methods show later. Compare colours matching
 * labels and switches on backing sprites. EmptyCompare returns every highlighted element to its
 * resting look, and both read the label colour captured once in Start. FlashBackings,
 * ScaleJobSexuality and StopFlashing drive the per-element tweens, with StopFlashing run first so
 * only the chosen highlight animates.
 */
using System;
using UnityEngine;

public class Bio : MonoBehaviour
{
	/// <summary>
	/// Guards the one-time capture of the resting label colour.
	/// </summary>
	bool isInitialised;
	
	public Color matchingBioElementColor = Color.green;
	/// <summary>
	/// Resting colour for the hobby, occupation, guilty pleasure and bad habit labels. It is read
	/// from hobby[0] once, before any comparison can recolour it.
	/// </summary>
	Color originalBioElementColor = Color.white;
	public BioTabs bioTabs;
	
	public Animation bioAnim;
	
	public UILabel characterName;
	public UISprite genderSprite;
	public UISprite sexualitySprite;
	public UILabel stereoType;
	
	public UILabel occupation;
	public UISprite[] jobStars;
	public UILabel vipLabel;
	
	
	public UILabel birthday;
	public UISprite horoscopeSprite;
	public UISprite realPlayerSprite;
	
	public UISprite badHabitSprite;
	public UISprite guiltyPleasureSprite;
	
	public UILabel[] hobby;
	public UILabel guiltyPleasure;
	public UILabel badHabit;
	
	public UISprite[] personality;
	public UISprite[] preferences;
	
	/// <summary>
	/// Tooltip texts filled in Populate: index 0 for eye colour, index 1 for hair colour.
	/// </summary>
	public string[] preferenceLabels = new string[2];
	/// <summary>
	/// Tooltip texts for the five personality slots, filled by FillPersonality in the same order as
	/// the personality sprites.
	/// </summary>
	public string[] personalityLabels = new string[5];
	
	public UISprite[] preferenceBackings;
	
	public UISprite[] backings;
	public UISprite[] personalityBackings;
	
	/// <summary>
	/// StopFlashing pairs flashTweens with backings by index, and each tween's from colour is the
	/// resting colour its backing returns to.
	/// </summary>
	public TweenColor[] flashTweens;
	public TweenScale[] bounceTweens;
	public UISprite[] interestBackings;
	public UISprite jobBacking;
	
	public UILabel tooltipLabel;
	public GameObject tooltip;
	public TweenAlpha tooltipTween;
	public AudioSource audioSource;
	
	
	// Use this for initialization
	void Start ()
	{
		// The guard matters because Populate calls Start again. Reading hobby[0].color after a
		// comparison had tinted it would store the match colour as the resting one.
		if(!isInitialised)
		{
			//save original bio colour
			originalBioElementColor = hobby[0].color;
			isInitialised = true;
		}
	}
	
	
	public void Hide ()
	{
		NGUITools.SetActive(gameObject, false);
	}
	
	
	public void Show ()
	{
		NGUITools.SetActive(gameObject, true);
		// Reopening the panel always starts on the first tab.
		bioTabs.TabOne();
		bioAnim.Play();
	}
	
	
	public void Populate(Character character)
	{
		// Hides any tooltip left from a previous character before the texts behind it change.
		NGUITools.SetActive(tooltip, false);
		// Called directly so the resting colour is captured even when Populate runs before Unity
		// has called Start.
		Start();
		bioTabs.Populate();
		
		// Facebook friends show their custom names instead of the generated ones.
		if(character.facebookFriend)
		{
			characterName.text = character.customFirstName + " " + character.customLastName;
		}
		else
		{
			characterName.text = character.firstName + " " + character.lastName;
		}
		
		if(character.genderNumber == 0)
			genderSprite.spriteName = "male";
		else
			genderSprite.spriteName = "female";
		
		// likesNumber 0 and 1 each pick a single gender icon; any other value shows the
		// both-genders icon.
		if(character.likesNumber == 0)
			sexualitySprite.spriteName = "male";
		else if(character.likesNumber == 1)
			sexualitySprite.spriteName = "female";
		else
			sexualitySprite.spriteName = "both_gender";
		
		genderSprite.MakePixelPerfect();
		sexualitySprite.MakePixelPerfect();
		
		stereoType.text = character.stereotypeText;
		// The stereotype text is written, but its label is kept hidden.
		NGUITools.SetActive(stereoType.gameObject, false);
		
		// Builds "month day - sign" from localised text keys. For example, birthdayMonth 3,
		// birthdayDay 14 and horoscopeNumber 2 read "#months3" and "#horoscope2" around the number
		// 14.
		birthday.text = ConversationData.gameText["#months" + character.birthdayMonth] + " " +  character.birthdayDay + " - " + ConversationData.gameText["#horoscope" + character.horoscopeNumber];
		
		SetOccupationText(character);
		
		hobby[0].text = InterestOccupation.GetInterestString(character.hobby1, (Gender)character.genderNumber);
		hobby[1].text = InterestOccupation.GetInterestString(character.hobby2, (Gender)character.genderNumber);
		hobby[2].text = InterestOccupation.GetInterestString(character.hobby3, (Gender)character.genderNumber);
		
		// The guilty pleasure text appears only when this character has revealed it and the
		// feature is unlocked; otherwise a placeholder is shown.
		if(character.revealGP && Progression.guiltyPleasuresUnlocked)
			guiltyPleasure.text = InterestOccupation.GetInterestString(character.guiltyPleasure, (Gender)character.genderNumber);
		else
			guiltyPleasure.text = " ? ? ? ? ? ";
		
		// The same double gate applies to the bad habit.
		if(character.revealBH && Progression.badHabitsUnlocked)
		badHabit.text = InterestOccupation.GetBadHabitString(character.badHabit, (Gender)Top.client.genderNumber);
		else
			badHabit.text = " ? ? ? ? ? ";
		
		// These icons show a lock while the feature itself is locked, whether or not this
		// character has revealed anything.
		SetGuiltyPleasuresLocked(!Progression.guiltyPleasuresUnlocked);
		SetBadHabitsLocked(!Progression.badHabitsUnlocked);
		
		// Real players get a source badge. The Facebook icon is shrunk to 60% after being made
		// pixel perfect; the online icon keeps its pixel-perfect size.
		if(character.realAvatar)
		{
			if(character.facebookFriend)
			{
				realPlayerSprite.spriteName = "facebook";
				realPlayerSprite.MakePixelPerfect();
				realPlayerSprite.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
			}
			else
			{
				realPlayerSprite.spriteName ="online";
				realPlayerSprite.MakePixelPerfect();
			}
			
			NGUITools.SetActive(realPlayerSprite.gameObject, true);
		}
		else
			NGUITools.SetActive(realPlayerSprite.gameObject, false);
		
		//preferences;
		if(character.eyeColourPreference != 0)
		{
			// A preference of 0 hides the swatch. The table entry's second field is an "r/g/b"
			// string in 0–255, and each part is divided by 255 for Unity's 0–1 range: "255/128/0"
			// gives (1, about 0.502, 0). Eye entries are located through ToolBox.GetEyeIndex with
			// the gender.
			string[] eyeColourArray = CharacterData.colour_eyes[ToolBox.GetEyeIndex(character.eyeColourPreference, character.genderNumber)][1].Split("/"[0]);
			float r = ToolBox.ParseFloat(eyeColourArray[0])/255; 
			float g = ToolBox.ParseFloat(eyeColourArray[1])/255;
			float b = ToolBox.ParseFloat(eyeColourArray[2])/255;
			
			preferences[0].color = new Color(r, g, b);
			NGUITools.SetActive(preferences[0].gameObject, true);
		}
		else
			NGUITools.SetActive(preferences[0].gameObject, false);
		
		if(character.hairColourPreference != 0)
		{
			
			// Hair colours come from a male or female table chosen by genderNumber. That table is
			// indexed directly by the preference value and parsed like the eye swatch.
			string[] array = (character.genderNumber == 0 ? CharacterData.colour_hair_male[character.hairColourPreference][1].Split("/"[0]) : 
			                                                CharacterData.colour_hair_female[character.hairColourPreference][1].Split("/"[0]));
			float r = ToolBox.ParseFloat(array[0])/255; 
			float g = ToolBox.ParseFloat(array[1])/255;
			float b = ToolBox.ParseFloat(array[2])/255;
			
			preferences[1].color = new Color(r, g, b);
			NGUITools.SetActive(preferences[1].gameObject, true);
		}
		else
			NGUITools.SetActive(preferences[1].gameObject, false);
		
		// The three fill methods write to separate widgets, so their order does not matter.
		FillPersonality(character);
		FillJobStars(character);			
		FillHoroscope(character);			
		
		// Tooltip labels are built even when a preference is 0 and its swatch is hidden. The eye
		// key adds a literal "0" before the number, so eye preference 3 reads "#eyeColour03" while
		// hair preference 3 reads "#hairColour3".
		preferenceLabels[0] = ConversationData.gameText["#eyeColour0" + character.eyeColourPreference] + " " 
			+ ConversationData.gameText["#eyeTypeText"];
		
		preferenceLabels[1] = ConversationData.gameText["#hairColour" + character.hairColourPreference] + " " 
			+ ConversationData.gameText["#hairTypeText"].ToString();
	}
	
	/// <summary>
	/// Maps successLevel to one to three filled stars, and level 4 also shows the VIP label. Levels
	/// 0 and 1 both give one star. Any other value only logs a warning, so the stars and VIP label
	/// keep whatever the previous character set.
	/// </summary>
	void FillJobStars(Character character)
	{
		switch(character.successLevel)
		{
		case 0:
		case 1:
			NGUITools.SetActive(vipLabel.gameObject, false);
			jobStars[0].spriteName = "star";
			jobStars[1].spriteName = "star_empty";
			jobStars[2].spriteName = "star_empty";
			
			break;
		case 2:
			NGUITools.SetActive(vipLabel.gameObject, false);
			jobStars[0].spriteName = "star";
			jobStars[1].spriteName = "star";
			jobStars[2].spriteName = "star_empty";
			break;
		case 3:
			NGUITools.SetActive(vipLabel.gameObject, false);
			jobStars[0].spriteName = "star";
			jobStars[1].spriteName = "star";
			jobStars[2].spriteName = "star";
			break;
		case 4:
			NGUITools.SetActive(vipLabel.gameObject, true);
			jobStars[0].spriteName = "star";
			jobStars[1].spriteName = "star";
			jobStars[2].spriteName = "star";
			break;
		default:
			Debug.LogWarning("error with success level:" + character.successLevel);
			break;
		}
		
		// Runs for every level, including the warning case.
		jobStars[0].MakePixelPerfect();
		jobStars[1].MakePixelPerfect();
		jobStars[2].MakePixelPerfect();
	}
	
	/// <summary>
	/// Fills five trait slots. Each slot is gated first by its conversation id (8 to 12 for slots 0
	/// to 4) being unlocked, then by the character's personalityRevealed flag for that slot. Locked
	/// slots show a lock with the shop text, and unrevealed ones show a question mark with the
	/// secret text. Revealed slots pick one of two sprites and the personality string at index
	/// 2×slot or 2×slot+1; for example, slot 2 with pIntro false uses string 5.
	/// </summary>
	void FillPersonality(Character character)
	{
		
		
		if(!Progression.conversationsUnlocked.Contains(8))
		{
			personality[0].spriteName = "locked_icon";
			personalityLabels[0] = ConversationData.gameText["#shopButtonText2"];
		}
		else if(!character.personalityRevealed[0])
		{
			personality[0].spriteName = "Question";
			personalityLabels[0] = ConversationData.gameText["#secretachievement"];
		}
		else
		{
			if(character.pActive)
				personality[0].spriteName = "active";
			else
				personality[0].spriteName = "relaxed";

			if(character.pActive)
				personalityLabels[0] = TranslationText.GetPersonalityString(0, (Gender)character.genderNumber);
			else
				personalityLabels[0] = TranslationText.GetPersonalityString(1, (Gender)character.genderNumber);
		}

		if(!Progression.conversationsUnlocked.Contains(9))
		{
			personality[1].spriteName = "locked_icon";
			personalityLabels[1] = ConversationData.gameText["#shopButtonText2"];
		}
		else if(!character.personalityRevealed[1])
		{
			personality[1].spriteName = "Question";
			personalityLabels[1] = ConversationData.gameText["#secretachievement"];
		}
		else
		{
			if(character.pControl)
				personality[1].spriteName = "control";
			else
				personality[1].spriteName = "free";

			if(character.pControl)
				personalityLabels[1] = TranslationText.GetPersonalityString(2, (Gender)character.genderNumber);
			else
				personalityLabels[1] = TranslationText.GetPersonalityString(3, (Gender)character.genderNumber);;
		}
		
		if(!Progression.conversationsUnlocked.Contains(10))
		{
			personality[2].spriteName = "locked_icon";
			personalityLabels[2] = ConversationData.gameText["#shopButtonText2"];
		}
		else if(!character.personalityRevealed[2])
		{
			personality[2].spriteName = "Question";
			personalityLabels[2] = ConversationData.gameText["#secretachievement"];
		}
		else
		{
			if(character.pIntro)
				personality[2].spriteName = "introvert";
			else
				personality[2].spriteName = "extrovert";

			if(character.pIntro)
				personalityLabels[2] = TranslationText.GetPersonalityString(4, (Gender)character.genderNumber);
			else
				personalityLabels[2] = TranslationText.GetPersonalityString(5, (Gender)character.genderNumber);
		}

		if(!Progression.conversationsUnlocked.Contains(11))
		{
			personality[3].spriteName = "locked_icon";
			personalityLabels[3] = ConversationData.gameText["#shopButtonText2"];
		}
		else if(!character.personalityRevealed[3])
		{
			personality[3].spriteName = "Question";
			personalityLabels[3] = ConversationData.gameText["#secretachievement"];
		}
		else
		{
			if(character.pOld)
				personality[3].spriteName = "oldschool";
			else
				personality[3].spriteName = "experimental";

			if(character.pOld)
				personalityLabels[3] = TranslationText.GetPersonalityString(6, (Gender)character.genderNumber);
			else
				personalityLabels[3] = TranslationText.GetPersonalityString(7, (Gender)character.genderNumber);;
		}
		
		if(!Progression.conversationsUnlocked.Contains(12))
		{
			personality[4].spriteName = "locked_icon";
			personalityLabels[4] = ConversationData.gameText["#shopButtonText2"];
		}
		else if(!character.personalityRevealed[4])
		{
			personality[4].spriteName = "Question";
			personalityLabels[4] = ConversationData.gameText["#secretachievement"];
		}
		else
		{
			if(character.pRom)
				personality[4].spriteName = "romantic";
			else
				personality[4].spriteName = "spicy";

			if(character.pRom)
				personalityLabels[4] = TranslationText.GetPersonalityString(8, (Gender)character.genderNumber);
			else
				personalityLabels[4] = TranslationText.GetPersonalityString(9, (Gender)character.genderNumber);
		}
		
		personality[0].MakePixelPerfect();
		personality[1].MakePixelPerfect();
		personality[2].MakePixelPerfect();
		personality[3].MakePixelPerfect();
		personality[4].MakePixelPerfect();


		// Lock icons are shrunk to 80% after MakePixelPerfect, so this is the last scale applied;
		// other icons keep their pixel-perfect size.
		for (int i = 0; i < 5; i++) 
		{
			if(personality[i].spriteName == "locked_icon")
				personality[i].transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		}
	}
	
	/// <summary>
	/// horoscopeNumber 0 to 11 selects one of twelve sign sprites, starting at Aries. Any other
	/// value logs a warning and leaves the previous sprite.
	/// </summary>
	void FillHoroscope(Character character)
	{
		switch(character.horoscopeNumber)
		{
		case 0:
			horoscopeSprite.spriteName = "Horoscope 1/Aries";
			break;
		case 1:
			horoscopeSprite.spriteName ="Horoscope 1/Taurus";
			break;
		case 2:
			horoscopeSprite.spriteName ="Horoscope 1/Gemini";
			break;
		case 3:
			horoscopeSprite.spriteName ="Horoscope 1/Cancer";
			break;
		case 4:
			horoscopeSprite.spriteName ="Horoscope 1/Leo";
			break;
		case 5:
			horoscopeSprite.spriteName ="Horoscope 1/Virgo";
			break;
		case 6:
			horoscopeSprite.spriteName ="Horoscope 1/Libra";
			break;
		case 7:
			horoscopeSprite.spriteName ="Horoscope 1/Scorpio";
			break;
		case 8:
			horoscopeSprite.spriteName ="Horoscope 1/Sagittarius";
			break;
		case 9:
			horoscopeSprite.spriteName ="Horoscope 1/Capricorn";
			break;
		case 10:
			horoscopeSprite.spriteName ="Horoscope 1/Aquarius";
			break;
		case 11:
			horoscopeSprite.spriteName ="Horoscope 1/Pisces";
			break;
		default:
			Debug.LogWarning("error with horoscope number");
			break;
		}
		
		horoscopeSprite.MakePixelPerfect();
	}
	
	/// <summary>
	/// Stops every running highlight first so only the chosen backing flashes and bounces.
	/// backingNumber must be a valid index into both flashTweens and bounceTweens.
	/// </summary>
	public void FlashBackings(int backingNumber)
	{
		StopFlashing();
		
		flashTweens[backingNumber].PlayForward();
		bounceTweens[backingNumber].PlayForward();
	}
	
	
	/// <summary>
	/// Clears all highlights, then bounces element 6 and flashes and bounces element 0 together.
	/// </summary>
	public void ScaleJobSexuality()
	{
		StopFlashing();
		
		bounceTweens[6].PlayForward();
		
		//sexuality and job backing scaled
		flashTweens[0].PlayForward();
		bounceTweens[0].PlayForward();
	}
	
	public void StopFlashing()
	{
		// Loops over backings.Length but indexes flashTweens, so flashTweens needs at least as
		// many entries as backings.
		for (int i = 0; i < backings.Length; i++) 
		{
			//play forwards then reset to beginning
			flashTweens[i].PlayForward();
			flashTweens[i].ResetToBeginning();
			// Disabling after the reset stops the tween from driving the widget any further. The
			// backing is then painted with the tween's from colour as its resting colour.
			flashTweens[i].enabled = false;
			
			backings[i].color = flashTweens[i].from;
		}
		
		for (int i = 0; i < bounceTweens.Length; i++) 
		{
			bounceTweens[i].PlayForward();
			bounceTweens[i].ResetToBeginning();
			bounceTweens[i].enabled = false;
		}
	}
	
	
	/// <summary>
	/// judge and target drive the interest, preference, personal and job checks. ComparePersonality
	/// ignores them and reads Top.client and Top.candidate instead.
	/// </summary>
	public void Compare(Character judge, Character target)
	{
		CompareInterests(judge, target);
		ComparePreferences(judge,target);
		ComparePersonality();
		ComparePersonal(judge,target);
		CompareJob(judge, target);
	}
	
	/// <summary>
	/// Undoes every highlight Compare can set, leaving the bio with no matches shown.
	/// </summary>
	public void EmptyCompare()
	{
		EmptyCompareInterests();
		EmptyComparePreferences();
		EmptyPersonalityCompare();
		EmptyComparePersonal();
		EmptyCompareJob();
	}
	
	/// <summary>
	/// Only occupation equality counts; a match tints the occupation label and shows its backing.
	/// </summary>
	void CompareJob(Character judge, Character target)
	{
		if(judge.occupation == target.occupation)
		{
			occupation.color = matchingBioElementColor;	
			NGUITools.SetActive(jobBacking.gameObject, true);
		}
		else
		{
			occupation.color = originalBioElementColor;	
			NGUITools.SetActive(jobBacking.gameObject, false);
		}
	}
	
	void EmptyCompareJob()
	{
		occupation.color = originalBioElementColor;		
		NGUITools.SetActive(jobBacking.gameObject, false);
	}
	
	/// <summary>
	/// Each judge hobby is highlighted if it equals any of the target's three hobbies, so order
	/// does not matter: judge (1,2,3) against target (3,9,1) highlights slots 0 and 2. Nothing
	/// changes unless exactly three interest backings are assigned.
	/// </summary>
	void CompareInterests(Character judge, Character target)
	{
		if(interestBackings.Length == 3)
		{
			//hobby1
			if(judge.hobby1 == target.hobby1 || judge.hobby1 == target.hobby2 || judge.hobby1 == target.hobby3)
			{
				hobby[0].color = matchingBioElementColor;	
				NGUITools.SetActive(interestBackings[0].gameObject, true);
			}
			else
			{
				hobby[0].color = originalBioElementColor;	
				NGUITools.SetActive(interestBackings[0].gameObject, false);
			}
			
			//hobby2
			if(judge.hobby2 == target.hobby1 || judge.hobby2 == target.hobby2 || judge.hobby2 == target.hobby3)
			{
				hobby[1].color = matchingBioElementColor;	
				NGUITools.SetActive(interestBackings[1].gameObject, true);
			}
			else
			{
				hobby[1].color = originalBioElementColor;	
				NGUITools.SetActive(interestBackings[1].gameObject, false);
			}
			
			//hobby3
			if(judge.hobby3 == target.hobby1 || judge.hobby3 == target.hobby2 || judge.hobby3 == target.hobby3)
			{
				hobby[2].color = matchingBioElementColor;	
				NGUITools.SetActive(interestBackings[2].gameObject, true);
			}
			else
			{
				hobby[2].color = originalBioElementColor;	
				NGUITools.SetActive(interestBackings[2].gameObject, false);
			}
		}
	}
	
	/// <summary>
	/// Unlike CompareInterests, this assumes three hobby labels and three interest backings without
	/// checking.
	/// </summary>
	void EmptyCompareInterests()
	{
		hobby[0].color = originalBioElementColor;		
		NGUITools.SetActive(interestBackings[0].gameObject, false);
		
		hobby[1].color = originalBioElementColor;		
		NGUITools.SetActive(interestBackings[1].gameObject, false);
		
		hobby[2].color = originalBioElementColor;		
		NGUITools.SetActive(interestBackings[2].gameObject, false);
	}
	
	/// <summary>
	/// Shows a preference backing when the judge's preferred colour value equals the target's
	/// actual eye or hair colour value.
	/// </summary>
	public void ComparePreferences(Character judge, Character target)
	{
		if(judge.eyeColourPreference == target.colour_eyes)
			NGUITools.SetActive(preferenceBackings[0].gameObject, true);
		else
			NGUITools.SetActive(preferenceBackings[0].gameObject,false);
		
		if(judge.hairColourPreference == target.colour_hair)
			NGUITools.SetActive(preferenceBackings[1].gameObject, true);
		else
			NGUITools.SetActive(preferenceBackings[1].gameObject,false);
	}
	
	void EmptyComparePreferences()
	{
		NGUITools.SetActive(preferenceBackings[0].gameObject, false);
		NGUITools.SetActive(preferenceBackings[1].gameObject, false);
	}
	
	/// <summary>
	/// Each slot's backing ends up visible and green only when three things hold: the candidate's
	/// trait is revealed, its conversation (8 to 12) is unlocked, and client and candidate share
	/// the trait. Otherwise the backing ends hidden, being switched on first and off again when the
	/// traits differ.
	/// </summary>
	public void ComparePersonality()
	{
		if(Top.candidate.personalityRevealed[0] && Progression.conversationsUnlocked.Contains(8))
		{
			NGUITools.SetActive(personalityBackings[0].gameObject, true);
			
			
			if(Top.client.pActive == Top.candidate.pActive)
				personalityBackings[0].color = Color.green;
			else
				NGUITools.SetActive(personalityBackings[0].gameObject,false);
		}
		else
		{
			NGUITools.SetActive(personalityBackings[0].gameObject,false);
		}
		
		if(Top.candidate.personalityRevealed[1] && Progression.conversationsUnlocked.Contains(9))
		{
			NGUITools.SetActive(personalityBackings[1].gameObject, true);
			
			
			if(Top.client.pControl == Top.candidate.pControl)
				personalityBackings[1].color = Color.green;
			else
				NGUITools.SetActive(personalityBackings[1].gameObject,false);
		}
		else
		{
			NGUITools.SetActive(personalityBackings[1].gameObject,false);
		}
		
		if(Top.candidate.personalityRevealed[2] && Progression.conversationsUnlocked.Contains(10))
		{
			NGUITools.SetActive(personalityBackings[2].gameObject, true);
			
			
			if(Top.client.pIntro == Top.candidate.pIntro)
				personalityBackings[2].color = Color.green;
			else
				NGUITools.SetActive(personalityBackings[2].gameObject,false);
		}
		else
		{
			NGUITools.SetActive(personalityBackings[2].gameObject,false);
		}
		
		if(Top.candidate.personalityRevealed[3] && Progression.conversationsUnlocked.Contains(11))
		{
			NGUITools.SetActive(personalityBackings[3].gameObject, true);
			
			
			if(Top.client.pOld == Top.candidate.pOld)
				personalityBackings[3].color = Color.green;
			else
				NGUITools.SetActive(personalityBackings[3].gameObject,false);
		}
		else
		{
			NGUITools.SetActive(personalityBackings[3].gameObject,false);
		}
		
		if(Top.candidate.personalityRevealed[4] && Progression.conversationsUnlocked.Contains(12))
		{
			NGUITools.SetActive(personalityBackings[4].gameObject, true);
			
			
			if(Top.client.pRom == Top.candidate.pRom)
				personalityBackings[4].color = Color.green;
			else
				NGUITools.SetActive(personalityBackings[4].gameObject,false);
		}
		else
		{
			NGUITools.SetActive(personalityBackings[4].gameObject,false);
		}
	}
	
	void EmptyPersonalityCompare()
	{
		// Hides all personality backings; their colour is left as it was.
		foreach(UISprite backing in personalityBackings)
		{
			NGUITools.SetActive(backing.gameObject, false);
		}
	}
	
	
	/// <summary>
	/// A guilty pleasure or bad habit matches only when both characters have revealed theirs and
	/// the values are equal. An unrevealed side never matches, even if the hidden values agree.
	/// </summary>
	public void ComparePersonal(Character judge, Character target)
	{
		//check guilty pleasure and bad habbit
		bool gpMatch = false;
		bool bhMatch = false;
		if(judge.revealGP && target.revealGP)
			if(judge.guiltyPleasure == target.guiltyPleasure)
				gpMatch = true;
		
		if(judge.revealBH && target.revealBH)
			if(judge.badHabit == target.badHabit)
				bhMatch = true;
		
		
		// backings[5] belongs to the guilty pleasure and backings[4] to the bad habit. A non-match
		// restores the flash tween's from colour, the same resting colour StopFlashing uses.
		if(gpMatch)
		{
			backings[5].color = Color.green;
			guiltyPleasure.color = matchingBioElementColor;
		}
		else
		{
			backings[5].color = flashTweens[5].from;	
			guiltyPleasure.color = originalBioElementColor;
		}
		
		if(bhMatch)
		{
			backings[4].color = Color.green;
			badHabit.color = matchingBioElementColor;
		}	
		else
		{
			backings[4].color = flashTweens[4].from;	
			badHabit.color= originalBioElementColor;
		}
		
	}
	
	/// <summary>
	/// Resets both backings and both labels; the end state matches a comparison with no personal
	/// matches.
	/// </summary>
	void EmptyComparePersonal()
	{
		backings[4].color = flashTweens[4].from;	
		guiltyPleasure.color= originalBioElementColor;
		
		backings[5].color = flashTweens[5].from;	
		badHabit.color= originalBioElementColor;
	}
	
	void SetOccupationText(Character character)
	{
		// The occupation wording uses the displayed character's own gender.
		occupation.text = InterestOccupation.GetOccupationString(character.occupation, (Gender)character.genderNumber, false);
	}
	
	/// <summary>
	/// Does nothing when the sprite is unassigned. When locked it shows a half-size lock; when
	/// unlocked it shows the feature icon made pixel perfect, with no extra scaling.
	/// </summary>
	void SetGuiltyPleasuresLocked(bool locked)
	{
		if(guiltyPleasureSprite != null)
		{
			if (locked)
			{
				guiltyPleasureSprite.spriteName = "locked_icon";
				guiltyPleasureSprite.MakePixelPerfect();
				guiltyPleasureSprite.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			}
			else
			{
				guiltyPleasureSprite.spriteName = "guilty_pleasure";
				guiltyPleasureSprite.MakePixelPerfect();
			}
		}
	}
	

	/// <summary>
	/// Follows the same pattern as SetGuiltyPleasuresLocked for the bad habit icon, and also
	/// tolerates an unassigned sprite.
	/// </summary>
	void SetBadHabitsLocked(bool locked)
	{
		if(badHabitSprite != null)
		{
			if (locked)
			{
				badHabitSprite.spriteName = "locked_icon";
				badHabitSprite.MakePixelPerfect();
				badHabitSprite.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			}
			else
			{
				badHabitSprite.spriteName = "bad_habbits";
				badHabitSprite.MakePixelPerfect();
			}
		}
	}
	
	
	
	#region TOOLTIPS
	//tool tip methods
	public void EyeToolTip()
	{
		
		// Each tooltip method shows text prepared by Populate, so it only makes sense after
		// Populate has run. It places the shared tooltip at a fixed local position, replays the
		// fade tween and plays the sound.
		tooltipLabel.text = preferenceLabels[0];
		
		NGUITools.SetActive(tooltip, true);
		tooltip.transform.localPosition = new Vector3(170, 15, 0);
		
		// Resetting before playing restarts the fade even if it is already running or has
		// finished.
		tooltipTween.ResetToBeginning();
		tooltipTween.PlayForward();
		
		audioSource.Play();
	}
	
	
	public void HairToolTip()
	{
		
		tooltipLabel.text = preferenceLabels[1];
		
		NGUITools.SetActive(tooltip, true);
		// The hair tooltip sits 45 units below the eye tooltip.
		tooltip.transform.localPosition = new Vector3(170, -30, 0);
		
		tooltipTween.ResetToBeginning();
		tooltipTween.PlayForward();

		audioSource.Play();
	}
	
	
	public void PersonalityTooltip1()
	{
		
		tooltipLabel.text = personalityLabels[0];
		
		NGUITools.SetActive(tooltip, true);
		// The five personality tooltips sit 75 units apart along x, from -150 to 150, all at y 10.
		tooltip.transform.localPosition = new Vector3(-150, 10, 0);
		
		tooltipTween.ResetToBeginning();
		tooltipTween.PlayForward();

		audioSource.Play();
	}
	
	
	public void PersonalityTooltip2()
	{
		
		tooltipLabel.text = personalityLabels[1];
		
		NGUITools.SetActive(tooltip, true);
		tooltip.transform.localPosition = new Vector3(-75, 10, 0);
		
		tooltipTween.ResetToBeginning();
		tooltipTween.PlayForward();

		audioSource.Play();
	}
	
	
	public void PersonalityTooltip3()
	{
		
		tooltipLabel.text = personalityLabels[2];
		
		NGUITools.SetActive(tooltip, true);
		tooltip.transform.localPosition = new Vector3(0, 10, 0);
		
		tooltipTween.ResetToBeginning();
		tooltipTween.PlayForward();

		audioSource.Play();
	}
	
	
	public void PersonalityTooltip4()
	{
		
		tooltipLabel.text = personalityLabels[3];
		
		NGUITools.SetActive(tooltip, true);
		tooltip.transform.localPosition = new Vector3(75, 10, 0);
		
		tooltipTween.ResetToBeginning();
		tooltipTween.PlayForward();

		audioSource.Play();
	}
	
	
	public void PersonalityTooltip5()
	{
		
		tooltipLabel.text = personalityLabels[4];
		
		NGUITools.SetActive(tooltip, true);
		tooltip.transform.localPosition = new Vector3(150, 10, 0);
		
		tooltipTween.ResetToBeginning();
		tooltipTween.PlayForward();

		audioSource.Play();
	}
	#endregion
}
