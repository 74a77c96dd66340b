/*
 * Collects first and last name, birthday and gender for character creation, and shows the Next
 * button only once names are entered. Populate seeds inputs, date and gender from the flow. Each
 * arrow handler changes its value, plays a sound and calls CheckIfProgressOK. That method copies
 * the input values into the public fields, recomputes the star sign, writes it to the flow and
 * redraws the horoscope and gender displays. Typing hides Next until CheckIfProgressOK runs again.
 */
using UnityEngine;
using System;
 
public class CreateScreenName : MonoBehaviour
{
	
	public CreateCharacterFlow createFlow;
	public UILabel birthdayDay;
	public UILabel birthdayMonth;
	public UIInput firstNameInput;
	public UIInput lastNameInput;	
	
	public UISprite horoscopeSprite;
	public UILabel horoscopeLabel;
	
	public UISprite genderSprite;
	public UILabel genderLabel;
	
	/// <summary>
	/// Default names: a first or last name still equal to its default keeps Next hidden.
	/// </summary>
	private string startFirstName = "Firstname";
	private string startLastName = "Lastname";
	
	public int horoscopeNumber;
	public int dateMonth = 1;
	public int dateDay = 1;
	public string horoscopeText = string.Empty;
	public string firstName = "Firstname";
	public string lastName = "Lastname";
	public int gender = 1;
	
	public void Populate()
	{	
		NGUITools.SetActive(createFlow.backButton.gameObject, false);
		
		// A new player gets localised placeholder labels and empty inputs; a returning one gets
		// the names stored on the flow.
		if(!Player.createdCharacter)
		{
			firstNameInput.label.text = ConversationData.gameText["#avatarCreate1"];
			lastNameInput.label.text = ConversationData.gameText["#avatarCreate2"];
			
			firstNameInput.value = string.Empty;
			lastNameInput.value = string.Empty;
		}
		else
		{
			firstNameInput.value = createFlow.playerFirstName;
			lastNameInput.value = createFlow.playerSurname;
		}
		
		dateDay = createFlow.playerBirthdayDay;
		dateMonth = createFlow.playerBirthdayMonth;
		birthdayDay.text = createFlow.playerBirthdayDay + string.Empty;
		birthdayMonth.text = ConversationData.gameText["#months" + createFlow.playerBirthdayMonth];
		gender = createFlow.playerGender;
				
		CheckIfProgressOK();
		
		firstNameInput.selectOnTab = lastNameInput.gameObject;
		lastNameInput.selectOnTab = firstNameInput.gameObject;
	}
	
	public void ChangeDayUp()
	{
		dateDay++;
		// Leap year 2000 is used so February allows 29 days. Going up from a month's last day
		// wraps to 1, e.g. 29 February to 1.
		if(dateDay > DateTime.DaysInMonth(2000, dateMonth))
		{
			dateDay = 1;	
		}
			
		birthdayDay.text = dateDay + string.Empty;		
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		CheckIfProgressOK();
	}
	
	public void ChangeDayDown()
	{
		dateDay--;
		if(dateDay < 1)
		{
			dateDay = DateTime.DaysInMonth(2000, dateMonth);	
		}
			
		birthdayDay.text = dateDay + string.Empty;
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
		CheckIfProgressOK();
	}
	
	public void ChangeMonthUp()
	{
		dateMonth++;
		if(dateMonth > 12)
		{
			dateMonth = 1;	
		}
		
		// Clamps the day into the new month: 31 January going up becomes 29 February.
		if(dateDay > DateTime.DaysInMonth(2000, dateMonth))
		{
			dateDay = DateTime.DaysInMonth(2000, dateMonth);	
		}
			
		birthdayMonth.text = ConversationData.gameText["#months" + dateMonth];
		birthdayDay.text = dateDay + string.Empty;
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		CheckIfProgressOK();
	}
	
	public void ChangeMonthDown()
	{
		dateMonth--;
		if(dateMonth < 1)
		{
			dateMonth = 12;	
		}
		
		if(dateDay > DateTime.DaysInMonth(2000, dateMonth))
		{
			dateDay = DateTime.DaysInMonth(2000, dateMonth);	
		}
			
		birthdayMonth.text = ConversationData.gameText["#months" + dateMonth];
		birthdayDay.text = dateDay + string.Empty;
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
		CheckIfProgressOK();
	}
	
	public void ChangeGenderUp()
	{
		// With only the values 0 and 1, incrementing and wrapping flips gender. Up and Down behave
		// alike apart from the sound.
		gender++;
		if(gender > 1)
		{
			gender = 0;
		}
		
		CheckIfProgressOK();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
	}
	
	public void ChangeGenderDown()
	{
		gender++;
		if(gender > 1)
		{
			gender = 0;
		}	

		CheckIfProgressOK();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
	}
	
