/*
 * Runs one zombie bowling pin: it idles on the alley, turns into a ragdoll when knocked over or
 * head-shot, walks toward the camera and attacks. Start picks an idle animation and a skin, taking
 * the skin index from a shared pool on the camera's bowlingRoutine and removing it from that pool.
 * Update moves a walking zombie, watches for tilt and starts an attack near the camera.
 * doFallAnimation swaps the animated zombie for a posed ragdoll and stores it in
 * bowlingRoutine.zombies. Nothing moves until doWalk sets canWalk.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ZombiePinScript : MonoBehaviour {
	
	public GameObject zombie;
	public GameObject zombieMesh;
	public GameObject zombieRagdoll;
	public bool isFemale;
	public int prfabNum;
	private bool inShootin;
	private bowlingRoutine bowlingRoutineScript;
	private Texture2D zombieTexture;
	private int randomTexture;
	private string animToPlay;
	private bool canWalk = false;
	private string theWalk;
	private float walkSpeed;
	private bool headShot;
	private bool falling;
	private bool showDebug;
	private string debugText;

	void Start (){
		showDebug = false;
		// Every pool, texture array and mode flag used below is read from this component on the
		// main camera.
		bowlingRoutineScript = (bowlingRoutine)Camera.main.GetComponent("bowlingRoutine");
		zombie.rigidbody.Sleep();
		// Integer Random.Range excludes its upper bound, so rNum is 1 or 2, and a random start
		// time keeps pins out of step.
		int rNum = Random.Range(1,3);
		animToPlay = rNum == 1 ? "Idle1" : "Idle2";
		zombie.animation[animToPlay].normalizedTime = Random.value;
		zombie.animation.Play(animToPlay);
		var array = new UnityScript.Lang.Array();
		if (isFemale) {
			// The pool must be non-empty here, and its values index zombieFemaleTextures.
			randomTexture = bowlingRoutineScript.femaleTextureIndex[Random.Range(0,bowlingRoutineScript.femaleTextureIndex.Length)];
			zombieMesh.renderer.material.mainTexture = bowlingRoutineScript.zombieFemaleTextures[randomTexture];
			// The pool is rebuilt without the chosen value. For example, {0,1,2} with 1 picked
			// becomes {0,2}, so later zombies can't repeat that skin.
			for(var i=0;i<bowlingRoutineScript.femaleTextureIndex.Length;i++) {
				if (bowlingRoutineScript.femaleTextureIndex[i] != randomTexture) {
					array.push(bowlingRoutineScript.femaleTextureIndex[i]);
				}
			}
			bowlingRoutineScript.femaleTextureIndex = (array.ToBuiltin(typeof(int))) as int[];
		}
		else {
			randomTexture = bowlingRoutineScript.maleTextureIndex[Random.Range(0,bowlingRoutineScript.maleTextureIndex.Length)];
			zombieMesh.renderer.material.mainTexture = bowlingRoutineScript.zombieMaleTextures[randomTexture];
			for(var k=0;k<bowlingRoutineScript.maleTextureIndex.Length;k++) {
				if (bowlingRoutineScript.maleTextureIndex[k] != randomTexture) {
					array.push(bowlingRoutineScript.maleTextureIndex[k]);
				}
			}
			// The chosen skin is removed from the shared pool of its sex, as in the female branch, so
			// later zombies of that sex do not repeat it. Each pool shrinks by one entry per zombie.
			bowlingRoutineScript.maleTextureIndex = (array.ToBuiltin(typeof(int))) as int[];
		}
		
	}
	
	void Update (){
		if (canWalk) {
			// The zombie moves along its local -z by a fixed step each frame. Once shootsRemaining
			// reaches zero the step triples, so Run1's 0.0185 becomes 0.0555.
			zombie.transform.Translate(0,0, bowlingRoutineScript.shootsRemaining <= 0 ? walkSpeed * 3 * - 1 : walkSpeed * -1);
		}
		// A pin tilted more than 15 degrees from the alley surface counts as knocked over, but
		// only while neither shooting nor bowling mode is active. One fall runs at a time.
		if (!falling && Vector3.Angle (zombie.transform.up, GameObject.Find("alleyRoadSurface").transform.up) > 15 && !bowlingRoutineScript.inShootingMode && !bowlingRoutineScript.inBowlingMode) {
			falling = true;
			StartCoroutine(doFallAnimation(false));
		}		
		// The attack fires once the zombie's z is at least the camera's z minus 4, so a camera at
		// z=10 triggers it from z=6. attack clears canWalk, so it fires only once per walk.
		if (!(zombie.transform.position.z < Camera.main.transform.position.z -4) && canWalk) {
			attack();
		}
	}
	
	/// <summary>
	/// Head shots skip the 0.75 second delay.
	/// </summary>
	public IEnumerator doFallAnimation(bool isHeadShot) {
		if (! isHeadShot) {
			yield return new WaitForSeconds(0.75f);			
		}
		zombie.animation.Stop();
		for(var i=0;i<bowlingRoutineScript.zombies.Length;i++) {
			// The zombie is found by name. During bowling mode there's no ragdoll swap, but the
			// animation has still been stopped.
			if (bowlingRoutineScript.zombies[i].name == zombie.name && !bowlingRoutineScript.inBowlingMode) {
				var zombiePos = new Vector3(bowlingRoutineScript.zombies[i].transform.position.x, bowlingRoutineScript.zombies[i].transform.position.y, bowlingRoutineScript.zombies[i].transform.position.z);
				var zombieRot = new Quaternion(bowlingRoutineScript.zombies[i].transform.rotation.x, bowlingRoutineScript.zombies[i].transform.rotation.y, bowlingRoutineScript.zombies[i].transform.rotation.z, bowlingRoutineScript.zombies[i].transform.rotation.w);
				var texString = zombieMesh.renderer.material.mainTexture.name;
				// The number after the texture name's last underscore, minus one, gives the array
				// index, so a suffix of 3 maps to index 2.
				var texNum = UnityScript.Lang.UnityBuiltins.parseInt(texString.Substring(texString.LastIndexOf("_") + 1));
				texNum = texNum - 1;
				// Bones are read from the old skin so the ragdoll can copy its pose. The copy loop
				// assumes both skins list bones in the same order and the ragdoll has no more
				// bones than the original.
				var skinMesh = zombie.GetComponentInChildren(typeof( SkinnedMeshRenderer ) ) as SkinnedMeshRenderer;
				var bones = skinMesh.bones;
				Destroy(bowlingRoutineScript.zombies[i].gameObject);

				var zom = Instantiate(zombieRagdoll, zombiePos, zombieRot) as GameObject;
				zom.name = !isHeadShot ? "zombieFallenRagdoll" + i : "headShotZombie";
				// The ragdoll prefab must have a child named by sex plus prfabNum.
				var zomMesh = zom.transform.Find((!isFemale ? "male_zomb_v" : "female_zombi_v") + prfabNum).gameObject;
				zomMesh.renderer.material.mainTexture = isFemale ? bowlingRoutineScript.zombieFemaleTextures[texNum] : bowlingRoutineScript.zombieMaleTextures[texNum];
				var newSkinMesh = zom.GetComponentInChildren(typeof( SkinnedMeshRenderer ) ) as SkinnedMeshRenderer;
				var newBones = newSkinMesh.bones; 
				for (var j=0; j < newBones.Length; j++){ 
					newBones[j].rotation = bones[j].rotation; 
				}				
				bowlingRoutineScript.zombies[i] = zom; //set the new object in the array of zombies
				break;
			}		
		}
		if (bowlingRoutineScript.playSounds) {
			// A hit sound is played only while the ambient clip is current. Index 0 to 2 means
			// hitSounds needs at least three entries.
			if (bowlingRoutineScript.audio.clip == bowlingRoutineScript.ambientZombie) { //only play sound when not playing ambient zombie sound!
				bowlingRoutineScript.audio.clip = bowlingRoutineScript.hitSounds[Random.Range(0, 3)];
				bowlingRoutineScript.audio.Play();
			}
		}
		// Clearing the flag lets Update start another fall.
		falling = false;
	}
	
	public void doWalk() {
		canWalk = true;
		// walkNum is 1 to 4, and each value pairs an animation with a speed.
		int walkNum = Random.Range(1,5);
		if (walkNum == 1) {
			theWalk = "Walk1";
			walkSpeed = 0.0125f;
		}
		else if (walkNum == 2) {
			theWalk = "Walk2";
			walkSpeed = 0.013f;
		} else if (walkNum == 3) {
			theWalk = "Crawl";
			walkSpeed = 0.012f;
		}
		else if (walkNum == 4) {
			theWalk = "Run1";
			walkSpeed = 0.0185f;
		}
		// Without the rigidbody, physics no longer moves the walker. The y position and the x and
		// z rotation parts are then zeroed to stand it upright on the ground.
		Destroy(zombie.rigidbody);
		Vector3 zombiePos = zombie.transform.position;
		zombiePos.y = 0;
		zombie.transform.position = zombiePos;
		Quaternion zombieRot = zombie.transform.rotation;
		zombieRot.x = 0;
		zombie.transform.rotation = zombieRot;
		zombieRot = zombie.transform.rotation;
		zombieRot.z = 0;
		zombie.transform.rotation = zombieRot;
		// The zombie faces the camera at ground level, then the 180-degree turn points its local
		// -z, the direction Update moves it, at the camera.
		zombie.transform.LookAt(new Vector3(Camera.main.transform.position.x,0,Camera.main.transform.position.z),Vector3.up);
		zombie.transform.Rotate(0,180,0);		
		zombie.animation[theWalk].normalizedTime = Random.value;
		zombie.animation.CrossFade(theWalk);
	}
	
	public void attack(){
		canWalk = false;
		animToPlay = Random.Range(1, 3) == 1 ? "Attack1" : "Attack2";
		zombie.animation[animToPlay].normalizedTime = Random.value;
		zombie.animation.CrossFade(animToPlay);
	}
	
	public void doHitAnimation(RaycastHit rayHit) {
		// A head shot leaves this null. headShot then stays true, so this zombie skips the Blend
		// on every later hit.
		string animationToPlay = null;
		switch (rayHit.collider.gameObject.tag)
		{
			case "HeadShot": headShot = true; StartCoroutine(doFallAnimation(true)); break;
			case "LeftShot": animationToPlay = "Hit1"; 
				// Hit clips go on layer 1 and play once over the idle or walk clip on the default
				// layer.
				zombie.animation[animationToPlay].layer = 1;
				zombie.animation[animationToPlay].wrapMode = WrapMode.Once;
				break;
			case "RightShot": animationToPlay = "Hit2"; 
				zombie.animation[animationToPlay].layer = 1;
				zombie.animation[animationToPlay].wrapMode = WrapMode.Once;
				break;
			case "BodyShot": animationToPlay = "Hit2"; 
				zombie.animation[animationToPlay].layer = 1;
				zombie.animation[animationToPlay].wrapMode = WrapMode.Once;
				break;
		}
		if (!headShot) {
			// The hit clip blends up to weight 0.75 over half a second.
			zombie.animation.Blend(animationToPlay, 0.75f, 0.5f);
		}
	}

}
