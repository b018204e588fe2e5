using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {

	// A fresh launch of the game at scene 1, as the console host starts it.
	static void Launch () {
		Player.Launch ();
		AdsInappManager.shown.Clear ();
		Scenes.Register ();
		Load (1);
	}

	static void Load (int scene) {
		Application.LoadLevel (scene);
		Player.Frame ();
	}

	[Fact]
	public void LaunchWritesTheDefaultsOnceAndKeepsOneOfEachManager () {
		Launch ();
		Assert.Equal (0, PlayerPrefs.GetInt ("Level1Locked"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Level2Locked"));
		Assert.Equal (200f, PlayerPrefs.GetFloat ("Level1Time"));
		PlayerPrefs.SetInt ("Level2Locked", 0);
		Load (1);
		Player.Frame ();
		Assert.Equal (0, PlayerPrefs.GetInt ("Level2Locked"));
		Assert.Single (Object.FindObjectsOfType<GlobalGameObject> ());
		Assert.Single (Object.FindObjectsOfType<MusicManager> ());
		Assert.Single (Object.FindObjectsOfType<SoundManager> ());
	}
}
