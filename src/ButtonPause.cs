/*
 * On click, shows the assigned pause popup object.
 */
using UnityEngine;

public class ButtonPause : MonoBehaviour {

    public GameObject pausePopup;

	void OnClick () {
        pausePopup.SetActive(true);
	}
}
