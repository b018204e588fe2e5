using UnityEngine;

public class GlobalGameObject : MonoBehaviour {

	#region Singleton

	//Because DontDestroyOnLoad objects once loaded, will persist throughout the rest of the game.
	//We need this Singleton design pattern so we don't have multiple instances of this gameObject
	//as we go back and forth between Level_A to Level_B to Level_A, etc.
	//The first time we visit Level_A, an instance of gameObject is made and flagged to not be destroyed.
	//When we visit level B, a new instance of gameObject is made and flagged to not be destroyed.
	//When we come back to Level_A, instead of making a new instance of gameObject, we see one is already
	//made and we delete the new gameObject in Awake().

	//Static reference to instance of this class. Class name = GlobalGameObject
	private static GlobalGameObject instance = null;

	void Awake(){
		//If instance already exists and it's not this, delete this.
		if(instance){
			// Destroying the duplicate immediately means its Start never runs, so only the first
			// instance writes the defaults below.
			DestroyImmediate(gameObject);
		}else{
			//As long as this is the first instance of GlobalGameObject, make it persistent.
			DontDestroyOnLoad(gameObject);
			//Set instance to current instance of class.
			instance=this;
		}
	}

	#endregion

	/// <summary>
	/// Start runs once on the persistent instance. The defaults are written on the first launch
	/// only, so later launches keep what was saved, including earlier unlocks.
	/// </summary>
	void Start () {
		if(PlayerPrefs.HasKey("Level1Time")){
			return;
		}
		// initial values for first game play
		//level 1
		PlayerPrefs.SetFloat("Level1Time",200);
		PlayerPrefs.SetFloat("Level2Time",350);
		PlayerPrefs.SetFloat("Level3Time",550);
		PlayerPrefs.SetFloat("Level4Time",650);
		PlayerPrefs.SetFloat("Level5Time",760);
		PlayerPrefs.SetFloat("Level6Time",950);
		PlayerPrefs.SetFloat("Level7Time",1000);
		PlayerPrefs.SetFloat("Level8Time",1200);
		PlayerPrefs.SetFloat("Level9Time",1350);
		PlayerPrefs.SetFloat("Level10Time",1400);
		PlayerPrefs.SetFloat("Level11Time",1600);
		PlayerPrefs.SetFloat("Level12Time",1700);
		PlayerPrefs.SetFloat("Level13Time",1300);
		PlayerPrefs.SetFloat("Level14Time",1350);
		PlayerPrefs.SetFloat("Level15Time",1500);

		// Lock flags: 0 means playable, 1 means locked. Only level 1 starts open, and
		// LevelCompleted clears the next flag.
		PlayerPrefs.SetInt("Level1Locked",0);
	
		PlayerPrefs.SetInt("Level2Locked",1);
		PlayerPrefs.SetInt("Level3Locked",1);
		PlayerPrefs.SetInt("Level4Locked",1);
		PlayerPrefs.SetInt("Level5Locked",1);
		PlayerPrefs.SetInt("Level6Locked",1);
		PlayerPrefs.SetInt("Level7Locked",1);
		PlayerPrefs.SetInt("Level8Locked",1);
		PlayerPrefs.SetInt("Level9Locked",1);
		PlayerPrefs.SetInt("Level10Locked",1);
		PlayerPrefs.SetInt("Level11Locked",1);
		PlayerPrefs.SetInt("Level12Locked",1);
		PlayerPrefs.SetInt("Level13Locked",1);
		PlayerPrefs.SetInt("Level14Locked",1);
		PlayerPrefs.SetInt("Level15Locked",1);
//cars:
		PlayerPrefs.SetInt("car1Locked",0);
		PlayerPrefs.SetInt("car2Locked",0);
		PlayerPrefs.SetInt("car3Locked",0);
		// Flushes to disk now rather than waiting for a normal quit.
		PlayerPrefs.Save();
	
		DontDestroyOnLoad(gameObject);
	
	}
	
	//If this instance gets deleted, set instance to null.
	void OnDestroy(){
		// Only the registered instance clears the reference, so a destroyed duplicate never resets
		// it.
		if(instance==this){
			instance=null;
		}
	}
}
