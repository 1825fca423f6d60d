/*
 * Manages the gameplay-scene overlay. Start hides the banner ad and the HUD objects, resets the
 * time scale and shows the objective dialog with audio muted. The buttons pause, resume, restart,
 * go home or continue, and each scene change also calls AdCaller.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class UIScript : MonoBehaviour
{

	public GameObject objDia;
	public GameObject pauseDia;
	public GameObject gameOverDia;
	public GameObject controls;
	public GameObject levelFailed;
	public GameObject[] canvasObjects;

	// Start is called before the first frame update
	void Start()
	{
		AdCaller.bannerView.Hide();
		AudioListener.volume = 1f;
		GameObject.Find("RCCCanvas").GetComponent<Canvas>().enabled = false;
		Time.timeScale = 1f;

		for (int i = 0; i < canvasObjects.Length; i++)
		{
			canvasObjects[i].SetActive(false);
		}
		objDia.SetActive(true);
		// Volume is set to 1 and then back to 0 within the same Start, so the scene begins muted.
		AudioListener.volume = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	public void RestartLevelButton()
	{
		Time.timeScale = 1f;
		// Restart reloads by the active scene's name, so it reopens whichever scene holds this
		// script.
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		AdCaller.instance.ShowAdChoice();
	}

	public void HomeButton()
	{
		Time.timeScale = 1f;
		SceneManager.LoadScene(0);
		AdCaller.instance.ShowAdChoice();
	}

	public void PauseButton()
	{
		AudioListener.volume = 0f;
		Time.timeScale = 0f;
		pauseDia.SetActive(true);
		AdCaller.instance.ShowUnityAdsOnly();
	}

	public void ResumeButton()
	{
		Time.timeScale = 1f;
		pauseDia.SetActive(false);
		AudioListener.volume = 1f;
	}

	public void NextButton()
	{
		SceneManager.LoadScene(2);
		AdCaller.instance.ShowAdChoice();
	}
}
