// Stand-in for Ultimate Mobile's UM_GameServiceManager: the game service signs the local player in at once and reports achievements to the console.
using System;
using UnityEngine;

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	public static event Action OnPlayerConnected;
	public static event Action OnPlayerDisconnected;

	public UM_ConnectionState ConnectionSate { get; private set; }

	public void Connect()
	{
		ConnectionSate = UM_ConnectionState.CONNECTED;
		Debug.Log("Game service: player connected");
		if (OnPlayerConnected != null)
			OnPlayerConnected();
	}

	public void UnlockAchievement(string id)
	{
		Debug.Log("Game service: achievement unlocked " + id);
	}

	public void ShowAchievementsUI()
	{
		Debug.Log("Game service: achievements screen");
	}
}
