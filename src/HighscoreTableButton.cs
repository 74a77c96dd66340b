/*
 * Displays one leaderboard row from a HighscoreEntryData and highlights the player's own row. On
 * click it asks the highscore screen for that player's full details by online ID.
 */
using UnityEngine;

public class HighscoreTableButton : MonoBehaviour
{
	public OnlineHighScoresScreen highscoreScreen; 
	public UILabel rankLabel;
	public UILabel nameLabel;
	public UILabel currentScoreLabel;
	public UILabel bestScoreLabel;
	public UISprite backingSprite;
	public UISprite currentScoreSprite;
	public UITexture pictureTexture;
	public GameObject personalBestObject;
	public GameObject noPictureObject;
	
	HighscoreEntryData entry;
	
	public HighscoreEntryData HighscoreData
	{
		get { return entry; }
	}
	
	public void Setup(int rank)
	{
		rankLabel.text = rank.ToString();
	}
	
	public void Populate (HighscoreEntryData highscoreEntry, bool showPersonalBest, string spriteName)
	{
		entry = highscoreEntry;
		nameLabel.text = highscoreEntry.playerName;
		currentScoreLabel.text = highscoreEntry.currentScore.ToString();
		bestScoreLabel.text = highscoreEntry.bestScore.ToString();
		currentScoreSprite.spriteName = spriteName;
		
		if(showPersonalBest)
			NGUITools.SetActive(personalBestObject, true);
		else
			NGUITools.SetActive(personalBestObject, false);
		
		// Every Populate resets the row to the placeholder picture. SetTexture replaces it later,
		// once a texture arrives.
		NGUITools.SetActive(noPictureObject, true);
		NGUITools.SetActive(pictureTexture.gameObject, false);
		
		// The player's own row uses a green backing and shows a localized label in place of the
		// name.
		if(highscoreEntry.playerOnlineID == Player.onlineID)
		{
			backingSprite.spriteName = "button_green";
			nameLabel.text = ConversationData.gameText["#highscoreLabelMe"].ToString();
		}
		else
			backingSprite.spriteName = "button_pink";
	}
	
	public void SetTexture(Texture2D texture2D)
	{
		// A null texture is ignored, so the placeholder stays visible.
		if(texture2D != null)
		{
			pictureTexture.mainTexture = texture2D;
			NGUITools.SetActive(noPictureObject, false);
			NGUITools.SetActive(pictureTexture.gameObject, true);
		}
	}
	
	void OnClick()
	{
		highscoreScreen.GetFullFriendDetails(entry.playerOnlineID);
	}
}
