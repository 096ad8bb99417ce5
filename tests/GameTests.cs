/*
 * Plays the game through Host.Run commands as a player would, and checks the screen line Host
 * returns, the saved PlayerPrefs and a few objects found directly. Host, Engine, Input and
 * PlayerPrefs are static and shared, so the constructor wipes the saved keys and restarts the main
 * menu before each test, and the assembly attribute keeps tests from running side by side. Do
 * feeds commands in order and keeps the last screen; Race walks the menus into a race; Lap drives
 * a car once round; Logged catches what Debug writes.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game run from the host, as a player would: a first run unless the test says not.
/// </summary>
public class GameTests
{
	public GameTests()
	{
		// Wiped before Start because Start runs the menu's first frame, whose scripts read the
		// saved keys.
		PlayerPrefs.DeleteAll();
		Host.Start();
	}

	static string Do(params string[] commands)
	{
		string screen = null;
		foreach (string command in commands)
			screen = Host.Run(command);
		return screen;
	}

	static string Race(string mode, string race)
	{
		// The race click asks for level 1 at the end of its frame; wait 0.2 is ten frames of 0.02
		// s, enough for Loading to hand on to level 2 and for the race scripts to start.
		return Do("click Play", "click Go", "click " + mode, "click " + race, "wait 0.2");
	}

	/// <summary>Moves WHO over checkpoints 2 to n and back to 1: one lap.</summary>
	static string Lap(string who, int checkpoints)
	{
		string screen = null;
		for (int k = 2; k <= checkpoints + 1; k++)
		{
			// (k-1) % checkpoints runs 1 to n-1 and then 0, so the last move lands back on
			// checkpoint 1; with 9 checkpoints k = 2 gives 40 degrees and the move 64.279 0
			// 76.604, and k = 10 gives 0 0 100.
			double a = 2 * Math.PI * ((k - 1) % checkpoints) / checkpoints;
			screen = Do(FormattableString.Invariant($"move {who} {100 * Math.Sin(a):0.###} 0 {100 * Math.Cos(a):0.###}"));
		}
		return screen;
	}

	static T Find<T>(string name) where T : Component
	{
		// Throws NullReferenceException when no active object has that name, since GameObject.Find
		// then gives null.
		return GameObject.Find(name).GetComponent<T>();
	}

	static string Logged(Action action)
	{
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		// Debug writes to Console.Error, so swapping it catches the log; finally restores it even
		// when the action throws.
		Console.SetError(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetError(error);
		}
		return log.ToString();
	}

	[Fact]
	public void StoreStepsThroughTheCarsShowingEachPreviewAndPrice()
	{
		GameObject[] previews = Find<Manager>("GameManager").PlayerCars;
		Assert.Contains("CarPrice=$ 250.0", Do("click Play", "click NextCar"));
		Assert.True(previews[1].activeSelf && !previews[0].activeSelf);
		Assert.Contains("CarPrice=$ 0.0", Do("click PrevCar"));
		Assert.True(previews[0].activeSelf && !previews[1].activeSelf);
	}

	[Fact]
	public void StoreBrowsingStopsAtTheFirstAndLastCar()
	{
		Do("click Play", "click PrevCar");
		Assert.Equal(0, PlayerPrefs.GetInt("myCar"));
		// Six NextCar clicks from car 0 would pass index 5, but the store stops at the last car,
		// priced 1000.
		Assert.Contains("CarPrice=$ 1000.0", Do("click NextCar", "click NextCar", "click NextCar", "click NextCar", "click NextCar", "click NextCar"));
		Assert.Equal(5, PlayerPrefs.GetInt("myCar"));
		Assert.Single(Array.FindAll(Find<Manager>("GameManager").PlayerCars, car => car.activeSelf));
	}

	[Fact]
	public void FirstStoreOpenSeedsTheBalanceAndABuyTakesThePrice()
	{
		Assert.Contains("Go | texts: CarPrice=$ 0, balance=$ 150.0", Do("click Play"));
		Assert.Equal(1, PlayerPrefs.GetInt("MYCAR_0"));
		// Set after the store has shown the seeded 150: the Buy click uses the new balance, and
		// 400 - 250 leaves 150.
		PlayerPrefs.SetInt("Balance", 400);
		// An unowned car shows Buy in place of Go; after the purchase Go is back.
		Assert.Contains("buttons: NextCar PrevCar Back Buy |", Do("click NextCar"));
		Assert.Contains("buttons: NextCar PrevCar Back Go | texts: CarPrice=$ 250.0, balance=$ 150 |", Do("click Buy"));
		Assert.Equal(1, PlayerPrefs.GetInt("MYCAR_1"));
	}

	[Fact]
	public void ABuyGoesThroughWithTheExactBalanceAndNotWithTooLittle()
	{
		PlayerPrefs.SetInt("Balance", 250);
		Assert.Contains("Go | texts: CarPrice=$ 250.0, balance=$ 0 |", Do("click Play", "click NextCar", "click Buy"));
		// A balance of 0 is below car 2's 500, so Buy stays and MYCAR_2 keeps the 0 that GetInt
		// gives for an unset key.
		Assert.Contains("Buy | texts: CarPrice=$ 500.0, balance=$ 0 |", Do("click NextCar", "click Buy"));
		Assert.Equal(0, PlayerPrefs.GetInt("MYCAR_2"));
	}

	[Fact]
	public void MenusLeadToTheChosenRaceAndBackGoesBack()
	{
		Assert.Contains("panels: CareerMode |", Do("click Play", "click Go", "click Career"));
		Assert.Contains("panels: RaceMode |", Do("click Back"));
		Assert.Contains("panels: Store |", Do("click Back"));
		Assert.Contains("panels: MainMenu |", Do("click Back"));
		Do("click Play", "click Go");
		// The load is asked for in the click's frame and done at its end, so level 1 already
		// shows; five more frames bring level 2.
		Assert.StartsWith("level 1 ", Do("click Challenge", "click Knockout"));
		Assert.Equal("CH_Knockout", PlayerPrefs.GetString("myRace"));
		Assert.Equal(250, PlayerPrefs.GetInt("RaceAward"));
		Assert.StartsWith("level 2 ", Do("wait 0.1"));
	}

	[Fact]
	public void SettingStoresTheDriveAndReturnsToTheMainMenu()
	{
		Assert.Equal("LeftRight", PlayerPrefs.GetString("Drive"));
		Assert.Contains("panels: Setting | buttons: steer tilt leftright |", Do("click SettingBtn"));
		Assert.Contains("panels: MainMenu |", Do("click steer"));
		Assert.Equal("Steering", PlayerPrefs.GetString("Drive"));
	}

	[Fact]
	public void MusicAndSoundFlipAndShowTheStoredStateOnTheNextLoad()
	{
		Assert.Contains("music:on sound:off | texts:  | music 0.2", Do("click music"));
		Assert.Equal(1, PlayerPrefs.GetInt("Musix"));
		Assert.DoesNotContain("PlayOneShot", Logged(() => Do("click sound")));
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Contains("PlayOneShot click", Logged(() => Do("click Play")));
		// A fresh main menu built from the saved keys shows both toggles on.
		Host.Start();
		Assert.Contains("music:on sound:on | texts:  | music 0.2", Host.ScreenLine());
		Do("click music");
		Assert.Contains("music 0", Host.ScreenLine());
	}

	[Fact]
	public void EscapeQuitsOnTheMainMenuButNotWhileSettingIsOpen()
	{
		// Escape with Setting open does not quit; once tilt has closed it, escape quits. The next
		// test's Host.Start resets Engine.quit.
		Do("click SettingBtn", "escape");
		Assert.False(Engine.quit);
		Do("click tilt", "escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void PauseEasesTimeToAStopAndItsButtonsResumeRetryAndLeave()
	{
		Race("Career", "Car_1");
		Assert.Contains("panels: PauseMenu |", Do("wait 0.1", "click Pause"));
		Assert.Contains("time 0 |", Do("wait 1"));
		Assert.Contains("panels:  | buttons: Pause |", Do("click Resume"));
		Assert.Contains("time 1 |", Host.ScreenLine());
		Assert.Contains("panels: PauseMenu |", Do("escape"));
		Assert.StartsWith("level 1 ", Do("click Retry"));
		// Retry reloads through level 1, so ten frames pass before escape opens the pause menu
		// again.
		Assert.Contains("panels: PauseMenu |", Do("wait 0.2", "escape"));
		Assert.StartsWith("level 3 ", Do("click Main"));
		Assert.StartsWith("level 0 ", Do("wait 0.1"));
	}

	[Fact]
	public void RaceOpensTheChosenModeAndTheCameraFollowsTheChosenCar()
	{
		PlayerPrefs.SetInt("Balance", 500);
		// Buys car 2 with the 500 set above; wait 0.02 is one frame, and the log spans the menus
		// and loads so a SendMessage without a receiver would show in it.
		string log = Logged(() => Do("click Play", "click NextCar", "click NextCar", "click Buy", "click Go", "click Career", "click Car_2", "wait 0.02"));
		// A spare AI car beyond the race's two opponents is turned off, and the race still starts.
		new GameObject("Spare").tag = "AI";
		Assert.Contains("Pos=1, Lap=0/2", Do("wait 0.2"));
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("AI").Length);
		Assert.DoesNotContain("has no receiver", log);
		Assert.Equal(new[] { false, true, false, false, false, false }, Array.ConvertAll(Find<ModeManager>("ModeManager").myMode, mode => mode.activeSelf));
		GameObject car = GameObject.FindWithTag("Player");
		Assert.Equal("2", car.name);
		Do("move Player 10 0 20");
		// CameraFollow adds its offset (0, 3, -6) in LateUpdate: 10 0 20 becomes 10 3 14.
		Assert.Equal(new Vector3(10f, 3f, 14f), GameObject.FindWithTag("main").transform.position);
	}

	[Fact]
	public void DraggingTheWheelSteersAndTurnsTheCar()
	{
		Race("Career", "Car_1");
		Assert.Contains("heading 0 steer 0", Do("touch 154 250", "drag 240 168"));
		Assert.Contains("steer 0.26", Do("wait 1"));
		Assert.Contains("heading 15.", Host.ScreenLine());
		// Another finger going down and up elsewhere neither moves the wheel nor lets it go.
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended })
		{
			// Set directly and run with Engine.Frame to have two fingers in one frame: the wheel's
			// finger held at 240 168 and a second, fingerId 1, at 154 86. Host's own finger stays
			// down for the next command.
			Input.touches = new[] { new Touch { phase = TouchPhase.Stationary, position = new Vector2(240, 168) }, new Touch { phase = phase, position = new Vector2(154, 86), fingerId = 1 } };
			Engine.Frame();
		}
		Assert.Contains("steer 0.26", Do("wait 0.5"));
		// A front wheel rolls by its rpm as it steers.
		Control control = GameObject.FindWithTag("Player").GetComponent<Control>();
		// The stub has no physics, so rpm is set by hand.
		control.FL.rpm = 60;
		Do("wait 0.1");
		Assert.NotEqual(0f, control.FL_Transform.localEulerAngles.x);
	}

	[Fact]
	public void TheWheelStaysWithin500AndSpringsBackOnceLetGo()
	{
		Race("Career", "Car_1");
		Do("touch 154 250");
		// Each pass drags right, up, left and down round about 154 168, one full turn; after two
		// turns the steer reads 1.43 and holds through the lift frame.
		for (int turn = 0; turn < 2; turn++)
			Do("drag 240 168", "drag 155 86", "drag 68 168", "drag 153 250");
		Assert.Contains("steer 1.43", Do("wait 0.1"));
		Assert.Contains("steer 1.43", Do("lift"));
		// 120 frames after the lift the steer is not yet back to 0; ten more frames and it is.
		Assert.False(Do("wait 2.4").EndsWith("steer 0"));
		Assert.EndsWith("steer 0", Do("wait 0.2"));
	}

	[Fact]
	public void FirstPlaceAtTheLastLapIsPaidTheAwardOnceAndSeesLevelUp()
	{
		Race("Career", "Car_1");
		Assert.Contains("Pos=1, Lap=0/1, Alert= , timer=00:00:", Do("wait 0.2"));
		Assert.Contains("award=$ 100, balance=$ 150", Host.ScreenLine());
		Lap("Player", 9);
		// Car_1 has nine checkpoints and one lap; three seconds after the lap LevelUp shows the
		// 100 award, and the balance 150 + 100 = 250 is paid only once over those frames.
		Assert.Contains("panels: LevelUp | buttons: Retry Main Pause | texts: doller=$ 100, Pos=1, Lap=1/1", Do("wait 3"));
		Assert.Contains("balance=$ 250 | music 0 | time 0 |", Host.ScreenLine());
		Assert.Equal(250, PlayerPrefs.GetInt("Balance"));
	}

	[Fact]
	public void ALowerPlaceSeesGameOverUnpaid()
	{
		Race("Career", "Car_1");
		// AI1 laps first, so the player is second and then sees GameOver with the balance
		// unchanged at 150.
		Lap("AI1", 9);
		Assert.Contains("Pos=2, Lap=0/1", Host.ScreenLine());
		Lap("Player", 9);
		Assert.Contains("panels: GameOver |", Do("wait 0.1"));
		Assert.Equal(150, PlayerPrefs.GetInt("Balance"));
	}

	[Fact]
	public void KnockoutEndsOnALapDoneWhileThePlayerIsNotFirst()
	{
		// In Best (4 checkpoints) an AI lap leaves the race going; in Knockout (7) it ends it.
		// Host.Start between them keeps the saved keys.
		Race("Challenge", "Best");
		Lap("AI1", 4);
		Assert.Contains("panels:  |", Do("wait 0.1"));
		Host.Start();
		Race("Challenge", "Knockout");
		Lap("AI1", 7);
		Assert.Contains("panels: GameOver |", Do("wait 0.1"));
	}

	[Fact]
	public void PracticeTracksNothing()
	{
		Race("Practice", "Test");
		Assert.Contains("texts: Pos=, Lap=, Alert=, timer=, award=, balance= |", Do("wait 1"));
	}

	[Fact]
	public void WrongWayShowsAfterOneAndAHalfSecondsWithoutGainAndClearsOnAGain()
	{
		Race("Career", "Car_1");
		// Each move runs two frames; a step back from the start at 0 0 100 shows no alert at
		// first, but after 80 frames without gain the same step shows Wrong Way.
		Assert.Contains("Alert= ,", Do("move Player -2 0 100"));
		Do("move Player 0 0 100", "wait 1.6");
		Assert.Contains("Alert=Wrong Way,", Do("move Player -2 0 100"));
		Assert.Contains("Alert= ,", Do("move Player 0 0 100"));
	}

	[Fact]
	public void OpponentCarsRanksItsCarAgainstThePlayer()
	{
		// Made on the main menu, where no Lap label is shown: it looks for none while it is made.
		Assert.Null(Record.Exception(() => new GameObject("AI9").AddComponent<OpponentCars>()));
		Race("Career", "Car_1");
		OpponentCars opponent = Find<OpponentCars>("AI1");
		// AI1 starts beside the player at -3 0 100 and ranks second; moved onto checkpoint 2 it
		// ranks first.
		Assert.Equal(2, opponent.MyPosition);
		Do("move AI1 64.28 0 76.6");
		Assert.Equal(1, opponent.MyPosition);
	}
}
