/*
 * Drives a character's face and idle animation. Populate wires up the sprites and loads the
 * animation clips; after that, Update runs each frame to advance a random blink timer, ease both
 * pupils toward target texture offsets and keep an idle clip queued. Expressions come from rows of
 * CharacterData.expressions, whose columns pick the mouth, eyebrow and eye sprites plus a gaze
 * direction. Gaze methods only set targets, and ChangePupilPosition moves the offsets and writes
 * them to the pupil materials. The open-eye texture name is kept in currentEyes so that blinks and
 * EyesOpen can restore it after the closed texture is shown.
 */
using UnityEngine;

public class CharAnim : MonoBehaviour {
	private float 		xOffsetL;
	private float 		xOffsetR;
	private float 		yOffset;

	private float 		xTargetL;
	private float 		xTargetR;
	private float 		yTarget;

	/// <summary>
	/// Fraction of the remaining distance covered per frame: going from 0.06 toward -0.01, one
	/// frame gives 0.06 + 0.2 × -0.07 = 0.046, so the speed depends on frame rate.
	/// </summary>
	private float 		pupilMoveSpeed = 0.2f;


	public string 		currentEyes;
	public bool			eyesClosed;
	public bool			pauseBlink;

	public float 		blinkTime;
	public int 			noOfMouth = 1;
	public int 			noOfEyebrows = 1;

	/// <summary>
	/// Integer bounds for Random.Range, which excludes the max for ints; the result is divided by
	/// 9, so gaps run from 35/9 ≈ 3.89 to 49/9 ≈ 5.44 seconds.
	/// </summary>
	private int 		maxBetweenBlinks = 50;
	private int 		minBetweenBlinks = 35;

	/// <summary>
	/// Divided by 99 when used, giving closed-eye durations from 21/99 ≈ 0.21 to 32/99 ≈ 0.32
	/// seconds.
	/// </summary>
	private int 		maxBlinkLength = 33;
	private int 		minBlinkLength = 21;

	public float 		timeBetweenBlinks = 0.31f;
	public float 		blinkLength = 0.5f;
	public bool 		flipEyes;
	public float		eyeX;

	public int 			expression = 1;
	public string 		expressionName = "";

	public bool			wait;
	public float 		waitTime;

	public CharacterBody			charSprites;
	public Animator 	animator;
	public Animation 	anim;

	private UITexture 	eyes;
	private UITexture 	pupilL;
	private UITexture 	pupilR;
	public UISprite 	mouth;
	public UISprite 	eyebrows;

	/// <summary>
	/// Horizontal texture offsets per pupil: the backward gaze methods use the Min values and the
	/// forward ones the Max values, so Min is the larger number here; the Player pair is both the
	/// starting gaze and the look-at-player gaze.
	/// </summary>
	private float 		xMinL = 0.12f;
	private float 		xMaxL = -0.01f;
	private float 		xMinR = 0.06f;
	private float 		xMaxR = -0.04f;
	private float 		xPlayerL = 0.06f;
	private float 		xPlayerR = 0.02f;

	public bool			facingForward = true;
	public bool			headForward = true;

	public bool			playerIdles = false;

	public bool			idleAnimate = true;
	public bool			idleVariety = true;
	
	[HideInInspector]
	public CharacterAnimation characterAnimation;

	// these are for idles
	private string[]	idleAnims;	
	/// <summary>
	/// Played by name through anim, so these must match clips loaded from Resources in Populate;
	/// index 0 is the common idle and 1 to 3 are the rare ones.
	/// </summary>
	private string[] 	idleDate = new string[4]{
		"characterAnim_idle01",
		"characterAnim_idle02",
		"characterAnim_idle03",
		"characterAnim_idle04"
	};
	
	private string[] 	idlePlayer = new string[4]{
		"characterAnim_idle01_player",
		"characterAnim_idle02_player",
		"characterAnim_idle03_player",
		"characterAnim_idle04_player"
	};

