/*
 * On click, deactivates this object's parent, and this button goes inactive with it.
 */
using UnityEngine;

public class OnClickDisableParent : MonoBehaviour {

	private void OnClick () {
		transform.parent.gameObject.SetActive(false);
	}
}
