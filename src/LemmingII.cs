/*
 * Drives the player lemming, which walks on its own once walkDelayTime has passed. Each frame it
 * reads its sensor linecasts, hops at a wall when the ledge cast finds no Ground, and turns back
 * otherwise. It switches to Climb when a ladder sensor hits, and when that sensor clears it
 * restores the saved walking direction while ClimbDelay briefly blocks another climb. Die, called
 * by hazards, plays the death sound once and reloads the level through AutoFade. Escape returns to
 * level 0 and R reloads the current level.
 */
using UnityEngine;
using System.Collections;

public class LemmingII : MonoBehaviour {
	public GD.Direction currentDirection;
	public float  walkSpeed;
	public float defaultGravity;
	public float jumpForce;
	public float climbForce;
	public float walkDelayTime;
	public Transform groundSensorRight;
	public Transform groundSensorLeft;
	public Transform leftWallSensorUp;
	public Transform leftWallSensorDown;
	public Transform rightWallSensorUp;
	public Transform rightWallSensorDown;
	public Transform ladderUp;
	public Transform ladderDown;
	public Transform ledgeSensorLeft;
	public Transform ledgeSensorRight;
	public Transform spriteObject;
	public AudioClip deathSound;
	
	private bool onGround;
	private bool onLeftWall;
	private bool onRightWall;
	private bool onLadderUp;
	private bool onLadderDown;
	private bool leftLedgeEmpty;
	private bool rightLedgeEmpty;
	/// <summary>
	/// Idle is only the state before WalkDelay ends; Dead skips both the Walk and Climb handling in
	/// Update.
	/// </summary>
	public enum LemmingState {
		Idle,
		Walk,
		Dead,
		Climb
	}
	private LemmingState myState;
	
	private bool inJumpDelay = false;
	private bool inClimbDelay = false;
	/// <summary>
	/// Holds Left or Right from when Climb started, restored when the ladder sensor clears.
	/// </summary>
	private GD.Direction savedDirection;
	private Animator myAnimator;
	private Vector3 startScale;
	
	// Use this for initialization
	void Start () {
		// Kept so facing flips can mirror x without losing the original scale.
		startScale = spriteObject.localScale;
		myAnimator = spriteObject.GetComponent<Animator>();
		// Until this finishes the state stays Idle and Update applies no movement.
		StartCoroutine(WalkDelay());
	}
	
