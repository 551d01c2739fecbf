using UnityEngine;
using UnityEngine.SceneManagement;

//permanent data storage between scenes.
public class FieldData : MonoBehaviour
{		
	public Color floorColor;
	public int gridX = 8, gridY = 5;
	// Use this for initialization
	void Start()
	{ 
		// Keeps only the instance found by tag, so reloading a scene with another copy leaves one
		// survivor.
		if (GameObject.FindGameObjectWithTag("FieldData")!=this.gameObject)
		{
			Destroy(gameObject);
		}
		DontDestroyOnLoad(this.gameObject);
	}

	// Update is called once per frame
	void Update()
	{

	}
}
