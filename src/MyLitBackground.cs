using UnityEngine;

public class MyLitBackground : MonoBehaviour {
	public GameObject myBG;
	public Light myTopLight;
	public Light myBottomLight;

	void Start() {
		// Fills the view at 100 units and places the lights 50 units in front of the backdrop.
		float distance = 100;
		float myHeight = 50;
		myBG.transform.localPosition = Camera.main.ScreenToWorldPoint(new Vector3((Screen.width/2), (Screen.height/2), distance));
		myTopLight.range = distance*4;
		myBottomLight.range = distance*4;
		// Full frustum height at that distance; with a 60° FOV that is about 115.5, rounded up to
		// 116.
		float height = 2 * Mathf.Tan(0.5f * Camera.main.fieldOfView * Mathf.Deg2Rad) * distance;
		float width = height * Camera.main.aspect;
		height = Mathf.Ceil(height);
		width = Mathf.Ceil(width);
		myBG.transform.localScale = new Vector3(width, height, 1);
		myTopLight.transform.localPosition = new Vector3(0, height/2, -myHeight+distance);
		myBottomLight.transform.localPosition = new Vector3(0, -height/2, -myHeight+distance);
	
	}
}
