/*
 * Mouse hit areas for MainMenu. Entering plays the scroll clip, and hovering sets the menu's
 * selection and texture to Start (0) or Exit (1), the same values MainMenu's keyboard toggle uses.
 */
using UnityEngine;

public class MenuColliders : MonoBehaviour {
	public enum ExitOrStart {
		Start,
		Exit
	}
	
	public ExitOrStart exitOrStart;
	public MainMenu menu;
	
	void OnMouseEnter () {
			menu.audio.clip = menu.menuScroll;
			menu.audio.Play();
	}
	
	void OnMouseOver () {
		switch (exitOrStart) {
		case ExitOrStart.Start:
			menu.selection = 0;
			menu.renderer.material.mainTexture = menu.start;
			break;
		case ExitOrStart.Exit:
			menu.selection = 1;
			menu.renderer.material.mainTexture = menu.exit;
			break;
		}
	}
}
