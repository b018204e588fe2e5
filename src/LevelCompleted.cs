/*
 * Runs the level-complete screen: it restores music, unlocks the level after levelSelected in
 * PlayerPrefs, announces it in a popup and shows an interstitial ad. Its buttons play a click and
 * then change scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleted : MonoBehaviour {

	public Text achievementsUnlockedText_1;
	public Text achievementsUnlockedText_2;

	int levelCleared;

	void Start () {
		GameObject.Find("MusicManager").GetComponent<MusicManager>().resumeMusic();
		GameObject.Find("MusicManager").GetComponent<AudioSource>().volume=1.0f;

		levelCleared = PlayerPrefs.GetInt("levelSelected");
		int popUpLevel = levelCleared +1;
		// Writing 0 marks a level unlocked; with levelSelected 4 this sets Level5Locked, and the
		// popup names level 5.
		PlayerPrefs.SetInt("Level"+popUpLevel+"Locked",0);
		
		// Saved before the popup, so the unlock is written out even if the screen is left at once.
		PlayerPrefs.Save();
		GameObject.Find("PopupCanvas").GetComponent<PopUpManager>().DisplayPopUp();
		GameObject.Find("PopupCanvas").GetComponent<PopUpManager>().popUpHeadingText.text="Congratulations";
		GameObject.Find("PopupCanvas").GetComponent<PopUpManager>().popUpMessageText.text="You have unlocked level "+(levelCleared+1);
		
		FindObjectOfType<AdsInappManager>().showInterstitialAd();

	}

	public void mainMenuClicked(){
		GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
		FindObjectOfType<AdsInappManager>().showInterstitialAd();
		Application.LoadLevel(1);
	}
	public void replayClicked(){
		GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
		Application.LoadLevel(2);
	}
	public void nextMissionClicked(){
		// Capped at 15, so from level 15 the next mission loads level 15 again.
		levelCleared += 1;
		if(levelCleared >15){
			levelCleared =15;
		}
		GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
		PlayerPrefs.SetInt("levelSelected",levelCleared);
		PlayerPrefs.Save();
		Application.LoadLevel(2);
	}
	public void moreGamesClicked(){
		GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
		FindObjectOfType<AdsInappManager>().showMoreApps();
	}
}
