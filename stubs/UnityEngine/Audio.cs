// Stand-in for the Unity engine's audio: clips and sources. Nothing is heard; a source keeps its
// settings, and Play records the call and logs "AudioSource.Play CLIP".
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			return c;
		}
	}

	public class AudioSource : Behaviour
	{
		float m_volume = 1f;
		float m_pitch = 1f;
		public AudioClip clip;
		public bool isPlaying;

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
			Debug.Log("AudioSource.Play " + (clip != null ? clip.name : "null"));
		}
	}
}