	// Update is called once per frame
	void Update () {
		// Escape only acts while AutoFade.Fading is false; R has no such check.
		if (Input.GetButtonDown("Escape") && !AutoFade.Fading) { AutoFade.LoadLevel(0, 1.0f, 0.0f, Color.black); }			// ESC - Reload start screen
		if (Input.GetKeyDown("r")) { AutoFade.LoadLevel(Application.loadedLevel, 1.0f, 1.0f, Color.black); }				// R - Reload Level
		
		onGround = OnGround();
		onLeftWall = OnLeftWall();
		onRightWall = OnRightWall();
		onLadderUp = OnLadderUp();
		onLadderDown = OnLadderDown();
		leftLedgeEmpty = LeftLedgeEmpty();
		rightLedgeEmpty = RightLedgeEmpty();
		
		// Gravity is off while the ground cast hits, so only the walking force moves it; after a
		// hop the sensor leaves the ground and gravity returns.
		rigidbody2D.gravityScale = (onGround ? 0f : defaultGravity);
		
		if (myState == LemmingState.Walk) {
			// During a hop JumpDelay owns the animator bools, so they are not reset here.
			if ( !inJumpDelay ) {
				myAnimator.SetBool("Climbing", false);
				myAnimator.SetBool("Idling", false);
				myAnimator.SetBool("Walking", true);
			}
			
			if (currentDirection == GD.Direction.Right) {		// Go Right 
				spriteObject.localScale = startScale;
				
				// With a wall on the right and no Ground within 0.5 units of the right ledge
				// sensor it hops and starts the 0.3 s JumpDelay, which also blocks another hop;
				// otherwise it reverses.
				if (onRightWall && !inJumpDelay) {			// Is on right side and allowed to Jump?
					if (rightLedgeEmpty) {					// No wall? Jump
						rigidbody2D.AddForce(Vector2.up * jumpForce);
						myAnimator.SetTrigger("TriggerHop");
						StartCoroutine(JumpDelay());
					} else {
						SwitchDirection();					// Wall right there? Go left then
					}
				}
			}	
					
			// Not an else, so after SwitchDirection above the Left branch runs in the same frame
			// with the new direction.
			if (currentDirection == GD.Direction.Left) {		// Go Left
				spriteObject.localScale = new Vector3(-startScale.x, startScale.y, startScale.z);		//  Flip sprite object
				
				if (onLeftWall && !inJumpDelay) {			// Is on left side and allowed to Jump?
					if (leftLedgeEmpty) {					// No wall? Jump
						rigidbody2D.AddForce(Vector2.up * jumpForce);
						myAnimator.SetTrigger("TriggerHop");
						StartCoroutine(JumpDelay());					
					} else {
						SwitchDirection();					// Wall there? Go right then
					}
					
				}
			}
			
			// Ladder up takes priority over ladder down, and entering Climb replaces this frame's
			// walking force.
			if (currentDirection == GD.Direction.Right) {
				if (onLadderUp && !inClimbDelay) {
					savedDirection = currentDirection;
					currentDirection = GD.Direction.Up;
					myState = LemmingState.Climb;
				} else if (onLadderDown && !inClimbDelay) {
					savedDirection = currentDirection;
					currentDirection = GD.Direction.Down;
					myState = LemmingState.Climb;
				} else {
					// Scaled by frame time, so walkSpeed is push per second.
					rigidbody2D.AddForce(Vector2.right * walkSpeed * Time.deltaTime);		
				}
			}
			
			if (currentDirection == GD.Direction.Left){
				if (onLadderUp && !inClimbDelay) {
					savedDirection = currentDirection;
					currentDirection = GD.Direction.Up;
					myState = LemmingState.Climb;
				} else if (onLadderDown && !inClimbDelay) {
					savedDirection = currentDirection;
					currentDirection = GD.Direction.Down;
					myState = LemmingState.Climb;
				} else {
					rigidbody2D.AddForce(-Vector2.right * walkSpeed * Time.deltaTime);
				}
			}
		}
		
		// Also runs in the frame Walk switched to Climb, so climbing starts at once.
		if (myState == LemmingState.Climb) {
			if ( !inJumpDelay ) {
				myAnimator.SetBool("Idling", false);
				myAnimator.SetBool("Walking", false);
				myAnimator.SetBool("Climbing", true);
			}
			
			if (currentDirection == GD.Direction.Up) {
				// Horizontal speed is zeroed every frame to keep it on the ladder's column.
				rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
				rigidbody2D.AddForce(Vector2.up * climbForce * Time.deltaTime);
				// At the end of the ladder it resumes walking the saved way, and ClimbDelay stops
				// the same ladder catching it again for 0.3 s.
				if (!onLadderUp) {
					currentDirection = savedDirection;
					print(currentDirection.ToString());
					StartCoroutine(ClimbDelay());
					myState = LemmingState.Walk;
				}
				
			} if (currentDirection == GD.Direction.Down) {
				rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
				rigidbody2D.AddForce(-Vector2.up * climbForce * Time.deltaTime);
				if (!onLadderDown) {
					currentDirection = savedDirection;
					StartCoroutine(ClimbDelay());
					myState = LemmingState.Walk;
				}
			}
		}
		
	}
	
	bool OnGround() {
		return Physics2D.Linecast(	groundSensorRight.position,	   		// Checks onGround
									groundSensorLeft.position, 
									1 << LayerMask.NameToLayer("Ground"));
	}
	
