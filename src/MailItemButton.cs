/*
 * Represents one letter row in the mail list. A SetupLetter overload stores one of four
 * information objects, records the letter type and text, then calls UpdateUI. UpdateUI copies the
 * read flag and send time out of the stored object and sets the icon, sender name, read sprite,
 * delete button and age label. Only the object that matches letterType is set, and the switches in
 * the other methods pick it by that type. Open and delete requests go to mailScreen with buttonID.
 */
using UnityEngine;
using System;

public class MailItemButton : MonoBehaviour
{
	public MailSubscreen mailScreen;
	
	public UISprite letterSprite;
	public UISprite giftSprite;
    public UILabel nameLabel;
    public UILabel dateLabel;
	public UIButton deleteButton;
	
	public string letterText;

	public int buttonID;

	/// <summary>
	/// Cached copy of the info object's read flag. UpdateUI refreshes it, and ReadLetter sets both.
	/// </summary>
	private bool letterRead = false;
    private DateTime letterSendDateTime;
	private TypeOfLetter letterType;

	public LetterInformationBase letterInfo;
	private MatchedCoupleInformation coupleInfo;
	private AvatarDateInformation avatarInfo;
	private FacebookInformation facebookInfo;
	private ValteLinInformation valteLinInfo;

	public bool LetterRead {
		get { return letterRead; }
	}
	
	public DateTime LetterSendDateTime {
		get { return letterSendDateTime; }
	}
	
	public TypeOfLetter LetterType {
		get { return letterType; }
	}

	public void SetupLetter(MatchedCoupleInformation info)
	{
		coupleInfo = info;
		letterType = TypeOfLetter.CoupleLetter;
        // Couple letters build their text from the couple data, while the other types store it
        // ready-made.
        letterText = coupleInfo.BuildLetterString();
		UpdateUI();
	}

	public void SetupLetter(AvatarDateInformation info)
	{
		avatarInfo = info;
		letterType = TypeOfLetter.AvatarLetter;
		letterText = info.letterText;
		UpdateUI();
	}

	public void SetupLetter(FacebookInformation info)
	{
		facebookInfo = info;
		letterType = TypeOfLetter.FacebookLetter;
		letterText = info.letterText;
		UpdateUI();
	}

	public void SetupLetter(ValteLinInformation info)
	{
		valteLinInfo = info;
		letterType = TypeOfLetter.ValteLinLetter;
		letterText = info.letterText;
		UpdateUI();
	}