	// this basically sets everything up
	public void Populate() {
		// bunch of variables need assigning
		pupilL = charSprites.eyes[1];
		pupilR = charSprites.eyes[2];
		eyes = charSprites.eyes[0];
		mouth = charSprites.skin[3];
		eyebrows = charSprites.hair[2];

		// set up some random variables for the initial blink
		blinkLength = Random.Range(minBlinkLength,maxBlinkLength)/ 99f;
		timeBetweenBlinks = Random.Range(minBetweenBlinks,maxBetweenBlinks)/ 9f;

		// chose which idle variation
		if(playerIdles) idleAnims = idlePlayer;
		else idleAnims = idleDate;
		
		// Offsets and targets both start at the player gaze, so the pupils don't glide on the
		// first frame.
		xOffsetL = xPlayerL;
		xOffsetR = xPlayerR;
		yOffset = 0;
		
		xTargetL = xPlayerL;
		xTargetR = xPlayerR;
		yTarget = 0;
		
		// this sets up the characteranimations based on what they're going to be playing
		AnimationClip[] animations;
		// Each clip in the CharacterAnim resource folder is added to the legacy Animation under
		// its own name, which is what lets Idle queue clips by string.
		animations = Resources.LoadAll<AnimationClip>("CharacterAnim/");
		foreach(AnimationClip anim in animations) {
			this.anim.AddClip(anim,anim.name);
		}
		
		// The Animator, if assigned, is disabled, leaving animation to the legacy Animation
		// component filled above.
		if(animator) animator.enabled = false;
		
		wait = false;

		FacingForward();
		// Applies row 1 of the expression table: mouth, eyebrows, eyes and gaze.
		ChangeExpression(1);
	}

	public void ResetExpression() {
		charSprites.DefaultExpression();
	}

	public void DefaultEyes() {
		charSprites.DefaultEyes();
	}

	public void DefaultEyebrows() {
		charSprites.DefaultEyebrows();
	}

	public void DefaultMouth() {
		charSprites.DefaultMouth();
	}

	public void HeadForward() {
		headForward = true;
		// Mirrors the head by setting the x scale of skin[1]'s parent and keeping its y; z is read
		// from the grandparent's scale, not the parent's own.
		charSprites.skin[1].transform.parent.localScale = new Vector3(1,
		                                                              charSprites.skin[1].transform.parent.localScale.y,
		                                                              charSprites.skin[1].transform.parent.parent.localScale.z);
	}

	public void HeadBackward() {
		headForward = false;
		charSprites.skin[1].transform.parent.localScale = new Vector3(-1,
		                                                              charSprites.skin[1].transform.parent.localScale.y,
		                                                              charSprites.skin[1].transform.parent.parent.localScale.z);
	}

	public void FacingForward() {
		facingForward = true;
		// Same mirroring for the body through skin[0]'s parent, though z is still taken from
		// skin[1]'s grandparent.
		charSprites.skin[0].transform.parent.localScale = new Vector3(1,
		                                                              charSprites.skin[0].transform.parent.localScale.y,
		                                                              charSprites.skin[1].transform.parent.parent.localScale.z);
	}

	public void FacingBackward() {
		facingForward = false;
		charSprites.skin[0].transform.parent.localScale = new Vector3(-1,
		                                                              charSprites.skin[0].transform.parent.localScale.y,charSprites.skin[1].transform.parent.parent.localScale.z);
	}

	// Update is called once per frame
	void Update () {
		if(charSprites.generated) {
			// pauseBlink freezes the timer, holding the current eye state until ChangeEyes clears
			// the flag.
			if(!pauseBlink) blinkTime += Time.smoothDeltaTime;

			// The eyesClosed check keeps BlinkClose from reloading the closed texture every frame;
			// BlinkOpen fires once blinkTime passes gap plus length, and its ChangeEyes call
			// zeroes blinkTime. With a 4.0 s gap and 0.25 s length, the eyes are shut from 4.0 to
			// 4.25 s.
			if((blinkTime >= timeBetweenBlinks)&& (!eyesClosed)) BlinkClose();
			if(blinkTime >= (timeBetweenBlinks + blinkLength)) BlinkOpen(); 

			// Runs every frame so the pupils keep easing toward whatever target the last gaze call
			// set.
			ChangePupilPosition();
			
			if(idleAnimate) Idle();
		}
	}

