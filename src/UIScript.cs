/*
 * Each frame rewrites the attached Text so it points at the side whose turn it is and shows its
 * moves left, read from the tagged TurnMaster.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIScript : MonoBehaviour
{

	public TurnMaster Turn;
	public Text myText;
	// Use this for initialization
	void Start()
	{
		Turn = (TurnMaster)GameObject.FindGameObjectWithTag("Turn").GetComponent("TurnMaster");
		myText = GetComponent<Text>();

	}

	// Update is called once per frame
	void Update()
	{
		if (Turn.GetTurn() == TurnMaster.PLAYERTURN)
		{
			myText.text = ("<- Current Turn   \n Moves left: "+Turn.GetTurnsLeft());
		}
		else
		{
			myText.text = ("   Current Turn ->\n Moves left: "+ Turn.GetTurnsLeft());
		}
	}
}
