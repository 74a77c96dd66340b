/*
 * Shows one state marker (tick, cross or question mark) plus optional text and a smiley rating.
 * Each marker method leaves exactly one marker on, and Empty turns all three off. The smiley's
 * visibility is managed separately from the marker.
 */
using UnityEngine;

public class CheckBox : MonoBehaviour 
{
	public UISprite tick;
	public UISprite cross;
	public UISprite question;
	public UISprite smileySprite;
	public UILabel label;
	

	public void Empty()
	{
		NGUITools.SetActive(tick.gameObject, false);
		NGUITools.SetActive(cross.gameObject, false);
		NGUITools.SetActive(question.gameObject, false);
	}
	
	public void Tick()
	{
		NGUITools.SetActive(tick.gameObject, true);
		NGUITools.SetActive(cross.gameObject, false);
		NGUITools.SetActive(question.gameObject, false);
	}
	
	public void Cross()
	{
		NGUITools.SetActive(tick.gameObject, false);
		NGUITools.SetActive(cross.gameObject, true);
		NGUITools.SetActive(question.gameObject, false);
	}
	
	public void QuestionMark()
	{
		NGUITools.SetActive(question.gameObject, true);
		NGUITools.SetActive(tick.gameObject, false);
		NGUITools.SetActive(cross.gameObject, false);
	}
	
	public void SmileyOff()
	{
		NGUITools.SetActive(smileySprite.gameObject, false);
	}
	
	public void SmileyOn()
	{
		NGUITools.SetActive(smileySprite.gameObject, true);
	}
	
	
	public void FillText(string text, int smiley)
	{
		NGUITools.SetActive(label.gameObject, true);
		label.text = text;
		
		// Values 0 to 3 choose hate, dislike, like or loves; any other value keeps the previous
		// sprite. The smiley's visibility is not changed here.
		if(smiley == 0)
			smileySprite.spriteName = "icon_hate";
		else if(smiley == 1)
			smileySprite.spriteName = "icon_dislike.tga";
		else if(smiley == 2)
			smileySprite.spriteName = "icon_like.tga";
		else if(smiley == 3)
			smileySprite.spriteName = "icon_loves.tga";
	}
	
	public void FillSmiley(int smiley)
	{
		// Shows the smiley alone by hiding the text label, using the same 0–3 mapping as FillText.
		NGUITools.SetActive(label.gameObject, false);
		NGUITools.SetActive(smileySprite.gameObject, true);
		
		if(smiley == 0)
			smileySprite.spriteName = "icon_hate";
		else if(smiley == 1)
			smileySprite.spriteName = "icon_dislike.tga";
		else if(smiley == 2)
			smileySprite.spriteName = "icon_like.tga";
		else if(smiley == 3)
			smileySprite.spriteName = "icon_loves.tga";
	}
}
