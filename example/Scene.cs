/*
 * Build resets the engine, then creates the lane and the main camera in the running scene and
 * fills every texture, clip and style field of the camera's bowlingRoutine by reflection, each
 * texture and clip named after its field. The ball, the arrow, six zombie pins (three female,
 * three male) and one ragdoll per pin are made as ordinary objects and then pulled out of the
 * running scene by Engine.Prefab, so they appear only as copies made by Instantiate.
 */
using System.Linq;
using UnityEngine;

// Builds the scene that the scripts expect, as the Unity editor's scene and prefabs would hold it: the
// main camera with bowlingRoutine, the lane, and the ball, arrow, zombie pin and ragdoll prefabs.
// Textures and clips are named placeholders.
public static class Scene {
	public static bowlingRoutine Build() {
		// Reset comes first, so a second Build starts from an empty scene, time 0 and cleared
		// input.
		Engine.Reset();
		var lane = new GameObject { name = "alleyRoadSurface" };
		// The lane box spans y from -100 to 0 and z from -50 to 150, so its top face is a floor at
		// y 0.
		lane.transform.position = new Vector3(0, -50, 50);
		lane.AddComponent<Collider>().size = new Vector3(40, 100, 200);

		var cam = new GameObject { name = "Main Camera", tag = "MainCamera" };
		// A 180-degree yaw turns the camera's local +z toward world -z.
		cam.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		var game = cam.AddComponent<bowlingRoutine>();
		foreach (var f in typeof(bowlingRoutine).GetFields()) {
			if (f.FieldType == typeof(Texture2D)) f.SetValue(game, new Texture2D { name = f.Name });
			// Clips whose field name ends in Zombie last 20 s and the rest 1 s, which sets how
			// long AudioSource.isPlaying stays true after Play.
			if (f.FieldType == typeof(AudioClip)) f.SetValue(game, new AudioClip { name = f.Name, length = f.Name.EndsWith("Zombie") ? 20 : 1 });
			if (f.FieldType == typeof(GUIStyle)) f.SetValue(game, new GUIStyle());
		}

		var ball = new GameObject { name = "bowlingBall" };
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<Renderer>();
		ball.AddComponent<Collider>().size = new Vector3(1.7f, 1.7f, 1.7f);
		game.bowlingBallPrefab = Prefab(ball);
		game.arrowPrefab = Prefab(new GameObject { name = "arrow" });

		foreach (var female in new[] { true, false }) {
			for (var n = 1; n <= 3; n++) {
				var pin = new GameObject { name = (female ? "zombiePin_female" : "zombiePin_male") + n };
				pin.AddComponent<Rigidbody>();
				pin.AddComponent<Animation>();
				// Each part's tag names the hit area; the body is a 1-unit box, the head 0.6 and
				// each side 0.4.
				Part("body", pin, 0, 1.2f, 1, "BodyShot");
				Part("head", pin, 0, 2.1f, 0.6f, "HeadShot");
				Part("left", pin, -0.7f, 1.2f, 0.4f, "LeftShot");
				Part("right", pin, 0.7f, 1.2f, 0.4f, "RightShot");
				var script = pin.AddComponent<ZombiePinScript>();
				script.zombie = pin;
				// The pin's upper bone is bent 20 degrees while each ragdoll's is left straight,
				// so the two poses differ unless one is carried over.
				script.zombieMesh = Mesh("zombieMesh", pin, 20);
				script.isFemale = female;
				script.prfabNum = n;
				var ragdoll = new GameObject { name = "ragdoll" };
				Mesh((female ? "female_zombi_v" : "male_zomb_v") + n, ragdoll, 0);
				script.zombieRagdoll = Prefab(ragdoll);
				typeof(bowlingRoutine).GetField((female ? "zombiePinFemale" : "zombiePinMale") + n).SetValue(game, Prefab(pin));
			}
		}
		return game;
	}

	static GameObject Prefab(GameObject g) {
		Engine.Prefab(g);
		return g;
	}

	/// <summary>
	/// With size 0 no collider is added, which is how the mesh and its bones are made.
	/// </summary>
	static GameObject Part(string name, GameObject parent, float x, float y, float size = 0, string tag = "Untagged") {
		var g = new GameObject { name = name, tag = tag };
		g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, 0);
		if (size > 0) g.AddComponent<Collider>().size = new Vector3(size, size, size);
		return g;
	}

	// A skinned mesh with two bones; the upper one bent by the given angle, a pose.
	static GameObject Mesh(string name, GameObject parent, float bend) {
		var mesh = Part(name, parent, 0, 0);
		var skin = mesh.AddComponent<SkinnedMeshRenderer>();
		skin.bones = new[] { 0.5f, 1.8f }.Select(y => Part("bone", mesh, 0, y).transform).ToArray();
		skin.bones[1].localRotation = Quaternion.Euler(new Vector3(bend, 0, 0));
		return mesh;
	}
}
