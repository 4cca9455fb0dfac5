/*
 * Each physics step sets horizontal velocity from the facing sign in localScale.x times lemSpeed.
 * It then reacts to the first tagged collider at the frontCheck child: block flips facing,
 * jumpBlock gives an upward impulse, ladderBlock stops horizontal motion and moves up, and
 * topLadder restores normal gravity.
 */
using UnityEngine;

public class LemmingAIScript : MonoBehaviour {
	Vector2 movement;
	public GameObject theLemming;
	Transform frontCheck;
	public float lemSpeed = 3;

	void FixedUpdate () { 
		frontCheck = gameObject.transform.Find("frontCheck");
		// Mask 1 limits the point check to layer 0.
		Collider2D[] hits = Physics2D.OverlapPointAll(frontCheck.position, 1);
		rigidbody2D.velocity = new Vector2 (transform.localScale.x * lemSpeed, rigidbody2D.velocity.y);
		
		foreach (Collider2D hit in hits){
			if (hit.tag == "block") { 
				Vector3 tempScale = transform.localScale;
				// Negating scale.x mirrors the body and, through the velocity line above, reverses
				// its motion on the next step.
				tempScale.x *= -1;
				transform.localScale = tempScale;
				break;
			} else if (hit.tag == "jumpBlock") { 
				rigidbody2D.AddForce(new Vector2(0f, 1f), ForceMode2D.Impulse); 
				break;
			} else if (hit.tag == "ladderBlock") { 
				Vector3 tempVel = rigidbody2D.velocity;
				tempVel.x = 0.0f;
				rigidbody2D.velocity = tempVel;
				transform.Translate(new Vector2(0.0f, 0.2f) * Time.deltaTime * lemSpeed);
				// A slightly negative gravity scale lets it drift upward on the ladder until a
				// topLadder hit sets it back to 1.
				rigidbody2D.gravityScale = -0.05f;
				break;
			} else if (hit.tag == "topLadder") {
				rigidbody2D.gravityScale = 1;
				break;
			} else if (hit.tag == "falling") {
				break;
			} else if (hit.tag == "death") {
				break;
			}
		}	
	}	
}
