/*
 * Moves back and forth between its start position and targetPoint on each SwapLadder call, as Blip
 * triggers.
 */
using UnityEngine;

public class Ladder : MonoBehaviour {
	public Transform targetPoint;
	private Vector3 startPoint;
	private bool atStartPoint = true;
	
	void Start () {
		startPoint = transform.position;
	}
	
	public void SwapLadder () {
		if(atStartPoint) { transform.position = targetPoint.position; }
		else { transform.position = startPoint; }
		// Flipping after the move makes consecutive calls alternate target, start, target.
		atStartPoint = !atStartPoint;
	}
}
