/*
 * Runs a zombie bowling game in Unity. The player drags the ball sideways, sets a hook grip and
 * presses Space to roll, and after a second roll any zombie pins still standing start walking and
 * must be shot. Update reads keys and the mouse, LateUpdate moves the ball and camera and decides
 * what follows each roll, and FixedUpdate applies the hook. OnGUI draws the panels, pin counter,
 * end messages, reticle and ammo. Pins live in the ten-slot zombies array, where a name containing
 * "zombieFallenRagdoll" marks a pin as down. setForBowl builds or re-racks the pins, and playAgain
 * resets state before calling it.
 */
using System;

[System.Serializable]
public class bowlingRoutine : UnityEngine.MonoBehaviour
{
	private UnityEngine.Camera cam;
	/// <summary>
	/// Roll number within the frame. setForBowl increments it before placing pins, so 1 means the
	/// first roll and 2 the second, and playAgain puts it back to 0.
	/// </summary>
	private int currRoll;
	private bool strike;
	private bool spare;
	/// <summary>
	/// Set when a frame ends (ten down on roll 1 or 2, all walkers down, or a zombie reaching the
	/// camera). It blocks grabbing the ball and switches OnGUI to the end message.
	/// </summary>
	private bool gameOver;
	public UnityEngine.Texture2D guiBg;
	public UnityEngine.Texture2D hand;
	public UnityEngine.Texture2D pinCounterIcon;
	public UnityEngine.Texture2D pinCountBg;
	public UnityEngine.Texture2D hookGrip;
	public UnityEngine.Texture2D hookInfoLeft;
	public UnityEngine.Texture2D hookInfoRight;
	public UnityEngine.Texture2D hookInfoLevel;
	public UnityEngine.Texture2D overMsgZombieChow;
	public UnityEngine.Texture2D overMsgStrike;
	public UnityEngine.Texture2D overMsgSpare;
	public UnityEngine.Texture2D overMsgBg;
	public UnityEngine.Texture2D playAgainOff;
	public UnityEngine.Texture2D playAgainOn;
	/// <summary>
	/// Shared by every raycast in Update and LateUpdate, and read only right after the raycast that
	/// filled it.
	/// </summary>
	public UnityEngine.RaycastHit rayHit;
	private UnityEngine.Ray ray;
	public UnityEngine.GameObject bowlingBallPrefab;
	public UnityEngine.GameObject arrowPrefab;
	public UnityEngine.Texture2D ballTexture;
	public bool inBowlingMode;
	private UnityEngine.GameObject bowlingBall;
	private UnityEngine.GameObject arrow;
	private bool canMoveBowlingBall;
	private int maxBallY;
	private UnityEngine.Vector3 positionBall;
	/// <summary>
	/// True during the six-second settle countdown after the ball reaches the front standing row.
	/// doSetPinTime holds the Time.time at which it started.
	/// </summary>
	private bool doSetPinWait;
	private float doSetPinTime;
	/// <summary>
	/// Screen position of the hook grip marker, kept in the box 3..59 by 253..309 with 31,281 as
	/// its centre. Update turns it into the two grip percentages.
	/// </summary>
	private float hookX;
	private float hookY;
	/// <summary>
	/// gripYPercent runs from 100 at the top of the box to 0 at the bottom, and gripXPercent from
	/// 100 at the left edge to -100 at the right.
	/// </summary>
	private float gripYPercent;
	private float gripXPercent;
	public UnityEngine.AudioClip ambientZombie;
	public UnityEngine.AudioClip walkZombie;
	public UnityEngine.AudioClip gunShot;
	public UnityEngine.AudioClip clapSpare;
	public UnityEngine.AudioClip clapStrike;
	public UnityEngine.AudioClip bowlSound;
	public UnityEngine.AudioClip ballHit00;
	public UnityEngine.AudioClip ballHit01;
	public UnityEngine.AudioClip ballHit02;
	public UnityEngine.AudioClip bodyShot;
	public UnityEngine.AudioClip headShot00;
	public UnityEngine.AudioClip headShot01;
	public UnityEngine.AudioClip headShot02;
	private UnityEngine.AudioClip gunSoundToPlay;
	public UnityEngine.AudioClip[] hitSounds;
	/// <summary>
	/// Filled in Start from the three head-shot clips, and one is picked at random on each head
	/// hit.
	/// </summary>
	private UnityEngine.AudioClip[] headShots;
	public bool playSounds;
	private bool muteButtonIsDown;
	public UnityEngine.GameObject zombiePinFemale1;
	public UnityEngine.GameObject zombiePinFemale2;
	public UnityEngine.GameObject zombiePinFemale3;
	public UnityEngine.GameObject zombiePinMale1;
	public UnityEngine.GameObject zombiePinMale2;
	public UnityEngine.GameObject zombiePinMale3;
	/// <summary>
	/// Pin n is kept at index n-1. Each slot holds either a live zombie pin or an inactive
	/// placeholder whose name marks the pin as down.
	/// </summary>
	public UnityEngine.GameObject[] zombies;
	public UnityEngine.Texture[] zombieFemaleTextures;
	public UnityEngine.Texture[] zombieMaleTextures;
	public int[] femaleTextureIndex;
	public int[] maleTextureIndex;
	/// <summary>
	/// Number of standing pins, recomputed each LateUpdate while shooting.
	/// </summary>
	public int numZombies;
	private UnityEngine.GameObject zombiePin;
	private UnityEngine.GameObject currZombie;
	/// <summary>
	/// Largest z among standing pin rows. The ball travels toward negative z, so the settle
	/// countdown starts once the ball's z is at or below this.
	/// </summary>
	private int zMostForward;
	public UnityEngine.Texture2D reticle;
	public UnityEngine.Texture2D ammoCountIcon;
	public int shootsRemaining;
	public bool inShootingMode;
	/// <summary>
	/// Set only when a walking zombie reaches the camera, and selects the matching end message.
	/// </summary>
	private bool zombieChow;
	/// <summary>
	/// Set whenever a new rack is built and cleared when the walk starts, so the walkers are sent
	/// doWalk once per rack.
	/// </summary>
	private bool doMakeWalkers;
	private bool didShooting;
	private bool drawReticle;
	private bool zHit;
	private bool zombieCanWalk;
	private UnityEngine.Rect reticlePos;
	public bool showDebug;
	public string debugText;
	public UnityEngine.GUIStyle ammoCountStyle;
	public UnityEngine.GUIStyle buttonStyle;

