/*
 * Drives the level-select screen. Start caps the saved unlocked count at totalLevels, then swaps
 * the sprite on the buttons up to that index and enables them. The button handlers store the
 * chosen index under "Level" for ActivateSelectedLevel to read, flip between two pages, or return
 * to an earlier scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Exc_LevelSelection : MonoBehaviour
{
	public GameObject Levelpage1;
	public GameObject Levelpage2;

	public int totalLevels;

	int unlockedLevels;
	public GameObject loading;
	
	public Sprite newImage;

	public Button[] levels;

	public static Exc_LevelSelection instance = null;

	
	void Awake()
	{
		// Each newly loaded copy takes over the static instance.
		instance = this;
	}


	// Use this for initialization	
	void Start()
	{
        AudioListener.volume = 1;
		
        Time.timeScale = 1f;

        // A stored value above totalLevels is clamped, so 12 with totalLevels 10 gives 10.
        if (PlayerPrefs.GetInt("unlockedLevels") <= totalLevels)
        {
            unlockedLevels = PlayerPrefs.GetInt("unlockedLevels");
        }
        else
        {
            unlockedLevels = totalLevels;
        }
        Debug.Log(unlockedLevels);
        for (int i = 0; i < levels.Length; i++)
        {
            // Indices start at 0, so an unlocked count of 2 enables buttons 0, 1 and 2; the rest
            // keep their inspector state.
            if (i <= unlockedLevels)
            {
                levels[i].GetComponent<Image>().sprite = newImage;
                levels[i].enabled = true;
            }

        }
	}

	// Update is called once per frame	
	void Update()
	{

	}

	public void OpenLevel(int a)
	{
		loading.SetActive(true);
		PlayerPrefs.SetInt("Level", a);

		SceneManager.LoadScene("Game_Play");
	}

	/// <summary>
	/// Unlike OpenLevel, this only records the index and neither shows the loading panel nor loads
	/// a scene.
	/// </summary>
	public void OpenLevelb(int a)
	{

		PlayerPrefs.SetInt("Level", a);
		
	}

	public void ButtonBack()
	{
		SceneManager.LoadScene(1);
		AdCaller.instance.ShowAdChoice();
	}

	public void RightButton()
	{
		Levelpage2.SetActive(true);
		Levelpage1.SetActive(false);
	}

	public void LeftButton()
	{
		Levelpage1.SetActive(true);
		Levelpage2.SetActive(false);
	}

}
