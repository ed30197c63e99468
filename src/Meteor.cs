/*
 * Moves a meteor toward a target transform in 0.05 second steps, then plays the explosion sound
 * and destroys itself; SetTarget must be called to start it.
 */
using UnityEngine;
using System.Collections;

//*******************************
// Meteor.cs
// Define behaviour of Meteor Item
//*******************************
public class Meteor : MonoBehaviour {
	public static float MeteorActionTime = 1.5f;

	Transform target;

	public void SetTarget(Transform newTarget){
		this.target = newTarget;
		StartCoroutine(MeteorAction());
	}

	IEnumerator MeteorAction(){
		float interval = .05f;

		float time = 0f;
		while (time <= 1.2f) {
			time += interval;

			// Lerps from the current position by time/1.5, so each step closes a growing share of
			// the remaining gap, and that share stays below 1; z is fixed at -1.
			transform.position = Vector3.Lerp(
				transform.position
				,new Vector3(target.position.x, target.position.y, -1)
				,time/MeteorActionTime);
			
			yield return new WaitForSeconds(interval);
		}

		SoundManager.Instance.PlaySFX_MeteorExplosion();

		Destroy(gameObject);
	}
}
