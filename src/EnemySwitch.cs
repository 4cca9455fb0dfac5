/*
 * Turns around any Enemy-tagged collider that enters, through Enemy.SwitchDirection.
 */
using UnityEngine;

public class EnemySwitch : MonoBehaviour {
	
	void OnTriggerEnter2D (Collider2D other) {
		if (other.CompareTag("Enemy")) {
			other.GetComponent<Enemy>().SwitchDirection();
		}
	}
}
