using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine's state is static: each test starts from a fresh scene built the host's way.
public static class Game {
	public static MyGameManager StartMainScene(int seed = 1) {
		Reset(seed);
		SceneManager.LoadScene("MainScene");
		UnityPlayer.Wait(0.1f);
		AudioSource.heard.Clear();
		return UnityEngine.Object.FindObjectOfType<MyGameManager>();
	}

	// A scene of the test's own, for a component that MainScene does not hold.
	public static void StartScene(Action build, int seed = 1) {
		Reset(seed);
		SceneManager.RegisterScene("Test", build);
		SceneManager.LoadScene("Test");
	}

	static void Reset(int seed) {
		UnityPlayer.Setup();
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(seed);
	}

	public static MyCube Cube { get { return UnityEngine.Object.FindObjectOfType<MyCube>(); } }
}
