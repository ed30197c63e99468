/*
 * Plays the clip through SoundManager delay seconds after Start, which runs once and not on every
 * enable.
 */
using UnityEngine;

public class PlaySoundOnEnable : MonoBehaviour {
	public AudioClip clip;
	public float delay;

	private void Start () {
		Invoke("PlayClip", delay);
	}

	private void PlayClip () {
		SoundManager.Instance.PlaySFX(clip);
	}
}
