using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BGSound : MonoBehaviour {
	public float volume = 0.1f;
	public bool notWelcomedBack;
	
	public AudioClip bGSound;
	private AudioSource audio;

	/// <summary>
	/// Keeps one music object alive across scene loads so the music is not restarted by each scene.
	/// </summary>
	void Awake()
	{
		audio = GetComponent<AudioSource>();
		DontDestroyOnLoad(gameObject);										// Make it an always existing 
		BGSound[] objects = FindObjectsOfType<BGSound>();					// Cycle through all sound pieces
		if(objects.Length > 1)
		{
			// For every duplicate, destroy the objects found after the first
			for(int i = objects.Length; i > 1; i--)
			{
				Destroy(objects[i-1].gameObject);
			}
		}
		
		audio.clip = bGSound;
		audio.Play();
		audio.volume = volume;
	}
	
	void Update () {
		string currentScene = Application.loadedLevelName;
		// notWelcomedBack is never reset, so once one of these scenes loads, the music fades out
		// for good.
		if(currentScene == "SplashScreen" || currentScene == "CreditScreen") { notWelcomedBack = true;  }	// When splash screen or credit screens hit, we set is not to be welcomed back
		if(notWelcomedBack) {
			// Fades at one volume unit per second, so the default 0.1 reaches zero in about 0.1 s
			// and the object is destroyed.
			audio.volume -= 1 * Time.deltaTime;
			if (audio.volume <= 0) { Destroy(gameObject);}				
		}
	}
}
