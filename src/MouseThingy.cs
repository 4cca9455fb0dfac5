/*
 * Moves this object with the mouse each frame in one of three selectable styles, keeping its own
 * z. A left click fires the Animator's "blip" trigger and stops following for DrawTime seconds.
 * Update then resumes following once Time.time reaches the stored release time.
 */
using UnityEngine;

[RequireComponent (typeof (Animator))]
public class MouseThingy : MonoBehaviour {

	public enum FollowingStyle
	{
		MouseInput,
		MousePosition,
		MouseFollow
	}

	public FollowingStyle mouse;
	public float DrawTime;
	public float speed;
	public float xOffsetMin;
	public float yOffsetMin;
	public float xOffsetMax;
	public float yOffsetMax;
	
	private Animator anim;
	private float timeRelease;
	private bool following = true;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
		Screen.showCursor = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (following){
			switch (mouse) {
			case FollowingStyle.MousePosition:
					transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, transform.position.z);
				break;
			case FollowingStyle.MouseFollow:
				Vector3 targetLocation = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, transform.position.z);
				// Distance is measured in the x/y plane only, and the step grows with it, so the
				// object slows as it nears the cursor; for example, speed 2, distance 3 and
				// deltaTime 0.02 give a 0.12 step.
				float distance = Mathf.Sqrt((transform.position.x - targetLocation.x) * (transform.position.x - targetLocation.x) + (transform.position.y - targetLocation.y) * (transform.position.y - targetLocation.y));
				float speedModifier = speed * distance * Time.deltaTime;
				transform.position = Vector3.MoveTowards(transform.position, targetLocation, speedModifier);
				break;
			case FollowingStyle.MouseInput:
				// Works in screen pixels: adds the scaled mouse deltas, clamps x from xOffsetMin
				// up to the pixel width plus xOffsetMax (y likewise), then converts back to world
				// space.
				Vector3 worldPos = Camera.main.WorldToScreenPoint(transform.position);
				float x = Input.GetAxis("Mouse X") * speed;
				float y = Input.GetAxis("Mouse Y") * speed;

				worldPos.x += x;
				worldPos.y += y;

				worldPos = new Vector3(Mathf.Clamp(worldPos.x, xOffsetMin, Camera.main.pixelWidth+xOffsetMax), Mathf.Clamp(worldPos.y,yOffsetMin,Camera.main.pixelHeight+yOffsetMax),worldPos.z);

				transform.position = new Vector3(Camera.main.ScreenToWorldPoint(worldPos).x, Camera.main.ScreenToWorldPoint(worldPos).y, transform.position.z);
				break;
			}
			if (Input.GetMouseButtonDown(0)){
				DoTheThing();
			}
		}else if (Time.time >= timeRelease){
			following = true;
		}
	}

	public void DoTheThing(){
		anim.SetTrigger ("blip");
		timeRelease = Time.time + DrawTime;
		following = false;
	}
}
