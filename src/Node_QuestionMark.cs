using UnityEngine;

// This is placed on each node of the Question Mark

public class Node_QuestionMark : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player") {
			// Calls the first ICON_QuestionMark on this object or its parents.
			GetComponentInParent<ICON_QuestionMark>().AnimationTriggeredOn();
		}
		Debug.Log ("Entered");
	}
}
