/*
 * Plays named sound effects and an intro-then-loop music pair, scaling every level by volumes held
 * in static fields so they survive scene changes. Each manager's Awake makes itself the instance
 * that all static calls use, fades out the previous scene's persistent music and builds the name
 * lookup. Effect fades run as coroutines on the instance, and saveMusicPos followed by a later
 * playMusic lets a loop resume where it was.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class soundManager : MonoBehaviour
{
	/// <summary>
	/// One registered effect, played at masterVol * soundVol * masterVolume * volume, so 0.8 * 0.5
	/// * 1 * 0.5 gives 0.2.
	/// </summary>
	[System.Serializable]
	public class soundData
	{
		public AudioSource source;
		public float masterVolume;
		public float volume;
		/// <summary>
		/// Holds the running fade coroutine so fadeOut can stop it before starting another.
		/// </summary>
		[System.NonSerialized]
		public Coroutine fade;

		public soundData()
		{
			source = null;
			masterVolume = 1;
			volume = 1;
		}
	}

	public float masterVolume = 1.0f;
	public float musicVolume = 1.0f;
	public float soundVolume = 1.0f;
	public AudioSource musicIntro;
	public AudioSource musicLoop;
	public bool autoPlayMusic = true;
	public int maxPolyphony = 5;
	public List< soundData > serializedSounds = new List< soundData >();
	public Dictionary< string, soundData > sounds = new Dictionary< string, soundData >();

	/// <summary>
	/// -1 marks that no manager has woken yet, and the first Awake replaces it with a real level.
	/// </summary>
	static float masterVol = -1;
	static float musicVol;
	static float soundVol;
	static soundManager instance;
	static string trackName = string.Empty;
	static float trackStartTime = 0;
	static AudioSource prevMusicIntro = null;
	static AudioSource prevMusicLoop = null;

	void Awake()
	{
		// Assigned first because setMasterVolume and playMusic below read the static instance.
		instance = this;

		// Music sources from the previous scene persisted through DontDestroyOnLoad, and here they
		// are faded out and destroyed.
		if (prevMusicIntro != null) {
			StartCoroutine(fadeOutMusic(prevMusicIntro));
		}

		if (prevMusicLoop != null) {
			StartCoroutine(fadeOutMusic(prevMusicLoop));
		}

		if (musicIntro != null) {
			// Moved to the root, because DontDestroyOnLoad applies to root objects, and kept for
			// the next manager to fade out.
			musicIntro.transform.parent = null;
			prevMusicIntro = musicIntro;
			DontDestroyOnLoad(musicIntro.gameObject);
		} else prevMusicIntro = null;

		if (musicLoop != null) {
			musicLoop.transform.parent = null;
			prevMusicLoop = musicLoop;
			DontDestroyOnLoad(musicLoop.gameObject);
		} else prevMusicLoop = null;

		// The first manager copies its inspector levels into the statics and applies the saved
		// "volume" preference, which defaults to 1. Later managers take the statics instead, so
		// levels carry across scenes.
		if (masterVol == -1) {
			masterVol = masterVolume;
			musicVol = musicVolume;
			soundVol = soundVolume;
			setMasterVolume(PlayerPrefs.GetFloat("volume", 1.0f));
		} else {
			masterVolume = masterVol;
			musicVolume = musicVol;
			soundVolume = soundVol;
		}

		sounds.Clear();

		for (int i = 0; i < serializedSounds.Count; i++) {
			if (serializedSounds[i].source != null) {
				// A repeated name overwrites the earlier entry, and entries without a source are
				// skipped with a warning.
				sounds[serializedSounds[i].source.name] = serializedSounds[i];
			} else Debug.LogWarning("[SoundManager] Sound was added, but source was deleted. Please check.");
		}

		if (autoPlayMusic) playMusic();
	}

	IEnumerator fadeTo(soundData _data, bool _target, float _time)
	{
		float target = _target ? masterVol * soundVol * _data.masterVolume * _data.volume : 0.0f;

		// Volume moves 1/_time per second and is clamped onto the target, so the loop ends exactly
		// there. With _time 2, fading from 0.5 to 0 takes 1 second.
		while (_data.source.volume != target) {
			if (_data.source.volume > target) {
				_data.source.volume = Mathf.Max(_data.source.volume - Time.deltaTime / _time, target);
			} else {
				_data.source.volume = Mathf.Min(_data.source.volume + Time.deltaTime / _time, target);
			}

			yield return null;
		}

		if (_data.source.volume == 0) _data.source.Stop();
	}

	IEnumerator fadeOutMusic(AudioSource _source)
	{
		while (_source.volume > 0) {
			// With music and master volume at 1 the level falls 0.5 per second, so a full-volume
			// track fades in 2 seconds before its object is destroyed.
			_source.volume -= Time.deltaTime / 2 * musicVolume * masterVolume;
			yield return null;
		}

		Destroy(_source.gameObject);
	}

	public static void play(string _name)
	{
		play(_name, 0, 0);
	}

	public static void play(string _name, float _delaySeconds, float _position)
	{
		if (instance != null) {
			if (instance.sounds.ContainsKey(_name)) {
				// If the source is still playing and its object holds fewer sources than
				// maxPolyphony, a copy is added so the new hit overlaps the old one. Otherwise the
				// existing source restarts.
				if (instance.sounds[_name].source.isPlaying &&
				    instance.maxPolyphony > 1 && instance.sounds[_name].source.gameObject.GetComponents< AudioSource >().Length < instance.maxPolyphony) {
					// The old source is destroyed once its remaining clip time has played, and the
					// matching copy takes its place in the entry.
					Destroy(instance.sounds[_name].source, instance.sounds[_name].source.clip.length - instance.sounds[_name].source.time);
					AudioSource source = instance.sounds[_name].source.gameObject.AddComponent< AudioSource >();
					source.clip = instance.sounds[_name].source.clip;
					source.loop = instance.sounds[_name].source.loop;
					source.pitch = instance.sounds[_name].source.pitch;
					source.outputAudioMixerGroup = instance.sounds[_name].source.outputAudioMixerGroup;
					source.spatialBlend = instance.sounds[_name].source.spatialBlend;
					instance.sounds[_name].source = source;
				}

				instance.sounds[_name].source.volume = masterVol * soundVol * instance.sounds[_name].masterVolume * instance.sounds[_name].volume;
				// The start position wraps around the clip, so 7 seconds into a 3-second clip
				// starts at 1 second.
				instance.sounds[_name].source.time = _position % instance.sounds[_name].source.clip.length;
				if (_delaySeconds > 0) instance.sounds[_name].source.PlayDelayed(_delaySeconds);
				else instance.sounds[_name].source.Play();
			}
		}
	}

	public static void stop(string _name)
	{
		if (instance != null) {
			if (instance.sounds.ContainsKey(_name)) instance.sounds[_name].source.Stop();
		}
	}

	public static void fadeIn(string _name, float _duration)
	{
		if (instance != null) {
			if (instance.sounds.ContainsKey(_name) && !instance.sounds[_name].source.isPlaying) {
				instance.sounds[_name].source.volume = 0;
				instance.sounds[_name].source.Play();
				instance.sounds[_name].fade = instance.StartCoroutine(instance.fadeTo(instance.sounds[_name], true, _duration));
			}
		}
	}

	public static void fadeOut(string _name, float _duration)
	{
		if (instance != null) {
			if (instance.sounds.ContainsKey(_name) && instance.sounds[_name].source.isPlaying) {
				if (instance.sounds[_name].fade != null) instance.StopCoroutine(instance.sounds[_name].fade);
				instance.sounds[_name].fade = instance.StartCoroutine(instance.fadeTo(instance.sounds[_name], false, _duration));
			}
		}
	}

	public static void setVolume(string _name, float _volume)
	{
		if (instance != null) {
			if (instance.sounds.ContainsKey(_name)) {
				instance.sounds[_name].volume = Mathf.Clamp01(_volume);
				instance.sounds[_name].source.volume = masterVol * soundVol * instance.sounds[_name].masterVolume * instance.sounds[_name].volume;
			}
		}
	}

	public static void playMusic()
	{
		if (instance.musicIntro != null) {
			instance.musicIntro.volume = masterVol * musicVol;
			instance.musicIntro.Play();

			if (instance.musicLoop != null) {
				instance.musicLoop.volume = masterVol * musicVol;
				instance.musicLoop.PlayDelayed(instance.musicIntro.clip.length);
			}
		} else if (instance.musicLoop != null) {
			instance.musicLoop.volume = masterVol * musicVol;
			instance.musicLoop.Play();
		}

		// A position saved for the same loop clip skips the intro. Saved at loop time 10 when
		// unscaledTime was 100, trackStartTime is 90, so at 130 a 60-second loop resumes at 40.
		if (trackName != string.Empty) {
			if (instance.musicLoop != null && instance.musicLoop.clip.name == trackName) {
				if (instance.musicIntro != null) instance.musicIntro.Stop();
				instance.musicLoop.time = (Time.unscaledTime - trackStartTime) % instance.musicLoop.clip.length;
				instance.musicLoop.Play();
			}

			trackName = string.Empty;
		}
	}

	public static void stopMusic()
	{
		if (instance.musicIntro != null) instance.musicIntro.Stop();
		if (instance.musicLoop != null) instance.musicLoop.Stop();
	}

	public static void updateMusicVolume()
	{
		if (instance.musicIntro != null) instance.musicIntro.volume = masterVol * musicVol;
		if (instance.musicLoop != null) instance.musicLoop.volume = masterVol * musicVol;
	}

	public static void setMasterVolume(float _volume)
	{
		masterVol = Mathf.Clamp01(_volume);
		instance.masterVolume = masterVol;
		updateMusicVolume();
	}

	public static void setMusicVolume(float _volume)
	{
		musicVol = Mathf.Clamp01(_volume);
		instance.musicVolume = musicVol;
		updateMusicVolume();
	}

	public static void setSoundVolume(float _volume)
	{
		soundVol = Mathf.Clamp01(_volume);
		instance.soundVolume = soundVol;
	}

	public static void saveMusicPos()
	{
		if (instance.musicLoop != null) {
			if (instance.musicLoop.isPlaying) {
				trackName = instance.musicLoop.clip.name;
				trackStartTime = Time.unscaledTime - instance.musicLoop.time;
			}
		}
	}

	/// <summary>
	/// These instance wrappers let UI events call the static API. The fade wrappers use 1 second,
	/// and the music wrappers ignore their string.
	/// </summary>
	public void playFromUI(string _name)
	{
		play(_name);
	}

	public void stopFromUI(string _name)
	{
		stop(_name);
	}

	public void fadeInFromUI(string _name)
	{
		fadeIn(_name, 1.0f);
	}

	public void fadeOutFromUI(string _name)
	{
		fadeOut(_name, 1.0f);
	}

	public void playMusicFromUI(string _name)
	{
		playMusic();
	}

	public void stopMusicFromUI(string _name)
	{
		stopMusic();
	}

	public void setMasterVolumeFromUI(UnityEngine.UI.Slider _slider)
	{
		setMasterVolume(_slider.value);
	}
}
