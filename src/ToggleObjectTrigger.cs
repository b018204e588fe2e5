/*
 * Shows the renderer while at least one collider is inside: two enter and one leaves, the count is
 * 1, and it stays visible.
 */
using UnityEngine;

public class ToggleObjectTrigger : MonoBehaviour {

	int inside;

	// Use this for initialization
	void Awake () {
		this.GetComponent<Renderer>().enabled=false;
	}
	
	void OnTriggerEnter(){
		inside++;
		this.GetComponent<Renderer>().enabled=true;
	}
	void OnTriggerExit(){
		inside--;
		this.GetComponent<Renderer>().enabled=inside>0;
	}
}
