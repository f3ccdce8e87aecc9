/*
 * Reads commands from standard input, one per line, turns each into Input state, runs that many
 * engine frames and then prints a snapshot with Show. Held keys are cleared here once their frames
 * have run, while one-frame flags (keysDown, buttonDown, buttonUp) are cleared by Engine.Frame
 * itself. Show empties Engine.sounds, so each snapshot lists only the sounds since the one before.
 */
using System;
using System.Linq;
using UnityEngine;

// The host's part, which the Unity engine plays in a real build: it builds the scene, turns each typed
// line into input for the frames that follow, and prints what a player would see and hear.
var game = Scene.Build();
// One frame first, so every script's Start and first OnGUI have run before the first snapshot.
Frames(1);
Show();
for (string line; (line = Console.ReadLine()) != null;) {
	var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	try {
		switch (w[0]) {
		case "w": case "a": case "s": case "d": case "x":
			Input.keys.Add(w[0]);
			// For example "w 8" holds w for eight frames; with no count it is held for one.
			Frames(w.Length > 1 ? int.Parse(w[1]) : 1);
			Input.keys.Clear();
			break;
		case "space":
			Input.keysDown.Add(KeyCode.Space);
			Frames(1);
			break;
		case "move":
			Point(w);
			Frames(1);
			break;
		case "down":
			Input.button = Input.buttonDown = true;
			Frames(1);
			break;
		case "up":
			Input.button = false;
			Input.buttonUp = true;
			Frames(1);
			break;
		// Sets only the down and up flags, one frame each, and never Input.button, so code that
		// polls GetMouseButton sees no hold.
		case "click":
			Point(w);
			Input.buttonDown = true;
			Frames(1);
			Input.buttonUp = true;
			Frames(1);
			break;
		case "wait":
			// Seconds become frames of 0.02 s, rounded: "wait 2.5" runs 125 frames.
			Frames((int)Math.Round(float.Parse(w[1]) / Engine.step));
			break;
		default:
			throw new FormatException();
		}
	} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
		Console.WriteLine("can't read: " + line);
		continue;
	}
	Show();
}

static void Point(string[] w) { Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0); }

static void Frames(int n) {
	for (var i = 0; i < n; i++) Engine.Frame();
}

void Show() {
	Console.WriteLine($"t {Time.time:0.00}  screen: " + string.Join(", ", Engine.drawn.Select(d => d.what + " " + d.where)));
	if (Engine.sounds.Count > 0) Console.WriteLine("  sounds: " + string.Join(", ", Engine.sounds));
	Engine.sounds.Clear();
	var cam = Camera.main;
	Console.WriteLine($"  ball at {GameObject.Find("bowlingBall")?.transform.position}, camera at {cam.transform.position}");
	foreach (var z in game.zombies.Where(z => z && z.active)) {
		// Uses the head child's point, or the object's own when it has no active head; a depth z
		// of 0 or less means behind the camera.
		var s = cam.WorldToScreenPoint((GameObject.Find(z.name + "/head") ?? z).transform.position);
		var clips = z.animation ? string.Join(" ", z.animation.Cast<AnimationState>().Where(a => a.enabled).Select(a => a.name)) : "ragdoll";
		var fallen = Vector3.Angle(z.transform.up, Vector3.up) > 15 ? ", fallen" : "";
		Console.WriteLine($"  {z.name} at {z.transform.position}{(s.z > 0 ? $", on screen ({s.x:0}, {s.y:0})" : "")}: {clips}{fallen}");
	}
}
