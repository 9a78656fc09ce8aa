/*
 * Awake adds two AudioSources to this object, a looping one for music and one for effects, each at
 * its saved PlayerPrefs volume or 0.8. Each call makes a new AudioClip known only by its name; a
 * delayed effect waits in a coroutine and then goes through PlaySE. Volume changes apply at once
 * and are stored.
 */
using System.Collections;
using UnityEngine;

//BGMとSEの再生。音量はSettingと同じキーでPlayerPrefsに保存
public class AudioManager : SingletonMonoBehaviour<AudioManager> {
	const string BGM_VOLUME_KEY = "BGM_VOLUME_KEY";
	const string SE_VOLUME_KEY = "SE_VOLUME_KEY";
	const float VOLUME_DEFULT = 0.8f;

	private AudioSource bgmSource;
	private AudioSource seSource;

	void Awake () {
		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		bgmSource.volume = PlayerPrefs.GetFloat(BGM_VOLUME_KEY, VOLUME_DEFULT);
		seSource = gameObject.AddComponent<AudioSource>();
		seSource.volume = PlayerPrefs.GetFloat(SE_VOLUME_KEY, VOLUME_DEFULT);
	}

	public void PlayBGM (string bgmName, float fadeSpeedRate = 1f) {
		// Asking for the music that is already playing does nothing, so that music does not start
		// over.
		if (bgmSource.isPlaying && bgmSource.clip.name == bgmName) {
			return;
		}
		bgmSource.clip = new AudioClip { name = bgmName };
		bgmSource.Play();
	}

	public void PlaySE (string seName, float delay = 0f) {
		if (delay > 0f) {
			StartCoroutine(playSEAfter(seName, delay));
			return;
		}
		seSource.PlayOneShot(new AudioClip { name = seName });
	}

	IEnumerator playSEAfter (string seName, float delay) {
		yield return new WaitForSeconds(delay);
		PlaySE(seName);
	}

	public void ChangeBGMVolume (float volume) {
		bgmSource.volume = volume;
		PlayerPrefs.SetFloat(BGM_VOLUME_KEY, volume);
	}

	public void ChangeSEVolume (float volume) {
		seSource.volume = volume;
		PlayerPrefs.SetFloat(SE_VOLUME_KEY, volume);
	}
}
