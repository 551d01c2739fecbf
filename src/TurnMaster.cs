/*
 * Counts moves for each side. Each UseTurn spends one move, and when the count reaches zero it
 * resets to maxMoves and hands play to the other side, so three calls switch from player to enemy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TurnMaster : MonoBehaviour
{
	public static int PLAYERTURN = 0, ENEMYTURN = 1;
	private int movesLeft, turn = PLAYERTURN, maxMoves=3;
	// Use this for initialization
	void Start()
	{
		movesLeft = maxMoves;
	}
void Update()
	{

	}

	public int GetTurn()
	{
		return turn;
	}

	// ends a turn/or one move
	public void UseTurn()
	{
		movesLeft--;
		print("Moves left: "+movesLeft);
		if (movesLeft<=0)
		{
			movesLeft = maxMoves;
			if (turn == ENEMYTURN)
			{
				this.turn=PLAYERTURN;
			}
			else
			{
				this.turn = ENEMYTURN;
			}
		}
		print(turn);
	}

	public int GetTurnsLeft()
	{
		return movesLeft;
	}
}
