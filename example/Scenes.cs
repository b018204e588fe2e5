/*
 * Builds the game's five scenes as plain object trees: Register hands one builder per build index
 * to Player.scenes, and Player.Frame runs it after killing the previous scene's roots. Each
 * builder makes objects with Make, adds the game's scripts and fills their public fields directly,
 * so the scripts find everything ready on their first frame. Names and starting activity matter
 * because the scripts, the host and the tests reach objects through GameObject.Find, which sees
 * only active objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's five scenes by build index, built with the objects, names and fields that the scripts find.
/// </summary>
public static class Scenes {

	/// <summary>
	/// An index into this array is a busSelected value; the menu's turntable and the driving scene
	/// both build their buses in this order, so one index names the same model in both.
	/// </summary>
	static readonly string[] busNames = { "Model_Misc_Public_Bus", "Model_Bus", "Bus" };

	public static void Register () {
		Player.scenes[1] = MainMenuScene;
		Player.scenes[2] = LoadingScene;
		Player.scenes[3] = DrivingScene;
		Player.scenes[4] = LevelCompletedScene;
		Player.scenes[5] = LevelFailedScene;
	}

	/// <summary>
	/// A null parent makes a root, which the next scene load kills unless it was marked with
	/// DontDestroyOnLoad.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, bool active = true) {
		GameObject made = new GameObject (name);
		made.transform.parent = parent?.transform;
		made.SetActive (active);
		return made;
	}

	static Text Label (GameObject parent, string name, string text) {
		Text label = Make (name, parent).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	static GameObject Panel (GameObject canvas, string name, string title) {
		// Only the MainMenu panel starts active; the other four start hidden.
		GameObject panel = Make (name, canvas, name == "MainMenu");
		Label (panel, "Title", title);
		return panel;
	}

	/// <summary>
	/// Both popups start hidden; only the message popup's heading and message texts are wired to
	/// fields, while the quit popup's label keeps its fixed text.
	/// </summary>
	static void PopupCanvas () {
		PopUpManager popUps = Make ("PopupCanvas").AddComponent<PopUpManager> ();
		popUps.popUp = Make ("PopUp", popUps.gameObject, false);
		popUps.popUpHeadingText = Label (popUps.popUp, "Heading", "");
		popUps.popUpMessageText = Label (popUps.popUp, "Message", "");
		popUps.quitPopUp = Make ("QuitPopUp", popUps.gameObject, false);
		Label (popUps.quitPopUp, "Message", "Do you want to quit?");
	}

	static void MainMenuScene () {
		Make ("GlobalGameObject").AddComponent<GlobalGameObject> ();
		GameObject music = Make ("MusicManager");
		music.AddComponent<AudioSource> ();
		music.AddComponent<MusicManager> ().songs = new[] { new AudioClip { name = "Song 1" }, new AudioClip { name = "Song 2" } };
		GameObject sound = Make ("SoundManager");
		sound.AddComponent<AudioSource> ();
		sound.AddComponent<SoundManager> ().soundToPlay = new AudioClip { name = "Click" };
		Make ("CrossPromotion").AddComponent<CrossPromotion> ();
		Make ("AdsInappManager").AddComponent<AdsInappManager> ();
		PopupCanvas ();
		GameObject ui = Make ("UIManager");
		MainMenuUIManager menu = ui.AddComponent<MainMenuUIManager> ();
		GameObject canvas = Make ("Canvas", ui);
		menu.mainMenu = Panel (canvas, "MainMenu", "Main Menu");
		menu.selectVehicle = Panel (canvas, "SelectVehicle", "Select Vehicle");
		menu.selectMode = Panel (canvas, "SelectMode", "Select Mode");
		menu.selectLevel = Panel (canvas, "SelectLevel", "Select Level");
		menu.selectControls = Panel (canvas, "SelectControls", "Select Controls");
		// Level1 to Level15 each hold a LockContainer at child index 0 with a LOCKED label, which
		// the tests reach through GetChild (0).
		for (int i = 1; i <= 15; i++)
			Label (Make ("LockContainer", Make ("Level" + i, menu.selectLevel)), "Locked", "LOCKED");
		menu.carsGameObject = Make ("Cars");
		SelectVehicleManager vehicles = ui.AddComponent<SelectVehicleManager> ();
		// While disabled it gets no Start or Update call, but SendMessage still reaches its
		// methods, since Player.Call ignores enabled.
		vehicles.enabled = false;
		// Only bus 0 starts visible, matching the initial currentVehicle of 0.
		vehicles.vehicles = busNames.Select ((name, i) => {
			GameObject bus = Make (name, menu.carsGameObject, i == 0);
			bus.AddComponent<Rotator> ();
			Label (bus, "Name", name);
			return bus;
		}).ToArray ();
	}

	static void LoadingScene () {
		GameObject loading = Make ("Loading");
		loading.AddComponent<Loading> ();
		Label (loading, "Title", "Loading...");
	}

	static void DrivingScene () {
		MainGameLogic logic = Make ("ScriptManager").AddComponent<MainGameLogic> ();
		// Indexed by level minus one: level 3 reads yAngles[2], which is 180, the heading the
		// drive test expects.
		logic.yAngles = new float[] { 0, 90, 180, 270, 45, 135, 225, 315, 0, 90, 180, 270, 45, 135, 225 };
		GameObject camera = Make ("Main Camera");
		camera.AddComponent<Camera> ();
		camera.AddComponent<RCCCarCamera> ();
		// All three buses start inactive with the same children, in busNames order.
		logic.bus = busNames.Select (name => {
			GameObject bus = Make (name, null, false);
			bus.AddComponent<RCCCarControllerV2> ();
			bus.AddComponent<Rigidbody> ();
			Make ("Arrow", bus).AddComponent<LookAtTargetController> ();
			Make ("Anchor", bus).AddComponent<touchControl> ().mainCamera = camera;
			// The host and the tests pass this collider as the other collider in trigger messages.
			Make ("Body", bus).AddComponent<Collider> ();
			return bus;
		}).ToArray ();
		logic.levelsContainer = Make ("Levels");
		string[] checkpointNames = { "Checkpoint", "BusStop", "FinalCheckpoint" };
		for (int i = 1; i <= 15; i++) {
			GameObject level = Make ("Level_" + i, logic.levelsContainer, false);
			// Spawn points are 20 apart in x, so level 3 spawns at (60, 0, -50).
			Make ("SpawnPoint", level).transform.localPosition = new Vector3 (20 * i, 0, -50);
			GameObject checkpoints = Make ("Checkpoints", level);
			// One hidden Passengers object per level, shared by all three of its checkpoints.
			GameObject passengers = Make ("Passengers", level, false);
			Label (passengers, "Title", "The passengers are out");
			for (int c = 0; c < 3; c++) {
				// Checkpoints lie 100 apart in z from the level origin and start hidden; each gets
				// exactly one of the three kind flags, chosen by its index c.
				GameObject point = Make (checkpointNames[c], checkpoints, false);
				point.transform.localPosition = new Vector3 (0, 0, 100 * c);
				point.AddComponent<Collider> ();
				Checkpoint checkpoint = point.AddComponent<Checkpoint> ();
				checkpoint.isNormalCheckpoint = c == 0;
				checkpoint.isBusCheckpoint = c == 1;
				checkpoint.isFinalCheckpoint = c == 2;
				checkpoint.passengers = passengers;
			}
			GameObject marker = Make ("ParkingMarker", level);
			marker.AddComponent<Renderer> ();
			marker.AddComponent<Collider> ();
			marker.AddComponent<ToggleObjectTrigger> ();
		}
		logic.timeContainer = Make ("Time");
		logic.text_timer = Label (logic.timeContainer, "Timer", "");
		// The passenger message is a hidden root of its own, not a child of a level or a bus.
		logic.passengerMessageBox = Make ("PassengerMessage", null, false);
		Label (logic.passengerMessageBox, "Message", "Wait while the passengers get on");
		Make ("AdsInappManager").AddComponent<AdsInappManager> ();
	}

	static void LevelCompletedScene () {
		GameObject screen = Make ("LevelCompleted");
		screen.AddComponent<LevelCompleted> ();
		Label (screen, "Title", "Level Completed");
		// The completed screen has its own popup canvas, which the tests read for the unlock
		// message.
		PopupCanvas ();
		Make ("AdsInappManager").AddComponent<AdsInappManager> ();
	}

	static void LevelFailedScene () {
		GameObject screen = Make ("LevelFailed");
		Label (screen, "Title", "Level Failed");
		screen.AddComponent<LevelFailed> ().timeSpentText = Label (screen, "TimeSpent", "");
		Make ("AdsInappManager").AddComponent<AdsInappManager> ();
	}
}
