/*
 * Tests in-level objects: enemies that walk, fall, turn at a switch and kill the player; an anvil
 * released by a trigger; paired doors with a re-use delay; door-number textures; the blip that
 * swaps ladders and mirrors objects; question-mark icons; and a delayed sound. Most tests lay a
 * floor on the ground layer and place a lemming that walks toward positive x. They then advance
 * frames until an expected position, flag or printed sound appears.
 */
using UnityEngine;
using Xunit;
using static Program;

public class WorldTests : Scene {
	[Fact]
	public void EnemyWalksFallsTurnsAtASwitchAndKillsThePlayer() {
		// Builds an enemy with gravity off and two sensor children just below its lower left and
		// right corners.
		Enemy Enemy(float x, float y) {
			var g = Box("Enemy", x, y, 0.5f, 0.8f, 0, true);
			g.tag = "Enemy";
			g.AddComponent<Rigidbody2D>().gravityScale = 0;
			var e = g.AddComponent<Enemy>();
			e.groundSensorRight = Make("right", 0.2f, -0.45f, g.transform).transform;
			e.groundSensorLeft = Make("left", -0.2f, -0.45f, g.transform).transform;
			return e;
		}
		Enemy walker = null, faller = null;
		Level(() => {
			Box("Floor", 0, -0.5f, 20, 1, Ground);
			Box("Switch", 3, 0.5f, 0.5f, 1, 0, true).AddComponent<EnemySwitch>();
			walker = Enemy(0, 0.4f);
			// At x 20 the faller is beyond the floor's span of -10 to 10, so the test expects its
			// gravity scale to become 1 and the faller to drop.
			faller = Enemy(20, 3);
			Lemming(-4, 0.4f);
		});
		Run(0.5f);
		Assert.True(walker.transform.position.x > 0);
		// While walking on the floor, the walker keeps its starting height of 0.4.
		Assert.Equal(0.4f, walker.transform.position.y, 3);
		Assert.Equal(1, faller.rigidbody2D.gravityScale);
		Assert.True(faller.transform.position.y < 3);
		// The switch at x 3 turns the walker left, and its x velocity reads 0 at that moment.
		Assert.True(Until(() => walker.currentDirection == GD.Direction.Left));
		Assert.Equal(0, walker.rigidbody2D.velocity.x);
		// Walking left, the walker meets the lemming coming from x -4. The death sound plays once
		// and the lemming is made kinematic.
		Assert.True(Until(() => Count("sound death") == 1));
		Assert.True(TheLemming.rigidbody2D.isKinematic);
	}

	[Fact]
	public void AnvilFallsWhenThePlayerEntersItsTriggerWhichGoes() {
		Box("Floor", 0, -0.5f, 20, 1, Ground);
		var anvil = Make("Anvil", 2, 4);
		anvil.AddComponent<Rigidbody2D>().isKinematic = true;
		var trigger = Box("Anvil trigger", 2, 0.5f, 0.5f, 1, 0, true);
		trigger.AddComponent<AnvilTrigger>().anvilToActivate = anvil.transform;
		Lemming(0, 0.4f);
		Run(0.5f);
		// The anvil holds at y 4 until the lemming reaches the trigger at x 2. The trigger object
		// is then destroyed and the anvil falls.
		Assert.Equal(4, anvil.transform.position.y);
		Assert.True(Until(() => !trigger));
		Run(0.2f);
		Assert.True(anvil.transform.position.y < 4);
	}

	[Fact]
	public void DoorSendsThePlayerToTheOtherDoorAndNotBack() {
		Box("Floor", 0, -0.5f, 40, 1, Ground);
		Doors(2, 0.5f, 10, 0.5f);
		var l = Lemming(0, 0.4f);
		// The lemming enters the door at x 2 and comes out past x 9, and only one teleport sound
		// follows, so the second door does not send it back.
		Assert.True(Until(() => l.transform.position.x > 9));
		Run(0.5f);
		Assert.Equal(1, Count("sound doorTp"));
		Assert.True(l.transform.position.x > 10);
	}

	[Fact]
	public void DoorWorksAgainOnceItsDelayHasRun() {
		Box("Floor", 0, -0.5f, 40, 1, Ground);
		// The wall at x 12 stands beyond the second door. The test expects a second teleport, with
		// the lemming ending at x 2.
		Box("Wall", 12, 1, 0.5f, 2, Ground);
		Doors(2, 0.5f, 10, 0.5f);
		var l = Lemming(0, 0.4f);
		Assert.True(Until(() => Count("sound doorTp") == 2));
		Assert.Equal(2, l.transform.position.x);
	}

