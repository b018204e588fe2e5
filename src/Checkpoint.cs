/*
 * Reacts when a collider whose object is named "Body" enters this trigger, acting on the first set
 * flag in the order normal, bus, final. Normal and bus checkpoints destroy themselves, and the bus
 * kind first tells MainGameLogic. The final one finds the bus chosen by busSelected by name and
 * stops its controller. Half a second later it freezes that bus's Rigidbody, and three seconds
 * later it shows the passengers. The win is declared at once.
 */
using UnityEngine;
using System.Collections;

public class Checkpoint : MonoBehaviour {

	public bool isNormalCheckpoint, isBusCheckpoint, isFinalCheckpoint;

	public GameObject passengers;

	/// <summary>
	/// Cached in Start; the final branch and BusStop read busSelected through it.
	/// </summary>
	GameObject scriptManager;

	// Use this for initialization
	void Start () {
		scriptManager = GameObject.Find("ScriptManager");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.name=="Body"){

			if(isNormalCheckpoint){
				Destroy(gameObject);

			}else if(isBusCheckpoint){
				GameObject.Find("ScriptManager").GetComponent<MainGameLogic>().BusCheckpointTriggered();
				Destroy(gameObject);

			}else if(isFinalCheckpoint){
				
			// Zeroing top speed, engine RPM and gear stops the selected bus; a busSelected other
			// than 0, 1 or 2 stops no bus, but the passengers and the win still follow.
			if(scriptManager.GetComponent<MainGameLogic>().busSelected==0){
				GameObject.Find("Model_Misc_Public_Bus").GetComponent<RCCCarControllerV2>().maxspeed=0.0f;
				GameObject.Find("Model_Misc_Public_Bus").GetComponent<RCCCarControllerV2>().maxEngineRPM=0.0f;
				GameObject.Find("Model_Misc_Public_Bus").GetComponent<RCCCarControllerV2>().currentGear=0;
				StartCoroutine(BusStop());
			}
			else if(scriptManager.GetComponent<MainGameLogic>().busSelected==1){
				GameObject.Find("Model_Bus").GetComponent<RCCCarControllerV2>().maxspeed=0.0f;
				GameObject.Find("Model_Bus").GetComponent<RCCCarControllerV2>().maxEngineRPM=0.0f;
				GameObject.Find("Model_Bus").GetComponent<RCCCarControllerV2>().currentGear=0;
				StartCoroutine(BusStop());
			}
			else if(scriptManager.GetComponent<MainGameLogic>().busSelected==2){
				GameObject.Find("Bus").GetComponent<RCCCarControllerV2>().maxspeed=0.0f;
				GameObject.Find("Bus").GetComponent<RCCCarControllerV2>().maxEngineRPM=0.0f;
				GameObject.Find("Bus").GetComponent<RCCCarControllerV2>().currentGear=0;
				StartCoroutine(BusStop());
			}

			// The final checkpoint is not destroyed, so both coroutines keep running on it after
			// WinGame.
			StartCoroutine(PassengerWait());
			GameObject.Find("ScriptManager").GetComponent<MainGameLogic>().WinGame();
	}
		}
	}
	
	IEnumerator PassengerWait() {
		yield return new WaitForSeconds(3.0f);
		passengers.SetActive(true);
	}
	
	IEnumerator BusStop() {
		// busSelected is read again after the wait. Making the Rigidbody kinematic takes the bus
		// out of physics, so it holds where it is.
		yield return new WaitForSeconds(0.5f);
		if(scriptManager.GetComponent<MainGameLogic>().busSelected==0){
			GameObject.Find("Model_Misc_Public_Bus").GetComponent<Rigidbody>().isKinematic=true;
		}
		else if(scriptManager.GetComponent<MainGameLogic>().busSelected==1){
			GameObject.Find("Model_Bus").GetComponent<Rigidbody>().isKinematic=true;
		}
		else if(scriptManager.GetComponent<MainGameLogic>().busSelected==2){
			GameObject.Find("Bus").GetComponent<Rigidbody>().isKinematic=true;
		}
	}
}
