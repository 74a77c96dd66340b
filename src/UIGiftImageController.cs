/*
 * Fits an atlas sprite inside a maxWidth by maxHeight box by scaling it uniformly and shifting it
 * to offset the atlas padding. It runs in edit mode too. Update reapplies the fit whenever the
 * limits differ from the cached width and height, which start at -1 so the first frame always
 * applies it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIGiftImageController : MonoBehaviour {

	public UISprite giftSprite;
	UISpriteData spriteData;

	public int maxWidth = 100;
	public int maxHeight = 100;
	int width = -1;
	int height = -1;

	void Update () {
		if (giftSprite != null) {
			if (maxWidth != width || maxHeight != height) {
				ForceUpdate();
			}
		}
	}

	public void ForceUpdate () {
		width = maxWidth;
		height = maxHeight;
		UpdateSprite();
	}

	void UpdateSprite () {
		spriteData = giftSprite.GetAtlasSprite();
		if (spriteData != null) {
			// Example: width 80, paddingLeft 10, paddingRight 0 gives 90, half 45, so newX = 45 -
			// (10 + 40) = -5.
			int widthWithSpacing = spriteData.width + spriteData.paddingLeft + spriteData.paddingRight;
			int heightWithSpacing = spriteData.height + spriteData.paddingTop + spriteData.paddingBottom;

			float halfWidthWithSpacing = widthWithSpacing / 2f;
			float halfHeightWithSpacing = heightWithSpacing / 2f;

			float newX = halfWidthWithSpacing - (spriteData.paddingLeft + spriteData.width / 2f);
			float newY = halfHeightWithSpacing - (spriteData.paddingBottom + spriteData.height / 2f);

			float scaleX = 1f;
			float scaleY = 1f;
			// Width is fitted first, then the scaled height is checked. A 200 by 300 sprite in a
			// 100 box scales to 0.5, leaving 150 tall, so the scale becomes 100/300.
			if (spriteData.width > width) {
				float multiplier = width / (float)spriteData.width;
				scaleX = multiplier;
				scaleY = multiplier;
			}
			if (spriteData.height * scaleY > height) {
				float multiplier = height / (float)spriteData.height;
				scaleX = multiplier;
				scaleY = multiplier;
			}

			// Moves it down proportionally to the height
			newX *= scaleX;
			// The padding offset is scaled with the sprite so it stays centred.
			newY *= scaleY;

			giftSprite.transform.localPosition = new Vector3(newX, newY, giftSprite.transform.localPosition.z);
			giftSprite.transform.localScale = new Vector3(scaleX, scaleY, giftSprite.transform.localScale.z);
		}
	}

}
