/*
 * Starts loading the scene named "MainScene" asynchronously as soon as this object starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MySceneLoader : MonoBehaviour {

	// Use this for initialization
	void Start () {
    StartCoroutine(LoadMainScene());
	}

  IEnumerator LoadMainScene()
  {
    // The async operation is not awaited; the coroutine waits one frame and ends while loading
    // continues.
    SceneManager.LoadSceneAsync("MainScene");
    yield return null;
  }

}
