using UnityEngine;
using UnityEngine.SceneManagement;

public class CombatBehavior : MonoBehaviour
{
	public int initialX, initialY, x, y, myTurn;
	public int hp=5,dmg=1;
	private	GridMaster grid;
	// Use this for initialization
	void Start()
	{
		//find the grid
		grid = (GridMaster)GameObject.FindGameObjectWithTag("Grid").GetComponent("GridMaster");
		x = initialX;
		y = initialY;
		
	}
	
	// Update is called once per frame
	void Update()
	{
		// Registration is deferred to the first frame, since the grid array is only built in the
		// grid's own Start and may not exist yet.
		if (!grid.inGrid(gameObject))
		{
			grid.addToGrid(gameObject, initialX, initialY);
		}
		else
		{
			grid.UpdateObj(gameObject, x, y);
		}
		//update the objects position in physical space.
		transform.position = grid.GetPhysLocation(gameObject);
	}

	public void Move(int newX,int newY)
	{
		x = newX;
		y = newY;
	}

	/// <summary>
	/// Hitting zero or below destroys the unit; its grid cell still holds the destroyed reference.
	/// </summary>
	public void Attack(int damage)
	{
		hp -= damage;
		print("damaged object, hp left:"+hp);
		if (hp <= 0)
		{
			Destroy(gameObject);
		}
	}
}
