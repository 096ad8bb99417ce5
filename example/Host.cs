// The host: a stand-in for the Unity player, not part of the game. It builds the game's four levels in
// code as their scenes would hold them (objects, names, tags, the fields the Inspector sets and each
// button's OnClick list), runs the frame loop of the stand-in engine, feeds it the player's touches and
// keys from commands on standard input, and prints one line of what the screen shows after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	static Touch? finger;

	static void Main()
	{
		Start();
		Console.WriteLine(ScreenLine());
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line != "" && !line.StartsWith("#"))
				Console.WriteLine(Run(line));
		}
		if (Engine.quit)
			Console.WriteLine("quit");
	}

	/// <summary>Starts the game on the main menu (level 0) and runs its first frame.</summary>
	public static void Start()
	{
		Engine.buildLevel = Build;
		Engine.quit = false;
		finger = null;
		Engine.Load(0);
		Step();
	}

	/// <summary>Runs one command (at least one frame) and gives the screen line.</summary>
	public static string Run(string command)
	{
		string[] word = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		switch (word[0])
		{
			case "click":
				GameObject shown = GameObject.Find(word[1]);
				if (!shown || !shown.GetComponent<Button>())
					return "no shown button " + word[1];
				Toggle flipped = shown.GetComponent<Toggle>();
				if (flipped)
					flipped.isOn = !flipped.isOn;
				shown.GetComponent<Button>().onClick.Invoke();
				break;
			case "touch":
			case "drag":
				finger = new Touch { phase = word[0] == "touch" ? TouchPhase.Began : TouchPhase.Moved, position = new Vector2(Number(word[1]), Number(word[2])) };
				break;
			case "lift":
				if (finger == null)
					return "no finger down";
				finger = new Touch { phase = TouchPhase.Ended, position = finger.Value.position };
				break;
			case "escape":
				Input.keyDown = KeyCode.Escape;
				break;
			case "move":
				GameObject who = word[1] == "Player" ? GameObject.FindWithTag("Player") : GameObject.Find(word[1]);
				if (!who)
					return "nothing shown as " + word[1];
				who.transform.position = new Vector3(Number(word[2]), Number(word[3]), Number(word[4]));
				// The frame it arrives in and one at rest: the race's checkpoint tracking compares each
				// frame with the one before.
				frames = 2;
				break;
			case "wait":
				frames = Math.Max(1, (int)Math.Round(Number(word[1]) / 0.02f));
				break;
			default:
				return "unknown command: " + command;
		}
		for (int i = 0; i < frames && !Engine.quit; i++)
			Step();
		return ScreenLine();
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>One frame with the finger and key of this frame; a finger left down is Stationary next.</summary>
	static void Step()
	{
		Input.touches = finger == null ? new Touch[0] : new Touch[] { finger.Value };
		Engine.Frame();
		Input.keyDown = KeyCode.None;
		if (finger != null)
			finger = finger.Value.phase == TouchPhase.Ended ? (Touch?)null : new Touch { phase = TouchPhase.Stationary, position = finger.Value.position };
	}

	/// <summary>
	/// The level; the open panels; the shown buttons and toggles; each shown Text as name=text; the music
	/// volume; in the race the time scale and the player's car position, heading and front-wheel steer angle.
	/// </summary>
	public static string ScreenLine()
	{
		List<string> part = new List<string> { "level " + Application.loadedLevel };
		GameObject gameManager = GameObject.Find("GameManager");
		Manager manager = gameManager ? gameManager.GetComponent<Manager>() : null;
		List<string> panels = new List<string>();
		if (manager)
			foreach (GameObject panel in manager.Menues)
				if (panel && panel.activeInHierarchy)
					panels.Add(panel.name);
		part.Add("panels: " + string.Join(" ", panels));
		List<string> buttons = new List<string>();
		foreach (Button button in UnityEngine.Object.FindObjectsOfType(typeof(Button)))
		{
			Toggle toggle = button.GetComponent<Toggle>();
			buttons.Add(button.gameObject.name + (toggle ? (toggle.isOn ? ":on" : ":off") : ""));
		}
		part.Add("buttons: " + string.Join(" ", buttons));
		List<string> texts = new List<string>();
		foreach (Text text in UnityEngine.Object.FindObjectsOfType(typeof(Text)))
			texts.Add(text.gameObject.name + "=" + text.text);
		part.Add("texts: " + string.Join(", ", texts));
		if (manager)
			part.Add("music " + F(manager.myMusic.volume));
		if (Application.loadedLevel == 2)
		{
			part.Add("time " + F(Time.timeScale));
			GameObject car = GameObject.FindWithTag("Player");
			if (car)
				part.Add("car " + car.name + " at " + F(car.transform.position.x) + " " + F(car.transform.position.y) + " " + F(car.transform.position.z)
					+ " heading " + F(car.transform.localEulerAngles.y) + " steer " + F(car.GetComponent<Control>().FL.steerAngle));
		}
		return string.Join(" | ", part);
	}

	static string F(float value)
	{
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static GameObject Make(string name, GameObject parent, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		if (parent)
			go.transform.parent = parent.transform;
		return go;
	}

	static Button AddButton(GameObject parent, string name, Action onClick)
	{
		Button button = Make(name, parent).AddComponent<Button>();
		button.onClick.AddListener(onClick);
		return button;
	}

	static Text AddText(GameObject parent, string name, string tag = "Untagged")
	{
		return Make(name, parent, tag).AddComponent<Text>();
	}

	/// <summary>A panel of Manager.Menues, hidden, whose buttons each call handler with their name.</summary>
	static GameObject Panel(Manager manager, int index, string name, Action<string> handler, params string[] buttons)
	{
		GameObject panel = manager.Menues[index] = Make(name, null);
		foreach (string button in buttons)
			AddButton(panel, button, () => handler(button));
		panel.SetActive(false);
		return panel;
	}

	static Manager GameManager()
	{
		GameObject go = Make("GameManager", null);
		go.AddComponent<AudioSource>();
		Manager manager = go.AddComponent<Manager>();
		manager.clickSound = new AudioClip { name = "click" };
		manager.myMusic = Make("Music", go).AddComponent<AudioSource>();
		manager.Menues = new GameObject[11];
		return manager;
	}

	/// <summary>The build settings: 0 main menu, 1 loading to the race, 2 the race, 3 loading to the main menu.</summary>
	static void Build(int level)
	{
		if (level == 0)
			MainMenu();
		else if (level == 2)
			Race();
		else
			Make("Loading", null).AddComponent<Loading>().nextLevel = level == 1 ? 2 : 0;
	}

	static void MainMenu()
	{
		Manager m = GameManager();
		m.PlayerCars = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			m.PlayerCars[i] = Make(i.ToString(), null);
			m.PlayerCars[i].SetActive(false);
		}
		// The button is not named Setting: the scripts take any object of that name for the open Setting panel.
		GameObject main = Panel(m, 1, "MainMenu", m.MenuControl, "Play");
		AddButton(main, "SettingBtn", () => m.MenuControl("Setting"));
		m.myMusicT = AddButton(main, "music", () => m.ToggleBtn("music")).gameObject.AddComponent<Toggle>();
		m.mySoundT = AddButton(main, "sound", () => m.ToggleBtn("sound")).gameObject.AddComponent<Toggle>();
		main.SetActive(true);

		// NextCar and PrevCar's OnClick lists also call settingPrice.
		GameObject store = Panel(m, 2, "Store", name => { m.MenuControl(name); if (name != "Back") m.settingPrice(); }, "NextCar", "PrevCar", "Back");
		GameObject buyCars = Make("BuyCars", store);
		Buy buy = buyCars.AddComponent<Buy>();
		buy.CarPrice = AddText(buyCars, "CarPrice");
		buy.balance = AddText(buyCars, "balance");
		buy.GoBtn = AddButton(store, "Go", () => m.MenuControl("Go"));
		buy.BuyBtn = AddButton(buyCars, "Buy", buy.BuyAction);
		buy.BuyBtn.gameObject.SetActive(false);

		Panel(m, 3, "RaceMode", m.MenuControl, "Career", "Challenge", "Practice", "Back");
		Panel(m, 4, "CareerMode", m.MenuControl, "Car_1", "Car_2", "Car_3", "Back");
		Panel(m, 5, "ChallengeMode", m.MenuControl, "Best", "Knockout", "Back");
		Panel(m, 6, "PracticeMode", m.MenuControl, "Test", "Back");
		Panel(m, 10, "Setting", m.ToggleBtn, "steer", "tilt", "leftright");
	}

	static void Race()
	{
		Manager m = GameManager();
		Panel(m, 1, "PauseMenu", m.MenuControl, "Resume", "Retry", "Main");
		AddText(Panel(m, 2, "LevelUp", m.MenuControl, "Retry", "Main"), "doller", "doller");
		Panel(m, 3, "GameOver", m.MenuControl, "Retry", "Main");
		GameObject hud = Make("Hud", null);
		AddButton(hud, "Pause", () => m.MenuControl("Pause"));
		foreach (string label in new[] { "Pos", "Lap", "Alert", "timer", "award", "balance" })
			AddText(hud, label, label);
		Make("RaceTracker", null).AddComponent<calculatePosition>();

		GameObject modes = Make("ModeManager", null);
		ModeManager modeManager = modes.AddComponent<ModeManager>();
		modeManager.myMode = new[] { Mode(modes, "CR_1", 9, 1), Mode(modes, "CR_2", 9, 2), Mode(modes, "CR_3", 9, 3),
			Mode(modes, "CH_Best", 4, 4), Mode(modes, "CH_Knockout", 7, 4), Mode(modes, "PR_Test", 0, 0) };

		Make("MyCar", null);
		PlayerCarsMgt cars = Make("PlayerCarsMgt", null).AddComponent<PlayerCarsMgt>();
		cars.myCarStore = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject car = cars.myCarStore[i] = Make(i.ToString(), null, "Player");
			car.transform.position = new Vector3(0f, 0f, 100f);
			car.AddComponent<Rigidbody>();
			Control control = car.AddComponent<Control>();
			control.FL = Make("FL", car).AddComponent<WheelCollider>();
			control.FR = Make("FR", car).AddComponent<WheelCollider>();
			control.RL = Make("RL", car).AddComponent<WheelCollider>();
			control.RR = Make("RR", car).AddComponent<WheelCollider>();
			control.FL_Transform = Make("FL_Wheel", car).transform;
			control.FR_Transform = Make("FR_Wheel", car).transform;
			control.RL_Transform = Make("RL_Wheel", car).transform;
			control.RR_Transform = Make("RR_Wheel", car).transform;
			car.AddComponent<CarSteering>();
			car.SetActive(false);
		}
		Make("Camera", null, "main").AddComponent<CameraFollow>();
	}

	/// <summary>
	/// A race mode, hidden until ModeManager opens it: checkpoints 1 to n tagged Cams on a circle of radius 100, checkpoint k at angle
	/// 360 (k-1) / n degrees, and AI cars AI1.. at (-3 j, 0, 100), each ranked by OpponentCars.
	/// </summary>
	static GameObject Mode(GameObject parent, string name, int checkpoints, int aiCars)
	{
		GameObject mode = Make(name, parent);
		GameObject[] cams = new GameObject[checkpoints];
		for (int k = 1; k <= checkpoints; k++)
		{
			double a = 2 * Math.PI * (k - 1) / checkpoints;
			cams[k - 1] = Make(k.ToString(), mode, "Cams");
			cams[k - 1].transform.position = new Vector3((float)(100 * Math.Sin(a)), 0f, (float)(100 * Math.Cos(a)));
		}
		for (int j = 1; j <= aiCars; j++)
		{
			GameObject ai = Make("AI" + j, mode, "AI");
			ai.transform.position = new Vector3(-3f * j, 0f, 100f);
			OpponentCars opponent = ai.AddComponent<OpponentCars>();
			opponent.cams = cams;
			opponent.AIcars = new GameObject[2];
			opponent.totalAICars = new GameObject[1];
		}
		mode.SetActive(false);
		return mode;
	}
}
