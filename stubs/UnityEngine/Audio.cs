// Stand-in for the Unity engine's audio: clips and sources. Nothing is heard; a source keeps its
// settings, and Play records the call and logs "AudioSource.Play CLIP".
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public int samples;
		public int channels = 1;
		public int frequency = 44100;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.samples = lengthSamples;
			c.channels = channels;
			c.frequency = frequency;
			c.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return c;
		}
	}

	public class AudioSource : Behaviour
	{
		float m_volume = 1f;
		float m_pitch = 1f;
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public bool isPlaying;
		/// <summary>Not in the engine: how many times Play or PlayOneShot was called, and the last clip played.</summary>
		public int playCount;
		public AudioClip lastPlayed;

		/// <summary>Kept within 0..1, as the engine does.</summary>
		public float volume
		{
			get { return m_volume; }
			set { m_volume = Mathf.Clamp01(value); }
		}

		/// <summary>Kept within -3..3, as the engine does.</summary>
		public float pitch
		{
			get { return m_pitch; }
			set { m_pitch = Mathf.Clamp(value, -3f, 3f); }
		}

		public void Play()
		{
			isPlaying = true;
			Record(clip);
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			Record(oneShot);
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			Record(oneShot);
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void Pause()
		{
			isPlaying = false;
		}

		void Record(AudioClip played)
		{
			playCount++;
			lastPlayed = played;
			Debug.Log("AudioSource.Play " + (played != null ? played.name : "null"));
		}
	}
}