	void Idle() {
		// New clips are queued only after the current one has stopped; the first is then jumped to
		// a random time within its length.
		if(!anim.isPlaying) {
			anim.PlayQueued(idleAnims[0]);
			// this bit just gets them a little offset for variety
			anim[idleAnims[0]].time = Random.Range(0f,anim[idleAnims[0]].length);
			
			// Int Random.Range gives 0 to 99: values 0–84 (85%) repeat idle 0, while 85–89, 90–94
			// and 95–99 each pick one of the other clips 5% of the time. With idleVariety off,
			// idle 0 is always chosen.
			int ran = Random.Range(0,100);
			// seldom play the other idle animations
			if((ran < 85)||(!idleVariety)) anim.PlayQueued(idleAnims[0]);
			else if(ran<90) anim.PlayQueued(idleAnims[1]);
			else if(ran<95) anim.PlayQueued(idleAnims[2]);
			else anim.PlayQueued(idleAnims[3]);
		}
	}

	public void DontBlink() {
		pauseBlink = true;
	}

	/// <summary>
	/// The Snap methods copy the targets straight into the offsets, so ChangePupilPosition skips
	/// its Lerp and writes the final position at once; the Look methods only set targets.
	/// </summary>
	public void SnapPlayer() {
		EyesOpen();

		xTargetL = xPlayerL;
		xTargetR = xPlayerR;
		yTarget = 0;

		xOffsetL = xTargetL;
		xOffsetR = xTargetR;
		yOffset = yTarget;
		
		ChangePupilPosition();
	}

	public void SnapForward() {
		EyesOpen();

		xTargetL = xMaxL;
		xTargetR = xMaxR;
		yTarget = 0;
		
		xOffsetL = xTargetL;
		xOffsetR = xTargetR;
		yOffset = yTarget;
		
		ChangePupilPosition();
	}

	public void SnapPupilsIntoPosition() {
		EyesOpen();

		xOffsetL = xTargetL;
		xOffsetR = xTargetR;
		yOffset = yTarget;

		ChangePupilPosition();
	}

	private void ChangePupilPosition() {
		// Approximately ends the Lerp once offset and target agree within float tolerance; each
		// axis eases separately.
		if(!Mathf.Approximately(xOffsetL,xTargetL)) {
			xOffsetL = Mathf.Lerp(xOffsetL, xTargetL, pupilMoveSpeed);
		}
		if(!Mathf.Approximately(xOffsetR,xTargetR)) {
			xOffsetR = Mathf.Lerp(xOffsetR, xTargetR, pupilMoveSpeed);
		}
		if(!Mathf.Approximately(yOffset,yTarget)) {
			yOffset = Mathf.Lerp(yOffset, yTarget, pupilMoveSpeed);
		}
		

		// Inactive pupils, hidden while the eyes are closed, are skipped. The offset goes to the
		// widget's material and, when NGUI has a draw call for it, to that draw call's dynamic
		// material, as both a texture offset and the _offsetX/_offsetY floats.
		if(NGUITools.GetActive(pupilR.gameObject)) {
			pupilR.material.SetTextureOffset("_MainTex",new Vector2(xOffsetR,yOffset));
			pupilR.material.SetFloat("_offsetX",xOffsetR);
			pupilR.material.SetFloat("_offsetY",yOffset);
			
			if(pupilR.drawCall) {
				pupilR.drawCall.dynamicMaterial.SetTextureOffset("_MainTex",new Vector2(xOffsetR,yOffset));
				pupilR.drawCall.dynamicMaterial.SetFloat("_offsetX",xOffsetR);
				pupilR.drawCall.dynamicMaterial.SetFloat("_offsetY",yOffset);
			}
		}
		if(NGUITools.GetActive(pupilL.gameObject)) {
			pupilL.material.SetTextureOffset("_MainTex",new Vector2(xOffsetL,yOffset));
			pupilL.material.SetFloat("_offsetX",xOffsetL);
			pupilL.material.SetFloat("_offsetY",yOffset);
		
			if(pupilL.drawCall) {
				pupilL.drawCall.dynamicMaterial.SetTextureOffset("_MainTex",new Vector2(xOffsetL,yOffset));
				pupilL.drawCall.dynamicMaterial.SetFloat("_offsetX",xOffsetL);
				pupilL.drawCall.dynamicMaterial.SetFloat("_offsetY",yOffset);
			}
		}
	}
	
