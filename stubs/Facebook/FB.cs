// Stand-in for the Facebook SDK for Unity's FB class: logs in the local player set by STUB_PLAYER_ID, STUB_PLAYER_NAME and STUB_FRIENDS ("id1:Name One,id2:Name Two") and answers the Graph API calls about them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsLoggedIn { get; private set; }

		/// <summary>
		/// Calls onInitComplete at once and never calls onHideUnity. The SDK initialises
		/// asynchronously and calls onHideUnity when its dialogs cover or uncover the game.
		/// </summary>
		public static void Init(Action onInitComplete, Action<bool> onHideUnity)
		{
			Debug.Log("FB: initialised");
			if (onInitComplete != null)
				onInitComplete();
		}

		/// <summary>Succeeds when STUB_PLAYER_ID is set; otherwise the player cancels, as when the Facebook dialog is closed.</summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
		{
			string id = PlayerId;
			var answer = new Dictionary<string, object>();
			if (string.IsNullOrEmpty(id))
			{
				answer["cancelled"] = true;
				Debug.Log("FB: login cancelled (no STUB_PLAYER_ID)");
			}
			else
			{
				IsLoggedIn = true;
				answer["user_id"] = id;
				// Every requested permission is granted. The SDK's login dialog lets the player
				// decline some, which never happens here.
				answer["granted_permissions"] = new List<string>(permissions);
				Debug.Log("FB: logged in as " + id);
			}
			if (callback != null)
				callback(new LoginResult(new ResultContainer(MiniJSON.Json.Serialize(answer))));
		}

		public static void LogOut()
		{
			IsLoggedIn = false;
			Debug.Log("FB: logged out");
		}

		/// <summary>Answers "me" or a friend's id, with ?fields=id,name,friends..., and the edges "friends" and "picture" (a blank image of ?width x ?height).</summary>
		public static void API(string query, HttpMethod method, Action<IGraphResult> callback)
		{
			Texture2D texture = null;
			var answer = new Dictionary<string, object>();
			// Answer builds the reply locally, and no request reaches the Graph API, unlike the
			// SDK's FB.API.
			string error = Answer(query, method, answer, ref texture);
			if (error != null)
			{
				answer.Clear();
				answer["error"] = new Dictionary<string, object> { { "message", error } };
				Debug.Log("FB: " + query + ": " + error);
			}
			if (callback != null)
				callback(new GraphResult(new ResultContainer(texture != null ? string.Empty : MiniJSON.Json.Serialize(answer)), texture));
		}

		static string Answer(string query, HttpMethod method, Dictionary<string, object> answer, ref Texture2D texture)
		{
			if (!IsLoggedIn)
				return "An active access token must be used to query the Graph API";
			if (method != HttpMethod.GET)
				return "Only GET requests are answered";

			string[] pathAndQuery = query.TrimStart('/').Split(new[] { '?' }, 2);
			Dictionary<string, string> parameters = ParseQuery(pathAndQuery.Length > 1 ? pathAndQuery[1] : string.Empty);
			string[] path = pathAndQuery[0].Split('/');
			string id = path[0] == "me" ? PlayerId : path[0];
			Dictionary<string, string> friends = Friends;
			string name;
			if (id == PlayerId)
				name = PlayerName;
			else if (!friends.TryGetValue(id, out name))
				return "Object with ID '" + path[0] + "' does not exist";

			string edge = path.Length > 1 ? path[1] : string.Empty;
			if (edge == "picture")
			{
				texture = new Texture2D(Size(parameters, "width"), Size(parameters, "height"));
				return null;
			}
			if (edge == "friends")
			{
				answer["data"] = FriendList(id, friends);
				return null;
			}
			if (edge != string.Empty)
				return "Unknown path components: /" + edge;

			answer["id"] = id;
			string fields;
			if (!parameters.TryGetValue("fields", out fields))
				fields = "id,name";
			foreach (string field in TopLevelFields(fields))
			{
				if (field == "name")
					answer["name"] = name;
				else if (field.StartsWith("friends"))
					answer["friends"] = new Dictionary<string, object> { { "data", FriendList(id, friends) } };
			}
			return null;
		}

		/// <summary>Only the local player has a friend list.</summary>
		static List<object> FriendList(string id, Dictionary<string, string> friends)
		{
			var list = new List<object>();
			if (id != PlayerId)
				return list;
			foreach (KeyValuePair<string, string> friend in friends)
				list.Add(new Dictionary<string, object> { { "name", friend.Value }, { "id", friend.Key } });
			return list;
		}

		static int Size(Dictionary<string, string> parameters, string key)
		{
			string text;
			int size;
			return parameters.TryGetValue(key, out text) && int.TryParse(text, out size) && size > 0 ? size : 100;
		}

		static Dictionary<string, string> ParseQuery(string query)
		{
			var parameters = new Dictionary<string, string>();
			foreach (string pair in query.Split('&'))
			{
				string[] keyValue = pair.Split(new[] { '=' }, 2);
				if (keyValue[0] != string.Empty)
					parameters[keyValue[0]] = keyValue.Length > 1 ? Uri.UnescapeDataString(keyValue[1]) : string.Empty;
			}
			return parameters;
		}

		/// <summary>"id,name,friends.limit(100).fields(name,id)" gives id, name, friends.limit(100).fields(name,id).</summary>
		static List<string> TopLevelFields(string fields)
		{
			var list = new List<string>();
			int depth = 0, start = 0;
			for (int i = 0; i <= fields.Length; i++)
			{
				if (i == fields.Length || (fields[i] == ',' && depth == 0))
				{
					list.Add(fields.Substring(start, i - start).Trim());
					start = i + 1;
				}
				else if (fields[i] == '(')
					depth++;
				else if (fields[i] == ')')
					depth--;
			}
			return list;
		}

		static string PlayerId { get { return Environment.GetEnvironmentVariable("STUB_PLAYER_ID"); } }

		/// <summary>STUB_PLAYER_NAME, or the id when it is unset.</summary>
		static string PlayerName
		{
			get
			{
				string name = Environment.GetEnvironmentVariable("STUB_PLAYER_NAME");
				return string.IsNullOrEmpty(name) ? PlayerId : name;
			}
		}

		/// <summary>STUB_FRIENDS: "id1:Name One,id2:Name Two", in that order.</summary>
		static Dictionary<string, string> Friends
		{
			get
			{
				var friends = new Dictionary<string, string>();
				string text = Environment.GetEnvironmentVariable("STUB_FRIENDS");
				if (string.IsNullOrEmpty(text))
					return friends;
				foreach (string entry in text.Split(','))
				{
					string[] idName = entry.Split(new[] { ':' }, 2);
					if (idName[0].Trim() != string.Empty)
						friends[idName[0].Trim()] = idName.Length > 1 ? idName[1].Trim() : idName[0].Trim();
				}
				return friends;
			}
		}
	}
}
