/*
 * Gives every test class a shared base. The constructor resets the engine and redirects console
 * output into a buffer, so each test reads only the lines printed since it began. Helpers drive
 * frames for a fixed span of simulated time or until a condition holds. Other helpers build common
 * objects: a kinematic player, a blip trigger, and a question-mark icon with a hidden animation
 * child and a trigger node. Tests run one at a time because the engine and the console are shared
 * by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine is static, as Unity's is: each test starts from an empty scene and reads what the
// stand-in prints.
public abstract class Scene {
	readonly StringWriter printed = new StringWriter();
	protected Scene() { Engine.Reset(); Console.SetOut(printed); }
	/// <summary>
	/// Matches whole printed lines after trimming, so text that only appears inside a longer line
	/// is not counted.
	/// </summary>
	protected int Count(string line) => printed.ToString().Split('\n').Count(l => l.Trim() == line);
	protected static void Run(float seconds) { for (float t = 0.001f; t < seconds; t += Time.deltaTime) Engine.Frame(); }
	protected static bool Until(Func<bool> done, float seconds = 20) {
		for (float t = 0; t < seconds && !done(); t += Time.deltaTime) Engine.Frame();
		// Checks done() once more after the loop, so a condition first met on the last frame still
		// counts; false means it never held in time.
		return done();
	}
	// The scene is level 0, so that a reload builds it again.
	protected static void Level(Action build) { Engine.levels.Add(("Test", build)); Application.LoadLevel(0); Engine.Frame(); }
	protected static LemmingII TheLemming => UnityEngine.Object.FindObjectsOfType<LemmingII>()[0];

	protected static GameObject Player(float x, float y) {
		var g = Box("Player", x, y, 0.2f, 0.2f);
		g.tag = "Player";
		g.AddComponent<Rigidbody2D>().isKinematic = true;
		return g;
	}

	protected static GameObject Blip() {
		var g = Make("Blip", 0, 0);
		g.layer = LayerMask.NameToLayer("Ignore Raycast");
		var circle = g.AddComponent<CircleCollider2D>();
		circle.radius = 1; circle.isTrigger = true;
		g.AddComponent<Rigidbody2D>().isKinematic = true;
		g.AddComponent<Animator>();
		var blip = g.AddComponent<Blip>();
		blip.blipTeleport = Clip("blipTeleport"); blip.drawBlip = Clip("drawBlip"); blip.destroyOn = 0.5f;
		return g;
	}

	protected static ICON_QuestionMark Icon(float x, bool autoStart) {
		var icon = Make("Icon", x, 1).AddComponent<ICON_QuestionMark>();
		icon.autoStart = autoStart;
		icon.animation = Make("Animation", 0, 0, icon.transform);
		icon.animation.AddComponent<SpriteRenderer>().enabled = false;
		icon.animation.AddComponent<Animator>().enabled = false;
		icon.node = Make("Node", 0, -0.5f, icon.transform);
		icon.node.AddComponent<BoxCollider2D>().isTrigger = true;
		icon.node.AddComponent<Node_QuestionMark>();
		return icon;
	}
}
