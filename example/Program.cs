// The start: does the Unity engine's host part on the stand-in in stubs/. It builds the levels
// from GameObjects carrying the game's scripts, with the values a scene would hold, loads level 0
// and runs frames on commands typed on standard input (see the README).
using System;
using System.Linq;
using UnityEngine;

public static class Program {
	/// <summary>
	/// Layer indices, not masks: Box stores them in GameObject.layer, so a query that should hit
	/// only one of them needs the mask 1 &lt;&lt; index.
	/// </summary>
	public static readonly int Ground = LayerMask.NameToLayer("Ground"), Ladder = LayerMask.NameToLayer("Ladder");

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent; with no
	/// parent they are world coordinates.
	/// </summary>
	public static GameObject Make(string name, float x, float y, Transform parent = null) {
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>
	/// The collider is centred on the object and width and height are its full size. A trigger box
	/// is skipped by the physics push-out and instead sends OnTriggerEnter2D when a body overlaps
	/// it.
	/// </summary>
	public static GameObject Box(string name, float x, float y, float width, float height, int layer = 0, bool trigger = false) {
		var g = Make(name, x, y);
		g.layer = layer;
		var box = g.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return g;
	}

	// Placeholder art and sound: plain named objects.
	public static AudioClip Clip(string name) => new AudioClip { name = name };
	public static Texture2D Texture(string name) => new Texture2D { name = name };

	/// <summary>
	/// x and y are the centre of a 0.5 by 0.8 box, so the feet are 0.4 lower: in Level1, y = 0.4
	/// puts them on the floor's top at 0. The sensor offsets are measured from that centre.
	/// </summary>
	public static LemmingII Lemming(float x, float y) {
		var g = Box("Lemming", x, y, 0.5f, 0.8f);
		g.tag = "Player";
		// With the host's damping of 1 / (1 + 0.02 * drag), drag 2 keeps about 96% of the velocity
		// each frame.
		g.AddComponent<Rigidbody2D>().drag = 2;
		var l = g.AddComponent<LemmingII>();
		l.walkSpeed = 200; l.defaultGravity = 1; l.jumpForce = 350; l.climbForce = 700; l.walkDelayTime = 0.5f;
		l.deathSound = Clip("death");
		// Sensors are empty children, so they move with the lemming and their positions can be
		// read in world space.
		Transform Sensor(string name, float sx, float sy) => Make(name, sx, sy, g.transform).transform;
		l.groundSensorRight = Sensor("groundSensorRight", 0.2f, -0.45f); l.groundSensorLeft = Sensor("groundSensorLeft", -0.2f, -0.45f);
		l.rightWallSensorUp = Sensor("rightWallSensorUp", 0.3f, 0.3f); l.rightWallSensorDown = Sensor("rightWallSensorDown", 0.3f, -0.3f);
		l.leftWallSensorUp = Sensor("leftWallSensorUp", -0.3f, 0.3f); l.leftWallSensorDown = Sensor("leftWallSensorDown", -0.3f, -0.3f);
		l.ledgeSensorRight = Sensor("ledgeSensorRight", 0.3f, 0.8f); l.ledgeSensorLeft = Sensor("ledgeSensorLeft", -0.3f, 0.8f);
		l.ladderUp = Sensor("ladderUp", 0, 0.3f); l.ladderDown = Sensor("ladderDown", 0, -0.5f);
		l.spriteObject = Sensor("Sprite", 0, 0);
		// The Animator sits on the sprite child, which is where the tests read flags such as
		// TriggerHop.
		l.spriteObject.gameObject.AddComponent<Animator>();
		return l;
	}

	// A pair of doors, each sending the Player to the other.
	public static void Doors(float ax, float ay, float bx, float by) {
		// Each door is a 0.5 by 1 trigger box on layer 0.
		Door Place(float x, float y) {
			var d = Box("Door", x, y, 0.5f, 1, 0, true).AddComponent<Door>();
			d.doorTp = Clip("doorTp");
			return d;
		}
		Door a = Place(ax, ay), b = Place(bx, by);
		// The links are set only after both doors exist, each pointing at the other's transform.
		a.oppositeDoor = b.transform; b.oppositeDoor = a.transform;
	}

	/// <summary>
	/// The camera sits at the origin and the two option boxes are 4 wide and 1 high at y 1 and -1.
	/// With orthographicSize 5 on a 600-pixel-high screen, one pixel is 1/60 unit, so the mouse at
	/// (400, 360) maps to world (0, 1) and lies inside the Start box.
	/// </summary>
	public static void MainMenu() {
		Make("Main Camera", 0, 0).AddComponent<Camera>();
		var g = Make("Menu", 0, 0);
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<AudioSource>();
		var menu = g.AddComponent<MainMenu>();
		menu.start = Texture("start"); menu.exit = Texture("exit");
		menu.menuScroll = Clip("menuScroll"); menu.menuSelection = Clip("menuSelection");
		// The menu first shows the start texture.
		menu.renderer.material.mainTexture = menu.start;
		// The box name comes from the enum value, for example "Start option".
		foreach (var (option, y) in new[] { (MenuColliders.ExitOrStart.Start, 1f), (MenuColliders.ExitOrStart.Exit, -1f) }) {
			var c = Box(option + " option", 0, y, 4, 1).AddComponent<MenuColliders>();
			c.exitOrStart = option; c.menu = menu;
		}
		Music("menu music");
	}

	/// <summary>
	/// Each call makes a new Music object; a level load removes the previous one unless it has been
	/// kept.
	/// </summary>
	public static void Music(string clip) => Make("Music", 0, 0).AddComponent<BGSound>().bGSound = Clip(clip);

	// A floor, a low wall to hop, a ladder up to a ledge with a door down to the exit.
	public static void Level1() {
		// The floor's top is at y 0 and it runs from x -10 to 30. The ledge spans x -0.95 to 7.9
		// and y 1.8 to 2.3, so the upper door at y 2.8 stands on it.
		Box("Floor", 10, -0.5f, 40, 1, Ground);
		Box("Low wall", -5, 0.25f, 0.5f, 0.5f, Ground);
		// The ladder is both tagged "Ladder" and on the Ladder layer, as a trigger from y 0 to
		// 1.9.
		Box("Ladder", -1, 0.95f, 0.5f, 1.9f, Ladder, true).tag = "Ladder";
		Box("Ledge", 3.475f, 2.05f, 8.85f, 0.5f, Ground);
		Doors(3, 2.8f, 12, 0.5f);
		// Level index 1 is CreditScreen, since AddLevels registers MainMenu, CreditScreen and
		// Level1 in that order.
		var exit = Box("Exit", 16, 0.5f, 0.5f, 1, 0, true).AddComponent<GotoLevelOnTrigger>();
		exit.levelToGoTo = 1;
		exit.animation = Make("Exit animation", 16, 0.5f);
		// Both parts of the exit animation start disabled.
		exit.animation.AddComponent<SpriteRenderer>().enabled = false;
		exit.animation.AddComponent<Animator>().enabled = false;
		Lemming(-8, 0.4f);
		Music("level music");
	}

	/// <summary>
	/// A level's index is its position in Engine.levels, so LoadLevel(2) builds Level1.
	/// </summary>
	public static void AddLevels() {
		Engine.levels.Add(("MainMenu", MainMenu));
		// The credit screen holds only a camera.
		Engine.levels.Add(("CreditScreen", () => Make("Main Camera", 0, 0).AddComponent<Camera>()));
		Engine.levels.Add(("Level1", Level1));
	}

	/// <summary>
	/// LoadLevel only marks the level as pending; the first Frame builds it at the end of that
	/// frame.
	/// </summary>
	static void Main() {
		AddLevels();
		Application.LoadLevel(0);
		Engine.Frame();
		// The loop stops at the end of input or once Application.Quit has set Engine.quit.
		for (string line; !Engine.quit && (line = Console.ReadLine()) != null;) {
			var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			// Pressed names are cleared at the end of every Frame, so a press counts only for the
			// next frame that runs.
			if (w[0] == "press") Input.pressed.Add(w[1]);
			else if (w[0] == "click") Input.pressed.Add("mouse 0");
			else if (w[0] == "axis") Input.axes[string.Join(" ", w[1..^1])] = float.Parse(w[^1]);
			else if (w[0] == "mouse") Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
			else if (int.TryParse(w[0], out int frames)) for (; frames > 0 && !Engine.quit; frames--) Engine.Frame();
			// The status line is printed after every command; a missing or destroyed Player is
			// false, so the position part is left out.
			var player = GameObject.FindGameObjectsWithTag("Player").FirstOrDefault();
			Console.WriteLine("> level " + Application.loadedLevel + " " + Application.loadedLevelName + (player ? ", Player at " + player.transform.position : ""));
		}
	}
}
