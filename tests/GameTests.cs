/*
 * Plays the game through the example Host as a player would, then checks objects, prefs, time
 * scale and console output. Each test gets a fresh instance, whose Host field resets the shared
 * engine before the constructor captures console output and loads MainMenu. Run fails the test as
 * soon as any command so far has printed "cannot do", so a command that throws is a failure even
 * when later asserts pass. Waits are seconds that the host turns into 0.02-second frames, so the
 * paired waits in many tests bound when a delayed step fires.
 */
using System;
using System.IO;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the game offers, played through the example host as a player would.</summary>
public class GameTests
{
	/// <summary>
	/// The field initializer runs before the constructor body, so the engine is reset before output
	/// is captured.
	/// </summary>
	readonly Host host = new Host();
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		Console.SetOut(output);
		Run("load MainMenu");
	}

	void Run(params string[] commands)
	{
		foreach (var command in commands) host.Run(command);
		Assert.DoesNotContain("cannot do", output.ToString());
	}
	/// <summary>
	/// Unlike GameObject.Find, these helpers also see inactive objects, and First throws when the
	/// name is missing.
	/// </summary>
	static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);
	static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();
	static bool Active(string name) => Find(name).activeInHierarchy;
	/// <summary>
	/// Gives -1 for an unset key, so a missing pref is not mistaken for 0.
	/// </summary>
	static int Pref(string key) => PlayerPrefs.GetInt(key, -1);

	void StartLevel(int level, int controls = 1)
	{
		// Controls is set before the load so the level can read it. The OK click on the objective
		// dialog starts play.
		Run("pref Controls " + controls, "load Level" + level, "click Objective OkButtonClicked");
	}

	[Fact]
	public void RatePromptShowsOnEveryThirdVisitUntilLiked()
	{
		Assert.False(Active("RateUsDialog"));
		// The constructor's load was the first visit, so these two make the third.
		Run("load MainMenu", "load MainMenu");
		Assert.True(Active("RateUsDialog"));
		Assert.False(Active("MainMenuButtons"));
		Run("click MainMenu LikeButtonClicked");
		Assert.Equal(1, Pref("AlreadyRated"));
		Assert.False(Active("RateUsDialog"));
		Assert.True(Active("MainMenuButtons"));
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.busgame", output.ToString());
		Run("load MainMenu", "load MainMenu", "load MainMenu");
		Assert.False(Active("RateUsDialog"));
	}

	[Fact]
	public void RatePromptLaterClosesAfterItsAnimation()
	{
		Run("load MainMenu", "load MainMenu", "click MainMenu LaterButtonClicked");
		Assert.True(Get<Animator>("RateUsDialog").bools["close"]);
		// The dialog is still up 1.4 s after the close flag is set and gone 0.2 s later, which
		// bounds the close delay.
		Run("wait 1.4");
		Assert.True(Active("RateUsDialog"));
		Run("wait 0.2");
		Assert.False(Active("RateUsDialog"));
		Assert.True(Active("MainMenuButtons"));
	}

	[Fact]
	public void PlayLoadsLevelSelection()
	{
		Run("click MainMenu PlayButtonClicked");
		Assert.Equal("LevelSelection", Application.loadedLevelName);
	}

	[Fact]
	public void ExitDialogShowsAnAdAndClosesOrQuits()
	{
		Run("key Escape");
		Assert.True(Active("ExitDialog"));
		Assert.False(Active("MainMenuButtons"));
		Assert.Contains("video ad shown", output.ToString());
		Run("click MainMenu NoButtonClicked", "wait 1.4");
		Assert.True(Get<Animator>("ExitDialog").bools["close"]);
		Assert.True(Active("ExitDialog"));
		Run("wait 0.2");
		Assert.False(Active("ExitDialog"));
		Assert.True(Active("MainMenuButtons"));
		Run("click MainMenu QuitButtonClicked");
		Assert.True(Active("ExitDialog"));
		Assert.False(Engine.Quitted);
		Run("click MainMenu YesButtonClicked");
		Assert.True(Engine.Quitted);
	}

	[Fact]
	public void MoreAppsOpensTheDeveloperPage()
	{
		Run("click MainMenu MoreAppsButtonClicked");
		Assert.Contains("OpenURL https://play.google.com/store/apps/dev?id=", output.ToString());
	}

	[Fact]
	public void SlideshowShowsOneImageAtATimeEverySixSeconds()
	{
		string[] images = { "img1", "img2", "img3", "img4" };
		for (int slide = 0; slide < 6; slide++)
		{
			// Slide 4 wraps back to img1, so the four images cycle.
			Assert.Equal(new[] { images[slide % 4] }, images.Where(Active));
			Run("wait 6");
		}
	}

	[Fact]
	public void MenuCameraEasesTowardItsNewMount()
	{
		Run("click MenuCamera setMount Mount2");
		float y = Find("MenuCamera").transform.position.y;
		// After the click's single frame, the camera is only partway toward y 4, so it eases
		// rather than jumps.
		Assert.InRange(y, 0.3f, 0.5f);
		Run("wait 2");
		Assert.Equal(-8f, Find("MenuCamera").transform.position.z, 0.01f);
	}

	[Fact]
	public void LevelSelectionUnlocksSavedLevelsAndStartsOne()
	{
		Run("pref totalLevels 3", "load LevelSelection");
		for (int n = 1; n <= 10; n++)
		{
			Assert.Equal(n > 3, Active("Lock" + n));
			Assert.Equal(n <= 3, Get<Button>("LevelButton" + n).enabled);
		}
		// Called directly, so no frame runs. The loading image and interstitial appear at once,
		// but the scene change waits for the Step because LoadLevel only queues it. Button index 2
		// saves CurrentLevel 3.
		Get<LevelSelectionScript>("LevelSelection").LevelButtonClicked(2);
		Assert.True(Get<Image>("Loading").enabled);
		Assert.Contains("interstitial shown", output.ToString());
		Engine.Step();
		Assert.Equal(3, Pref("CurrentLevel"));
		Assert.Equal("BusSelection", Application.loadedLevelName);
	}

	[Fact]
	public void LevelSelectionCapsUnlockingAtTenLevels()
	{
		Run("pref totalLevels 11", "load LevelSelection");
		Assert.All(Enumerable.Range(1, 10), n => Assert.False(Active("Lock" + n)));
	}

	[Fact]
	public void ScrollLevelSelectionGoesToEnvironmentSelection()
	{
		Run("load LevelSelection", "click LevelSelectionScroll LevelButtonClicked 4");
		Assert.Equal(5, Pref("CurrentLevel"));
		Assert.Equal("Environment Selection", Application.loadedLevelName);
	}

	[Fact]
	public void EnvironmentSelectionSavesTheChoice()
	{
		Run("load Environment Selection", "click EnvironmentSelection EnvironmentButtonClicked 2");
		Assert.Equal(2, GameConstants.enviormentNo);
		Assert.Equal("BusSelection", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("LevelSelection", "LevelSelection")]
	[InlineData("LevelSelection", "LevelSelectionScroll")]
	[InlineData("Environment Selection", "EnvironmentSelection")]
	public void BackLoadsTheMenu(string scene, string screen)
	{
		Run("load " + scene, "click " + screen + " BackButtonClicked");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void LevelStartsWithItsPrefabCoinTargetAndHiddenButtons()
	{
		Run("pref Controls 2", "load Level2");
		// GameObject.Find sees it because Instantiate registers the clone in the scene.
		Assert.NotNull(GameObject.Find("level_2(Clone)"));
		Assert.Equal("0/80", Get<Text>("CoinText").text);
		Assert.True(Active("Audio"));
		Assert.All(Enumerable.Range(0, 13), i => Assert.False(Active("GameButton" + i)));
		Run("click Objective OkButtonClicked");
		// Range(2, 10) is buttons 2 to 11, which Controls 2 shows after OK.
		Assert.Equal(Enumerable.Range(2, 10), Enumerable.Range(0, 13).Where(i => Active("GameButton" + i)));
		Assert.True(GameplayScript.isGameStarted);
		// The objective dialog uses "Close" while the others use "close". Animator flags are keyed
		// by the exact string.
		Assert.True(Get<Animator>("ObjectiveDialog").bools["Close"]);
		Run("wait 0.8");
		Assert.True(Active("ObjectiveDialog"));
		Run("wait 0.2");
		Assert.False(Active("ObjectiveDialog"));
	}

	[Theory]
	[InlineData(1, new[] { 2, 12 })]
	[InlineData(3, new[] { 0, 1, 2, 4 })]
	public void ControlsLayoutsHideTheirButtons(int controls, int[] hidden)
	{
		StartLevel(1, controls);
		Assert.Equal(hidden, Enumerable.Range(0, 13).Where(i => !Active("GameButton" + i)));
	}

	[Fact]
	public void SoundOffTurnsTheLevelAudioOff()
	{
		Run("pref Sound 0", "load Level1");
		Assert.False(Active("Audio"));
	}

	[Fact]
	public void TimerCountsDownHaltsWhilePausedAndEndsTheLevelOnce()
	{
		StartLevel(1);
		Run("wait 1");
		Assert.Equal("1 : 58", Get<Text>("TimeText").text);
		// The pause flag is static and Engine.Reset leaves it alone, so it must be cleared here or
		// later tests would start paused.
		PauseMenuScript.isGamePaused = true;
		Run("wait 5");
		PauseMenuScript.isGamePaused = false;
		Assert.Equal("1 : 58", Get<Text>("TimeText").text);
		Run("wait 119.1");
		Assert.True(Get<Image>("FailImage").enabled);
		Run("wait 1.5");
		Assert.False(Get<Image>("FailImage").enabled);
		Assert.True(Get<Image>("WaitImage").enabled);
	}

	[Fact]
	public void GameOverShowsItsDialogAndRestartReloadsTheLevel()
	{
		StartLevel(2);
		// The coinText pref holds the coins collected. "enter Obstacle" sends OnTriggerEnter with
		// the driven bus's collider.
		Run("pref coinText 30", "enter Obstacle");
		Assert.True(Get<Image>("FailImage").enabled);
		Assert.True(Get<AudioSource>("LevelFailSound").isPlaying);
		Assert.True(Get<Animator>("FailAnimation").bools["Show"]);
		Run("wait 1.1");
		Assert.False(Get<Image>("FailImage").enabled);
		Assert.True(Get<Image>("WaitImage").enabled);
		Run("wait 2");
		Assert.Contains("interstitial shown", output.ToString());
		Assert.False(Active("GameFailDialog"));
		Run("wait 0.7");
		Assert.True(Active("GameFailDialog"));
		// With timeScale 0, deltaTime is 0 and Invoke timers stop, though waits still run frames.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("30/80", Get<Text>("FailCoinText").text);
		Run("click GameFailDialog RestartButtonClicked");
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.False(Active("GameFailDialog"));
		Assert.Equal(1, Time.timeScale);
	}

	[Theory]
	[InlineData("enter Obstacle", "GameFailDialog")]
	[InlineData("enter Finish", "GameCompleteDialog")]
	public void HomeFromTheEndDialogShowsAnAdAndLoadsTheMenu(string ending, string dialog)
	{
		StartLevel(1);
		// Both end dialogs are up 3.8 s after the ending, as the longer tests show, so a 4-second
		// wait covers either one.
		Run("pref coinText 60", ending, "wait 4", "click " + dialog + " HomeButtonClicked");
		Assert.Contains("video ad shown", output.ToString());
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ObstacleIgnoresAnythingButTheBus()
	{
		StartLevel(1);
		// A collider on an untagged object, triggered directly without a frame. Only the
		// Player-tagged bus ends the level.
		var rock = new GameObject("Rock").AddComponent<Collider>();
		Engine.Trigger(Find("Obstacle"), rock, true);
		Assert.False(Get<Image>("FailImage").enabled);
		Run("enter Obstacle");
		Assert.True(Get<Image>("FailImage").enabled);
		Assert.False(Active("GameButton0"));
	}

	[Theory]
	[InlineData(1, 60, true)]
	[InlineData(1, 59, false)]
	[InlineData(10, 240, true)]
	[InlineData(10, 239, false)]
	public void FinishNeedsTheLevelsCoinTarget(int level, int coins, bool completes)
	{
		StartLevel(level);
		Run("pref coinText " + coins, "enter Finish");
		Assert.Equal(completes, Get<Image>("CompleteImage").enabled);
		Assert.Equal(!completes, Get<Image>("FailImage").enabled);
	}

	[Fact]
	public void LevelCompleteUnlocksPaysAndNextLoadsTheNextLevel()
	{
		// Prefs are set before StartLevel loads the level. Completing level 2 adds 2000 plus the
		// 90 coins to the saved cash, clears the coins and raises totalLevels to 3.
		Run("pref totalLevels 2", "pref CurrentLevel 2", "pref UserCash 500");
		StartLevel(2);
		Run("pref coinText 90", "enter Finish");
		Assert.Equal(3, Pref("totalLevels"));
		Assert.Equal(500 + 2000 + 90, Pref("UserCash"));
		Assert.Equal(0, Pref("coinText"));
		Assert.True(Get<Image>("CompleteImage").enabled);
		Assert.True(Get<AudioSource>("LevelCompleteSound").isPlaying);
		Run("wait 1.1");
		Assert.True(Get<Image>("WaitImage").enabled);
		Run("wait 2.7");
		Assert.Contains("interstitial shown", output.ToString());
		Assert.True(Active("GameCompleteDialog"));
		Assert.Equal(0, Time.timeScale);
		Run("click GameCompleteDialog NextButtonClicked");
		Assert.Equal("Level3", Application.loadedLevelName);
		Assert.Equal(3, Pref("CurrentLevel"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ReplayingAnEarlierLevelUnlocksNothing()
	{
		Run("pref totalLevels 3", "pref CurrentLevel 1");
		StartLevel(1);
		Run("pref coinText 60", "enter Finish");
		Assert.Equal(3, Pref("totalLevels"));
	}

	[Fact]
	public void NextAfterTheLastLevelLoadsTheMenu()
	{
		Run("pref CurrentLevel 10");
		StartLevel(10);
		Run("pref coinText 240", "enter Finish", "wait 4", "click GameCompleteDialog NextButtonClicked");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ParkingSnapsTheBusSwitchesCamerasAndLetsPassengersOut()
	{
		StartLevel(1);
		// Half a second in, the parking bar is about half full and the main camera still shows.
		Run("enter ParkingSpot", "wait 0.5");
		Assert.True(Active("ParkingBar"));
		Assert.InRange(Get<Image>("ParkingBar").fillAmount, 0.4f, 0.6f);
		Assert.True(Active("MainCamera"));
		Run("wait 0.6");
		var bus = Find("Bus1").transform;
		var spot = Find("ParkingSpot").transform;
		// The bus keeps its own y of 1 but takes the spot's x, z and rotation.
		Assert.Equal((spot.position.x, 1f, spot.position.z), (bus.position.x, bus.position.y, bus.position.z));
		Assert.Equal(spot.rotation, bus.rotation);
		Assert.True(Get<Rigidbody>("Bus1").isKinematic);
		Assert.False(Active("MainCamera"));
		Assert.True(Active("ParkingCamera"));
		Assert.False(Active("Marker"));
		Assert.False(Active("Characters"));
		Run("wait 1.6");
		Assert.True(Get<Animator>("BusDoors").bools["open"]);
		Assert.False(Get<Animator>("BusDoors").bools["close"]);
		Assert.True(Active("Characters"));
		Assert.All(new[] { "Passenger1", "Passenger2", "Passenger3" }, name =>
		{
			Assert.True(Get<SWS.splineMove>(name).enabled);
			Assert.True(Get<Animator>(name).bools["walk"]);
		});
	}

	[Fact]
	public void LeavingTheParkingSpotEarlyResetsTheBar()
	{
		StartLevel(1);
		// Leaving after half a second empties and hides the bar. A second later the camera has not
		// switched and the bus is not kinematic.
		Run("enter ParkingSpot", "wait 0.5", "exit ParkingSpot");
		Assert.Equal(0, Get<Image>("ParkingBar").fillAmount);
		Assert.False(Active("ParkingBar"));
		Run("wait 1");
		Assert.True(Active("MainCamera"));
		Assert.False(Get<Rigidbody>("Bus1").isKinematic);
	}

	[Fact]
	public void FailZoneOffersAVideoThatResetsTheBus()
	{
		// SelectedBus 2 makes Bus2 the driven bus. Moving it off its start shows that taking the
		// video puts it back.
		Run("pref SelectedBus 2");
		StartLevel(1);
		Find("Bus2").transform.position = new Vector3(5, 1, 7);
		Run("enter FailZone");
		Assert.Equal(RigidbodyConstraints.FreezeAll, Get<Rigidbody>("Bus2").constraints);
		Assert.False(Active("GameButton0"));
		Assert.True(Active("WatchVideo"));
		Run("wait 2");
		Assert.InRange(Get<Image>("LoadingBar").fillAmount, 0.35f, 0.45f);
		Run("click FailZone VideoButtonClicked");
		Assert.False(Active("WatchVideo"));
		Assert.True(Active("GameButton0"));
		Assert.Equal(0, Get<Image>("LoadingBar").fillAmount);
		Assert.Equal(RigidbodyConstraints.None, Get<Rigidbody>("Bus2").constraints);
		Assert.Equal(0, Find("Bus2").transform.position.x);
		Assert.Contains("video ad shown", output.ToString());
		Run("wait 6");
		Assert.False(Get<Image>("FailImage").enabled);
	}

	[Fact]
	public void FailZoneEndsTheLevelWhenTheVideoIsNotTaken()
	{
		StartLevel(1);
		// If the offer is not taken, it ends the level between 4.8 and 5.2 s.
		Run("enter FailZone", "wait 4.8");
		Assert.False(Get<Image>("FailImage").enabled);
		Run("wait 0.4");
		Assert.False(Active("WatchVideo"));
		Assert.True(Get<Image>("FailImage").enabled);
	}

	[Fact]
	public void FailZoneOfferEndsOnceWhenTheTimerEndsTheLevel()
	{
		StartLevel(1);
		// The timer runs out during the offer, yet exactly one interstitial may be shown.
		Run("wait 119", "enter FailZone", "wait 8");
		Assert.False(Active("WatchVideo"));
		Assert.True(Active("GameFailDialog"));
		Assert.Single(output.ToString().Split('\n').Where(line => line.Contains("interstitial shown")));
	}

	[Fact]
	public void FailZoneWithNoAdReadyEndsTheLevelAtOnce()
	{
		// A second Host resets the shared engine, including the ad service's initialized flag, and
		// goes straight to Level1 without the menu. The helpers then read this host's objects.
		var fresh = new Host();
		fresh.Run("load Level1");
		fresh.Run("enter FailZone");
		Assert.False(Active("WatchVideo"));
		Assert.True(Get<Image>("FailImage").enabled);
	}
}
