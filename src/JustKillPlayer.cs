/*
 * Kills the player on contact by calling LemmingII.Die when a Player-tagged collider enters.
 */
using UnityEngine;

public class JustKillPlayer : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Player")) {
			other.GetComponent<LemmingII>().Die();
		}
	}
}
