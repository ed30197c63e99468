/*
 * On click, opens the studio's social page through an app deep link.
 */
using UnityEngine;


public class ButtonLikeUs : MonoBehaviour {

    private void OnClick () {
		Application.OpenURL("fb://profile/FACEBOOK_PAGE_ID");
	}
}
