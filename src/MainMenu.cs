using UnityEngine;

public class MainMenu : MonoBehaviour {
	public Texture2D start;
	public Texture2D exit;
	public AudioClip menuScroll;
	public AudioClip menuSelection;
	
	public int selection = 0;
	private bool optionChanged;

	void Update () {
		// When you select written MENU option , function is called to… depending on which item is selected
		if (Input.GetAxis("Vertical") > 0 || Input.GetAxis("Vertical") < 0) {
			if (!optionChanged) {
				if(selection == 0) {
					selection = 1;
					renderer.material.mainTexture = exit;
				} else { 
					selection = 0;
					renderer.material.mainTexture = start;
				}
				// Sounds play only when a clip is assigned.
				if(menuScroll) {
					audio.clip = menuScroll;
					audio.Play();
				}
				optionChanged = true;
			}
		} else {
			optionChanged = false;
		}
		
		// Acts on the option currently selected by keys or mouse.
		if (Input.GetButtonDown("Fire1")) {
			if(selection == 0) {
				AutoFade.LoadLevel(2, 1, 1, Color.black);			// Level 2 is menu
			} else {
				Application.Quit();
			}
			if(menuSelection) {
				audio.clip = menuSelection;
				audio.Play();
			}
		}
	}
}
