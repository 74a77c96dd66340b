/*
 * Static holders for a player's Facebook profile fields, permission flags and friend maps. The
 * strings start empty, and both dictionaries stay null until other code assigns them.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookStuff : ScriptableObject
{
	public static string playerFacebookID = string.Empty;
	public static string firstName = string.Empty;
	public static string lastName = string.Empty;
	public static string gender = string.Empty;
	public static string locale = string.Empty;
	public static string emailAddress = string.Empty;
	public static string birthday = string.Empty;
	public static string sexuality = string.Empty;
	public static string location = string.Empty;

	public static bool usesFacebook = false;
	public static bool permissionToPublishActions = false;
	public static Dictionary<string, string> fullFriendsList;
	public static Dictionary<string, string> friendsWithApp;
}
