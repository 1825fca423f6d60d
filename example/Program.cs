// Does the engine's part: registers the build list, makes each scene's objects in code and plays typed commands.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Each frame is 0.1 s of real time, which Engine.Frame then multiplies by Time.timeScale. So
	/// "wait 1" runs 10 frames for 1 s, and while time is stopped no scaled time passes at all.
	/// </summary>
	const float FrameTime = 0.1f;
	/// <summary>
	/// Only BuildGamePlay sets this, to the Truck of the Game_Play scene it last built; the drive
	/// command sends its triggers here.
	/// </summary>
	static GameObject truck;

	/// <summary>
	/// The order of registration fixes the build indexes: 0 Start, 1 MainMenu, 2 LevelSelection, 3
	/// Game_Play. LoadScene(int) and the tests' Begin(3) rely on that order.
	/// </summary>
	static Program()
	{
		// Scene 0 goes straight on to the main menu.
		SceneManager.AddToBuild("Start", () => SceneManager.LoadScene(1));
		SceneManager.AddToBuild("MainMenu", BuildMainMenu);
		SceneManager.AddToBuild("LevelSelection", BuildLevelSelection);
		SceneManager.AddToBuild("Game_Play", BuildGamePlay);
	}

	public static void Main()
	{
		// LoadScene only marks the scene as pending, so nothing is built until the "wait 0" below
		// runs a frame and prints the first screen.
		SceneManager.LoadScene(0);
		Command("wait 0");
		// Commands are read until the end of input, where ReadLine returns null.
		for (string line; (line = Console.ReadLine()) != null;)
		{
			Command(line);
		}
	}

	// click NAME, drive NAME or wait SECONDS; then one frame runs and what a player sees is printed.
	public static void Command(string line)
	{
		// The limit of two parts keeps everything after the first space as one name, so "click
		// Level 2" targets "Level 2".
		string[] words = line.Trim().Split(' ', 2);
		// Find returns only objects that are active in the hierarchy, so a hidden object cannot be
		// a target. A one-word command gets null.
		GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
		// Drawn also rules out buttons under a disabled Canvas, such as Horn while RCCCanvas is
		// off. A locked button passes this check, but its Click does nothing.
		if (words[0] == "click" && target?.GetComponent<Button>() != null && Drawn(target))
		{
			target.GetComponent<Button>().Click();
		}
		else if (words[0] == "drive" && target?.GetComponent<Collider>() != null)
		{
			// Every script on the truck gets OnTriggerEnter with that Collider, as if the truck
			// had entered the trigger. The scripts tell triggers apart by the tag that Trigger
			// gives them.
			truck.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());
		}
		else if (words[0] == "wait" && words.Length > 1 && float.TryParse(words[1], out float seconds))
		{
			// The loop runs one frame fewer than Math.Round(seconds / FrameTime), because the
			// do-while below always adds one. For example, wait 2.5 gives 25 frames: 24 here and 1
			// below.
			for (int i = 1; i < Math.Round(seconds / FrameTime); i++)
			{
				Engine.Frame(FrameTime);
			}
		}
		else
		{
			// An unknown command or a target that cannot be found runs no frame, so time and
			// scenes stay as they were.
			Console.WriteLine("No such command or shown object: " + line);
			return;
		}
		// The first scene goes straight on to the menu, so no command waits on it.
		do
		{
			// LoadPending runs at the start of a frame, so a click that loads a scene has that
			// scene built in this same frame.
			Engine.Frame(FrameTime);
		}
		while (SceneManager.GetActiveScene().buildIndex == 0);
		Console.WriteLine(SceneManager.GetActiveScene().name + "  time " + Time.timeScale + "  sound " + AudioListener.volume);
		// "(locked)" appears only when a Button exists and is disabled, since a missing Button
		// gives null and null is not equal to false.
		var shown = GameObject.FindObjectsOfType<GameObject>().Where(Drawn).Select(o => o.name
			+ (o.GetComponent<Button>()?.enabled == false ? " (locked)" : "")
			+ (o.GetComponent<Text>() is Text text ? ": " + text.text : ""));
		Console.WriteLine("  " + string.Join(", ", shown));
	}

	// A disabled Canvas draws none of what it holds.
	static bool Drawn(GameObject o)
	{
		// An object with no Canvas counts as enabled here, because null is not equal to false.
		// Active state is not checked, since callers pass objects that were already found as
		// active.
		return o.GetComponent<Canvas>()?.enabled != false && (o.transform.parent == null || Drawn(o.transform.parent.gameObject));
	}

	/// <summary>
	/// The constructor adds the object to the current scene's list. A null parent makes it a root,
	/// and a false active hides it together with all its children.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent?.transform;
		o.SetActive(active);
		return o;
	}

	static GameObject[] Hidden(GameObject parent, params string[] names)
	{
		return names.Select(name => Obj(name, parent, false)).ToArray();
	}

	/// <summary>
	/// A null onClick is allowed: Click then does nothing. Every button also gets an Image whose
	/// sprite the level selection tests read.
	/// </summary>
	static Button Btn(string name, Action onClick, GameObject parent = null)
	{
		GameObject o = Obj(name, parent);
		o.AddComponent<Image>();
		Button button = o.AddComponent<Button>();
		button.onClick = onClick;
		return button;
	}

	/// <summary>
	/// The name and the tag are the same, so drive finds the trigger by name and the scripts see
	/// its tag. It is public so tests can add triggers after a scene is built.
	/// </summary>
	public static GameObject Trigger(string tag, bool active = true)
	{
		GameObject o = Obj(tag, null, active);
		o.tag = tag;
		o.AddComponent<Collider>();
		return o;
	}

	/// <summary>
	/// The point lies on the x axis, and the tests compare the truck's position against it.
	/// </summary>
	static Transform At(string name, float x)
	{
		Transform t = Obj(name).transform;
		t.position = new Vector3(x, 0, 0);
		return t;
	}

	static void BuildMainMenu()
	{
		MainMenu menu = Obj("Main Menu").AddComponent<MainMenu>();
		menu.exitMenu = Obj("Exit Dialog", null, false);
		Btn("Play", menu.PlayButton);
		Btn("Exit", menu.ExitButton);
		Btn("More Games", menu.moregames);
		Btn("Rate Us", menu.rateus);
		Btn("Yes", menu.YesButton, menu.exitMenu);
		Btn("No", menu.NoButton, menu.exitMenu);
	}

	static void BuildLevelSelection()
	{
		// Levels 1 to 5 go on Page 1 and 6 to 10 on the hidden Page 2. Every button starts
		// disabled, and the tests expect the saved unlocked ones to be enabled once the scene
		// starts.
		Exc_LevelSelection selection = Obj("Level Selection").AddComponent<Exc_LevelSelection>();
		selection.totalLevels = 10;
		selection.newImage = new Sprite { name = "Unlocked" };
		selection.loading = Obj("Loading", null, false);
		selection.Levelpage1 = Obj("Page 1");
		selection.Levelpage2 = Obj("Page 2", null, false);
		selection.levels = new Button[selection.totalLevels];
		for (int i = 0; i < selection.totalLevels; i++)
		{
			// A for loop's variable is shared by all its lambdas, so without this copy every
			// button would pass 10. "Level 1" passes 0.
			int level = i;
			selection.levels[i] = Btn("Level " + (i + 1), () => selection.OpenLevel(level), i < 5 ? selection.Levelpage1 : selection.Levelpage2);
			selection.levels[i].enabled = false;
		}
		Btn("Right", selection.RightButton);
		Btn("Left", selection.LeftButton);
		Btn("Back", selection.ButtonBack);
	}

	static void BuildGamePlay()
	{
		GameObject levels = Obj("Levels");
		levels.AddComponent<ActivateSelectedLevel>().Levels = Hidden(levels, Enumerable.Range(1, 10).Select(i => "Level " + i).ToArray());
		// The Truck starts hidden under its own parent, and the field keeps it for drive.
		truck = Obj("Truck", Obj("Truck Parent"), false);
		ActivateSelectedCar vehicles = Obj("Vehicles").AddComponent<ActivateSelectedCar>();
		vehicles.Cars = new[] { truck, Obj("Truck 2", Obj("Truck 2 Parent"), false) };
		vehicles.map = Obj("Minimap").AddComponent<bl_MiniMap>();
		Cars traffic = Obj("Traffic").AddComponent<Cars>();
		traffic.lightvehicles = Hidden(null, "Car 1", "Car 2", "Car 3");
		traffic.heavyvehicles = Hidden(null, "Lorry 1", "Lorry 2");

		LoadCargo cargo = truck.AddComponent<LoadCargo>();
		cargo.cargoLoaded = Obj("Loaded Cargo", truck, false);
		cargo.tankerLoaded = Obj("Loaded Tanker", truck, false);
		cargo.cargoBody = Obj("Container Body", truck, false);
		// RotateTyre and LoadCargo are given one and the same array of tyres.
		cargo.tyre = truck.AddComponent<RotateTyre>().tyres = Hidden(truck, "Trailer Tyre 1", "Trailer Tyre 2");
		cargo.cargoDrop = Obj("Dropped Container 1", null, false);
		cargo.tankerDrop = Obj("Dropped Tanker 1", null, false);
		cargo.cargoDrop2 = Obj("Dropped Container 2", null, false);
		cargo.tankerDrop2 = Obj("Dropped Tanker 2", null, false);
		cargo.pick1 = new[] { Trigger("Pick1", false) };
		cargo.pick2 = new[] { Trigger("Pick2", false) };
		cargo.pick3 = new GameObject[0];
		cargo.minimapPoints = new[] { cargo.pick1[0].AddComponent<bl_MiniMapItem>(), cargo.pick2[0].AddComponent<bl_MiniMapItem>() };
		cargo.cam1 = Obj("Camera");
		cargo.cam2 = Obj("Drop Camera", null, false);
		cargo.cargoDroped = Obj("Cargo Dropped", null, false);
		cargo.newTransform1 = At("Drop Point 1", 100);
		cargo.newTransform2 = At("Drop Point 2", 200);
		cargo.newTransform3 = At("Drop Point 3", 300);
		cargo.drop1 = Obj("Drop Marker 1");
		cargo.drop2 = Obj("Drop Marker 2");
		cargo.drop3 = Obj("Drop Marker 3");
		cargo.timeLeft = 300;
		Trigger("CargoStanding");
		Trigger("Tanker_Standing");
		Trigger("GameOver");

		// The Canvas lets the Horn be hidden through Drawn while the objects stay active.
		GameObject controls = Obj("RCCCanvas");
		controls.AddComponent<Canvas>();
		Button horn = Btn("Horn", null, controls);
		horn.gameObject.AddComponent<AudioSource>();
		// HornPlay can only be added once the button's object exists, so onClick is set after Btn
		// returns.
		horn.onClick = horn.gameObject.AddComponent<HornPlay>().PeepButton;

		UIScript ui = Obj("UI").AddComponent<UIScript>();
		GameObject gameUI = Obj("Game UI");
		// UIScript and LoadCargo are given the same array, so both work on the same Game UI
		// object.
		ui.canvasObjects = cargo.canObjects = new[] { gameUI };
		cargo.pauseButton = Btn("Pause", ui.PauseButton, gameUI).gameObject;
		cargo.text = Obj("Timer", gameUI).AddComponent<Text>();
		ui.objDia = cargo.objDia = Obj("Objectives", null, false);
		Btn("OK", cargo.okButton, ui.objDia);
		ui.pauseDia = Obj("Pause Dialog", null, false);
		Btn("Resume", ui.ResumeButton, ui.pauseDia);
		ui.levelFailed = cargo.levelFailed = Obj("Level Failed", null, false);
		cargo.levelComplete = Obj("Level Complete", null, false);
		Btn("Next", ui.NextButton, cargo.levelComplete);
		// Each dialog gets its own Restart and Home. Find returns the first active object with
		// that name, so a command reaches the copy under the dialog that is shown.
		foreach (GameObject dialog in new[] { ui.pauseDia, ui.levelFailed, cargo.levelComplete })
		{
			Btn("Restart", ui.RestartLevelButton, dialog);
			Btn("Home", ui.HomeButton, dialog);
		}
	}
}
