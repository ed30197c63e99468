/*
 * Leaves the match like ButtonRestart but without the car-select flag, so scene 1 opens on login,
 * and it asks for a return-menu interstitial.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonReturnMenu : MonoBehaviour {
	private void OnClick() {
		if (PhotonNetwork.player != null) {
			PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player);
		}

		EventManager.state = EventManager.States.NotStarted;
		PhotonNetwork.Disconnect();

        ShowInterstReturnMenu.shouldShowAd = true;
        SceneManager.LoadScene(1);
	}
}
