/*
 * Patrols the object back and forth along x, within five units of its starting x, at 0.05 units
 * per frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyBehavior : MonoBehaviour
{
	private float origin = 0;
	private float speed = 0;
	private float patrolRadius = 0;
	// Use this for initialization
	void Start()
	{
		origin = transform.position.x;
		patrolRadius = 5;
		speed = .05f;
	}

	// Update is called once per frame
	void Update()
	{
		// Only the sign of speed flips at a bound, so the object passes a bound by at most one
		// step.
		if (transform.position.x> origin+patrolRadius)
		{
			speed = -Mathf.Abs(speed);
		}
		else if (transform.position.x < origin - patrolRadius)
			{
			speed = Mathf.Abs(speed);
		}
		transform.position = new Vector3(transform.position.x + speed, transform.position.y, transform.position.z);
	}
}
