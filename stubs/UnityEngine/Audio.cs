// Stand-in for UnityEngine's audio components (Unity can't be had here): nothing sounds, they keep what they are told.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		bool playing;

		// Without a clip Unity plays nothing; without sample data a started clip runs until stopped.
		public bool isPlaying { get { return playing && clip != null; } }
		public void Play() { playing = clip != null; }
		public void Stop() { playing = false; }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000f;
	}
}
