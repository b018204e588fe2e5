using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup canvas: a message popup with a heading, and the quit confirmation.
/// </summary>
public class PopUpManager : MonoBehaviour {

	public Text popUpHeadingText;
	public Text popUpMessageText;
	public GameObject popUp;
	public GameObject quitPopUp;

	public void DisplayPopUp(){
		popUp.SetActive (true);
	}
	public void displayApplicationQuitPopup(){
		quitPopUp.SetActive (true);
	}
	public void okButtonPressed(){
		popUp.SetActive (false);
	}
	public void noButtonPressed(){
		quitPopUp.SetActive (false);
	}
	public void yesButtonPressed(){
		Application.Quit ();
	}
}
