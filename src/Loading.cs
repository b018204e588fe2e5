/*
 * Polls each frame until scene 3 is fully streamed, then resets time scale and loads it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour {

	void Start () {

	}
	
	void Update () {
		
		if(Application.GetStreamProgressForLevel(3)==1.0f){
			Time.timeScale=1;
			Application.LoadLevel(3);
		}
	}

}
