/*
 * Moves a side-scrolling player by hand each frame. A and D set horizontal speed, Space jumps when
 * grounded, and gravity lowers vertical speed while airborne. Ground is found by short downward
 * linecasts against layer mask 256. Touching an Enemy trigger writes combat settings into
 * FieldData and loads the Combat scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlatformerBehavior : MonoBehaviour
{
		

	private float myXVel, myYVel;
	private float myXmovespeed,
					myJumpHeight,
					myGravity;
	// Use this for initialization
	void Start()
	{
		myXVel = 0;
		myYVel = 0;
		myXmovespeed = 0.1f;
		myJumpHeight = 0.5f;
		myGravity = .02f;
	}

	// Update is called once per frame
	void Update()
	{
		CheckInputs();
		// A falling speed is zeroed on ground, but an upward jump speed set this frame is kept.
		if (grounded()&&myYVel<0)
		{
				myYVel =0;
		}
		transform.position = new Vector3(myXVel+transform.position.x,transform.position.y+myYVel,transform.position.z);
		if (!grounded())
		{
			myYVel -= myGravity;
		}
		CorrectYValue();
	}
	//fix y value in case player gets overlapped
	private void CorrectYValue()
	{
		// Lifts the player in 0.01 steps while ground lies within 0.49 below, stopping just inside
		// the 0.5 reach that grounded() tests.
		while (Physics.Linecast (transform.position, new Vector3(transform.position.x,transform.position.y-.49f,transform.position.z), 256))
		{
			transform.position = new Vector3(myXVel+transform.position.x,transform.position.y+.01f,transform.position.z);
		}
	}
	
	//checks if the object is grounded
	private bool grounded()
	{
		if (Physics.Linecast (transform.position, new Vector3(transform.position.x,transform.position.y-.5f,transform.position.z), 256))
		{
			return true;
		}
		return false;
	}

	//check inputs
	private void CheckInputs()
	{
		if (Input.GetKeyDown(KeyCode.Space) && grounded())
		{
			Jump();
		}
		if (!Input.GetKey(KeyCode.A) && Input.GetKey(KeyCode.D))
		{
			myXVel = myXmovespeed;
		}
		else if (Input.GetKey(KeyCode.A))
		{
			myXVel = -myXmovespeed;
		}
		else
		{
			myXVel = 0;
		}
	}

	private void Jump()
	{
		myYVel = myJumpHeight;
	}

	void OnTriggerEnter (Collider other)
	{
		print("colliding");
		if (other.gameObject.tag=="Enemy")
		{
			print("enter battle");
			FieldData specs;
			specs = (FieldData)GameObject.FindGameObjectWithTag("FieldData").GetComponent("FieldData");
			Color empty = GameObject.FindGameObjectWithTag("Bridge").GetComponent<Renderer>().material.color;
			// Past x 12 the battle uses an 8 by 3 board with the Bridge object's color as the
			// floor; otherwise FieldData keeps its current values.
			if (transform.position.x>12)
			{
				specs.gridX = 8;
				specs.gridY = 3;
				specs.floorColor = empty;
			}
			SceneManager.LoadScene("Combat");
		}
	}
}
