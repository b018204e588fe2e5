using UnityEngine;

/// <summary>
/// Spins this object about its Y axis at 0.5 degrees per frame, so speed depends on frame rate.
/// </summary>
public class Rotator : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (0, 0.5f, 0);
	}
}
