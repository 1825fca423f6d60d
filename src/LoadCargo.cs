/*
 * Runs one delivery level on the truck it is attached to. Trigger contacts with tagged standing
 * loads switch on the container or tanker visuals and reveal a drop target. Contacts with the
 * Pick1, Pick2 and Pick3 targets count drops, unload, briefly swap cameras and move the truck to a
 * fixed point. Update ends the level when the drop count reaches the combined length of the three
 * pick arrays, and fails it when the countdown started by okButton runs out. Failure and
 * completion both mute audio and hide the RCCCanvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadCargo : MonoBehaviour
{
	public GameObject cargoLoaded;
	public GameObject tankerLoaded;
	public GameObject cargoBody;
	public GameObject[] tyre;
	public GameObject cargoDrop;
	public GameObject tankerDrop;
	public GameObject cargoDrop2;
	public GameObject tankerDrop2;
	public GameObject cargoDrop3;
	public GameObject tankerDrop3;
	/// <summary>
	/// Only element 0 of each pick array is ever toggled; the lengths matter because their sum is
	/// the number of drops that completes the level.
	/// </summary>
	public GameObject[] pick1;
	public GameObject[] pick2;
	public GameObject[] pick3;
	public GameObject cam1;
	public GameObject cam2;
	public GameObject [] canObjects;
	public GameObject levelComplete;
	public GameObject pauseButton;
	public GameObject levelFailed;
	public GameObject objDia;

	public GameObject cargoDroped;

	public Transform newTransform1;
	public Transform newTransform2;
	public Transform newTransform3;

	public GameObject drop1;
    public GameObject drop2;
    public GameObject drop3;

	/// <summary>
	/// These flags are set by the standing-load triggers and read by the Pick1 and Pick2 branches
	/// to choose container or tanker unloading visuals.
	/// </summary>
	bool containerLoaded;
	bool oilTankerLoaded;

	int dropCount;

	public bl_MiniMapItem[] minimapPoints;

	public Text text;
	public float timeLeft;
	bool startTimer;

	int lcount = 2;

	bool levelCompleted;

	// Start is called before the first frame update
	void Start()
    {		
	}

	// Update is called once per frame
	void Update()
	{
		// Example: pick1 and pick2 with one entry each and pick3 empty give a target of 2, reached
		// by the Pick1 drop and then the Pick2 drop; the levelCompleted flag keeps LevelComplete
		// from running again on later frames where the count still matches.
		if (!levelCompleted && dropCount == (pick1.Length + pick2.Length + pick3.Length))
		{
			levelCompleted = true;
			LevelComplete();

		}

		if (startTimer)
		{
			timeLeft -= Time.deltaTime;
			// The "f0" format rounds to whole seconds, so 4.6 shows as 5.
			text.text = timeLeft.ToString ("f0");
		}

		// This is checked every frame whether or not the timer runs, so timeLeft must start
		// positive or the level fails at once; the block repeats each frame while the condition
		// holds.
		if (timeLeft <= 0)
		{
			AudioListener.volume = 0f;
			Time.timeScale = 0f;
			levelFailed.SetActive(true);
			// Only the Canvas component is turned off and its GameObject stays active, so
			// GameObject.Find in okButton can still locate it by name.
			GameObject.Find("RCCCanvas").GetComponent<Canvas>().enabled = false;
			for (int i = 0; i < canObjects.Length; i++)
			{
				canObjects[i].SetActive(false);
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "GameOver")
		{
			AudioListener.volume = 0f;
			Time.timeScale = 0f;
			levelFailed.SetActive(true);
			GameObject.Find("RCCCanvas").GetComponent<Canvas>().enabled = false;
			for (int i = 0; i < canObjects.Length; i++)
			{
				canObjects[i].SetActive(false);
			}
		}

		

		// Each standing load hides its trigger object and the three drop markers, shows the load
		// and enables the tyres; variants 1 and 2 reveal pick1[0], variant 3 reveals pick2[0] and
		// variant 4 reveals pick3[0].
		if (other.gameObject.tag == "CargoStanding")
		{
			other.gameObject.SetActive(false);
			drop1.SetActive(false);
			drop2.SetActive(false);
			drop3.SetActive(false);
            cargoLoaded.SetActive(true);
			cargoBody.SetActive(true);
			containerLoaded = true;

			pick1[0].SetActive(true);
			for (int i = 0; i < tyre.Length; i++)
			{
				tyre[i].SetActive(true);
			}
		}

		// Tanker loads turn on cargoLoaded alongside tankerLoaded but switch cargoBody off.
		if (other.gameObject.tag == "Tanker_Standing")
		{
			other.gameObject.SetActive(false);
			drop1.SetActive(false);
			drop2.SetActive(false);
			drop3.SetActive(false);
			tankerLoaded.SetActive(true);
			cargoLoaded.SetActive(true);
			cargoBody.SetActive(false);
			oilTankerLoaded = true;

			pick1[0].SetActive(true);
			for (int i = 0; i <tyre.Length; i++)
			{
				tyre[i].SetActive(true);
			}
		}

		if (other.gameObject.tag == "CargoStanding2")
		{
			other.gameObject.SetActive(false);
			drop1.SetActive(false);
			drop2.SetActive(false);
			drop3.SetActive(false);
			cargoLoaded.SetActive(true);
			cargoBody.SetActive(true);
			containerLoaded = true;

			pick1[0].SetActive(true);
			for (int i = 0; i < tyre.Length; i++)
			{
				tyre[i].SetActive(true);
			}
		}
		if (other.gameObject.tag == "Tanker_Standing2")
		{
			other.gameObject.SetActive(false);
			drop1.SetActive(false);
			drop2.SetActive(false);
			drop3.SetActive(false);
			tankerLoaded.SetActive(true);
			cargoLoaded.SetActive(true);
			cargoBody.SetActive(false);
			oilTankerLoaded = true;

			pick1[0].SetActive(true);
			for (int i = 0; i < tyre.Length; i++)
			{
				tyre[i].SetActive(true);
			}
		}

		if (other.gameObject.tag == "CargoStanding3")
		{
			other.gameObject.SetActive(false);
			drop1.SetActive(false);
			drop2.SetActive(false);
			drop3.SetActive(false);
            cargoLoaded.SetActive(true);
			cargoBody.SetActive(true);
			containerLoaded = true;

			pick2[0].SetActive(true);
			for (int i = 0; i < tyre.Length; i++)
			{
				tyre[i].SetActive(true);
			}
		}
		if (other.gameObject.tag == "Tanker_Standing3")
		{
			other.gameObject.SetActive(false);
			drop1.SetActive(false);
			drop2.SetActive(false);
			drop3.SetActive(false);
			tankerLoaded.SetActive(true);
			cargoLoaded.SetActive(true);
			cargoBody.SetActive(false);
			oilTankerLoaded = true;

			pick2[0].SetActive(true);
			for (int i = 0; i <tyre.Length; i++)
			{
				tyre[i].SetActive(true);
			}
		}

		if (other.gameObject.tag == "CargoStanding4")
		{
			other.gameObject.SetActive(false);
			drop1.SetActive(false);
			drop2.SetActive(false);
			drop3.SetActive(false);
			cargoLoaded.SetActive(true);
			cargoBody.SetActive(true);
			containerLoaded = true;

			pick3[0].SetActive(true);
			for (int i = 0; i < tyre.Length; i++)
			{
				tyre[i].SetActive(true);
			}
		}

		if (other.gameObject.tag == "Tanker_Standing4")
		{
			other.gameObject.SetActive(false);
			tankerLoaded.SetActive(true);
			drop1.SetActive(false);
			drop2.SetActive(false);
			drop3.SetActive(false);
			cargoLoaded.SetActive(true);
			cargoBody.SetActive(false);
			oilTankerLoaded = true;

			pick3[0].SetActive(true);
			for (int i = 0; i < tyre.Length; i++)
			{
				tyre[i].SetActive(true);
			}
		}

		// Variant 5 reveals no pick target and leaves the drop markers as they are.
		if (other.gameObject.tag == "CargoStanding5")
		{
			other.gameObject.SetActive(false);
			cargoLoaded.SetActive(true);
			cargoBody.SetActive(true);
			containerLoaded = true;
			for (int i = 0; i < tyre.Length; i++)
			{
				tyre[i].SetActive(true);
			}
		}

		if (other.gameObject.tag == "Tanker_Standing5")
		{
			other.gameObject.SetActive(false);
			tankerLoaded.SetActive(true);
			cargoLoaded.SetActive(true);
			cargoBody.SetActive(false);
			oilTankerLoaded = true;
			for (int i = 0; i < tyre.Length; i++)
			{
				tyre[i].SetActive(true);
			}
		}

		if (other.gameObject.tag == "Pick1" && containerLoaded)
		{
			drop2.SetActive(true);
			cargoDrop.SetActive(true);
			cargoLoaded.SetActive(false);
            cargoBody.SetActive(false);
			pick1[0].SetActive(false);
			minimapPoints[0].HideItem();
			cam2.SetActive(true);
			cam1.SetActive(false);

			StartCoroutine(CamSwitch());
			// The truck jumps to newTransform1 on the frame cam2 takes over, and CamSwitch
			// restores cam1 1.3 s later.
			transform.position = newTransform1.position;


			dropCount += 1;
			// The next target is enabled only when exactly one of pick2 and pick3 has entries. If
			// both have entries, neither branch runs. If both are empty, this drop alone meets the
			// level total when pick1 holds one entry.
			if (pick2.Length != 0 && pick3.Length == 0)
			{
				pick2[0].SetActive(true);
				
				cargoDroped.SetActive(true);
				StartCoroutine(cargoImageWait());
			}
			if(pick2.Length == 0 && pick3.Length != 0)
			{
				pick3[0].SetActive(true);
				
				cargoDroped.SetActive(true);
				StartCoroutine(cargoImageWait());
			}
		}

		// This is a separate if rather than an else, so it also runs whenever oilTankerLoaded is
		// set, and each branch adds a drop.
		if (other.gameObject.tag == "Pick1" && oilTankerLoaded)
		{
			drop2.SetActive(true);
			tankerLoaded.SetActive(false);
			cargoLoaded.SetActive(false);
			tankerDrop.SetActive(true);
			pick1[0].SetActive(false);
			minimapPoints[0].HideItem();
			cam2.SetActive(true);
			cam1.SetActive(false);

			StartCoroutine(CamSwitch());
			transform.position = newTransform1.position;

			dropCount += 1;
			if (pick2.Length != 0 && pick3.Length == 0)
			{
				pick2[0].SetActive(true);
				
				cargoDroped.SetActive(true);
				StartCoroutine(cargoImageWait());
			}
			if(pick2.Length == 0 && pick3.Length != 0)
			{
				pick3[0].SetActive(true);
				
				cargoDroped.SetActive(true);
				StartCoroutine(cargoImageWait());
			}
		}

		if (other.gameObject.tag == "Pick2" && containerLoaded)
		{
			drop3.SetActive(true);
			cargoDrop2.SetActive(true);
			cargoLoaded.SetActive(false);
            cargoBody.SetActive(false);
			pick2[0].SetActive(false);
			minimapPoints[1].HideItem();
			cam2.SetActive(true);
			cam1.SetActive(false);

			StartCoroutine(CamSwitch());
			transform.position = newTransform2.position;

			dropCount += 1;
			if (pick3.Length != 0)
			{
				pick3[0].SetActive(true);
				
				cargoDroped.SetActive(true);
                StartCoroutine(cargoImageWait());
            }
		}

		if (other.gameObject.tag == "Pick2" && oilTankerLoaded)
		{
			drop3.SetActive(true);
			tankerLoaded.SetActive(false);
			cargoLoaded.SetActive(false);
			tankerDrop2.SetActive(true);
			pick2[0].SetActive(false);
			minimapPoints[1].HideItem();
			cam2.SetActive(true);
			cam1.SetActive(false);

			StartCoroutine(CamSwitch());
			transform.position = newTransform2.position;

			dropCount += 1;
			if (pick3.Length != 0)
			{
				pick3[0].SetActive(true);
				
				cargoDroped.SetActive(true);
				StartCoroutine(cargoImageWait());
			}
		}

		// Pick3 switches the camera, moves the truck and counts a drop; it does not unload.
		if (other.gameObject.tag == "Pick3")
		{
			dropCount += 1;
			cam2.SetActive(true);
			cam1.SetActive(false);
            
			StartCoroutine(CamSwitch());
            transform.position = newTransform3.position;
		}
	}

	/// <summary>
	/// Reverses the muted, hidden-HUD state: closes objDia, unmutes, re-enables the RCCCanvas and
	/// every canObjects entry, and starts the countdown; this is the only place startTimer becomes
	/// true.
	/// </summary>
	public void okButton()
	{
		objDia.SetActive(false);
		startTimer = true;
		AudioListener.volume = 1f;
		GameObject.Find("RCCCanvas").GetComponent<Canvas>().enabled = true;
		for (int i = 0; i < canObjects.Length; i++)
		{
			canObjects[i].SetActive(true);
		}
	}

	public void LevelComplete()
	{
		// Unlocks the next level until 10 is reached; finishing level 3 stores 4, and a replay
		// of an earlier level lowers nothing.
		if (PlayerPrefs.GetInt("unlockedLevels") < 10 && PlayerPrefs.GetInt("unlockedLevels") <= PlayerPrefs.GetInt("Level"))
		{
			PlayerPrefs.SetInt("unlockedLevels", PlayerPrefs.GetInt("Level") + 1);
		}
		lcount -= 1;
		// The countdown stops, so it can't fail the level during the 3 s before the complete screen.
		startTimer = false;
		// Each completion adds 500 to the stored TotalEarning, replays included.
		PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") + 500);
		GameObject.Find("RCCCanvas").GetComponent<Canvas>().enabled = false;
		AudioListener.volume = 0;
		StartCoroutine(LevelCD());
	}

	IEnumerator LevelCD()
	{
		// The wait runs in scaled time, so timeScale is set to 0 only after it; freezing time
		// earlier would stall this coroutine.
		yield return new WaitForSeconds(3.0f);
		levelComplete.SetActive(true);
		pauseButton.SetActive(false);
		Time.timeScale = 0;
	}

	IEnumerator cargoImageWait()
	{
		yield return new WaitForSeconds(2.0f);
		cargoDroped.SetActive(false);
	}

	/// <summary>
	/// This also runs in scaled time, so a pause or a failure during the 1.3 s leaves cam2 active
	/// until time resumes.
	/// </summary>
	IEnumerator CamSwitch()
	{
		yield return new WaitForSeconds(1.3f);
		cam2.SetActive(false);
		cam1.SetActive(true);
	}
}
