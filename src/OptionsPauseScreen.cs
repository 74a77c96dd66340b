/*
 * Drives the options page of the pause menu: a resolution picker with a fullscreen toggle, a timed
 * confirmation that reverts unless kept, and a display of the three volume levels. Populate
 * snapshots the current mode into the stored fields, and every revert returns to that snapshot.
 * ApplySelectedResolution switches to the picked entry of Screen.resolutions and starts a
 * countdown that Update runs on real time, because pausing sets Time.timeScale to 0.
 * KeepResolution re-runs Populate, so the new mode becomes the snapshot. SetupAudio only mirrors
 * the volumes, which PauseMenu.SetupAudio clamps, saves and then passes here.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// * Attached to PauseOptionsContent / PauseContent.*
/// 
/// Displays the options page within the Main Pause Menu:
/// screen resolution with a revert countdown, and audio levels.
/// </summary>

public class OptionsPauseScreen : MonoBehaviour {
	
	public PauseMenu pauseMenu;
	public SmallKitty smallKitty;
	public GameObject homeButtons;
	public GameObject revertButtons;
	public UILabel countdownLabel;
	/// <summary>
	/// Length of the confirmation window in real seconds before the new resolution is reverted
	/// automatically.
	/// </summary>
	private float countdownSeconds = 10;
	/// <summary>
	/// Gates the countdown in Update. Only ApplySelectedResolution sets it; Populate,
	/// RevertResolution and an expired timer clear it.
	/// </summary>
	private bool allowCountdown = false;
	private float countdownTimer;
	private float countdownStartTime;
	
	
	public UISprite muteSFXCross;
	public UISprite muteMusicCross;
	public UISprite muteVoxCross;
	public UILabel sfxLabel;
	public UILabel musicLabel;
	public UILabel voxLabel;
	
	
	// Resolution Options
	public UIToggle	checkBox;
	public UILabel resolutionLabel;
	/// <summary>
	/// Width, height and fullscreen are the snapshot restored by RevertResolution. storedResolution
	/// is the index in Screen.resolutions matching the current size, and selectedResolution is the
	/// index the picker points at.
	/// </summary>
	private int storedWidth;
	private int storedHeight;
	private bool storedFullscreen;
	private int storedResolution;
	private int selectedResolution;
	
	// Use this for initialization
	public void Populate () {
		
		allowCountdown = false;
		
		// Taking the snapshot first is what lets KeepResolution, which calls Populate, make the
		// newly applied mode the one any later revert returns to.
		StoreCurrentResolution();
		KittyLine (true);
		
		NGUITools.SetActive (revertButtons, false);
		NGUITools.SetActive (homeButtons, true);
		
		checkBox.value = Screen.fullScreen;

		// Resets the picker so it starts at the entry for the current screen size.
		GetCurrentResolution();
        // Calls SwapLanguageText on components of this object and its children, so the labels
        // follow the current language.
        BroadcastMessage("SwapLanguageText");
	}
	
	void GetCurrentResolution(){
		
		// Takes the first entry whose width and height match the screen and ignores the refresh
		// rate. If nothing matches, storedResolution keeps its previous value, which starts at 0.
		for (int x =0;x<Screen.resolutions.Length;x++){
			
			
			
			if (Screen.resolutions[x].width == Screen.width && Screen.resolutions[x].height == Screen.height){
				storedResolution = x;
				Debug.Log ("Res: " +Screen.resolutions[x].ToString());
				break;
			}
			
		}
		selectedResolution = storedResolution;
		// The label shows the real screen size, not the matched entry, so it stays right even when
		// no entry matched.
		resolutionLabel.text = Screen.width.ToString() + " x " + Screen.height.ToString();
	
	}
	// RESOLUTION OPTIONS //
	public void ApplySelectedResolution(){
		// An unchanged index and fullscreen flag skip the countdown entirely. For example, opening
		// at index 3 in a window and pressing apply without changes only logs and returns.
		if (storedResolution == selectedResolution && checkBox.value == storedFullscreen)
		{
			Debug.Log ("Settings haven't changed");
			return;
		}
			
		// ResolutionUp and ResolutionDown clamp selectedResolution, so it is a valid index here.
		int width	= Screen.resolutions[selectedResolution].width;
		int height	= Screen.resolutions[selectedResolution].height;
		Screen.SetResolution(width,height,checkBox.value);
		// Starts the frame-clearing coroutine, which ends by re-reading the index for the new
		// size.
		StartCoroutine (FixAspectRatio());
		// Real time is used because the game clock is stopped while the pause menu is open.
		countdownStartTime = Time.realtimeSinceStartup;
		countdownTimer = countdownSeconds;
		allowCountdown = true;
		KittyLine (false);
		
		NGUITools.SetActive (revertButtons, true);
		NGUITools.SetActive (homeButtons, false);
		
		
		pauseMenu.PlaySelectSFX (0);
	}
	
	/// <summary>
	/// Clears to black at the end of one frame, then waits three more frames and clears again. It
	/// waits one frame more, then asks Top to fix the aspect ratio. Last it calls
	/// GetCurrentResolution, which also resets selectedResolution to the entry for the new size.
	/// </summary>
	private IEnumerator FixAspectRatio(){
		yield return new WaitForEndOfFrame();
		// Clear the frame with black
		GL.Clear(true,true,Color.black);
		
		
		//wait for 3 frames until we clear with the real scene
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		
		
		GL.Clear(true,true,Color.black);
		// wait another frame after clearing, then fix the aspect ratio for the real scene.
		yield return new WaitForEndOfFrame();
		Top.Instance.FixAspectRatio();
		GetCurrentResolution();
		
	}
	
	public void ResolutionUp(){
		
		
		selectedResolution ++;
		
		// Clamps at the last entry. Pressing again at the top leaves the label unchanged but still
		// plays the sound.
		if (selectedResolution > Screen.resolutions.Length-1){
			selectedResolution = Screen.resolutions.Length-1;
		}
		resolutionLabel.text = Screen.resolutions[selectedResolution].width.ToString() + " x " + Screen.resolutions[selectedResolution].height.ToString();
		pauseMenu.PlaySelectSFX (1);		
	}
	
	public void ResolutionDown(){
		
		
		selectedResolution --;
		
		// Clamps at the first entry, mirroring ResolutionUp.
		if (selectedResolution < 0){
			selectedResolution = 0;
		}
		resolutionLabel.text = Screen.resolutions[selectedResolution].width.ToString() + " x " + Screen.resolutions[selectedResolution].height.ToString();
		pauseMenu.PlaySelectSFX (2);

	}
	
	public void CheckBox(){
		pauseMenu.PlaySelectSFX(1);
		
	}
	
	// This just is used to trigger the countdown to revert their resolution
	void Update(){
		
		if (allowCountdown){
			// Remaining time is recomputed from the start stamp each frame. For example, if the
			// countdown started at 100.0 and the time is now 104.2, the timer is 5.8 and the label
			// reads 6.
			countdownTimer = countdownSeconds - (Time.realtimeSinceStartup - countdownStartTime);
			countdownLabel.text = Mathf.RoundToInt(countdownTimer)+"";
			// The 0.5 threshold reverts at about 9.5 seconds, about when the label would round
			// down to 0.
			if (countdownTimer <= .5f){
				allowCountdown = false;
				RevertResolution();

				
			}
		}
	}
	
	// BACK BUTTON //
	public void BackToPauseMenu(){
		
		// Stage 0 leaves the pause menu entirely; any other stage goes back to the main pause
		// page.
		if (Top.Instance.topStage == 0)
		{
			// IF WE'RE ON THE TITLE SCREEN WE JUST UNPAUSE INSTANTLY
			Top.Instance.UnPause();
		}else
		{
			pauseMenu.MainScreen ();
		}
		
		pauseMenu.PlayBackSFX ();
	}
	
	public void KeepResolution(){
		// Re-snapshots the applied mode as the revert target. It also stops the countdown and
		// restores the home buttons and a fresh kitty line.
		Populate ();
		
		
		pauseMenu.PlaySelectSFX (0);
	}
	
	
	public void RevertResolution(){
		
		// Restores the mode captured by the last Populate, and the checkbox is reset to match.
		Screen.SetResolution(storedWidth, storedHeight, storedFullscreen);
		
		allowCountdown = false;
		KittyLine (true);
		
		NGUITools.SetActive (revertButtons, false);
		NGUITools.SetActive (homeButtons, true);
		
		checkBox.value = storedFullscreen;
		
		
		StartCoroutine (FixAspectRatio());

		pauseMenu.PlayBackSFX ();
		
	
	}
	
	
	private void StoreCurrentResolution(){
		storedWidth = Screen.width;
		storedHeight = Screen.height;
		
		storedFullscreen = Screen.fullScreen;
		
		
	}
	
	// MUSIC AND SFX OPTIONS
	public void SetupAudio(){
				
		// Uses the same thresholds as PauseMenu.SetupAudio but neither clamps nor saves. The mute
		// cross shows only at or below 0.05.
		if (Top.volumeMusic >= .96f){
			NGUITools.SetActive(muteMusicCross.gameObject, false);

		}else if (Top.volumeMusic <= .05f){
			NGUITools.SetActive(muteMusicCross.gameObject, true);
		}else{
			NGUITools.SetActive(muteMusicCross.gameObject, false);
		}
		
		
		if (Top.volumeSFX >= .96f){
			NGUITools.SetActive(muteSFXCross.gameObject, false);

		}else if (Top.volumeSFX <= .05f){
			NGUITools.SetActive(muteSFXCross.gameObject, true);
		}else{
			NGUITools.SetActive(muteSFXCross.gameObject, false);
		}
		
		if (Top.volumeVox >= .96f){
			NGUITools.SetActive(muteVoxCross.gameObject, false);

		}else if (Top.volumeVox <= .05f){
			NGUITools.SetActive(muteVoxCross.gameObject, true);
		}else{
			NGUITools.SetActive(muteVoxCross.gameObject, false);
		}
		
		// Labels show volume on a 0 to 10 scale. For example, 0.98 becomes RoundToInt(9.8), which
		// is 10.
		musicLabel.text = Mathf.RoundToInt(Top.volumeMusic*10).ToString();
		sfxLabel.text = Mathf.RoundToInt(Top.volumeSFX*10).ToString();
		voxLabel.text = Mathf.RoundToInt(Top.volumeVox*10).ToString();
		
	}
	
	/// <summary>
	/// Chooses a random kitty line by text key. The main page uses a key from #kittyOptions1 to
	/// #kittyOptions10 with a positive face. The revert prompt uses #kittyRevert1 to #kittyRevert5
	/// with a neutral face, because the integer Random.Range excludes its upper bound.
	/// </summary>
	void KittyLine(bool mainScreen){
		
		string expression;
		int i;
		string key;
		
		if (mainScreen){
			
			expression = "positive";
			// choose the random tips
			i = UnityEngine.Random.Range(1,11);
			key = "#kittyOptions" + i;
			
			
		}else{
			expression = "neutral";
			i = UnityEngine.Random.Range(1,6);
			key = "#kittyRevert" + i;
		}
				
		
		
		string kitty_line = ConversationData.gameText[key];
		smallKitty.TipTween(kitty_line,expression);
		// Sets the face back to unit scale after the tip tween starts.
		smallKitty.kittyFace.transform.localScale = new Vector3(1,1,1);
		
	}
	
}
