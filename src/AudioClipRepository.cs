/*
 * Clips left empty in the inspector are loaded on Awake from the Audio resources by field name.
 * playAudioSource puts a clip on an idle AudioSource of this object, adding a new source when all
 * are busy. Update then re-reads each playing source's volume from PlayerPrefs under its
 * AudioType's tag, so an options change takes effect in the middle of a sound.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's sound clips; plays each at the volume stored for its AudioType, following the options
/// while it plays.
/// </summary>
public class AudioClipRepository : MonoBehaviour
{
	private static AudioClipRepository instance;

	public AudioClip menu_buttonClick;
	public AudioClip race_Coin;
	public AudioClip race_Shell;
	public AudioClip[] countDown;

	private readonly Dictionary<AudioSource, AudioType> types = new Dictionary<AudioSource, AudioType>();

	public static AudioClipRepository getInstance()
	{
		if (instance == null) {
			GameObject go = new GameObject("AudioClipRepository");
			DontDestroyOnLoad(go);
			// AddComponent runs Awake at once, which sets instance, so the return below gets the
			// new component.
			go.AddComponent<AudioClipRepository>();
		}
		return instance;
	}

	void Awake()
	{
		instance = this;
		foreach (FieldInfo f in GetType().GetFields()) {
			if (f.FieldType == typeof(AudioClip) && f.GetValue(this) == null) {
				f.SetValue(this, Resources.Load("Audio/" + f.Name) as AudioClip);
			}
		}
		// Without inspector clips the countdown loads countDown0 to countDown3.
		if (countDown == null || countDown.Length == 0) {
			countDown = new AudioClip[4];
			for (int i = 0; i < countDown.Length; i++) {
				countDown[i] = Resources.Load("Audio/countDown" + i) as AudioClip;
			}
		}
	}

	public void playAudioSource(AudioClip clip, bool loop, AudioType type)
	{
		if (clip == null) return;
		AudioSource source = null;
		foreach (AudioSource s in GetComponents<AudioSource>()) {
			if (!s.isPlaying) {
				source = s;
				break;
			}
		}
		if (source == null) source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.loop = loop;
		source.volume = PlayerPrefs.GetFloat(type.getTag(), 1);
		// A reused source is re-keyed to the new clip's type.
		types[source] = type;
		source.Play();
	}

	public void stopAllAudioSources(AudioClip clip)
	{
		foreach (AudioSource s in GetComponents<AudioSource>()) {
			if (s.isPlaying && s.clip == clip) s.Stop();
		}
	}

	void Update()
	{
		foreach (KeyValuePair<AudioSource, AudioType> kv in types) {
			if (kv.Key.isPlaying) kv.Key.volume = PlayerPrefs.GetFloat(kv.Value.getTag(), 1);
		}
	}
}
