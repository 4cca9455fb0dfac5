/*
 * These tests build scenes with Program's helpers, run the game's scripts frame by frame on the
 * engine in stubs, and check what results: positions, facing, gravity and kinematic settings,
 * animator flags, the loaded level and the printed sound and load lines. Some tests place boxes by
 * hand, while others use Level1 or AddLevels.
 */
using UnityEngine;
using Xunit;
using static Program;

public class LemmingTests : Scene {
	[Fact]
	public void LemmingWaitsThenWalksHopsALowWallAndTurnsAtAHighOne() {
		// The low wall's top is at 0.5 and the high wall's top is at 2, both measured from the
		// floor's top at 0.
		Box("Floor", 0, -0.5f, 40, 1, Ground);
		Box("Low wall", 2, 0.25f, 0.5f, 0.5f, Ground);
		Box("High wall", 6, 1, 0.5f, 2, Ground);
		var l = Lemming(0, 0.4f);
		// Lemming sets walkDelayTime to 0.5, which is longer than this 0.4 s run.
		Run(0.4f);
		Assert.Equal(0, l.transform.position.x);
		Assert.True(Until(() => l.spriteObject.GetComponent<Animator>().GetBool("TriggerHop")));
		Assert.True(Until(() => l.rigidbody2D.gravityScale == l.defaultGravity));
		Assert.True(Until(() => l.currentDirection == GD.Direction.Left));
		// 2.25 is the low wall's right edge (2 + 0.25), so the lemming has crossed it.
		Assert.True(l.transform.position.x > 2.25f);
		Assert.Equal(0, l.rigidbody2D.gravityScale);
		// When it faces left, the sprite is mirrored by a negative x scale.
		Assert.Equal(-1, l.spriteObject.localScale.x);
	}

	[Fact]
	public void LemmingClimbsTheLadderAndWalksOnAtTheTop() {
		Level1();
		var l = TheLemming;
		// In Level1 the lemming starts at x -8 and the ladder stands at x -1.
		Assert.True(Until(() => l.currentDirection == GD.Direction.Up));
		float x = l.transform.position.x;
		Run(0.5f);
		Assert.Equal(x, l.transform.position.x);
		Assert.True(Until(() => l.currentDirection == GD.Direction.Right));
		// Standing on the ledge, whose top is at 2.3, puts the centre at 2.7, which is above 2.65.
		Assert.True(Until(() => l.transform.position.y > 2.65f && l.rigidbody2D.gravityScale == 0));
	}

	[Fact]
	public void LemmingClimbsDownALadderAndTakesNoLadderForAWhileAfter() {
		Box("Floor", 0, -0.5f, 20, 1, Ground);
		Box("Ledge", -2.5f, 1.75f, 5, 0.5f, Ground);
		// The ledge spans x -5 to 0 with its top at 2.0, so the lemming at y 2.4 stands on it. The
		// ladder runs from y 0 to 1.95 just to the right of the ledge.
		Box("Ladder", 0.55f, 0.975f, 0.5f, 1.95f, Program.Ladder, true);
		var l = Lemming(-1, 2.4f);
		Assert.True(Until(() => l.currentDirection == GD.Direction.Down));
		Assert.True(Until(() => l.currentDirection == GD.Direction.Right));
		// Standing on the floor puts the centre at 0.4, so a value below 0.6 means the climb down
		// has ended.
		Assert.True(l.transform.position.y < 0.6f);
		Run(0.26f);
		Assert.Equal(GD.Direction.Right, l.currentDirection);
		Assert.True(Until(() => l.currentDirection == GD.Direction.Up, 0.1f));
	}

	[Fact]
	public void RReloadsTheLevelAndEscapeLoadsTheMenu() {
		AddLevels();
		// Index 2 is Level1.
		Application.LoadLevel(2);
		Run(0.1f);
		var first = TheLemming;
		Input.pressed.Add("r");
		Run(2.1f);
		Assert.Equal(2, Application.loadedLevel);
		// The first lemming was destroyed by the reload, so it is now false.
		Assert.False(first);
		Assert.False(AutoFade.Fading);
		Input.pressed.Add("Escape");
		Run(1.1f);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void EscapeIsIgnoredWhileAFadeRuns() {
		AddLevels();
		Application.LoadLevel(2);
		Run(0.1f);
		Input.pressed.Add("r");
		Run(0.5f);
		// This arrives 0.5 s into the fade started by "r".
		Input.pressed.Add("Escape");
		Run(2);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void HazardKillsThePlayerWhoFreezesAndTheLevelReloads() {
		Level(() => {
			Box("Floor", 0, -0.5f, 20, 1, Ground);
			// The spikes are a trigger box on layer 0, one unit to the lemming's right.
			Box("Spikes", 1, 0.25f, 0.5f, 0.5f, 0, true).AddComponent<JustKillPlayer>();
			Lemming(0, 0.4f);
		});
		var l = TheLemming;
		Assert.True(Until(() => Count("sound death") == 1));
		Assert.True(l.rigidbody2D.isKinematic);
		Run(1.1f);
		// There are two such lines: one for the load that built the scene and one for the reload
		// after the death.
		Assert.Equal(2, Count("loaded level 0 Test"));
	}

	[Fact]
	public void DyingTwicePlaysTheSoundOnceAndEachDeathAsksForTheReload() {
		Level(() => Lemming(0, 0.4f));
		TheLemming.Die();
		Run(0.5f);
		TheLemming.Die();
		Run(0.9f);
		// The second death, 0.5 s after the first, plays no sound.
		Assert.Equal(1, Count("sound death"));
		Assert.Equal(1, Count("loaded level 0 Test"));
		Run(0.2f);
		// The second death's reload shows up only after the extra 0.2 s.
		Assert.Equal(2, Count("loaded level 0 Test"));
	}

	[Fact]
	public void LemmingAIFollowsWhatItsFrontCheckTouches() {
		// The front check is an empty child 0.5 to the right. Each block is a trigger box placed
		// on that point and tagged with its own name.
		Rigidbody2D Ai(float x, string block) {
			var g = Make("AI", x, 0);
			var body = g.AddComponent<Rigidbody2D>();
			body.gravityScale = 0;
			g.AddComponent<LemmingAIScript>();
			Make("frontCheck", 0.5f, 0, g.transform);
			if (block != null) Box(block, x + 0.5f, 0, 0.2f, 0.2f, 0, true).tag = block;
			return body;
		}
		Rigidbody2D free = Ai(0, null), turn = Ai(10, "block"), jump = Ai(20, "jumpBlock"), climb = Ai(30, "ladderBlock"), top = Ai(40, "topLadder");
		// The free AI still walks right with scale 1, so a collider on the Ground layer at its
		// front check has no effect.
		Box("Other layer", 0.5f, 0, 0.2f, 0.2f, Ground, true).tag = "block";
		// One frame is enough for every AI to react.
		Engine.Frame();
		Assert.Equal(3, free.velocity.x);
		Assert.Equal(1, free.transform.localScale.x);
		Assert.Equal(-1, turn.transform.localScale.x);
		Assert.True(jump.velocity.y > 0.9f);
		Assert.Equal(-0.05f, climb.gravityScale);
		Assert.Equal(0, climb.velocity.x);
		Assert.True(climb.transform.position.y > 0.01f);
		Assert.Equal(1, top.gravityScale);
	}
}
