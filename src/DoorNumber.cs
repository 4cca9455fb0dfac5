/*
 * Clamps doorNumber into 1..4 in Start and shows the matching texture on this object's material.
 */
using UnityEngine;

public class DoorNumber : MonoBehaviour {
	public Texture2D number1;
	public Texture2D number2;
	public Texture2D number3;
	public Texture2D number4;
	
	public int doorNumber = 1;
	
	void Start () {
		// After clamping, 7 becomes 4 and 0 becomes 1, so the switch below always lands on a
		// numbered case.
		if (doorNumber < 1) { doorNumber = 1; }
		else if (doorNumber > 4) { doorNumber = 4; }
		
		switch(doorNumber) {
		case 1:
			renderer.material.mainTexture = number1; break;
		case 2:
			renderer.material.mainTexture = number2; break;
		case 3:
			renderer.material.mainTexture = number3; break;
		case 4:
			renderer.material.mainTexture = number4; break;
		default:
			Debug.Log("Error in 'DoorNumber.cs' - reached default condition in switch statement [void Start()]");
			break;
		}
	}
}
