// Stand-in for UnityEngine's AudioClip, AudioSource and AudioListener: they hold their state and play nothing.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		double startedAt;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }
		/// <summary>Playing from Play (with a clip) until Stop/Pause, or until a non-looping clip of known length has run out.</summary>
		public bool isPlaying
		{
			get { return playing && clip != null && (loop || clip.length <= 0f || Time.time - startedAt < clip.length); }
		}
		public void Play() { playing = true; startedAt = Time.time; }
		public void PlayDelayed(float delay) { playing = true; startedAt = Time.time + delay; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
