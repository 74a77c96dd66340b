/*
 * Sends the current player's save to a remote endpoint as a JSON POST, along with a message that
 * says why it was sent. Both public methods start the same coroutine. It builds the body from the
 * player's name, a UTC timestamp, the message and the encrypted save, then waits for the request,
 * logs the result and removes this component.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;

public class UploadSaveFile : MonoBehaviour
{
		public void UploadIncompatible(string playerName)
		{
				StartCoroutine(UploadCoroutine("Save file error - automatic: " + playerName));
		}

		public void UploadDebugMenu()
		{
				StartCoroutine(UploadCoroutine("Debug Menu - manual"));
		}

		private IEnumerator UploadCoroutine(string message)
		{
				string url = "https://savedata.example/savefiles";
				// Passing a body makes WWW send a POST, and the header marks that body as JSON.
				System.Collections.Generic.Dictionary<string, string> hashtable = new System.Collections.Generic.Dictionary<string, string> ();
				hashtable ["Content-Type"] = "application/json";
				// ToString uses the current culture's format, so the timestamp text depends on
				// locale. The same string is both sent and logged.
				string timestamp = System.DateTime.UtcNow.ToString ();
				string json = Json.Serialize (MakeDictionary (timestamp, message));
				// ASCII encoding turns any character outside ASCII, such as one in a player name,
				// into '?'.
				byte[] byteData = System.Text.Encoding.ASCII.GetBytes (json);
				WWW www = new WWW (url, byteData, hashtable);

				yield return www;
				if (!string.IsNullOrEmpty (www.error)) {
						Debug.LogWarning ("Error uploading save file = " + www.error);
				} else {
						Debug.Log ("Save file uploaded with timestamp : " + timestamp);
				}

				// Destroy(this) removes only this component, not its GameObject, and runs whether
				// or not the upload succeeded.
				Destroy (this);
		}

		private System.Collections.Generic.Dictionary<string, object>  MakeDictionary(string timestamp)
		{
				System.Collections.Generic.Dictionary<string, object> result = new System.Collections.Generic.Dictionary<string, object> ();
				result.Add ("player_name", Player.character.customFirstName + " " + Player.character.customLastName);
				result.Add ("timestamp", timestamp);
				string encrypted = Cryptography.Encrypt (Player.SaveToJSON ());
				result.Add ("save_data", encrypted);

				return result;
		}

		/// <summary>
		/// Builds a body with four keys: player_name, timestamp, message and save_data. The save
		/// JSON is encrypted before it goes into save_data.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, object>  MakeDictionary(string timestamp, string message)
		{
				System.Collections.Generic.Dictionary<string, object> result = new System.Collections.Generic.Dictionary<string, object> ();
				// The name is the first and last names joined by a space.
				result.Add ("player_name", Player.character.customFirstName + " " + Player.character.customLastName);
				result.Add ("timestamp", timestamp);
				result.Add ("message", message);
				string encrypted = Cryptography.Encrypt (Player.SaveToJSON ());
				result.Add ("save_data", encrypted);

				return result;
		}
}
