/*
 * Holds the combat board as a 2D array of pieces sized from FieldData, and colors and scales the
 * floor to match. It also maps cell indices to world positions. Pieces register and move
 * themselves through addToGrid, inGrid and UpdateObj, while the cursor reads cells; Start must run
 * before any of these calls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class GridMaster : MonoBehaviour
{
	public GameObject[,] CHARGRID;

	private FieldData specs;
	private int xScale,yScale;
	private Vector3 topLeft;

	public TurnMaster Turn;

	private Renderer rend;
	// Use this for initialization
	void Start()
	{
		specs = (FieldData)GameObject.FindGameObjectWithTag("FieldData").GetComponent("FieldData");

		CHARGRID = new GameObject[specs.gridX, specs.gridY];
		xScale = specs.gridX;
		yScale = specs.gridY;
		rend = GetComponent<Renderer>();
		rend.material.color = specs.floorColor;

		// topLeft is the center of cell (0,0): for an 8 by 5 grid at the origin it is (-3.5,0,2),
		// so cell (7,4) lands at (3.5,1,-2).
		topLeft = transform.position+new Vector3((-xScale/2f)+.5f,0,(yScale/2f)-.5f);
		transform.localScale = new Vector3(specs.gridX,1,specs.gridY);
		Turn = (TurnMaster)GameObject.FindGameObjectWithTag("Turn").GetComponent("TurnMaster");
	}

	// Update is called once per frame
	void Update()
	{

	}

	public Vector3 GetPhysLocation(GameObject obj)
	{
		for (int i =0;i<xScale;i++)
		{
			for (int j =0;j<yScale; j++)
			{
				// Unity's object truth test skips empty and destroyed entries before comparing.
				if (CHARGRID[i,j] && CHARGRID[i,j].Equals(obj))
				{
					return topLeft +new Vector3(i,1,-j);
				}
			}
		}
		// Objects not on the board map to the world origin.
		return new Vector3(0,0,0);
	}

	public void addToGrid(GameObject obj, int x, int y)
	{
		CHARGRID[x,y]=obj;
}

	//checks if a game object is in the grid
	public bool inGrid(GameObject obj)
	{
		for (int i =0;i<xScale;i++)
		{
			for (int j =0;j<yScale; j++)
			{
				if (CHARGRID[i,j] && CHARGRID[i,j].Equals(obj))
				{
					return true;
				}
			}
		}
		return false;
	}
	//when an object moves update its position on the grid
	public void UpdateObj(GameObject obj, int x, int y)
	{

		for (int i =0;i<xScale;i++)
		{
			for (int j =0;j<yScale; j++)
			{
				if (CHARGRID[i,j] && CHARGRID[i,j].Equals(obj))
				{
					// Every cell holding obj is cleared first, and addToGrid then overwrites
					// whatever occupies the target.
					CHARGRID[i,j]=null;				}
			}
		}
		addToGrid(obj,x,y);

	}

	public Vector3 GetPhysLocation(int x, int y)
	{
		return topLeft+new Vector3(x,1,-y);
	}

	public GameObject GetObjAtLoc(int x, int y)
	{
		return CHARGRID[x,y];
	}

	public int GetWidth()
	{
		return xScale;
	}

	public int GetHeight()
	{
		return yScale;
	}


}
