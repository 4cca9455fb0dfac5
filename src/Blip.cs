/*
 * A timed area effect that acts each time it is enabled: it plays its blip animation, swaps any
 * ladder within twice its circle radius, and deactivates itself after destroyOn seconds. While it
 * is active, Player, Enemy and Interactable colliders that enter it are mirrored through its
 * centre. Ladders that enter it are toggled through Ladder.SwapLadder.
 */
using UnityEngine;
using System.Collections;

public class Blip : MonoBehaviour {
	public AudioClip blipTeleport;
	public AudioClip drawBlip;
	public float destroyOn;
	
	private Vector3 offsetFromCentre;
	private Vector3 targetPosition;
	private RaycastHit2D hit;
	
	private GameObject[] ladders;
	private bool playerSound;
	private bool used;

	/// <summary>
	/// Runs on every activation, so the deactivate timer restarts each time the object is
	/// re-enabled.
	/// </summary>
	void OnEnable () {
		used = false;
		StartCoroutine(UsedAlready());
		// We call the blip animation and make a sound
		GetComponent<Animator>().SetTrigger("TriggerBlip");
		// playerSound starts false, so the first enable only sets the flag and every later enable
		// plays drawBlip.
		if (playerSound) { AudioSource.PlayClipAtPoint(drawBlip, transform.position); }
		else if(!playerSound) { playerSound = true; }
		
		ladders = GameObject.FindGameObjectsWithTag("Ladder");
		for (int i = 0; i < ladders.Length; i++) {
			// Distance is measured between centres against the collider diameter; e.g. radius 0.5
			// swaps ladders closer than 1 unit.
			if(Vector2.Distance(transform.position, ladders[i].transform.position) < (GetComponent<CircleCollider2D>().radius*2)) {
				AudioSource.PlayClipAtPoint(blipTeleport, transform.position);
				ladders[i].GetComponent<Ladder>().SwapLadder();
			}
		}
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		if (other.CompareTag("Player") || other.CompareTag("Enemy") || other.CompareTag("Interactable")) {
			hit = new RaycastHit2D();
			offsetFromCentre = other.transform.position - transform.position;
			// Mirrors the collider through the blip centre and keeps its own z; e.g. blip at (0,0)
			// and object at (1,2) gives target (-1,-2).
			targetPosition = new Vector3(transform.position.x - offsetFromCentre.x, transform.position.y - offsetFromCentre.y, other.transform.position.z);
			hit = Physics2D.Raycast(targetPosition, targetPosition * 1.1f, 0.1f);
			
			// The object moves only when the short raycast from the target point hits nothing.
			if(!hit) {
				other.transform.position = targetPosition;
				AudioSource.PlayClipAtPoint(blipTeleport, transform.position);
			}			
		} 
		if (other.CompareTag("Ladder")) {
			AudioSource.PlayClipAtPoint(blipTeleport, transform.position);
			other.GetComponent<Ladder>().SwapLadder();
		}
	}
	
	/// <summary>
	/// Deactivates rather than destroys, so OnEnable can run again on reuse.
	/// </summary>
	IEnumerator UsedAlready () {
		used = true;
		yield return new WaitForSeconds(destroyOn);
		gameObject.SetActive(false);
	}
}
