/*
 * Keeps one sound player across scenes: the first instance survives scene loads and any later one
 * destroys its own GameObject at once. playSound loads soundToPlay into the AudioSource and plays
 * it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioClip soundToPlay;
	static SoundManager instance = null;
	void Awake(){
		if (instance)
			DestroyImmediate (gameObject);
		else {
			DontDestroyOnLoad (gameObject);
			instance = this;
		}
	}
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (gameObject);
	}

	// Update is called once per frame
	void Update () {
		
	}

	void OnDestroy() {

		if (instance == this)
			instance = null;
	}

	public void playSound(){
		GetComponent<AudioSource>().clip = soundToPlay;
		GetComponent<AudioSource>().Play();
	}
}
