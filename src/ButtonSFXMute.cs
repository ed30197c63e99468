/*
 * Toggles sound-effect mute on click and tints the button Translucent30 while muted and white
 * otherwise; OnEnable matches the tint to the stored state.
 */
using UnityEngine;

public class ButtonSFXMute : MonoBehaviour {

	private void OnEnable () {
		_ToggleSpriteAlpha ();
	}

	private void OnClick () {
		SoundManager.Instance.ToggleSFXMute(!SoundManager.sfxMuteState);
		_ToggleSpriteAlpha ();
	}

	private void _ToggleSpriteAlpha () {
		GetComponent <UISprite> ().color = SoundManager.sfxMuteState ? Constants.Colors.Translucent30 : Color.white;
	}
}
