using UnityEngine;

/// <summary>
/// Turns the bus's guide arrow towards its Target, the next checkpoint, each frame.
/// </summary>
public class LookAtTargetController : MonoBehaviour {

	public Transform Target;

	void Update () {
		if (Target)
			transform.LookAt (Target);
	}
}
