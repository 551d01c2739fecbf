/*
 * Tests drive the game through Program.Frame, as the console host does, and read state straight
 * from Engine.objects. Begin resets to a fresh scene, and Press taps keys so that GetKeyDown sees
 * each one. Find returns the first component of a type, optionally on an object with a given name.
 * Scene changes happen inside Frame, so components found before a battle belong to objects
 * destroyed by it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so the tests run one after another on the engine stand-in's shared state.
public class GameTests
{
	static void Begin(string scene)
	{
		// Objects are destroyed directly because Load would spare any object passed to
		// DontDestroyOnLoad.
		foreach (GameObject o in Engine.objects)
		{
			Object.Destroy(o);
		}
		// Step's last RemoveAll drops the destroyed objects, and the empty key set clears
		// Input.held. That way the keys of an earlier test can't suppress a GetKeyDown.
		Program.Frame("");
		Program.Begin(scene);
		// This frame runs Start on every new script before the test reads anything.
		Program.Frame("");
	}

	/// <summary>Taps each key in turn: held for one frame, then released for one.</summary>
	static void Press(string keys)
	{
		foreach (char c in keys)
		{
			Program.Frame(c.ToString());
			// The release frame matters: two held frames in a row would register only one
			// GetKeyDown.
			Program.Frame("");
		}
	}

	static T Find<T>(string name = null) where T : Component
	{
		// First throws when nothing matches, which fails the test.
		return Engine.objects.Where(o => name == null || o.name == name).Select(o => o.GetComponent<T>()).First(c => c != null);
	}

	/// <summary>Holds D until the battle loads, jumping over the first enemy when asked to.</summary>
	static void WalkIntoEnemy(bool jump)
	{
		Transform player = Find<PlatformerBehavior>().transform, enemy = Find<EnemyBehavior>().transform;
		float last = enemy.position.x;
		// An object tagged Grid appears only once Combat has loaded; the 1000 frames cap a walk
		// that never reaches a battle.
		for (int i = 0; i < 1000 && !Engine.objects.Any(o => o.tag == "Grid"); i++)
		{
			float x = enemy.position.x, gap = x - player.position.x;
			// Space is added only when the first enemy at x 8 is 1.2 to 2 units ahead and moving
			// left. For example, with the player at 5.5 and the enemy at 7.2, the gap is 1.7 and
			// "d " is sent. The player then clears that enemy and meets the one at x 22, past the
			// bridge spanning 13 to 19.
			Program.Frame(jump && gap > 1.2f && gap < 2 && x < last ? "d " : "d");
			last = x;
		}
		Program.Frame("");
	}

	[Fact]
	public void PlayerWalksAndJumpsOnTheGround()
	{
		Begin("Overworld");
		Transform player = Find<PlatformerBehavior>().transform;
		for (int i = 0; i < 30; i++)
		{
			Program.Frame("");
		}
		float rest = player.position.y, x = player.position.x;
		Assert.InRange(rest, 0.49f, 0.5f);
		Program.Frame("d");
		// One frame of D moves 0.1, so two frames of A from there end at x - 0.1.
		Assert.Equal(x + 0.1f, player.position.x, 3);
		Program.Frame("a");
		Program.Frame("a");
		Assert.Equal(x - 0.1f, player.position.x, 3);
		Assert.Equal(rest, player.position.y);

		Program.Frame(" ");
		float y = player.position.y;
		Assert.True(y > rest + 0.4f);
		Program.Frame("");
		float rise = player.position.y - y;
		y = player.position.y;
		Program.Frame(" ");
		// Space held while airborne must not add lift, so the rise in that frame must be smaller
		// than the rise in the frame before.
		Assert.True(player.position.y - y < rise, "Space in the air jumps again");
		for (int i = 0; i < 100; i++)
		{
			Program.Frame("");
		}
		Assert.InRange(player.position.y, 0.49f, 0.5f);
	}

	[Fact]
	public void EnemyPatrolsAndTurnsAtBothEnds()
	{
		Begin("Overworld");
		Transform enemy = Find<EnemyBehavior>().transform;
		float start = 8, min = start, max = start;
		for (int i = 0; i < 400; i++)
		{
			Program.Frame("");
			min = System.Math.Min(min, enemy.position.x);
			max = System.Math.Max(max, enemy.position.x);
		}
		// The patrol reaches 5 units either side of x 8, overshooting by at most 0.06.
		Assert.InRange(max, start + 5, start + 5.06f);
		Assert.InRange(min, start - 5.06f, start - 5);
	}

	[Fact]
	public void TouchingAnEnemyStartsABattleWithTheFieldData()
	{
		foreach (bool pastBridge in new[] { false, true })
		{
			Begin("Overworld");
			FieldData field = Find<FieldData>();
			// The battle with the first enemy expects the grey field colour; the battle past the
			// bridge expects the bridge colour.
			Color floor = pastBridge ? Find<Renderer>("Bridge").material.color : field.floorColor;
			WalkIntoEnemy(pastBridge);
			GridMaster grid = Find<GridMaster>();
			Assert.Equal(8, grid.GetWidth());
			Assert.Equal(pastBridge ? 3 : 5, grid.GetHeight());
			Assert.Equal(floor, grid.GetComponent<Renderer>().material.color);
			// After the load, exactly one FieldData object remains, and it is the one from the
			// Overworld.
			Assert.Same(field.gameObject, Assert.Single(Engine.objects, o => o.GetComponent<FieldData>() != null));
		}
	}

	[Fact]
	public void UnitsStandInTheirStartCells()
	{
		Begin("Combat");
		GridMaster grid = Find<GridMaster>();
		foreach (CombatBehavior unit in Engine.objects.Select(o => o.GetComponent<CombatBehavior>()).Where(u => u != null))
		{
			Assert.Same(unit.gameObject, grid.GetObjAtLoc(unit.initialX, unit.initialY));
			Assert.Equal(grid.GetPhysLocation(unit.initialX, unit.initialY), unit.transform.position);
		}
		Assert.Equal(new Vector3(3.5f, 1, 0), Find<Transform>("Unit72").position);
	}

	[Fact]
	public void CursorMovesOwnUnitsOnly()
	{
		Begin("Combat");
		GridMaster grid = Find<GridMaster>();
		GameObject unit = grid.GetObjAtLoc(0, 0), enemy = grid.GetObjAtLoc(7, 0);
		Press("waodo");	// W and A at the corner leave the cursor on the grid
		Assert.True(grid.GetObjAtLoc(0, 0) == null);
		// The cursor selects the unit at 0,0, moves right, and places the unit at 1,0, spending
		// one of three moves.
		Assert.Same(unit, grid.GetObjAtLoc(1, 0));
		Assert.Equal(2, grid.Turn.GetTurnsLeft());

		Press("oodo");
		Assert.Same(unit, grid.GetObjAtLoc(1, 0));
		Assert.True(grid.GetObjAtLoc(2, 0) == null);
		Assert.Equal(2, grid.Turn.GetTurnsLeft());

		Press("dddddoao");
		Assert.Same(enemy, grid.GetObjAtLoc(7, 0));
		// Moving the enemy unit at 7,0 fails during the player's turn.
		Assert.True(grid.GetObjAtLoc(6, 0) == null);
	}

	[Fact]
	public void ShotsHitTheFirstUnitInLineAndDestroyAtZero()
	{
		Begin("Combat");
		GridMaster grid = Find<GridMaster>();
		CombatBehavior shooter = Find<CombatBehavior>("Unit00"), near = Find<CombatBehavior>("Unit02"), far = Find<CombatBehavior>("Unit70");
		Press("ssodddwwo");
		Press("aaapd");
		// The shot hit Unit02, the first unit in line, and left Unit70 behind it untouched.
		Assert.Equal(new[] { 5, 4, 5 }, new[] { shooter.hp, near.hp, far.hp });
		Assert.Equal(1, grid.Turn.GetTurnsLeft());

		Press("pw");
		Assert.Equal(TurnMaster.ENEMYTURN, grid.Turn.GetTurn());
		// With 1 hp, the next hit brings near to zero, and the asserts expect its object destroyed
		// and its cell empty.
		near.hp = 1;
		Press("pdddddddpa");
		Assert.False(near.gameObject);
		Assert.True(grid.GetObjAtLoc(3, 0) == null);
		Assert.Equal(5, shooter.hp);
	}

	[Fact]
	public void EachSideGetsThreeMovesShownByTheUI()
	{
		Begin("Combat");
		TurnMaster turn = Find<TurnMaster>();
		Text text = Find<Text>();
		// The match is exact, including the padding spaces and the newline.
		Assert.Equal("<- Current Turn   \n Moves left: 3", text.text);
		Press("pd");
		Assert.Equal("<- Current Turn   \n Moves left: 2", text.text);
		Press("pdpd");
		Assert.Equal(TurnMaster.ENEMYTURN, turn.GetTurn());
		// After three moves the turn passes to the enemy, and the count resets to 3.
		Assert.Equal("   Current Turn ->\n Moves left: 3", text.text);
		Press("dddddddpapapa");
		Assert.Equal(TurnMaster.PLAYERTURN, turn.GetTurn());
	}
}
