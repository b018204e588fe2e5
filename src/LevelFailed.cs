/*
 * Shows the failed-level screen with the stored time spent, restarts music at full volume and an
 * ad, and sends its buttons to the menu, a replay or more games.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelFailed : MonoBehaviour {

	public Text timeSpentText;

	int level;

	void Start () {
		GameObject.Find("MusicManager").GetComponent<MusicManager>().resumeMusic();
		GameObject.Find("MusicManager").GetComponent<AudioSource>().volume=1.0f;
		level = PlayerPrefs.GetInt("levelSelected");
		// The float is rounded to a whole number, so 123.6 shows as "Your Time: 124".
		timeSpentText.text="Your Time: "+Mathf.RoundToInt(PlayerPrefs.GetFloat("TimeSpentInGame"));

		FindObjectOfType<AdsInappManager>().showInterstitialAd();

	}

	public void mainMenuClicked(){
		GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
		// Only this exit shows an ad; replay reloads scene 2 directly.
		FindObjectOfType<AdsInappManager>().showInterstitialAd();
		Application.LoadLevel(1);
	}
	public void replayClicked(){
		GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
		Application.LoadLevel(2);
	}
	public void moreGamesClicked(){	
		GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
		FindObjectOfType<AdsInappManager>().showMoreApps();
		}
}
