/*
 * Tests screen-level behaviour: a mouse-following character in three styles, the main menu's
 * selection, sounds and start or quit actions, the level exit, background music kept across loads,
 * and the fading level loader. Each test builds its objects or levels directly and drives frames
 * through the Scene helpers. It then checks positions, textures, the loaded level and how often
 * sound and load lines were printed.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;

public class ScreenTests : Scene {
	[Fact]
	public void MouseCharacterFollowsTheMouseInItsStyleAndHoldsStillAfterAClick() {
		Make("Main Camera", 0, 0).AddComponent<Camera>();
		MouseThingy Mouse(MouseThingy.FollowingStyle style) {
			var m = Make(style.ToString(), 0, 0).AddComponent<MouseThingy>();
			m.mouse = style; m.speed = 2; m.DrawTime = 0.5f; m.xOffsetMax = -100;
			return m;
		}
		// All three characters share speed, draw time and offset, so their different positions
		// after one frame come only from their style.
		MouseThingy position = Mouse(MouseThingy.FollowingStyle.MousePosition), follow = Mouse(MouseThingy.FollowingStyle.MouseFollow),
			input = Mouse(MouseThingy.FollowingStyle.MouseInput);
		Screen.showCursor = true;
		Input.mousePosition = new Vector3(460, 360, 0);
		Input.axes["Mouse X"] = 500;
		Engine.Frame();
		// After one frame the cursor is hidden, MousePosition sits at (1, 1), MouseFollow has
		// moved 0.04 in x and MouseInput 5.
		Assert.False(Screen.showCursor);
		Assert.Equal(1, position.transform.position.x, 4);
		Assert.Equal(1, position.transform.position.y, 4);
		Assert.Equal(0.04f, follow.transform.position.x, 4);
		Assert.Equal(5, input.transform.position.x, 4);
		// A click sets the blip flag, and with DrawTime 0.5 the MousePosition character stays at x
		// 1 for 0.4 s although the mouse moved, then reaches 0 by 0.6 s.
		Input.pressed.Add("mouse 0");
		Engine.Frame();
		Assert.True(position.GetComponent<Animator>().GetBool("blip"));
		Input.mousePosition = new Vector3(400, 300, 0);
		Run(0.4f);
		Assert.Equal(1, position.transform.position.x, 4);
		Run(0.2f);
		Assert.Equal(0, position.transform.position.x, 4);
	}

	[Fact]
	public void MenuTogglesOncePerPushFollowsTheMouseAndStartsOrQuits() {
		AddLevels();
		Application.LoadLevel(0);
		Engine.Frame();
		var menu = UnityEngine.Object.FindObjectsOfType<MainMenu>()[0];
		// Holding the axis for 0.2 s toggles only once: selection 1, exit texture, one scroll
		// sound.
		Input.axes["Vertical"] = 1;
		Run(0.2f);
		Assert.Equal(1, menu.selection);
		Assert.Equal("exit", menu.renderer.material.mainTexture.name);
		Assert.Equal(1, Count("sound menuScroll"));
		// Releasing the axis before the next push lets that push toggle back to start, giving the
		// second scroll sound.
		Input.axes["Vertical"] = 0;
		Engine.Frame();
		Input.axes["Vertical"] = -1;
		Engine.Frame();
		Assert.Equal(0, menu.selection);
		Assert.Equal("start", menu.renderer.material.mainTexture.name);
		// Pointing at y 240 selects exit again and makes the third scroll sound.
		Input.mousePosition = new Vector3(400, 240, 0);
		Run(0.2f);
		Assert.Equal(1, menu.selection);
		Assert.Equal(3, Count("sound menuScroll"));
		// Fire1 while exit is selected sets the quit flag and plays the selection sound once.
		Input.pressed.Add("Fire1");
		Engine.Frame();
		Assert.True(Engine.quit);
		Assert.Equal(1, Count("sound menuSelection"));
		// Pointing at y 360 selects start, and Fire1 then has level 2 loaded after 1.1 s of
		// frames.
		Input.mousePosition = new Vector3(400, 360, 0);
		Engine.Frame();
		Assert.Equal("start", menu.renderer.material.mainTexture.name);
		Input.pressed.Add("Fire1");
		Run(1.1f);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void MenuWithoutAScrollClipTogglesSilently() {
		var g = Make("Menu", 0, 0);
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<AudioSource>().clip = Clip("last");
		var menu = g.AddComponent<MainMenu>();
		menu.exit = Texture("exit");
		Input.axes["Vertical"] = 1;
		Run(0.1f);
		Assert.Equal("exit", menu.renderer.material.mainTexture.name);
		Assert.Equal("last", menu.audio.clip.name);
	}

	[Fact]
	public void ExitStopsThePlayerPlaysItsAnimationAndLoadsTheNextLevel() {
		GameObject animation = null;
		Engine.levels.Add(("Start", () => {
			Box("Floor", 0, -0.5f, 20, 1, Ground);
			var exit = Box("Exit", 2, 0.5f, 0.5f, 1, 0, true).AddComponent<GotoLevelOnTrigger>();
			exit.levelToGoTo = 1;
			exit.animation = animation = Make("Exit animation", 2, 0.5f);
			animation.AddComponent<SpriteRenderer>().enabled = false;
			animation.AddComponent<Animator>().enabled = false;
			Lemming(0, 0.4f);
		}));
		Engine.levels.Add(("Next", () => { }));
		Application.LoadLevel(0);
		Engine.Frame();
		var l = TheLemming;
		// Once the lemming reaches the exit trigger, the lemming is disabled, its collider is off
		// and the exit animation is shown.
		Assert.True(Until(() => !l.enabled));
		Assert.False(l.GetComponent<BoxCollider2D>().enabled);
		Assert.True(animation.GetComponent<SpriteRenderer>().enabled);
		Assert.True(animation.GetComponent<Animator>().enabled);
		// The next level is not loaded after 2.9 s, but is loaded by 4.1 s.
		Run(2.9f);
		Assert.Equal(0, Application.loadedLevel);
		Run(1.2f);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void MusicPlaysOnAcrossLevelsAndFadesOutOnTheCredits() {
		// The menu music starts at volume 0.1. Loading Level1, whose builder adds two more music
		// objects, still leaves one instance, the same one, and the music sound is printed once.
		// Loading the credits lowers the volume within 0.06 s and destroys the object within
		// another 0.1 s.
		Engine.levels.Add(("MainMenu", () => Music("menu music")));
		Engine.levels.Add(("CreditScreen", () => { }));
		Engine.levels.Add(("Level1", () => { Music("level music"); Music("level music"); }));
		Application.LoadLevel(0);
		Run(0.1f);
		var music = UnityEngine.Object.FindObjectsOfType<BGSound>().Single();
		Assert.Equal(0.1f, music.audio.volume);
		Application.LoadLevel(2);
		Run(0.1f);
		Assert.Same(music, UnityEngine.Object.FindObjectsOfType<BGSound>().Single());
		Assert.Equal(1, Count("sound menu music"));
		Application.LoadLevel(1);
		Run(0.06f);
		Assert.True(music && music.audio.volume < 0.1f);
		Assert.True(Until(() => !music, 0.1f));
	}

	[Fact]
	public void FadeLoadsTheLevelBetweenItsFadesAndALaterCallTakesOver() {
		foreach (var name in new[] { "A", "B", "C" }) Engine.levels.Add((name, () => { }));
		// With 0.5 s fades, level 1 loads between 0.45 and 0.55 s, and the fade is still running
		// afterwards until about 1.05 s.
		AutoFade.LoadLevel(1, 0.5f, 0.5f, Color.black);
		Run(0.45f);
		Assert.Equal(0, Count("loaded level 1 B"));
		Run(0.1f);
		Assert.Equal(1, Count("loaded level 1 B"));
		Assert.True(AutoFade.Fading);
		Run(0.5f);
		Assert.False(AutoFade.Fading);
		// A second call during a fade takes over: level 1 is not loaded again and level 2 ends up
		// loaded.
		AutoFade.LoadLevel(1, 0.5f, 0, Color.black);
		Run(0.2f);
		AutoFade.LoadLevel(2, 0.5f, 0, Color.black);
		Run(1);
		Assert.Equal(1, Count("loaded level 1 B"));
		Assert.Equal(2, Application.loadedLevel);
	}
}
