using UnityEngine;
using System.Collections;

public class GotoLevelOnTrigger : MonoBehaviour {
	public int levelToGoTo;
	public GameObject animation;
	public float levelLoadWait = 3f;

	void OnTriggerEnter2D (Collider2D other) {
		if (other.CompareTag("Player")) {
			
			// Disable scripts and components
			other.GetComponent<LemmingII>().enabled = false;
			// Disabling steering and the collider stops further movement and triggers while the
			// exit animation plays.
			other.GetComponent<BoxCollider2D>().enabled = false;
			
			// Enable Animations
			animation.GetComponent<SpriteRenderer>().enabled = true;      // Enable SpriteRenderer on the animation object
			animation.GetComponent<Animator>().enabled = true;            // Enable Animator also on the animation object
			
			// Started by name, so StopCoroutine("WaitToLoad") can cancel it.
			StartCoroutine("WaitToLoad");                              // Wait certain seconds before loading the next level
		}
	}

	IEnumerator WaitToLoad() {
		// Waits for a given amount of seconds, then loads the next level
		yield return new WaitForSeconds(levelLoadWait);
		// Runs after levelLoadWait seconds, 3 by default.
		AutoFade.LoadLevel(levelToGoTo, 1, 1, Color.black);
	}
}
