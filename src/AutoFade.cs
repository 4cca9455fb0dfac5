using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the screen to a colour, loads a level and fades back in; one object, kept across loads.
/// </summary>
public class AutoFade : MonoBehaviour {
	private static AutoFade instance;
	private bool fading;
	private Color color;
	
	public static bool Fading {
		get { return instance != null && instance.fading; }
	}
	
	// A call while a fade runs takes over with its own level.
	public static void LoadLevel (int level, float fadeOutTime, float fadeInTime, Color color) {
		if (instance == null) {
			instance = new GameObject("AutoFade").AddComponent<AutoFade>();
			DontDestroyOnLoad(instance.gameObject);
		}
		instance.StopAllCoroutines();
		instance.StartCoroutine(instance.Fade(level, fadeOutTime, fadeInTime, color));
	}
	
	IEnumerator Fade (int level, float fadeOutTime, float fadeInTime, Color fadeColor) {
		fading = true;
		color = fadeColor;
		for (float t = 0; t < fadeOutTime; t += Time.deltaTime) {
			color.a = t / fadeOutTime;
			yield return null;
		}
		color.a = 1;
		Application.LoadLevel(level);
		yield return null;											// The level loads at the end of this frame
		for (float t = 0; t < fadeInTime; t += Time.deltaTime) {
			color.a = 1 - t / fadeInTime;
			yield return null;
		}
		color.a = 0;
		fading = false;
	}
	
	void OnGUI () {
		if (color.a > 0) {
			GUI.color = color;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
		}
	}
}
