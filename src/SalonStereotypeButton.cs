/*
 * Sets a stereotype button's look and clickability from two flags. When enabled, it shows the
 * label text looked up by stereotypeKey, a white icon, and a pink background, or a green one with
 * a tick if selected. When disabled, it shows a grey background, the lock sprite and a black icon.
 */
using UnityEngine;

public class SalonStereotypeButton : MonoBehaviour {
	public UISprite backgroundSprite;
	public UISprite iconSprite;
	public UISprite lockedSprite;
	public UISprite tickSprite;
	public UILabel nameLabel;
	public string stereotypeKey;

	public SalonStereotypeButton(){

	}

	public void Populate(bool enabled, bool selected){
		// The tick is hidden first so that only the enabled-and-selected branch shows it.
		NGUITools.SetActive(tickSprite.gameObject, false);
		if(enabled){
			if(selected){
				backgroundSprite.spriteName = "button_green";
				NGUITools.SetActive(tickSprite.gameObject, true);
			} else {
				backgroundSprite.spriteName = "button_pink";
			}
			NGUITools.SetActive(nameLabel.gameObject, true);
			NGUITools.SetActive(lockedSprite.gameObject, false);
			nameLabel.text = ConversationData.gameText[stereotypeKey];
			iconSprite.color = Color.white;
		} else {
			NGUITools.SetActive(nameLabel.gameObject, false);
			backgroundSprite.spriteName = "button_grey";
			NGUITools.SetActive(lockedSprite.gameObject, true);
			iconSprite.color = Color.black;
			// Only the disabled path sets the icon's y to -4, keeping x and z, and the enabled
			// path never moves it back.
			iconSprite.transform.localPosition = new Vector3(iconSprite.transform.localPosition.x,-4f,iconSprite.transform.localPosition.z);
		}
		// The UIButton's enabled state follows the same flag as the visuals.
		UIButton button = GetComponent<UIButton>();
		button.isEnabled = enabled;
	}
}