	/// <summary>
	/// Field defaults only. Start sets the per-game state, which Unity calls after construction.
	/// </summary>
	public bowlingRoutine()
	{
		this.strike = false;
		this.spare = false;
		this.gameOver = false;
		this.canMoveBowlingBall = false;
		this.maxBallY = 78;
		this.doSetPinWait = false;
		this.hitSounds = new UnityEngine.AudioClip[3];
		this.headShots = new UnityEngine.AudioClip[3];
		this.zombies = new UnityEngine.GameObject[10];
		this.zMostForward = 0;
		this.inShootingMode = false;
		this.doMakeWalkers = false;
		this.drawReticle = false;
		this.zHit = false;
		this.zombieCanWalk = true;
	}

	/// <summary>
	/// Caches the main camera, sets the same per-game state that playAgain sets, loads the zombie
	/// textures, fills the sound arrays and builds the first rack through setForBowl.
	/// </summary>
	public virtual void Start()
	{
		this.cam = UnityEngine.Camera.main;
		this.currRoll = 0;
		this.inBowlingMode = true;
		this.zombieChow = false;
		this.didShooting = false;
		this.gripYPercent = 0f;
		this.gripXPercent = 0f;
		this.shootsRemaining = 5;
		this.playSounds = true;
		this.audio.clip = this.ambientZombie;
		this.zombieFemaleTextures = new UnityEngine.Texture[10];
		// Loads ten textures each from paths built by appending the numbers 1 through 10.
		for (int num = 0; num < UnityScript.Lang.Extensions.get_length(this.zombieFemaleTextures); num++)
		{
			this.zombieFemaleTextures[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.zombieFemaleTextures, num)] = (UnityEngine.Texture)UnityEngine.Resources.Load(Boo.Lang.Runtime.RuntimeServices.op_Addition("zombieFemales/zomb-f_", num + 1), typeof(UnityEngine.Texture));
		}
		this.zombieMaleTextures = new UnityEngine.Texture[10];
		for (int num3 = 0; num3 < UnityScript.Lang.Extensions.get_length(this.zombieMaleTextures); num3++)
		{
			this.zombieMaleTextures[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.zombieMaleTextures, num3)] = (UnityEngine.Texture)UnityEngine.Resources.Load(Boo.Lang.Runtime.RuntimeServices.op_Addition("zombieMales/zomb-m_", num3 + 1), typeof(UnityEngine.Texture));
		}
		this.hitSounds[0] = this.ballHit00;
		this.hitSounds[1] = this.ballHit01;
		this.hitSounds[2] = this.ballHit02;
		this.headShots[0] = this.headShot00;
		this.headShots[1] = this.headShot01;
		this.headShots[2] = this.headShot02;
		this.setForBowl();
	}

	public virtual void Update()
	{
		if (!this.inShootingMode)
		{
			// Each held key moves the grip marker 0.125 pixels per frame, and x snaps it back to
			// the centre.
			if (UnityEngine.Input.GetKey("w"))
			{
				this.hookY -= 0.125f;
			}
			if (UnityEngine.Input.GetKey("s"))
			{
				this.hookY += 0.125f;
			}
			if (UnityEngine.Input.GetKey("a"))
			{
				this.hookX -= 0.125f;
			}
			if (UnityEngine.Input.GetKey("d"))
			{
				this.hookX += 0.125f;
			}
			if (UnityEngine.Input.GetKey("x"))
			{
				this.hookX = 31;
				this.hookY = 281;
			}
			// The clamps keep gripXPercent within -100..100 and gripYPercent within 0..100.
			this.hookX = UnityEngine.Mathf.Clamp(this.hookX, 3f, 59f);
			this.hookY = UnityEngine.Mathf.Clamp(this.hookY, 253f, 309f);
			// A drag starts only when the click ray hits an object named "bowlingBall", the name
			// setForBowl gives the spawned ball, and the game is not over. The cursor is hidden
			// because OnGUI draws the hand texture in its place.
			if (UnityEngine.Input.GetMouseButtonDown(0))
			{
				this.ray = this.cam.ScreenPointToRay(UnityEngine.Input.mousePosition);
				if (UnityEngine.Physics.Raycast(this.ray, out this.rayHit, 500f) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetProperty(this.rayHit.collider, "gameObject"), "name"), "bowlingBall") && !this.gameOver)
				{
					UnityEngine.Screen.showCursor = false;
					this.canMoveBowlingBall = true;
				}
			}
			// While dragging, the drag is dropped if the pointer no longer hits any collider
			// within 500 units.
			if (UnityEngine.Input.GetMouseButton(0) && this.canMoveBowlingBall)
			{
				this.ray = this.cam.ScreenPointToRay(UnityEngine.Input.mousePosition);
				if (!UnityEngine.Physics.Raycast(this.ray, out this.rayHit, 500f))
				{
					UnityEngine.Screen.showCursor = true;
					this.canMoveBowlingBall = false;
				}
			}
			if (UnityEngine.Input.GetMouseButtonUp(0))
			{
				UnityEngine.Screen.showCursor = true;
				this.canMoveBowlingBall = false;
			}
			// Space rolls with a fixed force of 3750. inBowlingMode is cleared by doSwipe, so each
			// rack position allows only one throw.
			if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Space) && this.inBowlingMode)
			{
				this.doSwipe(3750f);
			}
		}
		// Example: hookX 17 gives (28 - 14) * 100 / 28 = 50, and hookY 267 gives (56 - 14) * 100 /
		// 56 = 75.
		this.gripXPercent = (28f - (this.hookX - 3f)) * 100f / 28f;
		this.gripYPercent = (56f - (this.hookY - 253f)) * 100f / 56f;
		this.drawReticle = false;
		if (this.inShootingMode)
		{
			this.drawReticle = true;
		}
		// During a drag the cursor is left as the drag code set it. Otherwise it is shown unless
		// the reticle replaces it.
		if (!this.canMoveBowlingBall)
		{
			UnityEngine.Screen.showCursor = !this.drawReticle;
		}
	}

	public virtual void LateUpdate()
	{
		// Keeps background audio looping: when nothing is playing it restarts with the ambient
		// clip, or with the walking clip while shooting.
		if (this.playSounds && !this.audio.isPlaying)
		{
			this.audio.clip = ((!this.inShootingMode) ? this.ambientZombie : this.walkZombie);
			this.audio.Play();
		}
		if (this.canMoveBowlingBall)
		{
			// Maps the mouse offset from screen centre to a lane x at 55 pixels per unit, with the
			// sign flipped, and clamps it to ±6.6. Example: on an 800-wide screen a mouse x of 290
			// gives (400 - 290) / 55 = 2. The rotation is zeroed each frame while the ball is
			// dragged.
			float ballX = UnityEngine.Mathf.Clamp((UnityEngine.Screen.width / 2 - UnityEngine.Input.mousePosition.x) / 55f, -6.6f, 6.6f);
			UnityEngine.Vector3 position = this.bowlingBall.transform.position;
			position.x = ballX;
			this.bowlingBall.transform.position = position;
			this.bowlingBall.transform.eulerAngles = new UnityEngine.Vector3(0f, 0f, 0f);
			// The aiming arrow follows the ball's x while it exists.
			if (this.arrow != null)
			{
				UnityEngine.Vector3 arrowPosition = this.arrow.transform.position;
				arrowPosition.x = ballX;
				this.arrow.transform.position = arrowPosition;
			}
		}
		// Once the ball passes z 24, the camera moves 25.75 along its own z axis while its world z
		// is above 10. setForBowl puts it back at z 113.
		if (this.bowlingBall != null && this.bowlingBall.transform.position.z < 24f && !this.inShootingMode && this.cam.transform.position.z > 10f)
		{
			this.cam.transform.Translate(0f, 0f, 25.75f);
		}
		// Starts the settle countdown only once per roll, and not while shooting or after the game
		// ends.
		if (this.bowlingBall != null && this.bowlingBall.transform.position.z <= this.zMostForward && !this.doSetPinWait && !this.inShootingMode && !this.gameOver)
		{
			this.doSetPinTime = UnityEngine.Time.time;
			this.doSetPinWait = true;
		}
		// After six seconds, counts slots whose name marks the pin as down.
		if (this.doSetPinWait && UnityEngine.Time.time - this.doSetPinTime > 6f)
		{
			this.doSetPinWait = false;
			this.strike = false;
			this.spare = false;
			int fallenCount = 0;
			for (int num3 = 0; num3 < UnityScript.Lang.Extensions.get_length(this.zombies); num3++)
			{
				if (this.zombies[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.zombies, num3)].name.IndexOf("zombieFallenRagdoll") != -1)
				{
					fallenCount++;
				}
			}
			// On roll 1, ten down ends the game as a strike, and otherwise setForBowl re-racks the
			// standing pins for roll 2. On roll 2, ten down ends the game, and otherwise the
			// standing zombies get doWalk and shooting mode begins.
			switch (this.currRoll)
			{
			case 1:
				if (fallenCount == 10)
				{
					this.gameOver = true;
				}
				else
				{
					this.setForBowl();
				}
				break;
			case 2:
				if (fallenCount < 10)
				{
					if (!this.doMakeWalkers)
					{
						break;
					}
					this.doMakeWalkers = false;
					this.inShootingMode = true;
					this.didShooting = true;
					if (this.playSounds)
					{
						this.audio.clip = this.walkZombie;
						this.audio.Play();
					}
					for (int i = 0; i < UnityScript.Lang.Extensions.get_length(this.zombies); i++)
					{
						if (this.zombies[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.zombies, i)].name.IndexOf("zombieFallenRagdoll") == -1)
						{
							this.zombies[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.zombies, i)].SendMessage("doWalk");
						}
					}
				}
				else
				{
					this.gameOver = true;
				}
				break;
			}
		}
		if (this.inShootingMode)
		{
			// GUI coordinates run down from the top, so the mouse y is flipped against
			// Screen.height and the 32-pixel reticle is centred on it. Example: height 600 and
			// mouse (300, 200) give a rect at (284, 384).
			int reticleX = (int)(UnityEngine.Input.mousePosition.x - 16f);
			int reticleY = (int)(UnityEngine.Screen.height - (UnityEngine.Input.mousePosition.y + 16f));
			this.reticlePos = new UnityEngine.Rect(reticleX, reticleY, 32f, 32f);
			if (UnityEngine.Input.GetMouseButtonDown(0) && this.drawReticle && this.shootsRemaining > 0)
			{
				// Ammo is spent on every click, hit or miss, while any is left.
				this.shootsRemaining--;
				// A hit on one of the four shot tags plays a head-shot clip for HeadShot and the
				// body-shot clip otherwise, then sends doHitAnimation up the hierarchy with the
				// hit. A ray that hits nothing plays the plain gunshot, while a hit on any other
				// collider plays no sound.
				if (UnityEngine.Physics.Raycast(UnityEngine.Camera.main.ScreenPointToRay(new UnityEngine.Vector3(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y, 0f)), out this.rayHit))
				{
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(Boo.Lang.Runtime.RuntimeServices.GetProperty(this.rayHit.collider, "tag"), "LeftShot") || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(Boo.Lang.Runtime.RuntimeServices.GetProperty(this.rayHit.collider, "tag"), "RightShot") || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(Boo.Lang.Runtime.RuntimeServices.GetProperty(this.rayHit.collider, "tag"), "BodyShot") || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(Boo.Lang.Runtime.RuntimeServices.GetProperty(this.rayHit.collider, "tag"), "HeadShot"))
					{
						if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetProperty(this.rayHit.collider, "gameObject"), "tag"), "HeadShot"))
						{
							this.audio.PlayOneShot(this.headShots[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.headShots, UnityEngine.Random.Range(0, 3))]);
						}
						else
						{
							this.audio.PlayOneShot(this.bodyShot);
						}
						UnityScript.Lang.UnityRuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.GetProperty(this.rayHit.collider, "gameObject"), "SendMessageUpwards", new object[]
						{
							"doHitAnimation",
							this.rayHit,
							UnityEngine.SendMessageOptions.DontRequireReceiver
						}, typeof(UnityEngine.MonoBehaviour));
					}
				}
				else
				{
					this.audio.PlayOneShot(this.gunShot);
				}
			}
			// A zombie named headShotZombie is handed to waitForDeath, which renames it after 2.5
			// seconds so it counts as down.
			this.numZombies = 0;
			for (int j = 0; j < UnityScript.Lang.Extensions.get_length(this.zombies); j++)
			{
				this.currZombie = this.zombies[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.zombies, j)];
				if (this.currZombie.name.IndexOf("zombieFallenRagdoll") == -1)
				{
					this.numZombies++;
				}
				if (this.currZombie.name == "headShotZombie")
				{
					this.StartCoroutine_Auto(this.waitForDeath(this.currZombie));
				}
				// Loses the game when a zombie whose animation is playing is no more than 4 units
				// behind the camera's z. Since this needs numZombies to be nonzero, the all-down
				// block below cannot also fire in the same frame.
				if (!(this.currZombie.transform.position.z < this.cam.transform.position.z - 4f) && this.numZombies != 0 && this.currZombie.animation.isPlaying)
				{
					this.gameOver = true;
					this.zombieChow = true;
					this.inShootingMode = false;
					this.drawReticle = false;
					this.doSetPinWait = false;
					break;
				}
			}
			// Every pin is down, so shooting ends. With didShooting set and zombieChow clear,
			// OnGUI shows overMsgBg.
			if (this.numZombies == 0)
			{
				if (this.playSounds)
				{
					this.audio.clip = this.ambientZombie;
					this.audio.Play();
				}
				this.inShootingMode = false;
				this.drawReticle = false;
				this.gameOver = true;
			}
		}
	}

	/// <summary>
	/// Pushes the ball sideways by gripXPercent / 5 each physics step once its z drops below 100 -
	/// gripYPercent, until the settle countdown starts. The ball rests at z 103 and the threshold
	/// is at most 100, so there is no push before the roll. Example: with gripY 50 the push begins
	/// at z 50, and with gripX 50 the push is 10 toward +x.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (!this.doSetPinWait && this.bowlingBall.transform.position.z < 100f - this.gripYPercent)
		{
			this.bowlingBall.rigidbody.AddForce(this.gripXPercent / 5f, 0f, 0f);
		}
	}

	public virtual void OnGUI()
	{
		// The hook panel shows only while the arrow exists, which is from setForBowl until doSwipe
		// destroys it.
		if (this.arrow != null)
		{
			// The side level bar sits at 340 - 0.85 × |gripXPercent|, so it rises the further the
			// grip is from centre. Example: hookX 45 gives a gripXPercent of -50, so the right
			// texture is shown with its bar at 297.5.
			if (this.hookX == 31f)
			{
				this.gripXPercent = 0f;
			}
			else if (this.hookX < 31f)
			{
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(767f, 277f, 27f, 50f), this.hookInfoLeft);
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(763f, this.gripXPercent * -1f * 85f / 100f + 340f, 33f, 4f), this.hookInfoLevel);
			}
			else if (this.hookX > 31f)
			{
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(767f, 277f, 27f, 50f), this.hookInfoRight);
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(763f, this.gripXPercent * 85f / 100f + 340f, 33f, 4f), this.hookInfoLevel);
			}
			// Example: a gripYPercent of 50 puts this bar at 340 - 42.5 = 297.5.
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(704f, this.gripYPercent * -1f * 85f / 100f + 340f, 33f, 4f), this.hookInfoLevel);
			// GUI draws in call order, so the background goes over the level bars and under the
			// grip marker and hand.
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0f, 253f, 800f, 94f), this.guiBg);
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(this.hookX, this.hookY, 38f, 38f), this.hookGrip);
			if (this.canMoveBowlingBall)
			{
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Input.mousePosition.x - 32f, UnityEngine.Screen.height - (UnityEngine.Input.mousePosition.y + 32f), 64f, 64f), this.hand);
			}
		}
		if (!this.inShootingMode)
		{
			if (!this.gameOver)
			{
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(28f, 16f, 72f, 62f), this.pinCountBg);
				// Draws an icon only for standing pins, in the usual triangle with pin 1 at the
				// front centre and pins 7 to 10 in the back row.
				for (int i = 0; i < UnityScript.Lang.Extensions.get_length(this.zombies); i++)
				{
					if (this.zombies[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.zombies, i)].name.IndexOf("zombieFallenRagdoll") == -1)
					{
						int pinNumber = i + 1;
						switch (pinNumber)
						{
						case 1:
							UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(58f, 60f, 12f, 12f), this.pinCounterIcon);
							break;
						case 2:
							UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(49f, 46f, 12f, 12f), this.pinCounterIcon);
							break;
						case 3:
							UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(67f, 46f, 12f, 12f), this.pinCounterIcon);
							break;
						case 4:
							UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(40f, 32f, 12f, 12f), this.pinCounterIcon);
							break;
						case 5:
							UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(58f, 32f, 12f, 12f), this.pinCounterIcon);
							break;
						case 6:
							UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(76f, 32f, 12f, 12f), this.pinCounterIcon);
							break;
						case 7:
							UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(31f, 18f, 12f, 12f), this.pinCounterIcon);
							break;
						case 8:
							UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(49f, 18f, 12f, 12f), this.pinCounterIcon);
							break;
						case 9:
							UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(67f, 18f, 12f, 12f), this.pinCounterIcon);
							break;
						case 10:
							UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(85f, 18f, 12f, 12f), this.pinCounterIcon);
							break;
						}
					}
				}
			}
			else
			{
				// The end message depends on how the frame ended: ten down on roll 1 is a strike,
				// a zombie at the camera gives zombie chow, a finished shooting round gives
				// overMsgBg, and the remaining case is ten down on roll 2 as a spare.
				if (this.currRoll == 1)
				{
					if (this.playSounds)
					{
						this.audio.PlayOneShot(this.clapStrike);
					}
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(208f, 255f, 385f, 95f), this.overMsgStrike);
				}
				else if (this.zombieChow)
				{
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(208f, 255f, 385f, 95f), this.overMsgZombieChow);
				}
				else if (this.didShooting)
				{
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(208f, 255f, 385f, 95f), this.overMsgBg);
				}
				else
				{
					if (this.playSounds)
					{
						this.audio.PlayOneShot(this.clapSpare);
					}
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(208f, 255f, 385f, 95f), this.overMsgSpare);
				}
				// OnGUI can run several times per frame. Clearing playSounds lets the clap play
				// only on the first pass and stops LateUpdate from restarting the background loop.
				this.playSounds = false;
				// A button with no text, styled by buttonStyle, over the message area.
				if (UnityEngine.GUI.Button(new UnityEngine.Rect(271f, 300f, 257f, 35f), string.Empty, this.buttonStyle))
				{
					this.playAgain();
				}
			}
		}
		else if (this.drawReticle)
		{
			UnityEngine.GUI.DrawTexture(this.reticlePos, this.reticle);
		}
		// The ammo count is drawn in every state.
		UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(712f, 32f, 33f, 30f), this.ammoCountIcon);
		UnityEngine.GUI.Label(new UnityEngine.Rect(750f, 28f, 128f, 40f), this.shootsRemaining.ToString(), this.ammoCountStyle);
	}

	/// <summary>
	/// Called from Update only while inBowlingMode is set, which setForBowl sets while also
	/// creating the arrow. Destroying the arrow hides the hook panel, and the force along -z is
	/// clamped to 3500..4000, so Space's 3750 passes through unchanged.
	/// </summary>
	public virtual void doSwipe(float deltaY)
	{
		UnityEngine.Object.Destroy(this.arrow.gameObject);
		this.inBowlingMode = false;
		if (this.playSounds)
		{
			this.audio.PlayOneShot(this.bowlSound);
		}
		this.bowlingBall.rigidbody.AddForce(0f, 0f, UnityEngine.Mathf.Clamp(deltaY, 3500f, 4000f) * -1f);
	}

	/// <summary>
	/// Advances the roll, then builds the rack or re-racks it. After a game over it instead
	/// replaces every pin with an empty object and returns without spawning a ball.
	/// </summary>
	public virtual void setForBowl()
	{
		bool newRack = false;
		this.inBowlingMode = true;
		this.hookX = 31f;
		this.hookY = 281f;
		this.currRoll++;
		if (this.currRoll == 1)
		{
			newRack = true;
		}
		if (this.gameOver)
		{
			for (int i = 0; i < UnityScript.Lang.Extensions.get_length(this.zombies); i++)
			{
				UnityEngine.Object.Destroy(this.zombies[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.zombies, i)].gameObject);
				this.zombies[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.zombies, i)] = new UnityEngine.GameObject();
			}
			return;
		}
		if (this.bowlingBall != null)
		{
			UnityEngine.Object.Destroy(this.bowlingBall.gameObject);
		}
		// A new ball is spawned each roll, asleep at z 103, with the arrow ahead of it at z 75.
		UnityEngine.Vector3 position = new UnityEngine.Vector3(0f, 0.8550002f, 103f);
		UnityEngine.Quaternion rotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0f, 0f, 0f));
		this.bowlingBall = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.bowlingBallPrefab, position, rotation);
		this.bowlingBall.name = "bowlingBall";
		this.bowlingBall.rigidbody.Sleep();
		this.positionBall = new UnityEngine.Vector3(0f, 0f, 0f);
		this.bowlingBall.renderer.material.mainTexture = this.ballTexture;
		if (this.arrow != null)
		{
			UnityEngine.Object.Destroy(this.arrow.gameObject);
		}
		UnityEngine.Vector3 position2 = new UnityEngine.Vector3(0f, 0f, 75f);
		UnityEngine.Quaternion rotation2 = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0f, 0f, 0f));
		this.arrow = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.arrowPrefab, position2, rotation2);
		int pinNumber = 1;
		float pinX = default(float);
		float rowHalfWidth = default(float);
		this.zMostForward = -12;
		// Places four rows at z 0, -4, -8 and -12 with 1, 2, 3 and 4 pins spaced 4.6264 apart,
		// numbered from +x toward -x. Example: the row at z -8 has x values 4.6264, 0 and -4.6264
		// for pins 4, 5 and 6.
		for (int i = 0; i > -16; i -= 4)
		{
			switch (i)
			{
			case 0:
				rowHalfWidth = 0f;
				break;
			case -4:
				rowHalfWidth = 2.3132f;
				break;
			case -8:
				rowHalfWidth = 4.6264f;
				break;
			case -12:
				rowHalfWidth = 6.9396f;
				break;
			}
			pinX = rowHalfWidth;
			while (pinX >= rowHalfWidth * -1f)
			{
				UnityEngine.Vector3 pinPosition = new UnityEngine.Vector3(pinX, 0f, i);
				if (newRack)
				{
					this.doMakeWalkers = true;
					if (this.zombies[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.zombies, pinNumber - 1)])
					{
						UnityEngine.Object.Destroy(this.zombies[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.zombies, pinNumber - 1)].gameObject);
					}
					// Random.Range with ints excludes its maximum, so this picks a kind from 1 to
					// 3, and Range(1, 3) below picks female on 1 and male on 2.
					int pinKind = UnityEngine.Random.Range(1, 4);
					if (pinKind == 1)
					{
						this.zombiePin = ((UnityEngine.Random.Range(1, 3) != 1) ? this.zombiePinMale1 : this.zombiePinFemale1);
					}
					else if (pinKind == 2)
					{
						this.zombiePin = ((UnityEngine.Random.Range(1, 3) != 1) ? this.zombiePinMale2 : this.zombiePinFemale2);
					}
					else
					{
						if (pinKind == 3)
						{
							this.zombiePin = ((UnityEngine.Random.Range(1, 3) != 1) ? this.zombiePinMale3 : this.zombiePinFemale3);
						}
					}
					// Both index arrays are reset to 0..9 in order.
					this.femaleTextureIndex = new int[10];
					this.maleTextureIndex = new int[10];
					for (int j = 0; j < 10; j++)
					{
						this.femaleTextureIndex[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.femaleTextureIndex, j)] = j;
						this.maleTextureIndex[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.maleTextureIndex, j)] = j;
					}
					this.currZombie = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.zombiePin, pinPosition, UnityEngine.Quaternion.identity);
					// The tag is chosen by whether the new instance's name contains "female",
					// before it is renamed to ZombiePin plus the pin number.
					this.currZombie.tag = (this.currZombie.name.IndexOf("female") == -1) ? "zombieMale" : "zombieFemale";
					this.currZombie.name = Boo.Lang.Runtime.RuntimeServices.op_Addition("ZombiePin", pinNumber.ToString());
					this.currZombie.transform.Rotate(0f, 180f, 0f);
					// A full rack always includes the head row at z 0.
					this.zMostForward = 0;
				}
				else
				{
					// On a re-rack, standing pins go back to their spots, upright and asleep, and
					// zMostForward becomes their largest z. Example: if only pins 5 and 7 stand,
					// their rows at -8 and -12 give -8.
					if (this.zombies[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.zombies, pinNumber - 1)].name.IndexOf("zombieFallenRagdoll") == -1)
					{
						this.currZombie = this.zombies[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.zombies, pinNumber - 1)];
						this.currZombie.transform.position = pinPosition;
						this.currZombie.transform.rotation = UnityEngine.Quaternion.identity;
						this.currZombie.transform.Rotate(0f, 180f, 0f);
						this.currZombie.rigidbody.Sleep();
						this.zMostForward = (int)((pinPosition.z <= this.zMostForward) ? this.zMostForward : pinPosition.z);
					}
					else
					{
						// A fallen pin is replaced by an inactive empty object whose name keeps it
						// counted as down.
						UnityEngine.Object.Destroy(this.zombies[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.zombies, pinNumber - 1)].gameObject);
						this.currZombie = new UnityEngine.GameObject();
						this.currZombie.name = Boo.Lang.Runtime.RuntimeServices.op_Addition("zombieFallenRagdoll", pinNumber);
						this.currZombie.active = false;
					}
				}
				this.zombies[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.zombies, pinNumber - 1)] = this.currZombie;
				pinNumber++;
				pinX -= 4.6264f;
			}
		}
		// Puts the camera back behind the ball for the next roll.
		this.cam.transform.position = new UnityEngine.Vector3(0f, 4.7f, 113f);
	}

	/// <summary>
	/// Clears gameOver before setForBowl so that a full new rack is built, with currRoll becoming
	/// 1.
	/// </summary>
	public virtual void playAgain()
	{
		this.currRoll = 0;
		this.inBowlingMode = true;
		this.zombieChow = false;
		this.didShooting = false;
		this.gripYPercent = 0f;
		this.gripXPercent = 0f;
		this.shootsRemaining = 5;
		this.playSounds = true;
		this.audio.clip = this.ambientZombie;
		this.gameOver = false;
		this.setForBowl();
	}

	/// <summary>
	/// After 2.5 seconds, renames the zombie so the counts treat it as down. The check skips an
	/// object that was destroyed in the meantime.
	/// </summary>
	public virtual System.Collections.IEnumerator waitForDeath(UnityEngine.GameObject theZombie)
	{
		yield return new UnityEngine.WaitForSeconds(2.5f);
		if (theZombie)
		{
			theZombie.name = "zombieFallenRagdoll";
		}
	}
}
