/*
 * Animates a button background filling in each time it is enabled. After waiting 0.2 seconds times
 * its order, the fill grows by 0.1 every 0.0025 seconds for as long as the object stays active.
 */
using UnityEngine;
using System.Collections;

public class ButtonBackgroundSpriteFill : MonoBehaviour {
	[SerializeField]
	private int order;

	private UISprite spriteBackground;
	private float fill;
	private float delayPerOrder = 0.2f;
	private float interval = 0.0025f;
	
	private void Awake () {
		spriteBackground = GetComponent<UISprite>();
	}

	private void OnEnable () {
		fill = 0f;
		spriteBackground.fillAmount = fill;
		// The coroutine is started by name so that OnDisable can stop it with the same string.
		StartCoroutine ("_FillAction");
	}

	private void OnDisable () {
		StopCoroutine("_FillAction");
	}

	private IEnumerator _FillAction () {
		yield return new WaitForSeconds (delayPerOrder * order);
		while (gameObject.activeInHierarchy) {
			spriteBackground.fillAmount = fill;
			fill += 0.1f;
			yield return new WaitForSeconds (interval);
		}
	}
}
