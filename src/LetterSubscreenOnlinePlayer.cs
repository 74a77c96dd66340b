/*
 * Shows an online player's name and profile picture, with a placeholder when no picture is
 * available. If OnlineHighScores has no texture at Populate, the ID is kept and Update asks again
 * every frame until one arrives, then swaps the placeholder for the picture.
 */
using UnityEngine;

public class LetterSubscreenOnlinePlayer : MonoBehaviour 
{
	public UILabel nameLabel;
	public UITexture profilePicTexture;
	public GameObject profilePicParentGO;
	public GameObject noPicParentGO;

	private bool haveProfilePic;
	/// <summary>
	/// Set only when the picture was missing at Populate; Update's polling uses it.
	/// </summary>
	private string PlayerID;

	public void Populate(string playerID, string displayName)
	{
		NGUITools.SetActive(gameObject, true);

		nameLabel.text = displayName;
		haveProfilePic = false;
		Texture2D profilePic = OnlineHighScores.Instance.GetPictureForOnlineID(playerID);
		if (profilePic == null)
		{
			NGUITools.SetActive(noPicParentGO, true);
			NGUITools.SetActive(profilePicParentGO, false);
			PlayerID = playerID;
			return;
		}

		DisplayProfilePic(profilePic);
	}

	private void DisplayProfilePic(Texture2D profilePic)
	{
		haveProfilePic = true;
		NGUITools.SetActive(noPicParentGO, false);
		NGUITools.SetActive(profilePicParentGO, true);
		
		profilePicTexture.mainTexture = profilePic;
	}

	private void Update() 
	{
		if (!haveProfilePic)
		{
			Texture2D profilePic = OnlineHighScores.Instance.GetPictureForOnlineID(PlayerID);
			if (profilePic != null)
			{
				DisplayProfilePic(profilePic);
			}
		}
	}
}