	public void UpdateUI()
	{
		switch (letterType) 
		{
			case TypeOfLetter.CoupleLetter:
				// A gift ID of -1 means no gift. RemoveGift sets that value, so the next UpdateUI
				// hides the icon.
				if(coupleInfo.letterGiftID > -1)
				{
					giftSprite.spriteName = "gift_icon";
					giftSprite.transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
					NGUITools.SetActive(giftSprite.gameObject, true);
				}
				else
				{
					NGUITools.SetActive(giftSprite.gameObject, false);
				}
				
				// Facebook friends are shown by their custom names.
				if(coupleInfo.client.facebookFriend)
                {
                    nameLabel.text = coupleInfo.client.customFirstName +" "+ coupleInfo.client.customLastName;
                }
                else
                {
                    nameLabel.text = coupleInfo.client.firstName +" "+ coupleInfo.client.lastName;
                }
                
				letterRead = coupleInfo.letterRead;
                letterSendDateTime = coupleInfo.letterSendDateTime;
				
				break;
			case TypeOfLetter.AvatarLetter:
				giftSprite.spriteName = "online_avatar";
				giftSprite.transform.localScale = new Vector3(0.65f, 0.65f, 1.0f);
				NGUITools.SetActive(giftSprite.gameObject, true);
				nameLabel.text = ConversationData.gameText["#envelopeText1"];
				letterRead = avatarInfo.letterRead;
				letterSendDateTime = avatarInfo.letterSendDateTime;
				
				break;
			case TypeOfLetter.FacebookLetter:
				giftSprite.spriteName = "facebook";
				giftSprite.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
				NGUITools.SetActive(giftSprite.gameObject, true);
				nameLabel.text = ConversationData.gameText["#envelopeText1"];
				letterRead = facebookInfo.letterRead;
				letterSendDateTime = facebookInfo.letterSendDateTime;
				
				break;
			case TypeOfLetter.ValteLinLetter:
				giftSprite.spriteName = "MN icon";
				giftSprite.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
				NGUITools.SetActive(giftSprite.gameObject, true);
				nameLabel.text = ConversationData.gameText["#envelopeText2"];
				letterRead =  valteLinInfo.letterRead;
				letterSendDateTime =  valteLinInfo.letterSendDateTime;
				
				break;
		}
		
		// Only read letters can be deleted. ValteLin letters never can, because the check below
		// overrides this one.
		if(letterRead == false)
        {
            letterSprite.spriteName = "mail_unread";
			NGUITools.SetActive(deleteButton.gameObject, false);
        }
        else
        {
            letterSprite.spriteName = "mail_read";
			NGUITools.SetActive(deleteButton.gameObject, true);
		}

		if(letterType == TypeOfLetter.ValteLinLetter)
		{
			NGUITools.SetActive(deleteButton.gameObject, false);
		}
		
		// TimeSpan.Days counts whole days and drops the rest, so 1 day 23 hours gives 1 and shows
		// #letterTime2. More than 200 days uses #letterTime3. Any other count, including 0 or a
		// negative one from a future send time, fills @days in #letterTime1; for example, 5 days
		// 10 hours gives 5.
		TimeSpan daysSince = DateTime.UtcNow - letterSendDateTime;
		
		if(daysSince.Days > 200)
		{
			dateLabel.text = ConversationData.gameText["#letterTime3"];
		}
		else if(daysSince.Days == 1)
		{
			dateLabel.text = ConversationData.gameText["#letterTime2"];
		}
		else
		{
			string daysText = ConversationData.gameText["#letterTime1"];
			daysText = daysText.Replace("@days", daysSince.Days.ToString());
			
			dateLabel.text = daysText;
		}
	}

	public void ReadLetter()
	{
		// Marks the stored info as read, so the flag lives on in that object. The icon and delete
		// button only change once UpdateUI runs again.
		switch (letterType) 
		{
			case TypeOfLetter.CoupleLetter:
				coupleInfo.letterRead = true;
				break;
			case TypeOfLetter.AvatarLetter:
				avatarInfo.letterRead = true;
				break;
			case TypeOfLetter.FacebookLetter:
				facebookInfo.letterRead = true;
				break;
			case TypeOfLetter.ValteLinLetter:
				valteLinInfo.letterRead = true;
				break;
		}

		letterRead = true;
	}

	public void RemoveGift()
	{
		// Only couple letters carry gifts; for other types this just logs a warning.
		switch (letterType) 
		{
			case TypeOfLetter.CoupleLetter:
				coupleInfo.letterGiftID = -1;
				break;
			default:
				Debug.LogWarning("No Gift in letter: "+letterType);
				break;
		}
	}

	public MatchedCoupleInformation GetCoupleInfo()
	{
		// Returns null with a warning for letters that are not couple letters, so callers must
		// check the type or the result.
		switch (letterType) 
		{
			case TypeOfLetter.CoupleLetter:
				return coupleInfo;
			default:
				Debug.LogWarning("No Couple Info in letter: "+letterType);
				break;
		}

		return null;
	}

	public AvatarDateInformation GetAvatarInfo()
	{
		if(letterType == TypeOfLetter.AvatarLetter)
			return avatarInfo;
		else
			Debug.LogWarning("No Avatar Info in letter: "+letterType);
			
		return null;
	}

	public int GetCoins()
	{
		// Bonus coins exist only on Facebook letters; every other type yields 0.
		if(letterType == TypeOfLetter.FacebookLetter)
		{
			return facebookInfo.bonusCoins;
		}
		else
		{
			return 0;
		}
	}
	
	public void OpenLetter()
	{
		mailScreen.OpenLetter(buttonID);
	}

	public void DeleteLetter()
	{
		mailScreen.DeleteLetterUI(buttonID);
	}
}
