/*
 * Shows a smoothed frame rate and the current screen resolution in a UI Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyFPS : MonoBehaviour {
	public Text myTextFPS;
	float deltaTime = 0.0f;

	void Update () {
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

		var msec = deltaTime * 1000.0f;
		var fps = 1.0f / deltaTime;
		var text = string.Format("({1:0.0} fps)", msec, fps);
		myTextFPS.text = text+" "+Screen.currentResolution;
	}
}
