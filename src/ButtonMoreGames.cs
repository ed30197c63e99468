/*
 * On click, opens the game's app store listing through a market deep link.
 */
using UnityEngine;

public class ButtonMoreGames : MonoBehaviour {

	private void OnClick () {
		Application.OpenURL("market://details?id=example.studio.racegame");
	}
}
