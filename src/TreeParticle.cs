/*
 * Emits 50 to 74 particles when a player hits the tree, since the integer Random.Range excludes
 * 75. Trees marked off-track remove their particle system, their collider and this script in
 * Awake.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class TreeParticle : MonoBehaviour {

	private ParticleSystem treeParticle;
	[SerializeField]
	private bool onTrack = true;


	private void Awake () {
		treeParticle = GetComponent<ParticleSystem>();
		if (!onTrack) {
			Destroy(treeParticle);
			Destroy(GetComponent<Collider2D>());
			Destroy(this);
		}
	}

	private void OnCollisionEnter2D (Collision2D c) {
		if (c.gameObject.CompareTag (Constants.Tags.Player)) {
			treeParticle.Emit(Random.Range(50,75));
		}
	}
}
