/*
 * Reveals vehicles already placed in the scene over time. Start launches two independent
 * coroutines: one enables the light vehicles one every 4 s, the other enables the heavy vehicles
 * one every 7 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cars : MonoBehaviour
{
	public GameObject[] lightvehicles;
	public GameObject[] heavyvehicles;

    // Start is called before the first frame update
    void Start()
    {
		StartSpawning();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	void StartSpawning()
	{
		StartCoroutine(LightVehiclesWaitSpawn());
		StartCoroutine(HeavyVehiclesWaitSpawn());
	}

	IEnumerator LightVehiclesWaitSpawn()
	{
		for (int i = 0; i < lightvehicles.Length; i++)
		{
			lightvehicles[i].SetActive(true);
			// The wait comes after activation, so entry 0 appears on the first frame and entry 2
			// at 8 s of scaled time.
			yield return new WaitForSeconds(4.0f);
		}
	}

	IEnumerator HeavyVehiclesWaitSpawn()
	{
		for (int i = 0; i < heavyvehicles.Length; i++)
		{
			heavyvehicles[i].SetActive(true);
			yield return new WaitForSeconds(7.0f);
		}
	}
}