	/// <summary>
	/// 0 shows number1 and 7 shows number4: values outside one to four are clamped.
	/// </summary>
	[Theory, InlineData(3, "number3"), InlineData(0, "number1"), InlineData(7, "number4")]
	public void DoorNumberShowsItsNumberClampedToOneToFour(int doorNumber, string shown) {
		var g = Make("Door number", 0, 0);
		g.AddComponent<SpriteRenderer>();
		var d = g.AddComponent<DoorNumber>();
		d.number1 = Texture("number1"); d.number2 = Texture("number2"); d.number3 = Texture("number3"); d.number4 = Texture("number4");
		d.doorNumber = doorNumber;
		Engine.Frame();
		Assert.Equal(shown, d.renderer.material.mainTexture.name);
	}

	[Fact]
	public void BlipSwapsLaddersMirrorsThePlayerAndGoesAfterItsTime() {
		var near = Make("Near ladder", 0.5f, 0);
		near.tag = "Ladder";
		near.AddComponent<Ladder>().targetPoint = Make("Target", 1.5f, 0).transform;
		// The blip's circle has radius 1 at the origin. The near ladder sits inside it, and the
		// tall ladder's lower edge at y 0.9 just reaches into it.
		var entering = Box("Entering ladder", 0, 2.5f, 0.2f, 3.2f);
		entering.tag = "Ladder";
		entering.AddComponent<Ladder>().targetPoint = Make("Target", 8, 0).transform;
		var player = Player(0.5f, 0.5f);
		var blip = Blip();
		blip.SetActive(false);
		Engine.Frame();
		blip.SetActive(true);
		Engine.Frame();
		Assert.True(blip.GetComponent<Animator>().GetBool("TriggerBlip"));
		// Each ladder moves to its target point's x. The player at (0.5, 0.5) is mirrored through
		// the origin to (-0.5, -0.5), and the first activation prints no drawBlip sound.
		Assert.Equal(1.5f, near.transform.position.x);
		Assert.Equal(8, entering.transform.position.x);
		Assert.Equal(-0.5f, player.transform.position.x, 4);
		Assert.Equal(-0.5f, player.transform.position.y, 4);
		Assert.Equal(0, Count("sound drawBlip"));
		// After destroyOn's 0.5 s the blip deactivates. Re-enabling it plays drawBlip once and
		// returns the near ladder to x 0.5.
		Run(0.5f);
		Assert.False(blip.activeSelf);
		blip.SetActive(true);
		Assert.Equal(1, Count("sound drawBlip"));
		Assert.Equal(0.5f, near.transform.position.x);
	}

	[Fact]
	public void BlipLeavesAnObjectWhoseMirrorPointIsTaken() {
		var player = Player(0.5f, 0.5f);
		// The rock fills the player's mirror point at (-0.5, -0.5), so the player stays at x 0.5.
		Box("Rock", -0.5f, -0.5f, 0.5f, 0.5f);
		Blip();
		Engine.Frame();
		Assert.Equal(0.5f, player.transform.position.x);
	}

	[Fact]
	public void QuestionMarkAnimatesAtStartOrWhenThePlayerTouchesItsNode() {
		Box("Floor", 0, -0.5f, 20, 1, Ground);
		// The auto icon at x -5 is away from the lemming. Its node is gone within 0.1 s and the
		// icon itself after another 0.5 s.
		var auto = Icon(-5, true);
		auto.lifeTime = 0.5f;
		var touched = Icon(2, false);
		Lemming(0, 0.4f);
		Engine.Frame();
		Assert.True(auto.animation.GetComponent<Animator>().enabled);
		Assert.False(touched.animation.GetComponent<SpriteRenderer>().enabled);
		Run(0.1f);
		Assert.False(auto.node);
		Run(0.5f);
		Assert.False(auto);
		// The other icon at x 2 shows its sprite once the lemming walks into its node.
		Assert.True(Until(() => touched.animation.GetComponent<SpriteRenderer>().enabled));
	}

	[Fact]
	public void QuestionMarkWithoutALifeTimeStays() {
		var icon = Icon(0, true);
		// A lifeTime of 0 keeps the icon alive after 4 s.
		icon.lifeTime = 0;
		Run(4);
		Assert.True(icon);
	}

	[Fact]
	public void SoundWaitPlaysItsSoundOnceAfterItsWait() {
		var s = Make("Sound", 0, 0).AddComponent<SoundWait>();
		s.waitTime = 0.5f; s.sound = Clip("later");
		// The sound is not printed after 0.45 s, and is printed exactly once after 2 s more.
		Run(0.45f);
		Assert.Equal(0, Count("sound later"));
		Run(2);
		Assert.Equal(1, Count("sound later"));
	}
}