	public void ExpressionUp() {
		expression++;
		// Wraps at both ends and skips row 0: with 5 rows, 4 goes up to 1 and 1 goes down to 4.
		if(expression > CharacterData.expressions.Length - 1) expression = 1;
		ChangeExpression(expression);
	}
	
	public void ExpressionDown() {
		expression--;
		if(expression < 1) expression = CharacterData.expressions.Length - 1;
		ChangeExpression(expression);
	}

	public void ChangeExpression(string expressionName) {
		int expressionVal = (int)CharacterData.characterExpressions[expressionName];
		ChangeExpression(expressionVal);
	}
	
	public void ChangeExpression(int expressionNumber) {
		expression = expressionNumber;
		// Columns are 0 name, 1 mouth, 2 eyebrows, 3 eyes or closed, 4 gaze. "default" in columns
		// 1 to 3 restores the body's default part; any other non-numeric value makes int.Parse
		// throw.
		expressionName = CharacterData.expressions[expression][0];
		if(CharacterData.expressions[expression][1] == "default") DefaultMouth();
		else ChangeMouth(int.Parse(CharacterData.expressions[expression][1]));
		
		if(CharacterData.expressions[expression][2] == "default") DefaultEyebrows();
		else ChangeEyebrows(int.Parse(CharacterData.expressions[expression][2]));
		
		if(CharacterData.expressions[expression][3] == "default") DefaultEyes();
		else if(CharacterData.expressions[expression][3] == "closed") EyesClosed();
		else ChangeEyes(int.Parse(CharacterData.expressions[expression][3]));
		
		// 4 is for direction of both eyes, including whites of the eyes
		if(CharacterData.expressions[expression][4] == "forward") LookForwards();
		// extra eye directions
		else if(CharacterData.expressions[expression][4] == "backward") LookBackwards();
		else if(CharacterData.expressions[expression][4] == "eyescrossed") CrossEyed();
		else if(CharacterData.expressions[expression][4] == "eyescrazy") CrazyEyed();
		// this is how player eyes/characters are set up / usually snaps pupils
		else if(CharacterData.expressions[expression][4] == "player") LookAtPlayer();
		// the "up and down stuff"
		else if(CharacterData.expressions[expression][4] == "forwardUp") LookForwardsUp();
		else if(CharacterData.expressions[expression][4] == "forwardDown") LookForwardsDown();
		else if(CharacterData.expressions[expression][4] == "backwardUp") LookBackwardsUp();
		else if(CharacterData.expressions[expression][4] == "backwardDown") LookBackwardsDown();
		else if(CharacterData.expressions[expression][4] == "straightDown") LookStraightDown();
		else SnapPlayer();
	}
	
	/// <summary>
	/// Sets only the targets: the eyes are not reopened, and the pupils glide back over the
	/// following frames.
	/// </summary>
	public void ResetPupils() {
		xTargetL = xPlayerL;
		xTargetR = xPlayerR;
		yTarget = 0;
	}
	
