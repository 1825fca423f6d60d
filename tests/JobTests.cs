// One test a job of ../shared/JOBS.md, then the rules that the jobs rest on, played through the example's scenes.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test calls Begin first. Begin resets the saved progress and loads a scene, then the test
/// plays commands through Program.Command and checks objects, time, volume and printed text.
/// </summary>
public class JobTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this writer holds only that test's console
	/// output. It stays the same across several Begin calls within one test.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	static string Scene => SceneManager.GetActiveScene().name;
	/// <summary>
	/// Find sees only active objects, and the Truck is created hidden, so this works only in
	/// Game_Play once the truck has been shown.
	/// </summary>
	static LoadCargo Cargo => GameObject.Find("Truck").GetComponent<LoadCargo>();

	/// <summary>
	/// PlayerPrefs writes its file on each SetInt, so saved values would carry over between tests
	/// without this reset of all four keys.
	/// </summary>
	void Begin(int scene, int level = 0, int unlocked = 0)
	{
		Console.SetOut(output);
		PlayerPrefs.SetInt("Level", level);
		PlayerPrefs.SetInt("Vehicle", 0);
		PlayerPrefs.SetInt("unlockedLevels", unlocked);
		PlayerPrefs.SetInt("TotalEarning", 0);
		SceneManager.LoadScene(scene);
		// This single frame loads the scene and runs its scripts' Awake, Start and Update.
		Play("wait 0");
	}

	static void Play(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Command(command);
		}
	}

	/// <summary>
	/// True only for objects that are active in the hierarchy. A disabled Canvas above the object
	/// is not checked.
	/// </summary>
	static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	int Printed(string text)
	{
		// The text is used as a regular expression over everything printed so far.
		return Regex.Matches(output.ToString(), text).Count;
	}

	static void AssertFailed()
	{
		Assert.True(Shown("Level Failed"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		Assert.False(GameObject.Find("RCCCanvas").GetComponent<Canvas>().enabled);
		Assert.False(Shown("Game UI"));
	}

	[Fact]
	public void PlayGoesFromTheFirstSceneThroughTheMenuToTheLevelSelection()
	{
		// The volume is set to 0 beforehand so the check below shows the menu setting it back to
		// 1.
		AudioListener.volume = 0;
		Begin(0);
		Assert.Equal("MainMenu", Scene);
		Assert.Equal(1, AudioListener.volume);
		Play("click Play");
		Assert.Equal("LevelSelection", Scene);
	}

	[Fact]
	public void ExitShowsTheDialogAndNoHidesIt()
	{
		Begin(1);
		Play("click Exit");
		Assert.True(Shown("Yes"));
		Play("click No");
		Assert.False(Shown("Exit Dialog"));
	}

	[Fact]
	public void TheLevelSelectionUnlocksTheSavedLevels()
	{
		// Frames still run scripts while the time scale is 0, so the scene's Start can set it back
		// to 1.
		Time.timeScale = 0;
		AudioListener.volume = 0;
		Begin(2, unlocked: 2);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		Button[] levels = Exc_LevelSelection.instance.levels;
		// With 2 saved, the first three buttons are enabled, because button index 0 to the saved
		// count are unlocked.
		Assert.Equal(new[] { true, true, true, false, false }, levels.Take(5).Select(b => b.enabled));
		Assert.Equal(Exc_LevelSelection.instance.newImage, levels[2].GetComponent<Image>().sprite);
		Assert.Null(levels[3].GetComponent<Image>().sprite);
	}

	[Fact]
	public void TheSavedCountIsCappedAndALockedLevelDoesNothing()
	{
		Begin(2, unlocked: 12);
		// A saved count of 12 is expected to be printed as 10 during the scene's first frame,
		// before the command's own status line.
		Assert.StartsWith("10" + Environment.NewLine, output.ToString());
		Assert.All(Exc_LevelSelection.instance.levels, b => Assert.True(b.enabled));
		// The second Begin saves 0 unlocked, so "Level 2" is locked, its click does nothing and
		// the stored level stays 5.
		Begin(2, level: 5);
		Play("click Level 2");
		Assert.Equal("LevelSelection", Scene);
		Assert.Equal(5, PlayerPrefs.GetInt("Level"));
	}

	[Fact]
	public void OpeningALevelShowsLoadingStoresTheLevelAndLoadsGamePlay()
	{
		Begin(2, unlocked: 1);
		Exc_LevelSelection.instance.OpenLevelb(4);
		Assert.Equal(4, PlayerPrefs.GetInt("Level"));
		// Calling Click directly runs no frame, so Loading can be seen before the pending scene
		// load happens. Button "Level 2" stores index 1.
		GameObject.Find("Level 2").GetComponent<Button>().Click();
		Assert.True(Shown("Loading"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level"));
		Play("wait 0");
		Assert.Equal("Game_Play", Scene);
	}

	[Fact]
	public void RightAndLeftSwitchThePages()
	{
		Begin(2);
		Play("click Right");
		Assert.True(Shown("Page 2"));
		Assert.False(Shown("Page 1"));
		Play("click Left");
		Assert.True(Shown("Page 1"));
		Assert.False(Shown("Page 2"));
	}

	[Fact]
	public void BackGoesToTheMainMenuWithAnAd()
	{
		Begin(2);
		Play("click Back");
		Assert.Equal("MainMenu", Scene);
		Assert.Equal(1, Printed("Ad: interstitial"));
	}

	[Fact]
	public void ALevelStartsBehindTheObjectivesAndOkStartsTheCountdown()
	{
		// The stored level counts from 0, so level 2 shows the object "Level 3".
		Begin(3, level: 2);
		Assert.True(Shown("Level 3"));
		Assert.False(Shown("Level 1"));
		Assert.Equal(GameObject.Find("Truck Parent"), GameObject.Find("Minimap").GetComponent<bl_MiniMap>().m_Target);
		Assert.Equal(1, Printed("Ad: banner hidden"));
		Assert.True(Shown("Objectives"));
		Assert.False(GameObject.Find("RCCCanvas").GetComponent<Canvas>().enabled);
		Assert.False(Shown("Game UI"));
		Assert.Equal(0, AudioListener.volume);
		// The OK click runs one frame itself, then one more second of frames passes before the
		// timer is checked.
		Play("click OK", "wait 1");
		Assert.False(Shown("Objectives"));
		Assert.True(GameObject.Find("RCCCanvas").GetComponent<Canvas>().enabled);
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("299", GameObject.Find("Timer").GetComponent<Text>().text);
	}

	[Fact]
	public void DeliveringTheContainerToBothPicksCompletesTheLevel()
	{
		Begin(3);
		Play("click OK", "wait 296", "drive CargoStanding");
		Assert.True(Shown("Container Body"));
		Assert.False(Shown("CargoStanding"));
		// Pick1 is created hidden and Find sees only active objects, so this drive works only
		// because loading the cargo showed Pick1.
		Play("drive Pick1");
		Assert.Equal(GameObject.Find("Drop Point 1").transform.position, Cargo.transform.position);
		Assert.True(Shown("Dropped Container 1"));
		Assert.False(Shown("Camera"));
		Assert.True(Shown("Cargo Dropped"));
		Assert.Equal(1, Printed("Minimap: Pick1 hidden"));
		// The drop camera and message are expected to switch back after two seconds.
		Play("wait 2");
		Assert.True(Shown("Camera"));
		Assert.False(Shown("Cargo Dropped"));
		Play("drive Pick2");
		Assert.Equal(GameObject.Find("Drop Point 2").transform.position, Cargo.transform.position);
		Assert.Equal(1, PlayerPrefs.GetInt("unlockedLevels"));
		Assert.Equal(500, PlayerPrefs.GetInt("TotalEarning"));
		Assert.False(Shown("Level Complete"));
		// The complete screen is expected to show only after a three-second delay.
		Play("wait 3");
		Assert.True(Shown("Level Complete"));
		Assert.False(Shown("Level Failed"));
		Assert.False(Shown("Pause"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void OnlyLoadedDropsCountAndPick3CountsToo()
	{
		Begin(3);
		// Pick1 is shown by hand without any cargo loaded, so driving into it must leave the truck
		// at the origin.
		Cargo.pick1[0].SetActive(true);
		Play("drive Pick1");
		Assert.True(Shown("Pick1"));
		Assert.Equal(new Vector3(0, 0, 0), Cargo.transform.position);
		Cargo.pick2 = new GameObject[0];
		// Pick2 is emptied and a hidden Pick3 is added, so the second delivery goes through Pick3
		// to Drop Point 3.
		Cargo.pick3 = new[] { Program.Trigger("Pick3", false) };
		Play("drive CargoStanding", "drive Pick1", "drive Pick3");
		Assert.Equal(GameObject.Find("Drop Point 3").transform.position, Cargo.transform.position);
		Assert.Equal(500, PlayerPrefs.GetInt("TotalEarning"));
	}

	[Fact]
	public void TheTankerAndNumberedStandingPointsLoadAndOpenAsTheirTagSays()
	{
		Begin(3);
		Play("drive Tanker_Standing", "drive Pick1");
		Assert.True(Shown("Dropped Tanker 1"));
		Assert.False(Shown("Dropped Container 1"));
		Play("drive Pick2");
		Assert.True(Shown("Dropped Tanker 2"));
		Assert.False(Shown("Dropped Container 2"));
		Begin(3);
		// The trigger is added after the scene is built, and its tag ends in a number.
		Program.Trigger("CargoStanding3");
		Play("drive CargoStanding3");
		Assert.True(Shown("Pick2"));
		Assert.False(Shown("Pick1"));
		Begin(3);
		Program.Trigger("Tanker_Standing5");
		Play("drive Tanker_Standing5");
		Assert.True(Shown("Loaded Tanker"));
		Assert.True(Shown("Drop Marker 1"));
		Assert.False(Shown("Pick1") || Shown("Pick2"));
	}

	[Fact]
	public void CompletingUnlocksTheNextLevelWithoutRelockingAndPays500EachTime()
	{
		Begin(3, level: 4);
		// Called twice at level 4: the unlocked count becomes 5 both times, and each call adds
		// 500.
		Cargo.LevelComplete();
		Cargo.LevelComplete();
		Assert.Equal(5, PlayerPrefs.GetInt("unlockedLevels"));
		Assert.Equal(1000, PlayerPrefs.GetInt("TotalEarning"));
		// A higher saved count must stay as it is after a later completion.
		PlayerPrefs.SetInt("unlockedLevels", 7);
		Cargo.LevelComplete();
		Assert.Equal(7, PlayerPrefs.GetInt("unlockedLevels"));
	}

	[Fact]
	public void DrivingIntoAGameOverZoneFailsTheLevel()
	{
		Begin(3);
		Play("click OK", "drive GameOver");
		AssertFailed();
	}

	[Fact]
	public void TheCountdownFailsAtZeroAndStoppedTimeStallsTheCompleteScreen()
	{
		Begin(3);
		// With 300 s on the countdown, 299 s must not fail the level, and one more second must.
		Play("click OK", "wait 299");
		Assert.False(Shown("Level Failed"));
		Play("wait 1");
		AssertFailed();
		Begin(3);
		Play("click OK");
		Cargo.LevelComplete();
		// While paused, the time scale of 0 keeps scaled time from advancing, so the three-second
		// wait before the complete screen cannot end.
		Play("click Pause", "wait 5");
		Assert.False(Shown("Level Complete"));
		Play("click Resume", "wait 3");
		Assert.True(Shown("Level Complete"));
	}

	[Fact]
	public void PauseStopsTimeWithAUnityAdAndResumeUndoesIt()
	{
		Begin(3);
		Play("click OK", "click Pause");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		Assert.True(Shown("Pause Dialog"));
		Assert.Equal(1, Printed("Ad: Unity ad"));
		Play("click Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		Assert.False(Shown("Pause Dialog"));
	}

	[Fact]
	public void RestartHomeAndNextLoadTheirScenesWithAnAd()
	{
		Begin(3);
		Play("click OK", "drive GameOver", "click Restart");
		Assert.Equal("Game_Play", Scene);
		Assert.True(Shown("Objectives"));
		Play("click OK", "drive GameOver", "click Home");
		Assert.Equal("MainMenu", Scene);
		Assert.Equal(1, Time.timeScale);
		Begin(3);
		Cargo.LevelComplete();
		Play("wait 3", "click Next");
		Assert.Equal("LevelSelection", Scene);
		Assert.Equal(1, Time.timeScale);
		// The three interstitial ads come from Restart, Home and Next, one for each.
		Assert.Equal(3, Printed("Ad: interstitial"));
	}

	[Fact]
	public void TrafficAppearsEveryFourAndSevenSecondsAndStallsWhileTimeIsStopped()
	{
		Begin(3);
		// Car 1 and Lorry 1 are expected at once, before any time has passed.
		Assert.True(Shown("Car 1") && Shown("Lorry 1"));
		Assert.False(Shown("Car 2"));
		Play("wait 4");
		Assert.True(Shown("Car 2"));
		Assert.False(Shown("Lorry 2"));
		Play("wait 3");
		Assert.True(Shown("Lorry 2"));
		// Ten paused seconds add no scaled time, so Car 3 must not appear until time runs again.
		Play("click OK", "click Pause", "wait 10");
		Assert.False(Shown("Car 3"));
		Play("click Resume", "wait 1");
		Assert.True(Shown("Car 3"));
	}

	[Fact]
	public void TheHornPlaysOnEachPress()
	{
		Begin(3);
		Play("click OK", "click Horn", "click Horn");
		Assert.Equal(2, Printed("Horn: sound plays"));
	}

	[Fact]
	public void TyresSpinAt600DegreesASecond()
	{
		Begin(3);
		Transform tyre = Cargo.tyre[0].transform;
		float before = tyre.localEulerAngles.x;
		Play("wait 1");
		// One second is 10 frames of 0.1 s, and at 600 degrees a second that is 600. The range
		// allows for float rounding over the sum.
		Assert.InRange(tyre.localEulerAngles.x - before, 599.9, 600.1);
	}
}
