/*
 * Fits a background object to fill the main camera's view at a fixed depth of 500 units, and on
 * request spawns ten drifting platforms as its children.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyFloatingBackground : MonoBehaviour {
	public GameObject myFloatingBackground;
	public List<GameObject> myFloatingPlatforms;
	public float myFactor;

	void Start() {
		float distance = 500;
		myFloatingBackground.transform.LookAt(Camera.main.transform);
		myFloatingBackground.transform.position = Camera.main.ScreenToWorldPoint(new Vector3((Screen.width/2f), (Screen.height/2f), distance));
		// Half the visible height at 500 units is tan(fov/2)*500; with a 60 degree view that is
		// about 289, so a myFactor of 2 covers the full height.
		float height = myFactor * Mathf.Tan(0.5f * Camera.main.fieldOfView * Mathf.Deg2Rad) * distance;
		float width = height * Camera.main.aspect;
		myFloatingBackground.transform.localScale = new Vector3(width, height, 1);
	}

	public void MyCreateFloatingPlatforms() {
		for (int i = 0; i < 10; i++) {
			GameObject newPlatform = (GameObject) Instantiate(Resources.Load("Prefabs/Floating Platform"), new Vector3(0, 0, 0), Quaternion.identity);
			newPlatform.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("Floating Background");
			myFloatingPlatforms.Add(newPlatform);
			MyFloatingPlatform fp = newPlatform.AddComponent<MyFloatingPlatform>();
			newPlatform.transform.parent = transform;
			fp.MySetPositionAnywhere();
		}
	}
}
