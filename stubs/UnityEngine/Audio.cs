// Stand-in for the Unity engine (UnityEngine): audio sources, the listener and clips; they keep their state and play nothing.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public bool isPlaying { get; internal set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float minDistance { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;

		public void Play()
		{
			isPlaying = true;
		}

		public void Pause()
		{
			isPlaying = false;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		// A one-shot plays beside the source's own clip and leaves its state alone.
		public void PlayOneShot(AudioClip clip)
		{
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
