// The start: the engine's part, with the stand-in. It builds level 0 (the menu) and level 1 (the
// game) as their scenes would, runs one line of standard input as one frame or more, and prints
// what the screen shows after each line.
using System;
using UnityEngine;

// Frame passes any level that LoadLevel asked for to this builder after clearing the scene, so the
// menu's Start item and the game's Back item rebuild through Levels.Build too.
Engine.build = Levels.Build;
Levels.Build (0);
Show ();
// Reading stops at the end of input or once Exit has set Application.quit.
for (string line; !Application.quit && (line = Console.ReadLine ()) != null;) {
	// The line splits into at most two parts, the command word and the rest with its spaces kept,
	// so "type 1 7000" gives "type" and "1 7000".
	var words = line.Trim ().Split (' ', 2);
	string rest = words.Length > 1 ? words[1] : "";
	int frames = 1;
	switch (words[0]) {
	case "click":
		// GUI.Button returns true in the next frame's OnGUI for a label equal to this text, and
		// Frame then clears it, so a click counts for one frame.
		GUI.clicked = rest;
		break;
	case "type":
		var field = rest.Split (' ', 2);
		// The number is the field's place in the frame's TextField order, so "type 1 7000" puts
		// 7000 into the second field for one frame. With no text after the number, the field is
		// emptied.
		GUI.typed[int.Parse (field[0])] = field.Length > 1 ? field[1] : "";
		break;
	case "hover":
	case "press":
		// The first object with exactly that name gets the mouse message. An unknown name does
		// nothing, and an object with no receiver logs that.
		Engine.scene.Find (o => o.name == rest)?.SendMessage (words[0] == "hover" ? "OnMouseEnter" : "OnMouseDown");
		break;
	case "join":
		Network.Join ();
		break;
	case "wait":
		// Seconds become frames of 0.02 s: "wait 1" runs 50 frames, and the cast drops any
		// fraction.
		frames = (int)(float.Parse (rest) / Time.deltaTime);
		break;
	default:
		// A line such as "A W 5" holds A and W for 5 frames, and the last number wins. Words that
		// are neither a number nor a KeyCode name are skipped, and an empty line runs one frame
		// with no key.
		foreach (var word in line.Split (' ', StringSplitOptions.RemoveEmptyEntries))
			if (int.TryParse (word, out var count))
				frames = count;
			else if (Enum.TryParse<KeyCode> (word, out var key))
				Input.keys.Add (key);
		break;
	}
	for (int i = 0; i < frames && !Application.quit; i++)
		Engine.Frame ();
	// Keys are held only for the frames of their own line.
	Input.keys.Clear ();
	Show ();
}

void Show ()
{
	// GUI.drawn holds what the last frame's OnGUI drew, and a level load empties it, so a fresh
	// level shows no GUI until its first frame.
	Console.WriteLine ("-- screen at " + Time.time.ToString ("F2") + "s: " + string.Join (" ", GUI.drawn));
	foreach (var o in Engine.scene) {
		// A Draw line appears only for an object that carries the component; otherwise the ?.
		// gives null.
		Draw (o, "sprite", o.GetComponent<SpriteRenderer> ()?.enabled, o.GetComponent<SpriteRenderer> ()?.color);
		Draw (o, "text", o.GetComponent<GUIText> ()?.enabled, o.GetComponent<GUIText> ()?.material.color);
		Draw (o, "picture", o.GetComponent<GUITexture> ()?.enabled, o.GetComponent<GUITexture> ()?.pixelInset);
		if (o.GetComponent<FollowTarget> () != null)
			Console.WriteLine ("   view centred at " + o.transform.position);
	}
}

void Draw (GameObject o, string what, bool? shown, object detail)
{
	if (shown != null)
		Console.WriteLine ($"   {o.name} {what} at {o.transform.position}: {(shown == true ? "shown" : "hidden")} {detail}");
}

