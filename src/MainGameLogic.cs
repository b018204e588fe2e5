/*
 * Sets up a driving level from choices the menu saved in PlayerPrefs, then runs a countdown until
 * the level is won or lost. Start shows the chosen bus and level, moves the bus to the level's
 * SpawnPoint and finds its Arrow child. It then reads the saved time limit and applies the saved
 * steering scheme. Each frame, Update aims the arrow at the first checkpoint and, outside mode 1,
 * counts the timer down. WinGame and LoseGame both stop the engine and load a result scene after a
 * delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class MainGameLogic : MonoBehaviour {
	public GameObject[] bus;
	public float[] yAngles;
	public GameObject levelsContainer;
	GameObject currentLevel;
	int levelSelected;
	public int busSelected;
	GameObject busArrow;
	public GameObject passengerMessageBox;
	public GameObject timeContainer;
	float timer;
	public Text text_timer;
	float timeSpent;
	// Use this for initialization
	void Start () {
		busSelected=PlayerPrefs.GetInt("busSelected");
		levelSelected=PlayerPrefs.GetInt("levelSelected");
		bus[busSelected].SetActive(true);
		Camera.main.GetComponent<RCCCarCamera>().playerCar=bus[busSelected].transform;

		foreach(Transform level in levelsContainer.transform){
			if (level.name == ("Level_" + levelSelected)) {
				level.gameObject.SetActive (true);
				currentLevel = level.gameObject;
			}
		}
		// This loop needs a child named Level_<levelSelected> under levelsContainer; if none
		// matched, currentLevel is still null here and the loop throws.
		foreach(Transform spawn in currentLevel.transform){
			if (spawn.name == ("SpawnPoint")) {
				bus[busSelected].transform.localPosition=spawn.position;
				// yAngles is indexed from zero while levels start at 1, so level 1 takes
				// yAngles[0].
				bus[busSelected].transform.rotation=Quaternion.Euler(0,yAngles [levelSelected - 1],0);
			}
		}

		foreach(Transform child in bus[busSelected].transform){
			if (child.name == ("Arrow")) {
				busArrow = child.gameObject;
			}
		}
		// Mode 1 hides the arrow, the timer display and the level object. Update also skips the
		// countdown in this mode, so the level has no time limit.
		if (PlayerPrefs.GetInt ("modeSelected") == 1) {
			foreach(Transform child in bus[busSelected].transform){
				if (child.name == ("Arrow")) {
					child.gameObject.SetActive (false);
				}
			}

			timeContainer.SetActive (false);
 
			currentLevel.SetActive (false);
		}
		timer = PlayerPrefs.GetFloat ("Level" + levelSelected + "Time");
		// For a saved limit of 125 seconds, Floor(125/60)=2 gives "02" and Floor(125%60)=5 gives
		// "05", so the display reads "02:05". A missing key reads as 0, and outside mode 1 the
		// first Update then ends the level as lost.
		string minutes = Mathf.Abs(Mathf.Floor(timer / 60)).ToString("00");
		string seconds = Mathf.Abs(Mathf.Floor(timer % 60)).ToString("00");

		string answer = minutes + ":" + seconds;
		text_timer.text = answer;
		// Value 1 turns on the steering wheel, 2 turns off both the wheel and accelerometer
		// steering, and 3 turns on the accelerometer. Each of these shows an interstitial ad; any
		// other value changes nothing and shows no ad.
		if (PlayerPrefs.GetInt ("controlsSelected") == 1) {
			bus [busSelected].GetComponent<RCCCarControllerV2> ().useAccelerometerForSteer = false;
			bus [busSelected].GetComponent<RCCCarControllerV2> ().steeringWheelControl = true;
			FindObjectOfType<AdsInappManager> ().showInterstitialAd ();
		} else if (PlayerPrefs.GetInt ("controlsSelected") == 2) {
			bus [busSelected].GetComponent<RCCCarControllerV2> ().useAccelerometerForSteer = false;
			bus [busSelected].GetComponent<RCCCarControllerV2> ().steeringWheelControl = false;
			FindObjectOfType<AdsInappManager> ().showInterstitialAd ();
		} else if (PlayerPrefs.GetInt ("controlsSelected") == 3) {
			bus [busSelected].GetComponent<RCCCarControllerV2> ().useAccelerometerForSteer = true;
			bus [busSelected].GetComponent<RCCCarControllerV2> ().steeringWheelControl = false;
			FindObjectOfType<AdsInappManager> ().showInterstitialAd ();
		}
	}

	// Update is called once per frame
	void Update () {
		// This runs every frame, so whichever child is first under Checkpoints at that moment is
		// switched on and becomes the arrow's target.
		foreach(Transform child in currentLevel.transform){
			if (child.name == ("Checkpoints")) {
				child.GetChild (0).gameObject.SetActive (true);
				busArrow.GetComponent<LookAtTargetController> ().Target = child.GetChild (0).transform;
			}
		}
		if(PlayerPrefs.GetInt("modeSelected")!=1){
			timer-=Time.deltaTime;
			timeSpent += Time.deltaTime;
			string minutes = Mathf.Floor(Mathf.Abs(timer) / 60).ToString("00");
			string seconds = Mathf.Floor(Mathf.Abs(timer) % 60).ToString("00");

			string answer = minutes + ":" + seconds;
			text_timer.text = answer;
			// Time is up once: this script stops here, so LoseGame starts one coroutine and the time
			// spent is the one saved now.
			if (timer <= 0) {
				PlayerPrefs.SetFloat ("TimeSpentInGame", timeSpent);
				PlayerPrefs.Save ();
				LoseGame ();
				enabled = false;
			}
		}

	}
	/// <summary>
	/// The engine is given 0 now and 1 after the three-second wait in displayMessage, so the bus is
	/// held while the passenger message shows.
	/// </summary>
	public void BusCheckpointTriggered(){
		bus [busSelected].GetComponent<RCCCarControllerV2> ().KillOrStartEngine (0);
		passengerMessageBox.SetActive (true);
		StartCoroutine (displayMessage ());



	}

	IEnumerator displayMessage(){
		yield return new WaitForSeconds (3);
		passengerMessageBox.SetActive (false);
		bus [busSelected].GetComponent<RCCCarControllerV2> ().KillOrStartEngine (1);
	}
	/// <summary>
	/// The scene loads 10 seconds later; scene 4 is the win screen and scene 5 the lose screen, by
	/// build index. The timer stops, so time cannot run out meanwhile.
	/// </summary>
	public void WinGame(){
		StartCoroutine (EndGame ());
		enabled = false;
		bus [busSelected].GetComponent<RCCCarControllerV2> ().KillOrStartEngine (0);
	}
	IEnumerator EndGame(){
		yield return new WaitForSeconds (10);
		Application.LoadLevel (4);
	}

	public void LoseGame(){
		StartCoroutine (FinishGame ());
			bus [busSelected].GetComponent<RCCCarControllerV2> ().KillOrStartEngine (0);
	}
	IEnumerator FinishGame(){
		yield return new WaitForSeconds(3);

		Application.LoadLevel (5);
	}
}
