using UnityEngine;

/// <summary>
/// Keeps a single music player alive across scenes and moves on to the next song when the current
/// one ends.
/// </summary>
public class MusicManager : MonoBehaviour {
	public AudioClip[] songs;
	static MusicManager instance = null;
	public int currentSong;
	void Awake(){
		// A duplicate from a reloaded scene destroys itself so only the first instance keeps
		// playing.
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

		// A disabled AudioSource reports not playing, so this keeps calling Play while paused.
		if (!GetComponent<AudioSource> ().isPlaying) {
			// A song that ended on an enabled source gives way to the next one; the first frame,
			// with no clip yet, plays songs[currentSong].
			if (GetComponent<AudioSource> ().enabled && GetComponent<AudioSource> ().clip)
				currentSong++;
			// The modulo keeps an index set in the Inspector within range; an empty songs array
			// divides by zero.
			currentSong = currentSong % songs.Length;
			GetComponent<AudioSource> ().clip = songs [currentSong];
			GetComponent<AudioSource> ().Play ();
		}
	}

	void OnDestroy() {
		
		if (instance == this)
			instance = null;
	}

	public void pauseMusic()
	{
		gameObject.GetComponent<AudioSource> ().enabled = false;
	}
	public void resumeMusic()
	{
		gameObject.GetComponent<AudioSource> ().enabled = true;
	}
	public void changeMusic(){
		GetComponent<AudioSource> ().Stop ();
		if (currentSong < songs.Length - 1) {
			currentSong++;
		} else {
			currentSong = 0;
		}
		GetComponent<AudioSource> ().clip = songs [currentSong];
		GetComponent<AudioSource> ().Play ();
	}
}
