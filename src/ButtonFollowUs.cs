/*
 * On click, opens the studio's social profile through an app deep link.
 */
using UnityEngine;

public class ButtonFollowUs : MonoBehaviour {

	private void OnClick () {
		Application.OpenURL("twitter://user?screen_name=ExampleStudio");
	}
}
