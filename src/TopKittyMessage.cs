/*
 * Shows one kitty message at a time in one of four bubble styles: the speech-bubble dialogue
 * kitty, a title, a two-line multiline message, or a bubble below. Comment, tutorial, HUD and
 * new-player messages are looked up by hash through a KittyMessageProvider, stored in currentInfo
 * and currentUI, and drawn by Setup; ShowMessage builds the info straight from text. When a
 * tutorial or new-player message is tapped away, HideMessage appends the next letter to the base
 * hash and shows that message if it exists; otherwise it raises MessageFinished with the base
 * hash. Taps count only after a CanTapTimeout coroutine sets canTap, and animated hides are
 * finished by Update once the bounce-out animation stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TopKittyMessage : MonoBehaviour
{	
	// The screen positions
	public static readonly Vector3 TopCenterPosition = new Vector3( 0, 222, 0 );
	public static readonly Vector3 TopLeftPosition = new Vector3( -50, 222, 0 );
	public static readonly Vector3 MiddleCenterPosition = new Vector3( 0, 20, 0 );
	public static readonly Vector3 BottomCenterPosition = new Vector3( 0, -180, 0 );
	public static readonly Vector3 BottomLeftPosition = new Vector3( -180, -220, 0 );

	/// <summary>
	/// Raised by HideMessage with the base hash of the finished chain, or with null when the
	/// message had no hash, and by SimulateMessageFinished; ForceHide never raises it.
	/// </summary>
	public delegate void MessageEventHandler(string hash);
	public MessageEventHandler MessageFinished;

	public static string stereotypeText1 = "Edgy";
	public static string stereotypeText2 = "Vintage";
	public static string stereotypeText3 = "Hippy";

	public SmallKitty smallKittyDialogue;
	public KittyMessageTitle titleMessage;
	public KittyMessageMultiline multilineMessage;
	public KittyMessageBubbleBelow bubbleBelowMessage;
	public KittyMessageGlitzyBubble glitzyBubble;
	public GameObject kittyParentObject;

	public GameObject[] tapGameObject;
	public GameObject highlightGameObject;
	public UIButton backgroundButton;

	public UISprite highlightSprite;

	/// <summary>
	/// Resolves hashes to KittyMessageInfo for the comment, tutorial, HUD and new-player lookups; a
	/// null result means nothing is shown.
	/// </summary>
	private KittyMessageProvider messageProvider = new KittyMessageProvider();

	// The hash for the current message
	private string currentHash;

	// The hash for the root of the current message
	private string currentHashBase;

	// The character appended to the previous hash (starts with space, goes through alphabet)
	private char currentHashChar = ' ';

	// The details for the current message being shown
	private KittyMessageInfo currentInfo;

	// The UI settings for the current message
	private KittyMessageUI currentUI;

	// Decides whether or not to show the next message in a chain
	private KittyMessageType currentMessageType;

	// What type of bubble (speech bubble, title, multiline, bubbleBelow) is being used
	private KittyMessageBubble currentBubbleType;

	// Can we tap to continue?
	private bool canTap;
	
	// Are we currently animating the kitty out?
	private bool isAnimatingOut;

	// The VO hash key passed to the kitty dialogue
	private string kittyVOHash = string.Empty;

	/// <summary>
	/// The title and multiline components request the shared bounce-in animation through these
	/// events, because their Show methods do not always play it themselves.
	/// </summary>
	private void Awake()
	{
		titleMessage.CanAnimate += new KittyMessageTitle.EventHandler(AnimateTitleOrMultilineMessage);
		multilineMessage.CanAnimate += new KittyMessageMultiline.EventHandler(AnimateTitleOrMultilineMessage);
	}
		
	public void ShowComment(string hash)
	{
		ShowComment(hash, KittyMessageUI.MakeDefault());
	}
	
	/// <summary>
	/// Comments and HUD messages go through Setup(false), so they play without kitty voice-over;
	/// tutorial and new-player messages pass their hash to Setup as the VO key.
	/// </summary>
	public void ShowComment(string hash, KittyMessageUI ui)
	{
		currentInfo = messageProvider.GetCommentInfoFromHash(hash);
		
		if(currentInfo != null)
		{
			currentMessageType = KittyMessageType.Comment;
			
			UpdateCurrentHash(hash);
			currentUI = ui;

			Setup(false);
		}
	}
	
	public void ShowTutorial(string hash)
	{
		ShowTutorial(hash, KittyMessageUI.MakeDefault());
	}

	/// <summary>
	/// A tutorial hash is shown at most once per player: it is marked seen before it is displayed,
	/// so later calls with the same hash, including chain steps reached again, do nothing.
	/// </summary>
	public void ShowTutorial(string hash, KittyMessageUI ui)
	{
		if(!Player.tutorial.HasSeenMessage(hash))
		{
			currentInfo = messageProvider.GetTutorialInfoFromHash(hash);
			
			if(currentInfo != null)
			{
				currentMessageType = KittyMessageType.Tutorial;
				
				Player.tutorial.SetMessageSeen(hash);
				
				UpdateCurrentHash(hash);
				currentUI = ui;

				// The provider is given the same ui object that was stored in currentUI, and Setup
				// later reads currentUI.position and tapToContinue from it.
				messageProvider.UpdateTutorialPositionFromHash(hash, ui);

				Setup(hash);
			}
		}
	}

	public void ShowHUD(string hash)
	{
		ShowHUD(hash, KittyMessageUI.MakeDefault());
	}

	public void ShowHUD(string hash, KittyMessageUI ui)
	{
		currentInfo = messageProvider.GetHUDInfoFromHash(hash);
		
		if(currentInfo != null)
		{
			currentMessageType = KittyMessageType.HUD;
			
			UpdateCurrentHash(hash);
			currentUI = ui;

			Setup(false);
		}
	}

	public void ShowNewPlayer(string hash)
	{
		ShowNewPlayer(hash, KittyMessageUI.MakeDefault());
	}

	public void ShowNewPlayer(string hash, KittyMessageUI ui)
	{
		currentInfo = messageProvider.GetNewPlayerInfoFromHash(hash);
		
		if(currentInfo != null)
		{
			currentMessageType = KittyMessageType.NewPlayer;
			
			UpdateCurrentHash(hash);
			currentUI = ui;

			Setup(hash);
		}
	}
	
	public void ShowMessage(string messageText, string expression)
	{
		ShowMessage(null, messageText, expression, KittyMessageUI.MakeDefault());
	}

	public void ShowMessage(string hash, string messageText, string expression)
	{
		ShowMessage(hash, messageText, expression, KittyMessageUI.MakeDefault());
	}

	public void ShowMessage(string messageText, string expression, KittyMessageUI ui)
	{
		ShowMessage(null, messageText, expression, ui);
	}

	/// <summary>
	/// A null hash resets the chain state, so HideMessage later raises MessageFinished(null); the
	/// Unknown type means no follow-up message is looked for.
	/// </summary>
	public void ShowMessage(string hash, string messageText, string expression, KittyMessageUI ui)
	{
		UpdateCurrentHash(hash);

		currentInfo = new KittyMessageInfo();
		currentInfo.messageText = messageText;
		currentInfo.expression = expression;
		currentUI = ui;
		currentMessageType = KittyMessageType.Unknown;

		Setup(false);
	}

	public void ShowTitleMessage(string messageText, string expression, Vector3 position)
	{
		// Manage the multiline title. Hack it to correctly set it to 2 lines.
		if(messageText.Contains("[L]"))
		{
			// Splits "first[L]second[/L]" into two lines; for "Ab[L]Cd[/L]" IndexOf gives 2 and 7,
			// so line1 is "Ab" and line2 is Substring(5, 7 - 2 - 3 = 2), which is "Cd".
			int indexLeftServed = messageText.IndexOf("[L]");
			int indexRightServed = messageText.IndexOf("[/L]");
			string line1 = messageText.Substring(0, indexLeftServed);
			string line2 = messageText.Substring(indexLeftServed+3, indexRightServed - indexLeftServed - 3);

			ShowMultilineMessage(line1, line2, expression, position);
		}
		else
		{
			// No bounce-in is played in this branch; the title component's CanAnimate event starts
			// it through AnimateTitleOrMultilineMessage.
			DetachGlitzyBubble();

			isAnimatingOut = false;

			NGUITools.SetActive(this.gameObject, true);
			this.transform.localScale = Vector3.one;
			kittyParentObject.transform.localScale = Vector3.one;
			
			// ClearDialogueKitty also calls UpdateCurrentHash(null), so showing a title drops any
			// tutorial or new-player chain in progress.
			ClearDialogueKitty();
			ClearMultilineKitty();
			ClearBubbleBelowKitty();

			NGUITools.SetActive(titleMessage.gameObject, true);
			titleMessage.SetTextAndExpression(messageText, expression);
			titleMessage.SetToPositiveColour();
			
			kittyParentObject.transform.localPosition = position;
			
			currentBubbleType = KittyMessageBubble.Title;
		}
	}

	public void SetTitleMessageToNegativeColour()
	{
		titleMessage.SetToNegativeColour();
	}

	public void ShowMultilineMessage(string line1, string line2, string expression, Vector3 position)
	{
		// Each non-speech style first puts the glitzy bubble back under kittyParentObject and
		// hides it, then turns off the other three styles so only one bubble is visible.
		DetachGlitzyBubble();

		isAnimatingOut = false;
		
		NGUITools.SetActive(this.gameObject, true);
		this.transform.localScale = Vector3.one;
		kittyParentObject.transform.localScale = Vector3.one;
		
		ClearDialogueKitty();
		ClearTitleKitty();
		ClearBubbleBelowKitty();

		NGUITools.SetActiveSelf(multilineMessage.gameObject, true);
		multilineMessage.SetTextAndExpression(line1, line2, expression);

		kittyParentObject.GetComponent<Animation>().Play("generalBounceIn");
		kittyParentObject.transform.localPosition = position;
		
		currentBubbleType = KittyMessageBubble.Multiline;
	}

	public void ShowBubbleBelowMessage(string messageText, string expression, Vector3 position)
	{
		DetachGlitzyBubble();

		isAnimatingOut = false;
		
		NGUITools.SetActive(this.gameObject, true);
		this.transform.localScale = Vector3.one;
		kittyParentObject.transform.localScale = Vector3.one;
		
		ClearDialogueKitty();
		ClearTitleKitty();
		ClearMultilineKitty();
		
		NGUITools.SetActive(bubbleBelowMessage.gameObject, true);
		bubbleBelowMessage.SetTextAndExpression(messageText, expression);
		bubbleBelowMessage.SetToPositiveColour();

		kittyParentObject.GetComponent<Animation>().Play("generalBounceIn");
		kittyParentObject.transform.localPosition = position;
		
		currentBubbleType = KittyMessageBubble.BubbleBelow;
	}

	public void SetBubbleBelowMessageToNegativeColour()
	{
		bubbleBelowMessage.SetToNegativeColour();
	}

	/// <summary>
	/// Uses the bubble type recorded by the most recent Show call or Setup; the bubble stays
	/// attached until the next title, multiline or bubble-below message detaches it.
	/// </summary>
	public void MakeCurrentMessageGlitzy()
	{
		switch(currentBubbleType)
		{
			case KittyMessageBubble.Speech:
				glitzyBubble.Attach(smallKittyDialogue);
				break;
			case KittyMessageBubble.Title:
				glitzyBubble.Attach(titleMessage);
				break;
			case KittyMessageBubble.Multiline:
				glitzyBubble.Attach(multilineMessage);
				break;
			case KittyMessageBubble.BubbleBelow:
				glitzyBubble.Attach(bubbleBelowMessage);
				break;
		}
	}

	// This method is useful for multiline as it has buttons on top of the kitty
	public void EnableTapToContinue()
	{
		// The background button turns on at once, but canTap only becomes true after the timeout,
		// so an early tap is ignored by HideMessage.
		StartCoroutine(CanTapTimeout());
		NGUITools.SetActive(backgroundButton.gameObject, true);
	}

	public void HideMessage()
	{
		// Nothing happens until canTap is set; a message shown without tapToContinue stays up
		// until EnableTapToContinue or ForceHide is used.
		if(canTap)
		{
			smallKittyDialogue.Hide();
			NGUITools.SetActive(this.gameObject, false);

			// Last message stuff
			if(!string.IsNullOrEmpty(currentHash))
			{
				if(currentMessageType == KittyMessageType.Tutorial ||
				   currentMessageType == KittyMessageType.NewPlayer)
				{
					// See if the next message in the base hash exists (add a letter)
					char nextChar = ' ';
					// Chain step: with base "tut1" and char ' ', the next hash is "tut1a"; after
					// "tut1a" has been shown the char is 'a', so the next is "tut1b".
					if(currentHashChar == ' ')
					{
						nextChar = 'a'; // First char when no message is selected
					}
					else
					{
						int charCount = (int)currentHashChar;
						nextChar = (char)(charCount + 1);
					}

					string nextHash = currentHashBase + nextChar;

					// Look inside tutorial
					if(ConversationData.kittyTutorialDictionary.ContainsKey(nextHash))
					{
						currentHashChar = nextChar;
						// UpdateCurrentHash keeps the base here because "tut1a" contains "tut1",
						// so the chain letter keeps counting from the same root.
						ShowTutorial(nextHash, currentUI);
					}
					// Look inside the specified message type
					else if(HashExistsForMessageType(nextHash, currentMessageType))
					{
						currentHashChar = nextChar;

						switch(currentMessageType)
						{
							case KittyMessageType.NewPlayer:
								ShowNewPlayer(nextHash, currentUI);
								break;
						}
					}
					else
					{
						// The chain state is cleared before the callback runs, so a new message
						// started from MessageFinished is not wiped out afterwards.
						string finishedHash = currentHashBase;
						UpdateCurrentHash(null);
						if(MessageFinished != null)
						{
							MessageFinished(finishedHash);
						}
					}
				}
				else
				{
					string finishedHash = currentHashBase;
					UpdateCurrentHash(null);
					if(MessageFinished != null)
					{
						MessageFinished(finishedHash);
					}
				}
			}
			else
			{
				if(MessageFinished != null)
				{
					MessageFinished(null);
				}
			}
		}
	}

	// Does not pass back current message
	public void ForceHide()
	{
		ForceHide(false);
	}

	/// <summary>
	/// With animate true the object stays active until Update sees the bounce-out animation stop;
	/// without it the kitty is hidden at once.
	/// </summary>
	public void ForceHide(bool animate)
	{
		if(animate)
		{
			isAnimatingOut = true;
			kittyParentObject.GetComponent<Animation>().Play("generalBounceOut");
		}
		else
		{
			smallKittyDialogue.Hide();
			NGUITools.SetActive(this.gameObject, false);
		}
	}

	public void SetScale(float scale)
	{
		// Only x and y are scaled; z stays 1.
		this.transform.localScale = new Vector3(scale, scale, 1);
	}

	public bool HashExistsForMessageType(string hash, KittyMessageType messageType)
	{
		// Only new-player messages have a table to check here; every other type returns false.
		switch(messageType)
		{
			case KittyMessageType.NewPlayer:
				string[] rowNewPlayer = ConversationData.GetRowFromID(hash, ConversationData.kitty_new_player);
				return (rowNewPlayer != null);
			default:
				return false;
		}
	}

	public string GetHUDExpression(string hash)
	{
		// Column 3 of a HUD row holds the expression; "neutral" is used when the hash has no row.
		string[] row = ConversationData.GetRowFromID(hash, ConversationData.kitty_hud_messages);

		if(row != null)
		{	
			return row[3];
		}

		return "neutral";
	}

	public string GetLevelUnlockExpression(string hash)
	{
		// For level-unlock rows the expression is in column 5, with the same "neutral" fallback.
		string[] row = ConversationData.GetRowFromID(hash, ConversationData.kitty_level_unlock);

		if(row != null)
		{	
			return row[5];
		}

		return "neutral";
	}

	void Update()
	{
		// Completes ForceHide(true): once the bounce-out animation has stopped, the dialogue is
		// hidden and the whole object deactivated.
		if(isAnimatingOut && !kittyParentObject.GetComponent<Animation>().isPlaying)
		{
			isAnimatingOut = false;
			
			smallKittyDialogue.Hide();
			NGUITools.SetActive(this.gameObject, false);
		}
	}

	public void SimulateMessageFinished(string hash)
	{
		if(MessageFinished != null)
		{
			MessageFinished(hash);
		}
	}

	public static string GetVariationKey(int numberOfVariations)
	{
		// The integer Random.Range excludes its upper bound, so 3 variations give "a", "b" or "c";
		// counts above 6 can log an error and return an empty key, and 0 or 1 always give "a".
		int randomNum = UnityEngine.Random.Range(0, numberOfVariations);
		switch(randomNum)
		{
			case 0: return "a";
			case 1: return "b";
			case 2: return "c";
			case 3: return "d";
			case 4: return "e";
			case 5: return "f";
			default:
				Debug.LogError("No variation available for number "+randomNum);
				return string.Empty;
		}
	}
	
	private void Setup(string VOHash)
	{
		// The VO hash must be stored before Setup(true) reads it for NextLineVO.
		kittyVOHash = VOHash;
		Setup(true);
	}

	private void Setup(bool usesKittyVO)
	{
		// canTap is reset so a tap left over from the previous message cannot dismiss this one
		// before its own timeout.
		canTap = false;
		isAnimatingOut = false;

		NGUITools.SetActive(this.gameObject, true);
		this.transform.localScale = Vector3.one;
		// The parent starts at zero scale so the bounce-in animation grows the kitty in from
		// nothing.
		kittyParentObject.transform.localScale = Vector3.zero;
		
		ClearTitleKitty();
		ClearMultilineKitty();
		ClearBubbleBelowKitty();

		NGUITools.SetActive(smallKittyDialogue.gameObject, true);
		
		// Make sure all messages start with an upper case letter
		if(!ToolBox.IsUpperCaseFirst(currentInfo.messageText))
		{
			currentInfo.messageText = ToolBox.UpperCaseFirst(currentInfo.messageText);
		}

		if(usesKittyVO)
		{
			smallKittyDialogue.NextLineVO(currentInfo.messageText, currentInfo.expression, kittyVOHash);
		}
		else
		{
			smallKittyDialogue.NextLine(currentInfo.messageText, currentInfo.expression);
		}

		kittyParentObject.GetComponent<Animation>().Play("generalBounceIn");
		
		// Find the correct screen position
		SetPosition(currentUI.position);
		
		// Highlight?
		if(currentInfo.showHighlight)
		{
			NGUITools.SetActive(highlightGameObject, true);
			// highlightRegion packs the highlight as x, y for local position and z, w for width
			// and height in pixels.
			highlightGameObject.transform.localPosition = new Vector3(currentInfo.highlightRegion.x, currentInfo.highlightRegion.y, 0);
			highlightSprite.width = (int)currentInfo.highlightRegion.z; // z - width
			highlightSprite.height = (int)currentInfo.highlightRegion.w; // w - height
		}
		else
		{
			NGUITools.SetActive(highlightGameObject, false);
		}

		HideTapObjects();

		// Wait until kitty's animation has played out before showing the tap button
		if(currentUI.tapToContinue)
		{
			// Each call starts a new timeout coroutine; canTap turns true and the tap objects
			// appear 0.75 seconds later.
			StartCoroutine(CanTapTimeout());

			NGUITools.SetActive(backgroundButton.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(backgroundButton.gameObject, false);
		}

		// Recorded last so MakeCurrentMessageGlitzy attaches to the dialogue kitty.
		currentBubbleType = KittyMessageBubble.Speech;
	}

	private void DetachGlitzyBubble()
	{
		glitzyBubble.transform.parent = kittyParentObject.transform;
		NGUITools.SetActive(glitzyBubble.gameObject, false);
	}

	private void UpdateCurrentHash(string hash)
	{
		// Don't chain hash - eg. "xxxa", "xxxb", "xxxc"
		if(string.IsNullOrEmpty(hash) || string.IsNullOrEmpty(currentHashBase) || !hash.Contains(currentHashBase))
		{
			currentHash = hash;
			currentHashBase = hash;
			currentHashChar = ' ';
		}
	}

	private void SetPosition(KittyMessageScreenPosition position)
	{
		// Explicit uses only the x and y of explicitPosition; any value not listed leaves the
		// kitty where it was.
		switch(position)
		{
			case KittyMessageScreenPosition.TopCenter:
				kittyParentObject.transform.localPosition = TopCenterPosition;
				break;
			case KittyMessageScreenPosition.MiddleCenter:
				kittyParentObject.transform.localPosition = MiddleCenterPosition;
				break;
			case KittyMessageScreenPosition.BottomCenter:
				kittyParentObject.transform.localPosition = BottomCenterPosition;
				break;
			case KittyMessageScreenPosition.BottomLeft:
				kittyParentObject.transform.localPosition = BottomLeftPosition;
				break;
			case KittyMessageScreenPosition.Explicit:
				kittyParentObject.transform.localPosition = new Vector3(currentUI.explicitPosition.x, currentUI.explicitPosition.y, 0);
				break;
		}
	}

	private void AnimateTitleOrMultilineMessage()
	{
		// Shared handler for the title and multiline CanAnimate events.
		kittyParentObject.GetComponent<Animation>().Play("generalBounceIn");
	}

	private void ClearDialogueKitty()
	{
		// Clearing the dialogue kitty also hides the highlight, the tap objects and the background
		// button, and forgets the current hash chain.
		NGUITools.SetActiveSelf(smallKittyDialogue.gameObject, false);
		NGUITools.SetActive(highlightGameObject, false);
		HideTapObjects();
		NGUITools.SetActive(backgroundButton.gameObject, false);
		
		UpdateCurrentHash(null);
	}

	private void ClearTitleKitty()
	{
		NGUITools.SetActiveSelf(titleMessage.gameObject, false);
	}

	private void ClearMultilineKitty()
	{
		NGUITools.SetActiveSelf(multilineMessage.gameObject, false);
	}

	private void ClearBubbleBelowKitty()
	{
		NGUITools.SetActiveSelf(bubbleBelowMessage.gameObject, false);
	}

	private void HideTapObjects()
	{
		// Used when a new speech message starts so the tap hints stay hidden until CanTapTimeout
		// shows them again.
		foreach(GameObject tapGO in tapGameObject)
		{
			NGUITools.SetActive(tapGO, false);
		}
	}

	// Set to true after 0.75f
	// 0.75f is approx the time it takes Kitty to come on screen
	private IEnumerator CanTapTimeout()
	{
		// The delay is tied to the length of the bounce-in, so taps and tap hints only appear once
		// the kitty is fully on screen.
		yield return new WaitForSeconds(0.75f);
		canTap = true;

		foreach(GameObject tapGO in tapGameObject)
		{
			NGUITools.SetActive(tapGO, true);
		}
	}
}
