/*
 * Plays sounds from Resources/sound on three AudioSources: looping music, ambient loops and
 * effects. Play swaps a source's clip and starts it only when the clip loaded. One-shot effects
 * overlap on effectSource. ApplySFXOption mutes music and ambient together from the music option,
 * and effects from the sound option.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	private static SoundManager instance;
	public static SoundManager Instance { get { return instance; } }

	public AudioSource bgmSource;
	public AudioSource effectSource;
	public AudioSource ambientSource;
	public string bgmName;

	void Awake () {
		instance = this;
	}

	void Play(AudioSource source, string name, float volume, bool loop) {
		// Stopping first means a missing clip leaves the source silent instead of replaying the
		// old clip.
		source.Stop();
		source.clip = Resources.Load<AudioClip>("sound/" + name);
		source.volume = volume;
		source.loop = loop;
		if (source.clip != null) {
			source.Play();
		}
	}

	public void PlayBGM(string name, float volume) {
		bgmName = name;
		Play(bgmSource, name, volume, true);
	}

	public void StopBGM() {
		bgmName = "";
		bgmSource.Stop();
	}

	public void Play_Effect_Sound(string name, bool loop = false, float volume = 1f) {
		if (loop) {
			Play(effectSource, name, volume, true);
			return;
		}
		AudioClip clip = Resources.Load<AudioClip>("sound/" + name);
		if (clip != null) {
			effectSource.PlayOneShot(clip, volume);
		}
	}

	public void PlayAmbient(string name, float volume) {
		Play(ambientSource, name, volume, true);
	}

	public void StopAmbient() {
		ambientSource.Stop();
	}

	public void ApplySFXOption() {
		bgmSource.mute = OptionManager.Instance.GetMusicOption() == 0;
		ambientSource.mute = bgmSource.mute;
		effectSource.mute = OptionManager.Instance.GetSoundOption() == 0;
	}
}
