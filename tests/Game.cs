using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine's state is static: each test starts from a fresh MainScene built by the host.
public static class Game {
	public static MyGameManager StartMainScene(int seed = 1) {
		UnityPlayer.Setup();
		PlayerPrefs.DeleteAll();
		Random.InitState(seed);
		SceneManager.LoadScene("MainScene");
		UnityPlayer.Wait(0.1f);
		AudioSource.heard.Clear();
		return Object.FindObjectOfType<MyGameManager>();
	}

	public static MyCube Cube { get { return Object.FindObjectOfType<MyCube>(); } }
}