	public void CrazyEyed() {
		EyesOpen();
		xTargetL = xMinL;
		xTargetR = xMaxR;
		yTarget = 0;
	}
	
	public void CrossEyed() {
		EyesOpen();
		xTargetL = xMaxL;
		xTargetR = xMinR;
		yTarget = 0;
	}
	
	public void LookBackwards() {
		EyesOpen();
		xTargetL = xMinL;
		xTargetR = xMinR;
		yTarget = 0;
	}
	
	/// <summary>
	/// Across the gaze methods y is 0 for level, -0.07 for the Up variants and 0.1 for Down.
	/// </summary>
	public void LookBackwardsUp() {
		EyesOpen();
		xTargetL = xMinL;
		xTargetR = xMinR;
		yTarget = -0.07f;
	}
	
	public void LookBackwardsDown() {
		EyesOpen();
		xTargetL = xMinL;
		xTargetR = xMinR;
		yTarget = 0.1f;
	}
	
	public void LookForwards() {
		EyesOpen();
		xTargetL = xMaxL;
		xTargetR = xMaxR;
		yTarget = 0;
	}
	
	public void LookForwardsUp() {
		EyesOpen();
		xTargetL = xMaxL;
		xTargetR = xMaxR;
		yTarget = -0.07f;
	}
	
	public void LookForwardsDown() {
		EyesOpen();
		xTargetL = xMaxL;
		xTargetR = xMaxR;
		yTarget = 0.1f;
	}
	
	public void LookAtPlayer() {
		EyesOpen();
		xTargetL = xPlayerL;
		xTargetR = xPlayerR;
		yTarget = 0;
	}
	
	public void LookStraightUp() {
		EyesOpen();
		xTargetL = xPlayerL;
		xTargetR = xPlayerR;
		yTarget = -0.07f;
	}
	
	public void LookStraightDown() {
		EyesOpen();
		xTargetL = xPlayerL;
		xTargetR = xPlayerR;
		yTarget = 0.1f;
	}
	
	public void ChangeMouth(int mouthNumber) {
		noOfMouth = mouthNumber;
		// noOfMouth keeps the raw number, and the sprite uses the value clamped to 1..12 and
		// zero-padded: 3 gives defaultMouth + "_03", 15 gives "_12".
		if(mouthNumber > 12) mouthNumber = 12;
		else if(mouthNumber < 1) mouthNumber = 1;
		if(mouthNumber < 10) mouth.spriteName = charSprites.defaultMouth+"_0"+mouthNumber;
		else mouth.spriteName = charSprites.defaultMouth+"_"+mouthNumber;
	}
	
	public void ChangeEyebrows(int eyebrowNumber) {
		noOfEyebrows = eyebrowNumber;
		// Clamped to 1..6 after noOfEyebrows stores the raw value; one digit always, so the "_0"
		// prefix suffices.
		if(eyebrowNumber < 1) eyebrowNumber = 1;
		if(eyebrowNumber > 6) eyebrowNumber = 6;
		eyebrows.spriteName = charSprites.defaultEyebrows+"_0"+eyebrowNumber;
	}
	
	public void ChangeEyes(string eyeName) {
		int eyeNumber = 0;
		try {
			// Accepts a name from either eye set. If the name carries the other gender's prefix,
			// the first int.Parse throws and the catch strips that prefix instead: with
			// genderNumber 0, "eyes02_05" yields 5 and loads eyes01_05.
			if(charSprites.character.genderNumber == 0) eyeNumber = int.Parse(eyeName.Replace("eyes01_",""));
			else eyeNumber = int.Parse(eyeName.Replace("eyes02_",""));
		}
		catch {
			if(charSprites.character.genderNumber == 0) eyeNumber = int.Parse(eyeName.Replace("eyes02_",""));
			else eyeNumber = int.Parse(eyeName.Replace("eyes01_",""));
		}
		ChangeEyes(eyeNumber);
	}
	
