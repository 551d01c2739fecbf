/*
 * Runs a grid cursor in three modes: select, move and shoot. WASD steps the cursor, and O picks a
 * piece whose myTurn matches the current turn, then moves it to an empty cell. P arms shooting,
 * after which WASD fires along a row or column. Each finished move and each shot spends one move
 * through the grid's TurnMaster, and the cursor color shows the mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CursorScript : MonoBehaviour
{

	public int x;
	public int y;
	private GridMaster grid;
	private GameObject selectedObj;

	private static int SELECT = 0,
				MOVE = 1,
				SHOOT = 2;

	private static int  UP = 1,
						LEFT = 2,
						RIGHT = 3,
						DOWN = 0;

	private int mode = SELECT;


	private Renderer rend;
	private Color originalcolor;
	// Use this for initialization
	void Start()
	{
		rend = GetComponent<Renderer>();
		originalcolor = rend.material.color;
		//find the grid
		grid = (GridMaster)GameObject.FindGameObjectWithTag("Grid").GetComponent("GridMaster");
	}

	// Update is called once per frame
	void Update()
	{
		CheckInputs();
		//update the position of the cursor based on grid info.
		transform.position = grid.GetPhysLocation(x, y)-new Vector3(0,.5f,0);
	}

	private void CheckInputs()
	{
		if (mode!=SHOOT)
		{
			if (!Input.GetKeyDown(KeyCode.A) && Input.GetKeyDown(KeyCode.D))
			{
				x++;
			}
			else if (Input.GetKeyDown(KeyCode.A))
			{
				x--;
			}
			// Y grows downward on the board: GetPhysLocation subtracts y from z, so S increases y
			// and W decreases it.
			if (Input.GetKeyDown(KeyCode.S) && !Input.GetKeyDown(KeyCode.W))
			{
				y++;
			}
			else if (Input.GetKeyDown(KeyCode.W))
			{
				y--;
			}
			// Clamping keeps the indices valid for GetObjAtLoc; on an 8-wide grid x stays in 0..7.
			x = Mathf.Clamp(x, 0, grid.GetWidth()-1);
			y = Mathf.Clamp(y, 0, grid.GetHeight()-1);

			if (mode==SELECT && Input.GetKeyDown(KeyCode.O))
			{							//only select enemy pieces on player turn, and vice versa
				if (grid.GetObjAtLoc(x,y)!=null && grid.GetObjAtLoc(x,y).GetComponent<CombatBehavior>().myTurn==grid.Turn.GetTurn())
				{
					selectedObj = grid.GetObjAtLoc(x,y);
					print("Move mode started");
					mode=MOVE;
					rend.material.color = Color.green;
				}	
			}
			else if (mode==MOVE && Input.GetKeyDown(KeyCode.O))
			{
				// An empty target cell completes the move; the piece's own Update then rewrites
				// its grid cell from the new x and y.
				if (grid.GetObjAtLoc(x,y)==null)
				{
					CombatBehavior hold = (CombatBehavior)selectedObj.GetComponent("CombatBehavior");
					hold.Move(x,y);
					print("Move mode ended");
					selectedObj = null;
					mode=SELECT;
					rend.material.color = originalcolor;
					grid.Turn.UseTurn();
					
				}
				else if (grid.GetObjAtLoc(x,y).Equals(selectedObj))
				{
					// O on the selected piece cancels without spending a move; O on any other
					// occupied cell does nothing.
					print("Move mode canceled");
					selectedObj = null;
					mode=SELECT;
					rend.material.color = originalcolor;
				}
			}
			else if (mode==SELECT && Input.GetKeyDown(KeyCode.P))
			{
				if (grid.GetObjAtLoc(x,y)!=null && grid.GetObjAtLoc(x,y).GetComponent<CombatBehavior>().myTurn==grid.Turn.GetTurn())
				{				
					selectedObj = grid.GetObjAtLoc(x,y);
					print("Shoot mode started");
					mode=SHOOT;
					rend.material.color = Color.red;
				}
					
			}
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.D))
			{
				fire(RIGHT);
			}
			else if (Input.GetKeyDown(KeyCode.A))
			{
				fire(LEFT);
			}
			else if (Input.GetKeyDown(KeyCode.S))
			{
				fire(DOWN);
			}
			else if (Input.GetKeyDown(KeyCode.W))
			{
				fire(UP);
			}
			else if (Input.GetKeyDown(KeyCode.P))
			{
				mode=SELECT;
				rend.material.color = originalcolor;
			}
		}
	}

	//fires in direction needed
	private void fire(int dir)
	{	
		print("attempting to fire");
		int xmod = 0;
		int ymod = 0;
		if (dir==DOWN)
		{
			ymod = 1;
		}
		else if (dir==UP)
		{
			ymod = -1;
		}
		else if (dir==LEFT)
		{
			xmod=-1;
		}
		else
		{
			xmod=1;
		}
		// The scan starts one cell past the cursor and walks until it leaves the grid; from (2,1)
		// firing right on an 8-wide grid it checks (3,1) through (7,1).
		int tempx = x+xmod;
		int tempy = y+ymod;
		while (tempx >=0 && tempy >=0 && tempx < grid.GetWidth() && tempy < grid.GetHeight())
		{
			if (grid.GetObjAtLoc(tempx,tempy)!=null)
			{
				// Only the first occupied cell is hit, for 1 damage, and a hit returns the cursor
				// to select mode.
				CombatBehavior attacking = (CombatBehavior)grid.GetObjAtLoc(tempx,tempy).GetComponent("CombatBehavior");
				attacking.Attack(1);
				selectedObj = null;
				mode = SELECT;
				rend.material.color = originalcolor;
				break;
			}
			tempx+=xmod;
			tempy+=ymod;
		}
		// A move is spent whether or not anything was hit; with no hit the cursor stays in shoot
		// mode.
		grid.Turn.UseTurn();
}

}
