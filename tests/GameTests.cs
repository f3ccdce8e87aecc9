/*
 * Each test gets a fresh scene from Scene.Build, as xUnit makes a new instance of the class per
 * test, then one frame so Start has run; Build's reset clears the static Engine and Input state
 * left by the test before. Helpers set Input as a player would and step whole frames, read what
 * OnGUI drew from Engine.drawn by texture name or label text, and aim clicks by projecting objects
 * through the main camera.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Each test builds the example's scene and plays it through the stand-in's frame step, as a player would.
public class GameTests {
	readonly bowlingRoutine game = Scene.Build();

	public GameTests() { Frames(1); }

	static void Frames(int n) { for (var i = 0; i < n; i++) Engine.Frame(); }
	/// <summary>
	/// Truncates: Wait(8) runs 400 frames.
	/// </summary>
	static void Wait(float seconds) { Frames((int)(seconds / Engine.step)); }
	static GameObject Ball { get { return GameObject.Find("bowlingBall"); } }
	static Vector3 OnScreen(GameObject g) { return Camera.main.WorldToScreenPoint(g.transform.position); }
	static Vector3 Part(GameObject zombie, string part) { return OnScreen(GameObject.Find(zombie.name + "/" + part)); }
	/// <summary>
	/// Near the top middle of the 800 by 350 screen; the tests treat a click there as hitting
	/// nothing.
	/// </summary>
	static readonly Vector3 sky = new Vector3(400, 340, 0);

	static void Move(float x, float y) {
		Input.mousePosition = new Vector3(x, y, 0);
		Frames(1);
	}

	/// <summary>
	/// buttonDown lasts one frame, as Engine.Frame clears it, while button stays true until
	/// Release.
	/// </summary>
	static void Press(Vector3 p) {
		Input.mousePosition = p;
		Input.button = Input.buttonDown = true;
		Frames(1);
	}

	static void Release() {
		Input.button = false;
		Input.buttonUp = true;
		Frames(1);
	}

	static void Click(Vector3 p) {
		Press(p);
		Release();
	}

	static void Hold(string key, int frames) {
		Input.keys.Add(key);
		Frames(frames);
		Input.keys.Clear();
	}

	static bool Drew(string what) { return Engine.drawn.Any(d => d.what == what); }
	static Rect Drawn(string what) { return Engine.drawn.First(d => d.what == what).where; }
	static float[] Levels() { return Engine.drawn.Where(d => d.what == "hookInfoLevel").Select(d => d.where.y).ToArray(); }
	static int Icons() { return Engine.drawn.Count(d => d.what == "pinCounterIcon"); }
	static SkinnedMeshRenderer Skin(GameObject g) { return (SkinnedMeshRenderer)g.GetComponentInChildren(typeof(SkinnedMeshRenderer)); }
	static bool Upright(GameObject g) { return Vector3.Angle(g.transform.up, Vector3.up) < 1; }

	// Tips the given pins over, as the physics would, and throws the ball straight, where it knocks pins 1 and 5.
	void Throw(params int[] pins) {
		// Pins are numbered from 1, and the 90-degree turn about x is the same tip Physics.Step
		// gives. Space sits in keysDown for one frame only.
		foreach (var n in pins) game.zombies[n - 1].transform.Rotate(90, 0, 0);
		Input.keysDown.Add(KeyCode.Space);
		Frames(1);
	}

	void Roll(params int[] pins) {
		Throw(pins);
		Wait(8);
	}

	[Fact]
	public void StartRacksTenZombiesWithSkinsOfTheirOwn() {
		Assert.Equal(Enumerable.Range(1, 10).Select(n => "ZombiePin" + n), game.zombies.Select(z => z.name));
		Assert.Equal("(2.31, 0.00, -4.00)", game.zombies[1].transform.position.ToString());
		Assert.Equal("(-6.94, 0.00, -12.00)", game.zombies[9].transform.position.ToString());
		Assert.Equal("(0.00, 0.86, 103.00)", Ball.transform.position.ToString());
		Assert.Equal(75, GameObject.Find("arrow(Clone)").transform.position.z);
		Assert.Equal("(0.00, 4.70, 113.00)", Camera.main.transform.position.ToString());
		Assert.All(game.zombies, z => Assert.True(z.animation["Idle1"].enabled || z.animation["Idle2"].enabled));
		Assert.Equal(10, Icons());
		Assert.True(Drew("pinCountBg") && Drew("ammoCountIcon") && Drew("5") && Drew("guiBg") && Drew("hookGrip"));
		Assert.Contains("ambientZombie", Engine.sounds);
		// Five racks: the constructor's, then four from fresh builds, each given a frame so Start
		// has run; each Build resets the engine, so every rack replaces the last.
		for (var rack = 0; rack < 5; rack++) {
			var zombies = rack == 0 ? game.zombies : Scene.Build().zombies;
			Frames(1);
			foreach (var sex in zombies.GroupBy(z => z.tag)) {
				var skins = sex.Select(z => Skin(z).material.mainTexture.name).ToList();
				// Scene gives the pins no texture, so these skins are set while the game runs;
				// each must carry its sex's prefix and none may repeat within a sex.
				Assert.All(skins, s => Assert.StartsWith(sex.Key == "zombieFemale" ? "zomb-f_" : "zomb-m_", s));
				Assert.Equal(skins.Count, skins.Distinct().Count());
			}
		}
	}

	[Fact]
	public void HookKeysMoveTheGripAndShowTheHook() {
		Hold("w", 8);
		Assert.Equal(new Rect(31, 280, 38, 38), Drawn("hookGrip"));
		Hold("a", 8);
		Assert.True(Drew("hookInfoLeft"));
		Assert.Equal(new Rect(30, 280, 38, 38), Drawn("hookGrip"));
		Hold("d", 16);
		Assert.True(Drew("hookInfoRight"));
		Hold("x", 1);
		Assert.Equal(new Rect(31, 281, 38, 38), Drawn("hookGrip"));
		Assert.False(Drew("hookInfoLeft") || Drew("hookInfoRight"));
	}

	[Fact]
	public void TheHookIsClampedToItsPanelAndItsBarsShowTheGrip() {
		Hold("w", 300);
		Hold("a", 300);
		// The grip stops at x 3 to 59 and y 253 to 309 however long keys are held; the second
		// level bar's y goes from 255 at the top-left stop to 340 at the bottom-right, while the
		// first stays 255.
		Assert.Equal(new Rect(3, 253, 38, 38), Drawn("hookGrip"));
		Assert.Equal(new[] { 255f, 255f }, Levels());
		Hold("s", 600);
		Hold("d", 600);
		Assert.Equal(new Rect(59, 309, 38, 38), Drawn("hookGrip"));
		Assert.Equal(new[] { 255f, 340f }, Levels());
	}

	[Fact]
	public void DraggingTheBallAimsItAndTheArrow() {
		var ball = OnScreen(Ball);
		Press(ball);
		// The camera faces -z, so moving the pointer left on screen moves the ball toward +x: at
		// screen x 290 the ball is at x 2, at x 0 it is at 6.6.
		Move(290, ball.y);
		Assert.Equal(2, Ball.transform.position.x, 3);
		Assert.Equal(2, GameObject.Find("arrow(Clone)").transform.position.x, 3);
		Assert.True(Drew("hand"));
		Move(0, ball.y);
		Assert.Equal(6.6f, Ball.transform.position.x, 3);
		Release();
		Move(400, ball.y);
		Assert.False(Drew("hand"));
		// A press off the ball starts no drag, so moving afterwards leaves x at 6.6.
		Press(new Vector3(600, ball.y, 0));
		Move(400, ball.y);
		Assert.Equal(6.6f, Ball.transform.position.x, 3);
	}

	[Fact]
	public void ADragEndsWhenThePointerMeetsNothing() {
		var ball = OnScreen(Ball);
		Press(ball);
		// The pointer at sky hits no collider and ends the drag, so returning to 290 no longer
		// moves the ball.
		Move(sky.x, sky.y);
		Move(290, ball.y);
		Assert.Equal(0, Ball.transform.position.x, 3);
		Assert.False(Drew("hand"));
	}

	[Fact]
	public void SpaceThrowsTheBallAndTheCameraFollows() {
		Throw();
		Assert.Contains("bowlSound", Engine.sounds);
		Assert.Null(GameObject.Find("arrow(Clone)"));
		Frames(10);
		Throw();
		// The second Space, mid-roll, played no second bowlSound.
		Assert.Single(Engine.sounds, "bowlSound");
		Assert.InRange(Ball.transform.position.z, 50, 102);
		Wait(2);
		Assert.Equal(10, Camera.main.transform.position.z, 3);
	}

	[Fact]
	public void TheHookPushesTheBallOnlyPastTheGripHeight() {
		Hold("a", 100);
		Throw();
		// With the grip held left, x stays exactly 0 until the ball passes below z 50, and only
		// some frames later is it positive.
		for (; Ball.transform.position.z >= 50; Frames(1)) Assert.Equal(0, Ball.transform.position.x);
		Frames(5);
		Assert.True(Ball.transform.position.x > 0);
	}

	[Fact]
	public void AKnockedPinBecomesItsRagdollInItsPose() {
		var pin = game.zombies[0];
		Throw();
		Wait(2.5f);
		Assert.False(pin);
		var ragdoll = game.zombies[0];
		Assert.Equal("zombieFallenRagdoll0", ragdoll.name);
		Assert.Equal(Skin(pin).material.mainTexture, Skin(ragdoll).material.mainTexture);
		Assert.True(Vector3.Angle(Skin(pin).bones[1].up, Skin(ragdoll).bones[1].up) < 0.1f);
		Assert.Contains(Engine.sounds, s => s.StartsWith("ballHit0"));
		// Eight icons remain: the straight ball knocked pins 1 and 5.
		Assert.Equal(8, Icons());
	}

	[Fact]
	public void TenDownOnTheFirstRollIsAStrike() {
		Roll(1, 2, 3, 4, 5, 6, 7, 8, 9, 10);
		Assert.True(Drew("overMsgStrike"));
		Assert.Contains("clapStrike", Engine.sounds);
	}

	[Fact]
	public void TenDownOverTwoRollsIsASpare() {
		Roll();
		// The first roll knocks only pins 1 and 5; tipping the other eight brings all ten down
		// over two rolls.
		Roll(2, 3, 4, 6, 7, 8, 9, 10);
		Assert.True(Drew("overMsgSpare"));
		Assert.Contains("clapSpare", Engine.sounds);
	}

	[Fact]
	public void TheSecondRackKeepsStandingSlotsAndSettlesAtTheFrontStandingPin() {
		var second = game.zombies[1];
		Roll();
		Assert.Same(second, game.zombies[1]);
		Assert.Equal("(2.31, 0.00, -4.00)", second.transform.position.ToString());
		Assert.True(Upright(second));
		Assert.Equal("zombieFallenRagdoll1", game.zombies[0].name);
		Assert.False(game.zombies[4].active);
		// Pin 2 stands at z -4; the ball is put just short of it, then past it, and shooting mode
		// is asserted off after the first wait and on after the second.
		Ball.transform.position = new Vector3(0, 0.855f, -2);
		Wait(7);
		Assert.False(game.inShootingMode);
		Ball.transform.position = new Vector3(0, 0.855f, -5);
		Wait(6.5f);
		Assert.True(game.inShootingMode);
	}

	[Fact]
	public void StandingZombiesWalkAtThePlayerAfterTheSecondRoll() {
		Roll();
		Roll();
		Assert.Contains("walkZombie", Engine.sounds);
		var z = game.zombies[1].transform.position.z;
		Frames(10);
		Assert.True(game.zombies[1].transform.position.z > z);
		Move(300, 200);
		// The reticle is 32 pixels square and centred on the pointer: x 300 - 16 = 284, and y 350
		// - 200 - 16 = 134 once flipped to GUI rows.
		Assert.Equal(new Rect(284, 134, 32, 32), Drawn("reticle"));
	}

	[Fact]
	public void ShotsHitBodiesSidesAndHeadsOrMiss() {
		Roll();
		Roll();
		var head = game.zombies[2];
		Click(Part(game.zombies[1], "body"));
		Assert.Contains("bodyShot", Engine.sounds);
		Assert.True(game.zombies[1].animation["Hit2"].enabled);
		Click(Part(game.zombies[5], "left"));
		Assert.True(game.zombies[5].animation["Hit1"].enabled);
		Click(Part(head, "head"));
		Assert.Contains(Engine.sounds, s => s.StartsWith("headShot0"));
		Assert.False(head);
		Assert.Equal("headShotZombie", game.zombies[2].name);
		Wait(2.6f);
		Assert.Equal("zombieFallenRagdoll", game.zombies[2].name);
		Click(sky);
		Assert.Contains("gunShot", Engine.sounds);
		// Four shots were fired (body, side, head and miss), leaving one of the five a new game
		// starts with.
		Assert.Equal(1, game.shootsRemaining);
	}

	[Fact]
	public void WithNoShotsLeftZombiesWalkThreeTimesAsFast() {
		Roll();
		Roll();
		var walker = game.zombies[1].transform;
		var z = walker.position.z;
		Frames(1);
		var pace = walker.position.z - z;
		for (var i = 0; i < 6; i++) Click(sky);
		Assert.Equal(0, game.shootsRemaining);
		// Six clicks but five gunShot sounds: the sixth, with no shots left, plays none.
		Assert.Equal(5, Engine.sounds.Count(s => s == "gunShot"));
		z = walker.position.z;
		Frames(1);
		Assert.Equal(3 * pace, walker.position.z - z, 4);
	}

	[Fact]
	public void TheRoundIsOverWhenEveryZombieIsDown() {
		Roll();
		// Pins 1 and 5 went down to the first roll and seven more are tipped here, so pin 8 alone
		// stands until its head shot.
		Roll(2, 3, 4, 6, 7, 9, 10);
		Click(Part(game.zombies[7], "head"));
		Wait(3);
		Assert.True(Drew("overMsgBg"));
		Assert.Equal("ambientZombie", Engine.sounds.Last());
	}

	[Fact]
	public void AZombieThatReachesThePlayerEatsThem() {
		Roll();
		Roll();
		Wait(20);
		Assert.True(Drew("overMsgZombieChow"));
		Assert.Contains(game.zombies, z => z.animation && (z.animation["Attack1"].enabled || z.animation["Attack2"].enabled));
	}

	[Fact]
	public void PlayAgainStartsANewGameAndNoDragBeforeIt() {
		Roll(1, 2, 3, 4, 5, 6, 7, 8, 9, 10);
		Ball.rigidbody.Sleep();
		Ball.transform.position = new Vector3(0, 0.855f, -10);
		var ball = OnScreen(Ball);
		Press(ball);
		Move(290, ball.y);
		Release();
		Assert.Equal(0, Ball.transform.position.x);
		// Screen y 33 is GUI row 317, near the bottom of the 350-pixel screen.
		Click(new Vector3(400, 33, 0));
		Assert.Equal(Enumerable.Range(1, 10).Select(n => "ZombiePin" + n), game.zombies.Select(z => z.name));
		Assert.All(game.zombies, z => Assert.True(z && Upright(z)));
		Assert.Equal(5, game.shootsRemaining);
		Assert.True(game.playSounds && game.inBowlingMode);
		Assert.Equal(103, Ball.transform.position.z);
		Assert.Equal(10, Icons());
	}
}
