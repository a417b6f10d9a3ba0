// Stand-in for the Unity engine (AudioSource, AudioClip): sources keep clip, volume, time and the settings the scripts copy, and note whether they play; nothing is heard.
namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { }
}

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string _name, int _lengthSamples, int _channels, int _frequency, bool _stream)
		{
			return new AudioClip { name = _name, length = (float)_lengthSamples / _frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float time;
		public bool loop;
		public float pitch = 1;
		public float spatialBlend;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void PlayDelayed(float _delay) { isPlaying = true; }
		public void Stop() { isPlaying = false; time = 0; }
	}
}
