using UnityEngine;

/// <summary>
/// One segment of the character creation progress bar: a pulsing icon and background while active,
/// lit lights when complete.
/// </summary>
public class CreateCharacterProgressBarSegment : MonoBehaviour {

	
public CreateCharacterFlow flow;

public UISprite iconSprite; // current bar icon being highlighted
public UISprite backgroundSprite;	// change the color of this up a bit
public UISprite[] lightSprites; 	// all lights, need to be turned on and off individually
	
	
private TweenScale tweenScale;
private TweenColor tweenColor;
	
	
public float startScale = 0.4f;
public float endScale = 0.45f;

/// <summary>
/// Also drives the alpha of the partly lit light in Update, so that light pulses in step with the
/// background colour.
/// </summary>
public float TweenFactor {
	get { return  tweenColor.tweenFactor; }
}

private Vector3 startIconScale;
private const float backgroundAlpha = 0.5f;

private bool init;

public int screenNumber;
	
	
	// Use this for initialization
void Start () {
		
	// Built from startScale here and again in CommitScaleChanges; the icon is reset to this scale
	// whenever tweening stops.
	startIconScale = new Vector3(startScale, startScale, 1);
	
	// tween components may have been added in edit before build
	// check before adding new component
	
	tweenScale = iconSprite.GetComponent<TweenScale>();
		
		
		// Only new components get these settings; tweens set up in the editor keep their own
		// values.
		if (tweenScale == null) {
			
			
			tweenScale = iconSprite.gameObject.AddComponent<TweenScale>();
			tweenScale.style=UITweener.Style.PingPong;
			tweenScale.from = startIconScale;
			tweenScale.to = new Vector3(endScale, endScale, 1);
			tweenScale.duration = 0.5f;
			tweenScale.enabled = false;
		
		}
		
		
		tweenColor = backgroundSprite.GetComponent<TweenColor>();
		
		if (tweenColor == null) {
			
			
			tweenColor = backgroundSprite.gameObject.AddComponent<TweenColor>();
			tweenColor.style = UITweener.Style.PingPong;
			tweenColor.from = ToolBox.MakeColorRGB(222, 71, 229);
			tweenColor.to = ToolBox.MakeColorRGB(250, 141, 255);
			tweenColor.duration = 0.5f;
			tweenColor.enabled = false;
			
		}
		
		init = true;
	
}

	
void Update() {
		
	if (lightToUpdateSprite != null) {
		lightToUpdateSprite.alpha = TweenFactor;
	}
	
}
	
	
	
/// <summary>
/// Public methods may be called before Start, so they run it first to make sure the tweens exist.
/// </summary>
public void SetActive() {

	if (!init) {
		Start ();
	}
	
	// Restarts a tween only when off, so calling again while active does not jump the pulse back.
	if (!tweenScale.enabled) {
		tweenScale.ResetToBeginning();
		tweenScale.enabled = true;	
	}
	
	if (!tweenColor.enabled) {
		tweenColor.ResetToBeginning();
		tweenColor.enabled = true;
	}

	
}
	
/// <summary>
/// Turns on four lights, all fully lit, and stops the tweens. Runs Start first if needed.
/// </summary>
public void SetComplete() {
	
	if (!init) {
		Start ();
	}
	
	SetBackgroundColor(ToolBox.MakeColorRGB(250, 141, 255));
	
	TurnOnLights(4);
	if (lightToUpdateSprite != null) {
		lightToUpdateSprite.alpha = 1;
		lightToUpdateSprite = null;
	}
	
	tweenScale.enabled = false;
	tweenColor.enabled = false;	
	
	iconSprite.transform.localScale = startIconScale; // reset icon to original scale just in case
	
}
	
public void SetIncomplete() {

	
	if (!init) {
		Start ();
	}
	
	
	SetBackgroundColor(ToolBox.MakeColorRGB(222, 71, 229));
	
	tweenScale.enabled = false;
	tweenColor.enabled = false;
	
	iconSprite.transform.localScale = startIconScale; // reset icon to original scale just in case
	
	
}
	
	
	
private UISprite lightToUpdateSprite;

/// <summary>
/// Lights below maxLightIndex-1 are fully on, index maxLightIndex-1 pulses, the rest are off. With
/// 0 or less every light goes off.
/// </summary>
public void TurnOnLights(int maxLightIndex) {
	
	//change tint of lights to on or off using maxLightIndex as a max bar fill level
	
	// some lights will be off entirely
	// some will be on entirely
	// one in the middle changes alpha
	
	lightToUpdateSprite = null;

	for (int i=0; i < lightSprites.Length; i++) {
		
		if (i == maxLightIndex-1) {
			// the middle sprite that toggles
			
			lightToUpdateSprite = lightSprites[i];
			NGUITools.SetActive(lightSprites[i].gameObject, true);
			
		}
		else if (i < maxLightIndex-1) {
			// always on
			lightSprites[i].alpha = 1;
			NGUITools.SetActive(lightSprites[i].gameObject, true);
		}
		else {
			// always off
			lightSprites[i].alpha = 0;
			NGUITools.SetActive(lightSprites[i].gameObject, false);
		}
	}
}
	
	
	
	/// <summary>
	/// Call after changing startScale or endScale at runtime, since Start only reads them once.
	/// </summary>
	public void CommitScaleChanges() {
		if (!init) {
			Start();
		}
		
		startIconScale = new Vector3(startScale, startScale, 1);
		tweenScale.from = startIconScale;
		tweenScale.to = new Vector3(endScale, endScale, 1);
		
	}
	
private void SetBackgroundColor(Color color) {
	backgroundSprite.color = color;
}
	
public void ButtonPress() {
	
	//screen 1 - nationality
	//screen 2 - hair and skin
	//screen 3 - eyes, make up and gender
	//screen 4 - facial features
	//screen 5 - hats and bandanas
	//screen 6 - clothes and accesories
	
	flow.JumpToAppearanceScreen(screenNumber);
	
	

}
	
	
}
