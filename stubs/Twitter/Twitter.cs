// Stand-in for the Twitter plugin's TwitterSNS / TwitterSNSAgent and their data types: the game only listens to the agent's events and never asks Twitter for anything, so nothing raises them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TwitterUserInfo
{
	public string id;
	public string screenName;
}

public class TwitterTimelineStatus
{
	public string id;
	public DateTime dateCreated;
	public string text;
}

public class TwitterSNS
{
	static TwitterSNS instance;

	public static TwitterSNS Instance()
	{
		if (instance == null)
			instance = new TwitterSNS();
		return instance;
	}
}

public static class TwitterSNSAgent
{
	public static event Action OnUserLoggedIn;
	public static event Action<string> OnUserFailedToLogIn;
	public static event Action OnUserLoggedOut;
	public static event Action OnScreenShotPosted;
	public static event Action<string> OnFailedToPostScreenShot;
	public static event Action OnMessagePosted;
	public static event Action<string> OnFailedToPostMessage;
	public static event Action<TwitterUserInfo> OnUserInfoArrived;
	public static event Action<string> OnFailedToGetUserInfo;
	public static event Action<List<TwitterTimelineStatus>> OnUserTimelineDataArrived;
	public static event Action<string> OnFailedToGetUserTimelineData;
	public static event Action OnImagePosted;
	public static event Action<string> OnFailedToPostImage;
	public static event Action<string> OnUserFollowed;
	public static event Action<string, string> OnFailedToFollowUser;

	/// <summary>Keeps the first listener object across scene loads (under parent when one is given) and destroys later copies.</summary>
	public static void RetainGameObject(ref bool instanceFound, GameObject go, Transform parent)
	{
		if (instanceFound)
		{
			UnityEngine.Object.Destroy(go);
			return;
		}
		instanceFound = true;
		if (parent != null)
			go.transform.parent = parent;
		else
			UnityEngine.Object.DontDestroyOnLoad(go);
	}
}
