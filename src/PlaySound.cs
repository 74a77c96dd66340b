/*
 * Wraps the assigned AudioSource so callers can start it through a public Play method.
 */
using UnityEngine;

public class PlaySound: MonoBehaviour
{
	public AudioSource source;
	
	public void Play()
	{
		source.Play();
	}
}
