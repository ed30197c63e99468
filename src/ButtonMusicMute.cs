/*
 * Toggles music mute on click and tints the button Translucent30 while muted and white otherwise;
 * OnEnable matches the tint to the stored state.
 */
using UnityEngine;

public class ButtonMusicMute : MonoBehaviour {

	private void OnEnable () {
		_ToggleSpriteAlpha();
	}

	private void OnClick () {
		SoundManager.Instance.ToggleMusicMute(!SoundManager.musicMuteState);
		_ToggleSpriteAlpha();
	}

	private void _ToggleSpriteAlpha () {
		GetComponent <UISprite> ().color = SoundManager.musicMuteState ? Constants.Colors.Translucent30 : Color.white;
	}
}
