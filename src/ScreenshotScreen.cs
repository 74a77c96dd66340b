using UnityEngine;
using System.Collections;

public class ScreenshotScreen : MonoBehaviour {
	/// <summary>
	/// Tallest the preview may be, in UI units; taller captures are scaled down to fit.
	/// </summary>
	private const int maxHeight = 400;
	public PauseMenu pauseMenu;
	public SmallKitty kitty;
	public UITexture previewTexture;
	public UISprite pictureFrameSprite;
	public UIButton saveButton;
	public UIButton twitterButton;
	public UIButton facebookButton;
	
	public void Populate(){
		// The share buttons stay hidden until the capture has finished.
		NGUITools.SetActive(saveButton.gameObject, false);
		NGUITools.SetActive(twitterButton.gameObject, false);
		NGUITools.SetActive(facebookButton.gameObject, false);
		string speech = ConversationData.gameText["#screenshotScreen1"];
		kitty.NextLine(speech, "positive");
		pauseMenu.flowTop.sfxAudioSource.PlayOneShot(pauseMenu.screenshotAudio);
		StartCoroutine(TakeScreenshot());
	}
	
	public void BackToPauseMenu(){
		pauseMenu.MainScreen();
		pauseMenu.flowTop.sfxAudioSource.PlayOneShot(pauseMenu.backAudio);
	}
	
	IEnumerator TakeScreenshot()
	{
		//Hide the camera
		Camera topCam = pauseMenu.flowTop.GetComponentInChildren<Camera>();
		// The top camera is turned off so its UI is left out of the captured frame.
		topCam.enabled = false;
		// We should only read the screen buffer after rendering is complete
		yield return new WaitForEndOfFrame();
		// Create a texture the size of the screen

		Rect sourceRect = new Rect(0,0,Screen.width, Screen.height); // either the entire screen or just a portion of it

		Texture2D tex = new Texture2D(Screen.width, Screen.height);
		
		// Read screen contents into the texture
        tex.ReadPixels(sourceRect, 0, 0);
		int x = Mathf.FloorToInt(sourceRect.x);
        int y = Mathf.FloorToInt(sourceRect.x);
        int width = Mathf.FloorToInt(Screen.width);
        int height = Mathf.FloorToInt(Screen.height);
        Color[] pix = tex.GetPixels(x, y, width, height);
        // Alpha is forced to 1 so the preview shows no see-through areas.
        for (int i = 0; i < pix.Length; ++i) {
            pix[i].a = 1;
        }
		tex.SetPixels(pix);
		tex.Apply();

		previewTexture.mainTexture = tex;
		
		// Crop if texture height too big from original
		if(tex.height > maxHeight){
			// Scales by height and keeps the aspect ratio. For example, on a 1280 by 800 screen
			// the ratio is 0.5, giving a 640 by 400 preview.
			float ratio = (float)maxHeight / (float)Screen.height;
			int width1 = (int)(tex.width * ratio);
			previewTexture.width = width1;
			previewTexture.height = maxHeight;
		}
		
		// The frame adds a fixed margin around the preview: 70 across and 74 down.
		pictureFrameSprite.width = previewTexture.width + 70;
		pictureFrameSprite.height = previewTexture.height + 74;
		
		//Show the camera
		topCam.enabled = true;
		
		NGUITools.SetActive(saveButton.gameObject, true);
		NGUITools.SetActive(twitterButton.gameObject, true);
		NGUITools.SetActive(facebookButton.gameObject, true);
	}
}
