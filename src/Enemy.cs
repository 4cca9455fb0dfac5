/*
 * A walker that pushes itself left or right every frame with a force scaled by frame time. Gravity
 * is off while its ground sensors touch the Ground layer. It kills the player on contact, and
 * EnemySwitch triggers turn it around through SwitchDirection.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	public Transform groundSensorRight;
	public Transform groundSensorLeft;
	private bool onGround;
	
	public GD.Direction currentDirection = GD.Direction.Right;
	public float walkSpeed = 100f;
	public float defaultGravity = 1f;

	void Start () {
	
	}
	
	void Update () {
		onGround = OnGround();
		
		// While grounded only the walking force moves it; in the air defaultGravity applies.
		rigidbody2D.gravityScale = (onGround ? 0f : defaultGravity);
		
		if (currentDirection == GD.Direction.Right) { rigidbody2D.AddForce(Vector2.right * walkSpeed * Time.deltaTime); }
		else if (currentDirection == GD.Direction.Left) { rigidbody2D.AddForce(-Vector2.right * walkSpeed * Time.deltaTime);}

	}
	
	void OnTriggerEnter2D (Collider2D other) {
		if (other.CompareTag("Player")) {
			other.GetComponent<LemmingII>().Die();
		}
	}
	
	bool OnGround () {
		// Any Ground-layer hit on the line between the two sensors counts as grounded.
		return Physics2D.Linecast(groundSensorRight.position, groundSensorLeft.position, 1 << LayerMask.NameToLayer("Ground"));
	}
	
	public void SwitchDirection () {
		// Clearing horizontal speed first stops momentum carrying it on the old way; vertical
		// speed is kept.
		rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
		
		if (currentDirection == GD.Direction.Right) { currentDirection = GD.Direction.Left; }
		else if (currentDirection == GD.Direction.Left) { currentDirection = GD.Direction.Right; }
	}
}
