/*
 * Waits waitTime seconds after Start, then plays the clip once at the object's position.
 */
using UnityEngine;
using System.Collections;

public class SoundWait : MonoBehaviour {
	public float waitTime;
	public AudioClip sound;

	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds (waitTime);
		AudioSource.PlayClipAtPoint (sound, transform.position);
	}
}
