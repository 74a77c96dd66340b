/*
 * Drives one client slot in the lobby: Populate dresses the slot from its character, and Pressed,
 * once the Lobby accepts the selection, makes that character the current client and has the speech
 * bubble introduce them. The introduction is a gameText template whose placeholders are filled
 * with the client's name, occupation and preferred partner gender, followed by a gender pass for
 * Spanish. UnSelected returns the character's animation and expression to their idle state.
 */
using System;
using UnityEngine;

public class LobbyClient : MonoBehaviour {
    public Lobby lobby;
    public CharacterBody body;
    public SpeechBubble bubble;
    
    public UISprite sexualitySprite;
    public UISprite realPlayerSprite;
    public UISprite[] jobStarsSpeech;
    public UILabel vipLabel;
    public UISprite progressBarForegroundSprite;
    public UILabel patienceBarLabel;
    public UIProgressBar patienceProgressBar;
    public GameObject patienceGameObject;

    private string occupationArticle = "a";
	
	/// <summary>
	/// Expects body.character to be set already, since both the stars and the real-player badge
	/// read from it.
	/// </summary>
	public void Populate() {
        FillJobStars(jobStarsSpeech);

        if (body.character.realAvatar) {
            // The two badges are sized differently: the friend badge gets a fixed 0.6 scale, while
            // the online badge takes its sprite's native size.
            if (body.character.facebookFriend) {
                realPlayerSprite.spriteName = "facebook";
                realPlayerSprite.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
            } else {
                realPlayerSprite.spriteName = "online";
                realPlayerSprite.MakePixelPerfect();
            }
            NGUITools.SetActive(realPlayerSprite.gameObject, true);
        } else {
            NGUITools.SetActive(realPlayerSprite.gameObject, false);
        }
    }

    /// <summary>
    /// Nothing happens unless lobby.Selected accepts this slot, so a refused press leaves
    /// Top.client and the bubble untouched.
    /// </summary>
    public void Pressed() {

        if (lobby.Selected(this)) {
            // Top.client must be set here, before the occupation text below, because that text is
            // read from Top.client rather than from body.character.
            Top.client = body.character;
            body.charAnim.anim.Play("characterAnim_selected");

            string lobbySpeech = ConversationData.gameText["#lobby02"];

            // The IsKittyPowers character gets its own line with no placeholder filling and always
            // shows the both-genders badge.
            if (body.character.IsKittyPowers()) {
                lobbySpeech = ConversationData.gameText["#lobby08"];
                sexualitySprite.spriteName = "both_gender";
            } else {
                if (body.character.facebookFriend) {
                    lobbySpeech = lobbySpeech.Replace("@ClientFirstName", body.character.customFirstName);
                } else {
                    lobbySpeech = lobbySpeech.Replace("@ClientFirstName", body.character.firstName);
                }

                bool easyMode = ConversationData.currentTranslationLanguage == GameLanguage.English;
                lobbySpeech = lobbySpeech.Replace("@ClientOccupation",
                    InterestOccupation.GetOccupationString(Top.client.occupation, (Gender)Top.client.genderNumber, easyMode));
                
                // Any likesText other than exactly "Men" or "Women", including null, is treated as
                // liking both.
                if (body.character.likesText == "Men") {
                    lobbySpeech = lobbySpeech.Replace("@ClientInterestedIn", ConversationData.gameText["#lobby03"]);
                    sexualitySprite.spriteName = "male";
                } else if (body.character.likesText == "Women") {
                    lobbySpeech = lobbySpeech.Replace("@ClientInterestedIn", ConversationData.gameText["#lobby04"]);
                    sexualitySprite.spriteName = "female";
                } else {
                    lobbySpeech = lobbySpeech.Replace("@ClientInterestedIn", ConversationData.gameText["#lobby05"]);
                    sexualitySprite.spriteName = "both_gender";
                }
            }

            sexualitySprite.MakePixelPerfect();

            if (ConversationData.currentTranslationLanguage == GameLanguage.Spanish) {
                // The Spanish gender pass follows the client's own genderNumber.
                Gender gramaticalGender = (Gender)body.character.genderNumber;
                lobbySpeech = TranslationText.ReplaceSpanishGenderText(lobbySpeech, gramaticalGender);
            }

            bubble.NextLine(lobbySpeech);
        }
    }

    public void UnSelected() {
        if (body.character != null) {
            body.charAnim.anim.Stop();
            body.charAnim.ChangeExpression("default player");
            body.charAnim.LookAtPlayer();
        }
    }
	
	/// <summary>
	/// Success levels 1 to 3 light that many of the three stars, and level 4 shows three stars plus
	/// the VIP label. Any other level only logs a warning and leaves the sprites and label as they
	/// were, though they are still resized below.
	/// </summary>
	void FillJobStars(UISprite[] jobStars) {
		switch(body.character.successLevel) {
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
			Debug.LogWarning("error with success level");
			break;
		}

        // jobStars needs at least three entries, because all three are resized on every call.
        jobStars[0].MakePixelPerfect();
        jobStars[1].MakePixelPerfect();
        jobStars[2].MakePixelPerfect();
	}	
}
