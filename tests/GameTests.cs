/*
 * Plays each job of the game through the console host's scenes and checks the effects in
 * PlayerPrefs, the active objects, the ad log and the loaded scene index. Every test begins with
 * Launch or Drive, which reset the static engine, so no test sees another test's objects, prefs or
 * ad log. Input arrives as the host gives it: SendMessage for buttons, Trigger for collisions,
 * Input lists for keys and touches, then Player.Frame calls, each 0.02 s of game time at time
 * scale 1. Shown, TextOf and PopUps see only objects that are active in the hierarchy.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, played through the console host's own scenes from a fresh launch.
/// </summary>
public class GameTests {

	// A fresh launch of the game at scene 1, as the console host starts it.
	static void Launch () {
		// Player.Launch kills every root, kept ones too, and empties PlayerPrefs; the ad log is a
		// separate static list and is cleared here.
		Player.Launch ();
		AdsInappManager.shown.Clear ();
		Scenes.Register ();
		Load (1);
	}

	static void Load (int scene) {
		// LoadLevel only marks the scene; the frame builds it and runs Awake, OnEnable, Start and
		// Update on its scripts.
		Application.LoadLevel (scene);
		Player.Frame ();
	}

	// The driving scene with the choices saved as the menu saves them.
	static MainGameLogic Drive (int mode, int level = 1, int bus = 0, int controls = 1) {
		Launch ();
		// These are set after Launch has cleared prefs and run the menu's first frame, and before
		// scene 3 is built, so the driving scripts read them on their first frame.
		PlayerPrefs.SetInt ("modeSelected", mode);
		PlayerPrefs.SetInt ("levelSelected", level);
		PlayerPrefs.SetInt ("busSelected", bus);
		PlayerPrefs.SetInt ("controlsSelected", controls);
		Load (3);
		// A second frame wakes the scripts on objects that the first frame's scripts activated,
		// such as the chosen bus, because Player.Frame gathers its scripts before it runs any.
		Player.Frame ();
		return Object.FindObjectOfType<MainGameLogic> ();
	}

	static void Click (string name, string method, object value = null) {
		// SendMessage reaches every script on the object, disabled ones too, and a method name
		// that no script has does nothing.
		GameObject.Find (name).SendMessage (method, value);
		Player.Frame ();
	}

	// The bus's Body enters or leaves the object's trigger.
	static void Trigger (string name, string message = "OnTriggerEnter") {
		// GameObject.Find gives the first active Body; while driving, only the chosen bus is
		// active, so the Body found is that bus's.
		GameObject.Find (name).SendMessage (message, GameObject.Find ("Body").GetComponent<Collider> ());
		Player.Frame ();
	}

	static void Swipe (float x0, float y0, float x1, float y1, int frames) {
		// For frames = 5 this runs one Began frame and five Moved frames, and it leaves one Moved
		// touch for whatever frame comes next.
		Input.touches = new[] { new Touch { position = new Vector2 (x0, y0), phase = TouchPhase.Began } };
		for (int i = 0; i <= frames; i++) {
			Player.Frame ();
			Input.touches = new[] { new Touch { position = new Vector2 (x1, y1), phase = TouchPhase.Moved } };
		}
	}

	/// <summary>
	/// False for inactive objects, for objects under an inactive parent and for destroyed objects.
	/// </summary>
	static bool Shown (string name) { return GameObject.Find (name) != null; }

	static string TextOf (string name) { return GameObject.Find (name).GetComponent<Text> ().text; }

	static PopUpManager PopUps { get { return Object.FindObjectOfType<PopUpManager> (); } }

	[Fact]
	public void LaunchWritesTheDefaultsOnceAndKeepsOneOfEachManager () {
		Launch ();
		Assert.Equal (0, PlayerPrefs.GetInt ("Level1Locked"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Level2Locked"));
		Assert.Equal (200f, PlayerPrefs.GetFloat ("Level1Time"));
		// Reloading the menu rebuilds its managers, yet only one of each may remain, and the
		// changed unlock must not be reset to its default.
		PlayerPrefs.SetInt ("Level2Locked", 0);
		Load (1);
		Player.Frame ();
		Assert.Equal (0, PlayerPrefs.GetInt ("Level2Locked"));
		Assert.Single (Object.FindObjectsOfType<GlobalGameObject> ());
		Assert.Single (Object.FindObjectsOfType<MusicManager> ());
		Assert.Single (Object.FindObjectsOfType<SoundManager> ());
		// Quit and launch again: the saved unlock stays.
		Player.Launch (true);
		Load (1);
		Assert.Equal (0, PlayerPrefs.GetInt ("Level2Locked"));
	}

	[Fact]
	public void MainMenuLogsLocksAndProductsAndQuitsOnEscape () {
		// Debug.Log writes to the console, so the captured text holds the game's log from launch
		// on.
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		Launch ();
		// Run (1) is 50 frames, enough for the stub store's answer, which comes one second after
		// the request.
		Player.Run (1);
		Assert.True (Shown ("MainMenu"));
		Assert.Equal ("cross-promotion icon", AdsInappManager.shown.Single ());
		Assert.StartsWith (string.Join (Environment.NewLine, "0", "1", "1"), log.ToString ());
		Assert.Contains ("Totally 1 billing products information were received.", log.ToString ());
		// Input.keys holds for one frame only, because Player.Frame clears it at the end.
		Input.keys.Add (KeyCode.Escape);
		Player.Frame ();
		Assert.True (Shown ("QuitPopUp"));
		Assert.Contains ("interstitial ad", AdsInappManager.shown);
		Click ("PopupCanvas", "yesButtonPressed");
		Assert.True (Player.quit);
	}

	[Fact]
	public void VehicleSelectionStopsAtTheEndsAndSavesTheBus () {
		Launch ();
		Click ("UIManager", "playPressed");
		Assert.True (Shown ("SelectVehicle"));
		// Three presses from bus 0 reach 1 and then 2, and the third press stays at 2, the last
		// bus.
		for (int i = 0; i < 3; i++)
			Click ("UIManager", "NextArrowPressed");
		Assert.True (Shown ("Bus"));
		Assert.False (Shown ("Model_Bus"));
		Click ("UIManager", "vehicleSelected");
		Assert.Equal (2, PlayerPrefs.GetInt ("busSelected"));
		Assert.True (Shown ("SelectMode"));
		Assert.False (Shown ("Cars"));
		Click ("UIManager", "modeBackButtonPressed");
		Assert.True (Shown ("SelectVehicle"));
		Assert.True (Shown ("Bus"));
	}

	[Fact]
	public void ModeOnePlaysLevelOneAndModeTwoShowsWhichLevelsAreOpen () {
		Launch ();
		// With levels 1 and 3 open, 13 of the 15 LOCKED labels stay active; hidden labels aren't
		// counted.
		PlayerPrefs.SetInt ("Level3Locked", 0);
		Click ("UIManager", "modeSelected", 1);
		Assert.Equal (1, PlayerPrefs.GetInt ("levelSelected"));
		Assert.True (Shown ("SelectControls"));
		Click ("UIManager", "controlBackButtonPressed");
		Click ("UIManager", "modeSelected", 2);
		Assert.True (Shown ("SelectLevel"));
		Assert.False (GameObject.Find ("Level3").transform.GetChild (0).gameObject.activeSelf);
		Assert.Equal (13, Object.FindObjectsOfType<Text> ().Count (t => t.text == "LOCKED"));
	}

	[Fact]
	public void LevelSelectionRefusesALockedLevelAndSavesAnOpenOne () {
		Launch ();
		Click ("UIManager", "modeSelected", 2);
		// Level 2 is locked by default, so the popup shows and the level list stays.
		Click ("UIManager", "levelSelected", 2);
		Assert.True (Shown ("PopUp"));
		Assert.Equal ("LOCKED", PopUps.popUpHeadingText.text);
		Assert.True (Shown ("SelectLevel"));
		Click ("PopupCanvas", "okButtonPressed");
		Click ("UIManager", "levelSelected", 1);
		Assert.False (Shown ("PopUp"));
		Assert.Equal (1, PlayerPrefs.GetInt ("levelSelected"));
		Assert.True (Shown ("SelectControls"));
		Click ("UIManager", "controlBackButtonPressed");
		Click ("UIManager", "levelBackPressed");
		Assert.True (Shown ("SelectMode"));
	}

	[Fact]
	public void ControlsSelectionLoadsTheDriveThroughTheLoadingScene () {
		Launch ();
		PlayerPrefs.SetInt ("levelSelected", 1);
		// Half speed is set before the click, to check that the game puts the time scale back to
		// 1.
		Time.timeScale = 0.5f;
		Click ("UIManager", "controlSelected", 3);
		Assert.Equal (3, PlayerPrefs.GetInt ("controlsSelected"));
		// The click's own frame loads the loading scene, and one more frame goes on to the driving
		// scene.
		Assert.Equal (2, Application.loadedLevel);
		Player.Frame ();
		Assert.Equal (3, Application.loadedLevel);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void DriveStartsTheChosenBusOnTheChosenLevel () {
		// Mode 2, level 3, bus 1 (Model_Bus): only Level_3 is active, so the SpawnPoint found is
		// its own, at (60, 0, -50).
		MainGameLogic logic = Drive (2, 3, 1);
		Transform bus = logic.bus[1].transform;
		Assert.True (Shown ("Model_Bus"));
		Assert.False (Shown ("Model_Misc_Public_Bus"));
		Assert.Equal (GameObject.Find ("SpawnPoint").transform.position, bus.position);
		Assert.Equal (180, bus.localEulerAngles.y);
		Assert.Same (bus, Camera.main.GetComponent<RCCCarCamera> ().playerCar);
		Assert.Equal ("09:09", TextOf ("Timer"));
		// The arrow, at (60, 0, -50), points at the first checkpoint at (0, 0, 0).
		Assert.Equal (309.81, GameObject.Find ("Arrow").transform.localEulerAngles.y, 2);
	}

	[Theory]
	[InlineData (1, true, false)]
	[InlineData (2, false, false)]
	[InlineData (3, false, true)]
	public void ControlsSetTheChosenBusSteering (int controls, bool wheel, bool tilt) {
		RCCCarControllerV2 bus = Drive (2, 1, 2, controls).bus[2].GetComponent<RCCCarControllerV2> ();
		Assert.Equal (wheel, bus.steeringWheelControl);
		Assert.Equal (tilt, bus.useAccelerometerForSteer);
		// Launch leaves inAppPurchased at 0, so starting the drive shows an interstitial.
		Assert.Contains ("interstitial ad", AdsInappManager.shown);
	}

	[Fact]
	public void ModeOneDrivesWithoutArrowTimerOrCheckpoints () {
		Drive (1);
		Assert.True (Shown ("Model_Misc_Public_Bus"));
		Assert.False (Shown ("Arrow"));
		Assert.False (Shown ("Timer"));
		Assert.False (Shown ("Checkpoint"));
	}

	[Fact]
	public void BusStopStopsTheEngineWhileThePassengerMessageShows () {
		Drive (2);
		Trigger ("Checkpoint");
		Assert.False (Shown ("Checkpoint"));
		Player.Frame ();
		Trigger ("BusStop");
		RCCCarControllerV2 bus = GameObject.Find ("Model_Misc_Public_Bus").GetComponent<RCCCarControllerV2> ();
		Assert.False (Shown ("BusStop"));
		Assert.False (bus.engineRunning);
		Assert.True (Shown ("PassengerMessage"));
		// Three seconds is 150 frames; by then the engine runs again and the message is gone.
		Player.Run (3);
		Assert.True (bus.engineRunning);
		Assert.False (Shown ("PassengerMessage"));
	}

	[Fact]
	public void FinalCheckpointStopsTheChosenBusThenPassengersThenWins () {
		MainGameLogic logic = Drive (2, 1, 2);
		// Five seconds left: the win still comes, not the lose screen.
		Player.Run (195);
		// Each pass is 6 frames, 5 from the run plus the trigger's one, so 195.36 s have passed
		// when the final checkpoint is hit.
		foreach (string checkpoint in new[] { "Checkpoint", "BusStop", "FinalCheckpoint" }) {
			Player.Run (0.1f);
			Trigger (checkpoint);
		}
		RCCCarControllerV2 bus = logic.bus[2].GetComponent<RCCCarControllerV2> ();
		Assert.Equal (new[] { 0f, 0f, 0f }, new[] { bus.maxspeed, bus.maxEngineRPM, bus.currentGear });
		// Only the chosen bus is stopped; bus 0 keeps the stub's default top speed of 100.
		Assert.Equal (100, logic.bus[0].GetComponent<RCCCarControllerV2> ().maxspeed);
		Assert.False (bus.GetComponent<Rigidbody> ().isKinematic);
		Player.Run (0.5f);
		Assert.True (bus.GetComponent<Rigidbody> ().isKinematic);
		Assert.False (Shown ("Passengers"));
		Player.Run (2.5f);
		Assert.True (Shown ("Passengers"));
		Player.Run (6.8f);
		// 9.8 s after the final checkpoint the drive scene is still loaded, and by 10.1 s the
		// completed scene is loaded, although the 200-second clock has run out by then.
		Assert.Equal (3, Application.loadedLevel);
		Player.Run (0.3f);
		Assert.Equal (4, Application.loadedLevel);
	}

	[Fact]
	public void TimeOutSavesTheTimeSpentAndLoses () {
		Launch ();
		PlayerPrefs.SetInt ("levelSelected", 1);
		// Time scale 0 makes the load frame's deltaTime 0, so the timer shows the full 200 s,
		// which is 3 min 20 s.
		Time.timeScale = 0;
		Load (3);
		Assert.Equal ("03:20", TextOf ("Timer"));
		Time.timeScale = 1;
		Player.Run (0.5f);
		Assert.Equal ("03:19", TextOf ("Timer"));
		// 0.5 + 199.6 = 200.1 s have passed, so the timer reads 00:00.
		Player.Run (199.6f);
		Assert.Equal ("00:00", TextOf ("Timer"));
		Player.Run (2.8f);
		Assert.Equal (3, Application.loadedLevel);
		// The failed scene is loaded between about 2.9 and 3.2 s after the clock reaches zero.
		Player.Run (0.3f);
		Assert.Equal (5, Application.loadedLevel);
		Assert.Equal (200, Mathf.RoundToInt (PlayerPrefs.GetFloat ("TimeSpentInGame")));
		Assert.Equal ("Your Time: 200", TextOf ("TimeSpent"));
	}

	[Fact]
	public void LevelCompletedUnlocksTheNextLevelAndGoesOn () {
		Launch ();
		PlayerPrefs.SetInt ("levelSelected", 4);
		// Loading the completed screen with level 4 selected unlocks level 5 on its first frame.
		Load (4);
		Assert.Equal (0, PlayerPrefs.GetInt ("Level5Locked"));
		Assert.True (Shown ("PopUp"));
		Assert.Equal ("You have unlocked level 5", PopUps.popUpMessageText.text);
		Click ("LevelCompleted", "moreGamesClicked");
		Assert.Contains ("more apps", AdsInappManager.shown);
		Click ("LevelCompleted", "nextMissionClicked");
		Assert.Equal (5, PlayerPrefs.GetInt ("levelSelected"));
		Assert.Equal (2, Application.loadedLevel);
	}

	[Fact]
	public void NextMissionStopsAtTheLastLevel () {
		Launch ();
		PlayerPrefs.SetInt ("levelSelected", 15);
		Load (4);
		Click ("LevelCompleted", "nextMissionClicked");
		Assert.Equal (15, PlayerPrefs.GetInt ("levelSelected"));
	}

	[Theory]
	[InlineData ("LevelCompleted", 4, "mainMenuClicked", 1)]
	[InlineData ("LevelCompleted", 4, "replayClicked", 2)]
	[InlineData ("LevelFailed", 5, "mainMenuClicked", 1)]
	[InlineData ("LevelFailed", 5, "replayClicked", 2)]
	public void EndScreenButtonsLoadTheirScenes (string screen, int screenScene, string button, int scene) {
		Launch ();
		Load (screenScene);
		Click (screen, button);
		Assert.Equal (scene, Application.loadedLevel);
	}

	[Fact]
	public void LevelFailedShowsTheRoundedTimeSpent () {
		Launch ();
		// 123.6 rounds to 124 on the failed screen.
		PlayerPrefs.SetFloat ("TimeSpentInGame", 123.6f);
		Load (5);
		Assert.Equal ("Your Time: 124", TextOf ("TimeSpent"));
		Click ("LevelFailed", "moreGamesClicked");
		Assert.Contains ("more apps", AdsInappManager.shown);
	}

	[Fact]
	public void UnpaidPurchaseAndRestoreLeaveTheAdsOn () {
		Launch ();
		// The stub store answers unpaid one second after each request; until then the wait label
		// is the only label drawn, and it is gone once the answer comes.
		foreach (string button in new[] { "removeAdsClicked", "restorePurchaseClicked" }) {
			Click ("UIManager", button);
			Assert.Equal ("Please wait while processing your purchase...", GUI.labels.Single ());
			Player.Run (1);
			Assert.Empty (GUI.labels);
		}
		Assert.False (Shown ("PopUp"));
		Assert.Equal (0, PlayerPrefs.GetInt ("inAppPurchased"));
		Assert.DoesNotContain ("banner ad hidden", AdsInappManager.shown);
	}

	[Theory]
	[InlineData ("removeAdsClicked")]
	[InlineData ("restorePurchaseClicked")]
	public void PaidPurchaseOrRestoreRemovesTheAds (string button) {
		Launch ();
		// This is set after Launch, which kills the previous store object, so NPBinding.Billing
		// makes a fresh one here.
		NPBinding.Billing.paid = true;
		Click ("UIManager", button);
		Player.Run (1);
		Assert.Equal ("Success", PopUps.popUpHeadingText.text);
		Assert.True (Shown ("PopUp"));
		Assert.Equal (1, PlayerPrefs.GetInt ("inAppPurchased"));
		Assert.Contains ("banner ad hidden", AdsInappManager.shown);
		// Escape no longer brings an interstitial, because showInterstitialAd skips it once
		// inAppPurchased is 1.
		Input.keys.Add (KeyCode.Escape);
		Player.Frame ();
		Assert.DoesNotContain ("interstitial ad", AdsInappManager.shown);
	}

	[Fact]
	public void MusicPlaysPausesResumesAndChangesSongAndClicksSound () {
		Launch ();
		AudioSource music = GameObject.Find ("MusicManager").GetComponent<AudioSource> ();
		Assert.True (music.isPlaying);
		Click ("MusicManager", "pauseMusic");
		Assert.False (music.isPlaying);
		Click ("MusicManager", "resumeMusic");
		Assert.True (music.isPlaying);
		Assert.Equal ("Song 1", music.clip.name);
		Click ("MusicManager", "changeMusic");
		Assert.Equal ("Song 2", music.clip.name);
		Click ("MusicManager", "changeMusic");
		Assert.Equal ("Song 1", music.clip.name);
		// The song ends.
		music.Stop ();
		Player.Frame ();
		Assert.Equal ("Song 2", music.clip.name);
		AudioSource sound = GameObject.Find ("SoundManager").GetComponent<AudioSource> ();
		Assert.False (sound.isPlaying);
		Click ("UIManager", "playPressed");
		Assert.True (sound.isPlaying);
		Assert.Equal ("Click", sound.clip.name);
	}

	[Fact]
	public void SwipesInTheMiddleThirdTurnTheCameraWithinItsPitchLimits () {
		Drive (2);
		Transform anchor = GameObject.Find ("Anchor").transform;
		// The screen is 1024 wide, so x = 100 is outside the middle third, about 341 to 683, and x
		// = 512 is inside it.
		Swipe (100, 300, 100, 200, 5);
		Assert.True (Camera.main.GetComponent<RCCCarCamera> ().enabled);
		Assert.Equal (0, anchor.localEulerAngles.x);
		Swipe (512, 300, 512, 200, 30);
		Assert.False (Camera.main.GetComponent<RCCCarCamera> ().enabled);
		Assert.Same (anchor, Camera.main.transform.parent);
		// Pitch stops at 20 degrees in one direction and at 335, that is -25, in the other.
		Assert.Equal (20, anchor.localEulerAngles.x);
		Swipe (512, 200, 512, 300, 60);
		Assert.Equal (335, anchor.localEulerAngles.x);
		Swipe (512, 300, 600, 300, 10);
		// An 88-pixel swipe to the right over 10 frames turns the anchor's yaw to 10.
		Assert.Equal (10, anchor.localEulerAngles.y);
	}

	[Fact]
	public void RotatorSpinsAndParkingMarkerShowsWhileTheBusIsInside () {
		Drive (2);
		Renderer marker = GameObject.Find ("ParkingMarker").GetComponent<Renderer> ();
		Assert.False (marker.enabled);
		Trigger ("ParkingMarker");
		Assert.True (marker.enabled);
		Trigger ("ParkingMarker", "OnTriggerExit");
		Assert.False (marker.enabled);
		// The relaunch rebuilds the menu's turntable; one second is 50 frames after the launch
		// frame.
		Launch ();
		Player.Run (1);
		Assert.Equal (25.5, GameObject.Find ("Model_Misc_Public_Bus").transform.localEulerAngles.y, 3);
	}

	[Fact]
	public void MenuLinksOpenRateUsMoreGamesAndPrivacyPolicy () {
		Launch ();
		Click ("UIManager", "RateUsPressed");
		Click ("UIManager", "MoreGamesPressed");
		Click ("UIManager", "PrivacyButtonPressed");
		// The launch's cross-promotion icon comes first, then one entry for each click, in click
		// order.
		Assert.Equal (new[] { "cross-promotion icon", "rate us", "more apps", "privacy policy" }, AdsInappManager.shown);
	}
}
