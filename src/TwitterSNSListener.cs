using UnityEngine;
using System.Collections.Generic;

/** A sample monobehaviour that listens to TwitterSNSAgent above to determine when a user has logged in or out,
 *  and when the app has successfully posted a post or failed to post it*/
public class TwitterSNSListener : MonoBehaviour
{
	public bool debug = true;
	static bool _instanceFound = false;
	
	
	/// <summary>
	/// Runs before OnEnable, so the single retained copy exists before any delegate is registered;
	/// a second instance is handled by RetainGameObject through the shared static flag.
	/// </summary>
	void Awake()
	{
		// make sure only one copy of this instance is around, and retain this object
		TwitterSNSAgent.RetainGameObject(ref _instanceFound, gameObject, null);

		// get Instance of TwitterSNS as early as possible for initialization.
		TwitterSNS tSNS = TwitterSNS.Instance();
	}

	/** Register delegates */
	void OnEnable()
	{
		// These are static events, so each subscription must be removed in OnDisable or the agent
		// keeps calling into a disabled or destroyed listener.
		TwitterSNSAgent.OnUserLoggedIn += OnUserLoggedIn;
		TwitterSNSAgent.OnUserFailedToLogIn += OnUserFailedToLogIn;
		TwitterSNSAgent.OnUserLoggedOut += OnUserLoggedOut;

		TwitterSNSAgent.OnScreenShotPosted += OnScreenShotPosted;
		TwitterSNSAgent.OnFailedToPostScreenShot += OnFailedToPostScreenShot;
		TwitterSNSAgent.OnMessagePosted	+= OnMessagePosted;
		TwitterSNSAgent.OnFailedToPostMessage += OnFailedToPostMessage;
        TwitterSNSAgent.OnUserInfoArrived += OnUserInfoArrived;
        TwitterSNSAgent.OnFailedToGetUserInfo += OnFailedToGetUserInfo;
        TwitterSNSAgent.OnUserTimelineDataArrived += OnUserTimelineDataArrived;
		TwitterSNSAgent.OnFailedToGetUserTimelineData += OnFailedToGetUserTimelineData;
        TwitterSNSAgent.OnImagePosted += OnImagePosted;
        TwitterSNSAgent.OnFailedToPostImage += OnFailedToPostImage;
				TwitterSNSAgent.OnUserFollowed += OnUserFollowed;
				TwitterSNSAgent.OnFailedToFollowUser += OnFailedToFollowUser;
	}

	/** Unregister delegates */
	void OnDisable()
	{
		// Every handler added in OnEnable is removed here; a handler added there without a
		// matching line here would fire twice after the object is disabled and enabled again.
		TwitterSNSAgent.OnUserLoggedIn -= OnUserLoggedIn;
		TwitterSNSAgent.OnUserFailedToLogIn -= OnUserFailedToLogIn;
		TwitterSNSAgent.OnUserLoggedOut -= OnUserLoggedOut;

		TwitterSNSAgent.OnScreenShotPosted -= OnScreenShotPosted;
		TwitterSNSAgent.OnFailedToPostScreenShot -= OnFailedToPostScreenShot;
		TwitterSNSAgent.OnMessagePosted	-= OnMessagePosted;
		TwitterSNSAgent.OnFailedToPostMessage -= OnFailedToPostMessage;
        TwitterSNSAgent.OnUserInfoArrived -= OnUserInfoArrived;
        TwitterSNSAgent.OnFailedToGetUserInfo -= OnFailedToGetUserInfo;
        TwitterSNSAgent.OnUserTimelineDataArrived -= OnUserTimelineDataArrived;
		TwitterSNSAgent.OnFailedToGetUserTimelineData -= OnFailedToGetUserTimelineData;
        TwitterSNSAgent.OnImagePosted -= OnImagePosted;
        TwitterSNSAgent.OnFailedToPostImage -= OnFailedToPostImage;
				TwitterSNSAgent.OnUserFollowed -= OnUserFollowed;
				TwitterSNSAgent.OnFailedToFollowUser -= OnFailedToFollowUser;
	}

	/** User LoggedIn to Twitter
	 * */
	private void OnUserLoggedIn()
	{
		if (debug) Debug.Log( this.GetType().ToString() + " - OnUserLoggedIn() Fired.");
	}

