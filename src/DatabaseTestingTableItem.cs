/*
 * Shows one database character as a row in the checker scene's table. Populate stores the
 * character and fills the labels and sprites, and a click passes this row to
 * dbScene.ShowDetailView.
 */
using UnityEngine;

public class DatabaseTestingTableItem : MonoBehaviour 
{
	/// <summary>
	/// Clones made from the template row keep this reference.
	/// </summary>
	public DatabaseCheckerScene dbScene;

	public UILabel idLabel;
	public UILabel nameLabel;
	public UILabel genNameLabel;
	public UILabel stereotypeLabel;
	public UILabel usedLabel;
	public UISprite genderSprite;
	public UISprite sexualitySprite;


	public Character character;

	public void Populate(Character character)
	{
		this.character = character;
		idLabel.text = character.onlineID;
		nameLabel.text = character.customFirstName + " " + character.customLastName;
		genNameLabel.text = character.firstName + " " + character.lastName;
		stereotypeLabel.text = character.stereotypeText;
		// genderNumber 0 shows the male sprite; any other value shows female.
		if (character.genderNumber == 0)
		{
			genderSprite.spriteName = "male";
		}
		else
		{
			genderSprite.spriteName = "female";
		}

		// likesNumber 0 shows male, 1 shows female, and any other value shows both_gender.
		if (character.likesNumber == 0)
		{
			sexualitySprite.spriteName = "male";
		}
		else if (character.likesNumber == 1)
		{
			sexualitySprite.spriteName = "female";
		}
		else
		{
			sexualitySprite.spriteName = "both_gender";
		}

	}

	void OnClick () 
	{
		dbScene.ShowDetailView(this);
	}


}
