using UnityEngine;

/// <summary>
/// Renderer is shown only while some collider is inside the trigger; any collider counts.
/// </summary>
public class ToggleObjectTrigger : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		this.GetComponent<Renderer>().enabled=false;
	}
	
	void OnTriggerEnter(){
		this.GetComponent<Renderer>().enabled=true;
	}
	void OnTriggerExit(){
		this.GetComponent<Renderer>().enabled=false;
	}
}
