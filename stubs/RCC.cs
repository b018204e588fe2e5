// Stand-in for the car-physics asset: the car controller's fields that the game sets and its engine
// switch, and the follow camera's target. No driving physics.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour {
	public float maxspeed = 100, maxEngineRPM = 7000;
	public int currentGear = 1;
	public bool useAccelerometerForSteer, steeringWheelControl, engineRunning = true;

	// 0 stops the engine, 1 starts it.
	public void KillOrStartEngine (int state) {
		engineRunning = state == 1;
	}
}

public class RCCCarCamera : MonoBehaviour {
	public Transform playerCar;
}
