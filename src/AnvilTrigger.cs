/*
 * Player contact makes the linked anvil's rigidbody non-kinematic so it falls, then destroys this
 * trigger so it fires once.
 */
using UnityEngine;

public class AnvilTrigger : MonoBehaviour {
	public Transform anvilToActivate;

	void OnTriggerEnter2D(Collider2D other) {
		if(other.CompareTag("Player")) {
			anvilToActivate.rigidbody2D.isKinematic = false;
			Destroy(gameObject);
		}
	}
}
