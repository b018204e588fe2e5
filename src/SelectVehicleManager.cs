using UnityEngine;

/// <summary>
/// Vehicle selection, beside MainMenuUIManager: shows one bus at a time (0 Model_Misc_Public_Bus,
/// 1 Model_Bus, 2 Bus), saves the chosen index as busSelected and goes on to mode selection.
/// </summary>
public class SelectVehicleManager : MonoBehaviour {

	public GameObject[] vehicles;
	int currentVehicle;

	// The arrows stop at the first and the last bus.
	public void PreviousArrowPressed(){
		if (currentVehicle > 0)
			currentVehicle--;
		showVehicle ();
	}
	public void NextArrowPressed(){
		if (currentVehicle < vehicles.Length - 1)
			currentVehicle++;
		showVehicle ();
	}
	void showVehicle(){
		for (int i = 0; i < vehicles.Length; i++)
			vehicles [i].SetActive (i == currentVehicle);
	}
	// The reverse of MainMenuUIManager.modeBackButtonPressed.
	public void vehicleSelected(){
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();
		PlayerPrefs.SetInt ("busSelected", currentVehicle);
		PlayerPrefs.Save ();
		MainMenuUIManager menu = GetComponent<MainMenuUIManager> ();
		menu.selectVehicle.SetActive (false);
		menu.selectMode.SetActive (true);
		menu.carsGameObject.SetActive (false);
		enabled = false;
	}
}
