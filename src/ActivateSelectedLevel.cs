using UnityEngine;

public class ActivateSelectedLevel : MonoBehaviour
{

	public GameObject[] Levels;

	// Use this for initialization
	void Awake()
	{

	}

	void Start()
	{
		// An unset "Level" reads as 0, and the index must fall within Levels.
		Levels[PlayerPrefs.GetInt("Level")].SetActive(true);
	}

	// Update is called once per frame
	void Update()
	{

	}
}
