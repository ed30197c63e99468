/*
 * Sets the world rotation to identity every frame, keeping a name tag upright while its parent
 * turns.
 */
using UnityEngine;

public class NameTagRotation : MonoBehaviour {

	private Quaternion nameTagRotation = new Quaternion (0, 0, 0, 1);
	
	private void Update () {
		transform.rotation = nameTagRotation;
	}
}