	bool OnLeftWall () {
		return Physics2D.Linecast( leftWallSensorUp.position,			// Checks if it is on LeftWall
									leftWallSensorDown.position,
									1 << LayerMask.NameToLayer("Ground"));
	}
	
	bool OnRightWall () {
		return Physics2D.Linecast(rightWallSensorUp.position,			// Checks if it is on RightWall
									rightWallSensorDown.position,
									1 << LayerMask.NameToLayer("Ground"));
	}
	
	bool OnLadderUp () {
		// Casts 0.2 units up from ladderUp against the Ladder layer only; e.g. a sensor at y=1
		// checks y 1 to 1.2.
		return Physics2D.Linecast(ladderUp.position, 					// Checks if it is onLadderUp
									ladderUp.position+(Vector3.up * 0.2f), 
									1 << LayerMask.NameToLayer("Ladder"));
	}
	
	bool OnLadderDown () {												// Checks if it is onLadderDown
		return Physics2D.Linecast(ladderDown.position, 
									ladderDown.position+(-Vector3.up * 0.2f), 
									1 << LayerMask.NameToLayer("Ladder"));
	}
	
	/// <summary>
	/// Negated, so true means no Ground in the 0.5-unit cast to the right, the case where a hop is
	/// tried.
	/// </summary>
	bool RightLedgeEmpty () {											// Checks if it is LedgeRight
		return !Physics2D.Linecast(ledgeSensorRight.position, 
									ledgeSensorRight.position+(Vector3.right * 0.5f), 
									1 << LayerMask.NameToLayer("Ground"));
	}
	bool LeftLedgeEmpty () {											// Checks if it is LedgeLeft
		return !Physics2D.Linecast(ledgeSensorLeft.position, 
									ledgeSensorLeft.position-(Vector3.right * 0.5f), 
									1 << LayerMask.NameToLayer("Ground"));
	}
		
	/// <summary>
	/// Up and Down are left unchanged, so a call while climbing does nothing.
	/// </summary>
	void SwitchDirection () {											// Reducing code by a more compact if, else if   thingy
		if(currentDirection == GD.Direction.Right) {
			currentDirection = GD.Direction.Left;
		} else if(currentDirection == GD.Direction.Left){
			currentDirection = GD.Direction.Right;
		}
	}
	
	public void Die () {												// I am assuming that this is for dying
		// The sound plays only on the first call; later calls still set kinematic and request
		// another reload.
		if( myState != LemmingState.Dead ) {
			AudioSource.PlayClipAtPoint(deathSound, transform.position);
		}
		myState = LemmingState.Dead;
		// Kinematic stops physics from moving the body while the fade runs.
		rigidbody2D.isKinematic = true;
		AutoFade.LoadLevel(Application.loadedLevel, 1.0f, 1.0f, Color.black);
	}
	
	IEnumerator WalkDelay () {
		yield return new WaitForSeconds(walkDelayTime);
		myState = LemmingState.Walk;
	}
	
	/// <summary>
	/// Clears all locomotion bools for 0.3 s so the hop trigger alone drives the animator, then
	/// restores Walking.
	/// </summary>
	IEnumerator JumpDelay () {
		inJumpDelay = true;
		myAnimator.SetBool("Climbing", false);
		myAnimator.SetBool("Idling", false);
		myAnimator.SetBool("Walking", false);
		yield return new WaitForSeconds(0.3f);
		myAnimator.SetBool("Climbing", false);
		myAnimator.SetBool("Idling", false);
		myAnimator.SetBool("Walking", true);
		inJumpDelay = false;
	}
	
	/// <summary>
	/// While set, the ladder sensors cannot put it back into Climb.
	/// </summary>
	IEnumerator ClimbDelay () {
		inClimbDelay = true;
		yield return new WaitForSeconds(0.3f);			// Bugfix to the lemmy to get ontop of the ladder when climbing down to the ground on the left side
		inClimbDelay = false;
	}
}