	public void CheckIfProgressOK()
	{
		// Both inputs lose focus on every call, arrow presses included.
		firstNameInput.RemoveFocus();	
		lastNameInput.RemoveFocus();
		
		// Both names must be non-empty and differ from their defaults for Next to show.
		if(firstNameInput.value != startFirstName && !string.IsNullOrEmpty(firstNameInput.value) && lastNameInput.value != startLastName && !string.IsNullOrEmpty(lastNameInput.value))
		{
			NGUITools.SetActive(createFlow.nextButton.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(createFlow.nextButton.gameObject, false);
		}
	
		firstName = firstNameInput.value;
		lastName = lastNameInput.value;
		
		GetHoroscopeNumber();
		
		horoscopeText = ConversationData.gameText["#horoscope" + horoscopeNumber].ToString();

		horoscopeLabel.text = horoscopeText;		
		
		if(gender == 0)
		{
			genderSprite.spriteName = "male";
			genderLabel.text = ConversationData.gameText["#genderTextLabel1"].ToString();
		}
		else
		{
			genderSprite.spriteName = "female";
			genderLabel.text = ConversationData.gameText["#genderTextLabel2"].ToString();
		}
	}
	
	public void InputBoxValueChanged()
	{
		// Hides Next on any edit; only a later CheckIfProgressOK can show it again.
		NGUITools.SetActive(createFlow.nextButton.gameObject, false);
	}
	
	private void GetHoroscopeNumber()
	{	
		// Maps month and day to a number 0–11, with each month split at a cusp day. E.g. 20 March
		// gives 11 and 21 March gives 0. A month outside 1–12 leaves the previous number.
		if(dateMonth == 1)
		{
			if(dateDay < 21)
			{
				horoscopeNumber = 9;
			}
			else
			{
				horoscopeNumber = 10;	
			}
		}
		else if(dateMonth == 2)
		{
			if(dateDay < 19)
			{
				horoscopeNumber = 10;
			}
			else
			{
				horoscopeNumber = 11;	
			}	
		}
		else if(dateMonth == 3)
		{
			if(dateDay < 21)
			{
				horoscopeNumber = 11;
			}
			else
			{
				horoscopeNumber = 0;	
			}	
		}
		else if(dateMonth == 4)
		{
			if(dateDay < 21)
			{
				horoscopeNumber = 0;
			}
			else
			{
				horoscopeNumber = 1;	
			}	
		}
		else if(dateMonth == 5)
		{
			if(dateDay < 21)
			{
				horoscopeNumber = 1;
			}
			else
			{
				horoscopeNumber = 2;	
			}	
		}
		else if(dateMonth == 6)
		{
			if(dateDay < 22)
			{
				horoscopeNumber = 2;
			}
			else
			{
				horoscopeNumber = 3;	
			}	
		}
		else if(dateMonth == 7)
		{
			if(dateDay < 23)
			{
				horoscopeNumber = 3;
			}
			else
			{
				horoscopeNumber = 4;	
			}	
		}
		else if(dateMonth == 8)
		{
			if(dateDay < 24)
			{
				horoscopeNumber = 4;
			}
			else
			{
				horoscopeNumber = 5;	
			}	
		}
		else if(dateMonth == 9)
		{
			if(dateDay < 24)
			{
				horoscopeNumber = 5;
			}
			else
			{
				horoscopeNumber = 6;	
			}	
		}
		else if(dateMonth == 10)
		{
			if(dateDay < 24)
			{
				horoscopeNumber = 6;
			}
			else
			{
				horoscopeNumber = 7;	
			}	
		}
		else if(dateMonth == 11)
		{
			if(dateDay < 23)
			{
				horoscopeNumber = 7;
			}
			else
			{
				horoscopeNumber = 8;	
			}	
		}
		else if(dateMonth == 12)
		{
			if(dateDay < 22)
			{
				horoscopeNumber = 8;
			}
			else
			{
				horoscopeNumber = 9;	
			}	
		}
		
		// Written to the flow on each check, so the flow holds the sign for the date last checked.
		createFlow.horoscopeNumber = horoscopeNumber;
					
		FillHoroscope(horoscopeNumber);

	}	
	
	private void FillHoroscope(int horoscopeNumber)
	{
		// Numbers 0–11 select a sprite by sign name. Any other value logs a warning and leaves the
		// previous sprite.
		switch(horoscopeNumber)
		{
			case 0: horoscopeSprite.spriteName = "Horoscope 1/Aries";
			break;
			case 1: horoscopeSprite.spriteName = "Horoscope 1/Taurus";
			break;
			case 2: horoscopeSprite.spriteName = "Horoscope 1/Gemini";
			break;
			case 3: horoscopeSprite.spriteName = "Horoscope 1/Cancer";
			break;
			case 4: horoscopeSprite.spriteName = "Horoscope 1/Leo";
			break;
			case 5: horoscopeSprite.spriteName = "Horoscope 1/Virgo";
			break;
			case 6: horoscopeSprite.spriteName = "Horoscope 1/Libra";
			break;
			case 7: horoscopeSprite.spriteName = "Horoscope 1/Scorpio";
			break;
			case 8: horoscopeSprite.spriteName = "Horoscope 1/Sagittarius";
			break;
			case 9: horoscopeSprite.spriteName = "Horoscope 1/Capricorn";
			break;
			case 10: horoscopeSprite.spriteName = "Horoscope 1/Aquarius";
			break;
			case 11: horoscopeSprite.spriteName = "Horoscope 1/Pisces";
			break;
			default: Debug.LogWarning("error with horoscope number");
			break;
		} 
		
		// Resizes the sprite to the native size of its new image.
		horoscopeSprite.MakePixelPerfect();
	}
}
