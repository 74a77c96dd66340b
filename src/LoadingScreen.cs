/*
 * Covers scene changes with a heart transition overlay that persists as a single instance across
 * level loads. Show plays the transition in and fades music each frame; when the In stage ends,
 * OnLoadTransitionFinished reveals the label, logo, backing and hearts and sets
 * transitionInFinished, which StartLoad polls before turning off the last screen. NextLevel loads
 * "Empty", frees unused assets, then loads the target, and FinishedLoading pads the time before
 * topFlow.LoadingFinished. Hide plays the transition out, and its Out stage deactivates the object
 * and re-enables pause. DoTransitionWithoutLoad runs the transition alone and invokes a stored
 * callback as it goes out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class LoadingScreen:MonoBehaviour
{
		public Top topFlow;
		
		public UIPanel loadingScreen;
		public SmallKitty kitty;
		public Animation kittyAnim;
		public TransitionHeartScale transition;
		public TweenAlpha loadingLabelTween;
		public TweenAlpha gameLogoTween;
		public PulseHeartsLoadingScreen pulsatingHearts;
		public TweenScale kittyBacking;
		
		public AudioClip transitionHeartsOut;
		
		public UILabel loadingLabel;
		
		private float startTime;
		private float stopTime;
		
		private KittyTipGenerator tipGenerator = new KittyTipGenerator();
		public delegate void EventHandler();
		public EventHandler TransitionOut;
		private bool fadeOutMusic;
		
		private int screenToLoad;
		
		public static int lastScreen = -1;
		static LoadingScreen Instance = null;
		

		private bool transitionInFinished = false;
		private bool showKittyTip = true;
		
		void Awake ()
		{
				// A copy arriving with a later scene destroys itself, so the first instance keeps
				// its references and running coroutines; DontDestroyOnLoad keeps that instance
				// alive through LoadLevelAsync.
				if (Instance) {
						DestroyImmediate (gameObject);
				} else {
						Instance = this;
						DontDestroyOnLoad (this);
				}
		}
		
		void Update()
		{
			// Set by Show and cleared either by Hide or by FadeMusicOut once volume reaches zero.
			if(fadeOutMusic)
			{
				FadeMusicOut(2f);
			}
		}
		
		public void Show(bool showTip)
		{
            showKittyTip = showTip;
			Top.allowPause = false;
			Top.Kitty.ForceHide();
			// Random.Range with ints excludes the maximum, so entry 0 is never picked; with 4
			// entries the index is 1 to 3, and column 0 of the chosen entry is the text key.
			string loadingLabelKey = ConversationData.loading_lines[UnityEngine.Random.Range (1, ConversationData.loading_lines.Length)][0];
			loadingLabel.text = ConversationData.gameText[loadingLabelKey];
			transition.Reset();
			transition.TransitionFinished = OnLoadTransitionFinished;
			transition.TransitionIn();
			transitionInFinished = false;
			fadeOutMusic = true;
			NGUITools.SetActive(loadingScreen.gameObject, true);
			
            NGUITools.SetActive(loadingLabelTween.gameObject, false);
			NGUITools.SetActive(kitty.gameObject, false);
			NGUITools.SetActive(gameLogoTween.gameObject, false);
            NGUITools.SetActive(kittyBacking.gameObject, false);

			topFlow.PlayGameStartAudio();
		}
		
		public void Hide()
		{

			NGUITools.SetActive(loadingLabelTween.gameObject, false);
			NGUITools.SetActive(kitty.gameObject, false);
			NGUITools.SetActive(gameLogoTween.gameObject, false);
			NGUITools.SetActive(kittyBacking.gameObject, false);
			
			pulsatingHearts.EndLoad();
			
			transition.TransitionOut();
			fadeOutMusic = false;
			topFlow.sfxAudioSource.PlayOneShot(transitionHeartsOut);
		}
		
		public void LoadScreen(int screenNumber)
		{
			Debug.Log("Start Loading");
			screenToLoad = screenNumber;
            // A request for level 5 loads level 4 instead.
            if (screenToLoad == 5)
            {
                screenToLoad = 4;
            }
			StartCoroutine(StartLoad());
		}
		
		
		public void DoTransitionWithoutLoad(EventHandler callbackFunction)
		{
            NGUITools.SetActive(loadingScreen.gameObject, true);
			transition.Reset();
			transition.TransitionFinished = OnTransitionNoLoadFinished;
			transition.TransitionIn();
			TransitionOut = callbackFunction;

			topFlow.PlayGameStartAudio();
		}
		
		
		IEnumerator StartLoad()
		{
			// Polled once per second, so loading can start up to a second after the In stage
			// completes.
			while(!transitionInFinished)
			{
				yield return new WaitForSeconds(1f);
			}
			topFlow.TurnOffLastScreen(lastScreen);
			
			yield return new WaitForSeconds(2f);
			
			// Timing starts after the two-second wait, so the measured time covers only the two
			// level loads.
			startTime = Time.realtimeSinceStartup;
			
			StartCoroutine(NextLevel());
		}
		
		IEnumerator NextLevel(){
			//clear up memory
			AsyncOperation async = Application.LoadLevelAsync("Empty");
			yield return async;
			// Loading "Empty" first lets the previous scene's assets become unused, so they can be
			// released before the target scene loads.
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			
			AsyncOperation async2 = Application.LoadLevelAsync(screenToLoad);
			yield return async2;

			FinishedLoading();
		}
		
		void FinishedLoading()
		{
			Debug.Log("Loading complete");
			stopTime = Time.realtimeSinceStartup;
			float actualLoadTime = stopTime - startTime;
			
			print ("Load: "+actualLoadTime);
			
			//show the screen for at least 3secs
			float delayTime = 0;
			// Pads the load to three seconds: a 1.2 s load waits 1.8 s more, a 4 s load waits 0.
			if(actualLoadTime < 3f)
			{
				delayTime = 3f - actualLoadTime;
			}
			print ("Delay: "+delayTime);
			
			StartCoroutine(ShowNextLevel(delayTime));
			
		}
		
		IEnumerator ShowNextLevel(float waitTime)
		{
			yield return new WaitForSeconds(waitTime);
			
			topFlow.LoadingFinished();
		}
		
		
		void OnLoadTransitionFinished(TransitionStage stage)
		{
			if(stage == TransitionStage.In)
			{
                if (showKittyTip)
                {
                    SetupKittyTip();
                }

                NGUITools.SetActive(loadingLabelTween.gameObject, true);
				loadingLabelTween.ResetToBeginning();
				loadingLabelTween.Play(true);

                NGUITools.SetActive(gameLogoTween.gameObject, true);
				gameLogoTween.ResetToBeginning();
				gameLogoTween.Play(true);
				
                NGUITools.SetActive(kittyBacking.gameObject, true);
				kittyBacking.ResetToBeginning();
				kittyBacking.PlayForward();
				
                NGUITools.SetActive(pulsatingHearts.gameObject, true);
				pulsatingHearts.Reset();
				pulsatingHearts.StartLoad();
				transitionInFinished = true;
			}
			else if(stage == TransitionStage.Out)
			{
				// Reached after Hide's TransitionOut completes, ending the loading overlay.
				NGUITools.SetActive(gameObject, false);
				Top.allowPause = true;
			}
		}
		
		void OnTransitionNoLoadFinished(TransitionStage stage)
		{
			if(stage == TransitionStage.In)
			{
				// With no level to load, the transition reverses after a 0.1 s pause.
				StartCoroutine(BeginTransitionOut(0.1f));
			}
			else
			{
				NGUITools.SetActive(gameObject, false);
				Top.allowPause = true;
			}
		}
		
		IEnumerator BeginTransitionOut(float delay)
		{
			yield return new WaitForSeconds(delay);
			
			transition.TransitionOut();
			if(TransitionOut != null)
			{
				// The callback runs just after the out transition begins, then is cleared so it
				// fires once.
				TransitionOut();
			}
			
			TransitionOut = null;

		}
		
		void SetupKittyTip()
		{
			tipGenerator.ShowTip(kitty);

            NGUITools.SetActive(kitty.gameObject, true);
			kittyAnim.Play("generalBounceIn");
		}
		
		void FadeMusicOut(float fadeTime)
		{
			if(Top.musicAudiosource.volume > 0)
			{
				// fadeTime acts as a rate: volume 1 drops by 2 per second, reaching zero in about
				// 0.5 s, after which the source is paused.
				Top.musicAudiosource.volume -= Time.deltaTime * fadeTime;
			}
			else{
				fadeOutMusic = false;
				Top.musicAudiosource.Pause();
			}
		}
}