public static class Levels
{
	public static void Build (int level)
	{
		if (level == 0) {
			var menu = Menu (-2, 2);
			// Items sit at x 0, two to the right of the cursor at x -2. They run from Start at y 2
			// down to Exit at -2, so the cursor starts on Start.
			Item<StartGameScript> (menu, "Start", 2);
			Item<StartGameSelect> (menu, "White", 1).playerType = "White";
			Item<StartGameSelect> (menu, "Black", 0).playerType = "Black";
			Item<ShowCredits> (menu, "Credits", -1);
			Item<ExitGameScript> (menu, "Exit", -2);
			return;
		}
		var manager = new GameObject ("NetworkManager");
		manager.AddComponent<NetworkManager> ();
		manager.AddComponent<NetworkView> ();
		Ground ("Map", -3);
		var camera = new GameObject ("Camera").AddComponent<FollowTarget> ();
		camera.transform.position = new Vector3 (0, 0, -10);
		// Both players stand at y -2, where a unit-high body rests on the Map: its top at -2.5
		// plus half of 1.
		camera.Player1 = Character ("Player1", "White", -3);
		camera.Player2 = Character ("Player2", "Black", 3);
		camera.speed = 2;
		Box ("Black box", "Black", -6, new Color (0, 0, 0, 1));
		Box ("White box", "White", 6, new Color (1, 1, 1, 1));
		var clock = new GameObject ("timer");
		clock.AddComponent<GUIText> ();
		clock.AddComponent<GUITexture> ().pixelInset = new Rect (0, 0, 200, 100);
		clock.AddComponent<GUIScreenFix> ();
		// The countdown's start lies five seconds after the level was built.
		clock.AddComponent<timer> ().startTime = Time.time + 5;
		// The game's own menu has one item, Back, level with its cursor at y 4.
		Item<BackToMenuScript> (Menu (-8, 4), "Back", 4);
	}

	public static ItemSelector Menu (float x, float y)
	{
		var cursor = new GameObject ("cursor");
		cursor.transform.position = new Vector3 (x, y, 0);
		cursor.AddComponent<SpriteRenderer> ();
		var menu = new GameObject ("menu").AddComponent<ItemSelector> ();
		menu.cursor = cursor;
		return menu;
	}

	// An item beside the menu's cursor, sending OnMouseOverItem up to the menu when hovered.
	public static T Item<T> (ItemSelector menu, string name, float y) where T : MonoBehaviour, new()
	{
		var item = Sprite (name, menu.cursor.transform.position.x + 2, y, "Untagged");
		// The parent lets SendMessageUpwards from an item reach the menu's ItemSelector.
		item.transform.parent = menu.transform;
		item.AddComponent<MouseOverMessage> ().message = "OnMouseOverItem";
		menu.targets.Add (item);
		return item.AddComponent<T> ();
	}

	public static GameObject Character (string name, string reality, float x)
	{
		var character = Sprite (name, x, -2, "Player");
		character.AddComponent<Rigidbody2D> ();
		character.AddComponent<NetworkView> ();
		var controller = character.AddComponent<CharacterController> ();
		controller.reality = reality;
		controller.runSpeed = 300;
		controller.jumpPower = 400;
		controller.jumpSound = new AudioClip { name = "jump" };
		return character;
	}

	// A box of one reality, with a plain sprite as the prefab of its copy.
	public static FixReality Box (string name, string reality, float x, Color color)
	{
		var box = Sprite (name, x, -2, "Untagged");
		box.AddComponent<Rigidbody2D> ();
		box.AddComponent<NetworkView> ();
		box.GetComponent<SpriteRenderer> ().color = color;
		// The constructor has put the copy in the scene. Taking it out keeps it from getting
		// frames or being shown, so it serves only as what Instantiate clones.
		var copy = Sprite (name + " copy", 0, 0, "Untagged");
		Engine.scene.Remove (copy);
		var fix = box.AddComponent<FixReality> ();
		fix.reality = reality;
		fix.virtualObjectPref = copy;
		return fix;
	}

	// A wide kinematic body at y, named and tagged alike, as the map is.
	public static void Ground (string tag, float y)
	{
		// The body is forty wide and kinematic, so gravity skips it and bodies falling onto it
		// stop on its top.
		var ground = Sprite (tag, 0, y, tag);
		ground.transform.localScale = new Vector3 (40, 1, 1);
		ground.AddComponent<Rigidbody2D> ().isKinematic = true;
	}

	public static GameObject Sprite (string name, float x, float y, string tag)
	{
		var sprite = new GameObject (name) { tag = tag };
		sprite.transform.position = new Vector3 (x, y, 0);
		sprite.AddComponent<SpriteRenderer> ();
		return sprite;
	}
}
