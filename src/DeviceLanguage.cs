/*
 * Picks Spanish for a Spanish system language and English for any other.
 */
using UnityEngine;

public static class DeviceLanguage 
{
	public static GameLanguage GetDeviceLanguage()
	{
		if(Application.systemLanguage == SystemLanguage.Spanish)
			return GameLanguage.Spanish;
		return GameLanguage.English;
	}
}