	public void ChangeEyes(int eyeNumber) {
		string eyesStr = "";
		// now we add a 0 on the front of it if our name number is 2 char / for sprite lookup puroses
		if(eyeNumber < 10) eyesStr = "0"+eyeNumber;
		else eyesStr = eyeNumber.ToString();
		
		// Showing open eyes restarts the blink cycle by clearing both flags and zeroing blinkTime.
		eyesClosed = false;
		pauseBlink = false;
		blinkTime = 0;
		
		if(charSprites.character.genderNumber == 0) eyes.mainTexture = Resources.Load("eyes/eyes01_"+eyesStr) as Texture;
		else eyes.mainTexture = Resources.Load("eyes/eyes02_"+eyesStr) as Texture;
		
		// currentEyes takes the loaded texture's name; the pupil mask is that name plus _mask, set
		// as _AlphaTex on both material copies.
		currentEyes = eyes.mainTexture.name;
		pupilL.material.SetTexture("_AlphaTex",Resources.Load("eyes/"+currentEyes+"_mask") as Texture);
		pupilR.material.SetTexture("_AlphaTex",Resources.Load("eyes/"+currentEyes+"_mask") as Texture);
		
		pupilL.material.SetTextureOffset("_MainTex",new Vector2(xOffsetL,yOffset));
		pupilR.material.SetTextureOffset("_MainTex",new Vector2(xOffsetR,yOffset));

		if(pupilR.drawCall) {
			pupilR.drawCall.dynamicMaterial.SetTexture("_AlphaTex",Resources.Load("eyes/"+currentEyes+"_mask") as Texture);
			pupilR.drawCall.dynamicMaterial.SetTextureOffset("_MainTex",new Vector2(xOffsetR,yOffset));
		}
		if(pupilL.drawCall) {
			pupilL.drawCall.dynamicMaterial.SetTexture("_AlphaTex",Resources.Load("eyes/"+currentEyes+"_mask") as Texture);
			pupilL.drawCall.dynamicMaterial.SetTextureOffset("_MainTex",new Vector2(xOffsetL,yOffset));
		}
		
		NGUITools.SetActive(pupilL.gameObject,true);
		NGUITools.SetActive(pupilR.gameObject,true);
		NGUITools.SetActive(eyes.gameObject,true);
	}
	
	public void EyesClosed() {
		// Unlike BlinkClose, this pauses the timer, so the eyes stay shut until ChangeEyes or
		// EyesOpen runs.
		pauseBlink = true;
		eyesClosed = true;
		if(charSprites.character.genderNumber == 0) eyes.mainTexture = Resources.Load("eyes/eyes01_11") as Texture;
		else eyes.mainTexture = Resources.Load("eyes/eyes02_11") as Texture;
		
		NGUITools.SetActive(pupilL.gameObject,false);
		NGUITools.SetActive(pupilR.gameObject,false);
		NGUITools.SetActive(eyes.gameObject,true);
	}
	
	public void EyesOpen() {
		ChangeEyes(currentEyes);
	}
	
	private void BlinkClose() {
		// Leaves the timer running, so Update calls BlinkOpen once blinkLength has passed.
		pauseBlink = false;
		eyesClosed = true;
		NGUITools.SetActive(pupilL.gameObject,false);
		NGUITools.SetActive(pupilR.gameObject,false);
		if(charSprites.character.genderNumber == 0) eyes.mainTexture = Resources.Load("eyes/eyes01_11") as Texture;
		else eyes.mainTexture = Resources.Load("eyes/eyes02_11") as Texture;
	}
	
	private void BlinkOpen() {
		ChangeEyes(currentEyes);
		// Rerolls length and gap for the next blink from the same ranges as Populate.
		blinkLength = Random.Range(minBlinkLength,maxBlinkLength)/ 99f;
		timeBetweenBlinks = Random.Range(minBetweenBlinks,maxBetweenBlinks)/ 9f;
	}
}
