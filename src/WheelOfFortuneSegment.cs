/*
 * Sets one wheel slot's sprites for a bad, good or coin result; coin slots show the amount as
 * "+n", for example "+5", in a label the other setups hide, and jackpot slots look like normal
 * coin slots apart from the amount.
 */
using UnityEngine;

public class WheelOfFortuneSegment : MonoBehaviour 
{
	public 		UISprite 		segmentSprite;
	public 		UISprite 		iconSprite;
	
	public		UILabel			coinLabel;
	
	public void SetupAsGood()
	{
		segmentSprite.spriteName = "section_green";
		iconSprite.spriteName = "good_icon";
		NGUITools.SetActive(coinLabel.gameObject, false);
	}
	
	public void SetupAsBad()
	{
		segmentSprite.spriteName = "section_red";
		iconSprite.spriteName = "bad_icon";
		NGUITools.SetActive(coinLabel.gameObject, false);
	}
	
	public void SetupAsCoins(int amount, bool jackpot)
	{
		segmentSprite.spriteName = "section_green";
		iconSprite.spriteName 	 = "coin";
		
		NGUITools.SetActive(coinLabel.gameObject, true);
		
		coinLabel.text = "+" + amount;
	}		
}
