/*
 * Main loads the Overworld scene, then for each console line prints the name and new position of
 * every object that moved in that frame. It also prints the first Text component's string whenever
 * it changes. Begin registers both scene builders, so a scene change requested during a frame can
 * find either one. Overworld and Combat create their objects through Make, whose constructor adds
 * each object to Engine.objects; the Main loop reads that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Does the engine's part: builds the Overworld and Combat scenes in code and runs one frame for
// each line read, its characters the keys held in that frame.
public static class Program
{
	/// <summary>
	/// Lookup is case sensitive, so 'D' or any other character not listed here is dropped by Frame.
	/// </summary>
	static Dictionary<char, KeyCode> keys = new Dictionary<char, KeyCode>
	{
		{ 'a', KeyCode.A }, { 'd', KeyCode.D }, { 'w', KeyCode.W }, { 's', KeyCode.S },
		{ 'o', KeyCode.O }, { 'p', KeyCode.P }, { ' ', KeyCode.Space },
	};

	public static void Main()
	{
		Begin("Overworld");
		string line, shown = null;
		while ((line = Console.ReadLine()) != null)
		{
			// Positions are snapshotted before the frame, and the filter below needs the key.
			// Objects created during the frame, such as a newly loaded scene, are therefore never
			// printed as moved.
			Dictionary<GameObject, Vector3> before = Engine.objects.ToDictionary(o => o, o => o.transform.position);
			Frame(line);
			foreach (GameObject o in Engine.objects.Where(o => before.ContainsKey(o) && !before[o].Equals(o.transform.position)))
			{
				Console.WriteLine(o.name + " " + o.transform.position);
			}
			// Overworld has no Text, so nothing is printed there; in Combat it is the UI object's
			// Text.
			Text text = Engine.objects.Select(o => o.GetComponent<Text>()).FirstOrDefault(t => t != null);
			if (text != null && text.text != shown)
			{
				shown = text.text;
				// For example, "<- Current Turn   \n Moves left: 3" prints as "UI: <- Current Turn
				// | Moves left: 3".
				Console.WriteLine("UI: " + shown.Replace("\n", " |"));
			}
		}
	}

	/// <summary>Registers both scenes and loads the first.</summary>
	public static void Begin(string scene)
	{
		// RegisterScene overwrites by name, so calling Begin again, as the tests do, is harmless.
		Engine.RegisterScene("Overworld", Overworld);
		Engine.RegisterScene("Combat", Combat);
		Engine.Load(scene);
	}

	/// <summary>One frame, holding the keys named by the line's characters.</summary>
	public static void Frame(string line)
	{
		// "d " holds D and Space. Repeated characters collapse into the HashSet that Step builds.
		Engine.Step(line.Where(keys.ContainsKey).Select(c => keys[c]));
	}

	/// <summary>
	/// The stub physics treats localScale as the full box size, centred on position. Ground at x
	/// 12.5 with width 35 spans x -5 to 30, with its top at y 0.
	/// </summary>
	static GameObject Make(string name, string tag, float x, float y, float width, float height)
	{
		GameObject o = new GameObject(name);
		o.tag = tag;
		o.transform.position = new Vector3(x, y, 0);
		o.transform.localScale = new Vector3(width, height, 1);
		return o;
	}

	static void Field()
	{
		Make("FieldData", "FieldData", 0, 0, 1, 1).AddComponent<FieldData>().floorColor = new Color(0.5f, 0.5f, 0.5f);
	}

	public static void Overworld()
	{
		Field();
		GameObject ground = Make("Ground", "Untagged", 12.5f, -0.5f, 35, 1);
		// Linecast tests the mask bit 1 << 8, so layer 8 is matched by a mask of 256.
		ground.layer = 8;
		ground.AddComponent<Collider>();
		GameObject bridge = Make("Bridge", "Bridge", 16, -0.5f, 6, 1);
		bridge.layer = 8;
		bridge.AddComponent<Collider>();
		bridge.AddComponent<Renderer>().material.color = new Color(0.55f, 0.35f, 0.15f);
		// The unit box placed over a ground top at y 0 gives a resting y of 0.5, as the tests
		// expect.
		GameObject player = Make("Player", "Player", 0, 1, 1, 1);
		player.AddComponent<Collider>();
		player.AddComponent<PlatformerBehavior>();
		foreach (float x in new[] { 8f, 22f })
		{
			GameObject enemy = Make("Enemy", "Enemy", x, 0.5f, 1, 1);
			enemy.AddComponent<EnemyBehavior>();
			// Step reports contacts only for pairs where at least one collider is a trigger.
			enemy.AddComponent<Collider>().isTrigger = true;
		}
	}

	public static void Combat()
	{
		Field();
		Make("TurnMaster", "Turn", 0, 0, 1, 1).AddComponent<TurnMaster>();
		GameObject grid = Make("Grid", "Grid", 0, 0, 1, 1);
		grid.AddComponent<GridMaster>();
		grid.AddComponent<Renderer>();
		// Each triple is grid x, grid y and myTurn. The object names become Unit00, Unit02, Unit70
		// and Unit72. The tests expect the position of 0,0 set here to end up at the grid's
		// physical location instead.
		foreach (int[] u in new[] { new[] { 0, 0, 0 }, new[] { 0, 2, 0 }, new[] { 7, 0, 1 }, new[] { 7, 2, 1 } })
		{
			CombatBehavior unit = Make("Unit" + u[0] + u[1], "Untagged", 0, 0, 1, 1).AddComponent<CombatBehavior>();
			unit.initialX = u[0];
			unit.initialY = u[1];
			unit.myTurn = u[2];
		}
		GameObject cursor = Make("Cursor", "Untagged", 0, 0, 1, 1);
		cursor.AddComponent<CursorScript>();
		cursor.AddComponent<Renderer>().material.color = new Color(1, 1, 1);
		GameObject ui = Make("UI", "Untagged", 0, 0, 1, 1);
		ui.AddComponent<Text>();
		ui.AddComponent<UIScript>();
	}
}
