/*
 * Handles the main-menu buttons: Play loads the next scene in build order, Exit shows a
 * confirmation panel whose Yes button quits and whose No button hides it, and two more buttons
 * open store pages in the browser.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{

	public GameObject exitMenu;

	// Start is called before the first frame update
	void Start()
	{
		AudioListener.volume = 1;
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void PlayButton()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
	}

	public void ExitButton()
	{
		exitMenu.SetActive(true);
	}

	public void YesButton()
	{
		Application.Quit();
	}

	public void NoButton()
	{
		exitMenu.SetActive(false);
	}

	public void moregames()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
	}

	public void rateus()
	{
		Application.OpenURL("http://play.google.com/store/apps/details?id=com.samplestudio.eurotruckdrivingsimulatorgames");

	}
}
