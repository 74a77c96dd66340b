/*
 * Screen transition that captures one frame from renderCamera into a screen-sized RenderTexture
 * and shows it on a full-screen quad with maskTexture. The material's _Cutoff then rises from 0 to
 * 1 at fadeRate per second so the masked image fades away. TransitionIn must finish and raise In
 * before TransitionOut has a texture to fade. Reset stops the capture coroutine, hides both
 * objects and frees the texture.
 */
using UnityEngine;
using System.Collections;

public class TransitionGradientMask : MonoBehaviour {

	public TransitionEventHandler TransitionFinished;
	public float fadeRate = 5.0f;
	public Camera renderCamera;
	public FullScreenQuad renderQuad;
	public Texture2D maskTexture;

	RenderTexture renderTexture;

	bool updateCutoff = false;
	float cutoff = 0.0f;

	public void Reset () {
		StopAllCoroutines ();
		updateCutoff = false;
		cutoff = 0.0f;
		
		NGUITools.SetActive(renderCamera.gameObject, false);
		NGUITools.SetActive(renderQuad.gameObject, false);

		DestroyRenderTexture ();
	}
	void OnDestroy () {
		DestroyRenderTexture ();
	}
	void Update () {
		if (updateCutoff) {
			// With fadeRate 5 the cutoff reaches 1 after about 0.2 seconds.
			cutoff += fadeRate * Time.deltaTime;
			renderQuad.GetComponent<Renderer>().material.SetFloat("_Cutoff", cutoff);
			if (cutoff >= 1.0f) {
				updateCutoff = false;
				NGUITools.SetActive(renderQuad.gameObject, false);
				if (TransitionFinished != null) {
					TransitionFinished(TransitionStage.Out);
				}

				DestroyRenderTexture();
			}
		}
	}

	public void TransitionIn () {
		StartCoroutine (RenderScreenToTexture ());
	}
	public void TransitionOut () {
		updateCutoff = true;
	}


	IEnumerator RenderScreenToTexture () {

		NGUITools.SetActive(renderCamera.gameObject, true);

		// Render to texture from camera
		renderTexture = new RenderTexture(Screen.width, Screen.height, 16);
		renderCamera.targetTexture = renderTexture;
		
		// This waits until the frame has been rendered into the texture before the camera is
		// detached from it.
		yield return new WaitForEndOfFrame();
		
		renderCamera.targetTexture = null;
		NGUITools.SetActive(renderCamera.gameObject, false);

		//Apply rendered texture to mask shader on full screen quad
		NGUITools.SetActive(renderQuad.gameObject, true);
		renderQuad.GetComponent<Renderer>().material.mainTexture = renderTexture;
		renderQuad.GetComponent<Renderer>().material.SetTexture("_MaskTex", maskTexture);
		
		if (TransitionFinished != null) {
			TransitionFinished(TransitionStage.In);
		}
	}

	void DestroyRenderTexture () {
		if (renderTexture != null) {
			Destroy(renderTexture);
		}
	}
}
