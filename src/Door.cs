using UnityEngine;
using System.Collections;

public class Door : MonoBehaviour {
	public Transform oppositeDoor;
	public AudioClip doorTp;
	private bool inDoorDelay;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	/// <summary>
	/// Both doors enter a 0.3 s delay before the move, so arriving at the opposite door does not
	/// send the player straight back.
	/// </summary>
	void OnTriggerEnter2D (Collider2D other) {
		
		if(other.CompareTag("Player") && !inDoorDelay) {
			AudioSource.PlayClipAtPoint(doorTp, transform.position);
			CallDoorDelay();
			oppositeDoor.GetComponent<Door>().CallDoorDelay();	// Calling both doors to have a delay, because the door we just triggered does not have a timer on launch
			other.transform.position = oppositeDoor.position;
		}
	}
	
	public void CallDoorDelay () {
		StartCoroutine(DoorDelay());
	}
	
	IEnumerator DoorDelay () {
		inDoorDelay = true;
		yield return new WaitForSeconds(0.3f);
		inDoorDelay = false;
	}
}
