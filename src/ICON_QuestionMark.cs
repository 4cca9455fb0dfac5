using UnityEngine;
using System.Collections;

public class ICON_QuestionMark : MonoBehaviour {
	public GameObject animation;
	public GameObject node;
	public bool autoStart;
	private bool hasTriggered;
	private bool hasAnimated;
	public float lifeTime = 3.0f;
	
	// Use this for initialization
	void Start () {
		// Only autoStart icons animate at start and remove their node.
		if(autoStart) {
			AnimationTriggeredOn();
			Destroy( node.gameObject );
			// A lifeTime of 0 or less keeps the icon forever.
			if(lifeTime > 0) { StartCoroutine("DeathMarch"); }
		}
	}
	
	IEnumerator DeathMarch() {
		yield return new WaitForSeconds(lifeTime);
		Destroy( gameObject );
	}
	
	public void AnimationTriggeredOn () {
		hasTriggered = true;
		animation.GetComponent<SpriteRenderer>().enabled = true;      // Enable SpriteRenderer on the animation object
		animation.GetComponent<Animator>().enabled = true;            // Enable Animator also on the animation object
	}
}