	/** User Failed to Login to Twitter
	 * */
	private void OnUserFailedToLogIn( string err )
	{
		if (debug) Debug.Log( this.GetType().ToString() + " - OnUserFailedToLogIn() Fired. Error: " + err);
	}

	/** User LoggedOut from Twitter
	 * */	
	private void OnUserLoggedOut()
	{
		if (debug) Debug.Log( this.GetType().ToString() + " - OnUserLoggedOut() Fired.");
	}

	/** ScreenShot was posted to Twttier successfully
	 * */
	private void OnScreenShotPosted()
	{
		if (debug) Debug.Log( this.GetType().ToString() + " - OnScreenShotPosted() Fired.");
	}
	
	/** Failed to post ScreenShot to Twitter
	 * */	
	private void OnFailedToPostScreenShot(string err)
	{
		if (debug) Debug.Log( this.GetType().ToString() + " - OnFailedToPostScreenShot() Fired. Error: " + err);
	}

	/** Image was posted to Twttier successfully
	 * */
	private void OnImagePosted()
	{
		if (debug) Debug.Log( this.GetType().ToString() + " - OnImagePosted() Fired.");
	}
	
	/** Failed to post Image to Twitter
	 * */	
	private void OnFailedToPostImage(string err)
	{
		if (debug) Debug.Log( this.GetType().ToString() + " - OnFailedToPostImage() Fired. Error: " + err);
	}

	/** Message was posted to Twttier successfully
	 * */
	private void OnMessagePosted()
	{
		if (debug) Debug.Log( this.GetType().ToString() + " - OnMessagePosted() Fired.");
	}

	/** Failed to post Message to Twitter
	 * */	
	private void OnFailedToPostMessage(string err)
	{
		if (debug) Debug.Log( this.GetType().ToString() + " - OnFailedToPostMessage() Fired. Error: " + err);
	}

	/** Successfully retrieved user timeline data */
	private void OnUserTimelineDataArrived(List<TwitterTimelineStatus> statuses)
	{
		// With debug off this handler does nothing, so the statuses list is never walked.
		if (debug)
        {
            Debug.Log(this.GetType().ToString() + " - OnUserTimelineDataArrived() Fired.");

            // A null list is tolerated and logs only the fired message; an empty list logs nothing
            // more.
            if (statuses != null)
            {
                for (int i = 0; i < statuses.Count; i++)
                {
                    Debug.Log("StatusInfo[" + i + "]: id -> " + statuses[i].id + ", dateCreated -> " + statuses[i].dateCreated.ToString() + ", text -> " + statuses[i].text);
                }
            }
        }
	}
	
	/** Failed to retrieve user timeline data */
	private void OnFailedToGetUserTimelineData(string err)
	{
		if (debug) Debug.Log( this.GetType().ToString() + " - OnFailedToGetUserTimelineData() Fired. Error: " + err);
	}
	
	/** Successfully received UserInfo for requested user through GetTwitterUserInfo() */
	private void OnUserInfoArrived(TwitterUserInfo userInfo)
	{
		// Unlike the other handlers this one reads members of its argument, so a null userInfo
		// throws when debug is on.
		if (debug) Debug.Log( this.GetType().ToString() + " - OnUserInfoArrived Fired. id -> " + userInfo.id + ", screenName -> " + userInfo.screenName);
	}
	
	/** Failed to get user info */
	private void OnFailedToGetUserInfo(string err)
	{
		if (debug) Debug.Log( this.GetType().ToString() + " - OnFailedToGetUserInfo() Fired. Error: " + err);
	}
	
	/// <summary>
	/// Reports which account was followed, so a success can be matched to its request.
	/// </summary>
	private void OnUserFollowed(string userScreenName)
	{
		if (debug) Debug.Log(this.GetType().ToString() + " - OnUserFollowed() Fired. userScreenName: " + userScreenName);
	}

	/// <summary>
	/// Carries the screen name as well as the error, so a failure can be traced to the account that
	/// could not be followed.
	/// </summary>
	private void OnFailedToFollowUser(string userScreenName, string err)
	{
		if (debug) Debug.Log(this.GetType().ToString() + " - OnFailedToFollowUser() Fired. userScreenName -> " + userScreenName + ", Error -> " + err);
	}
}
