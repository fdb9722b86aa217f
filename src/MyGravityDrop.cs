/*
 * Drops an object after a delay by pushing it further down each frame, optionally tumbling it
 * about a random axis. MyUpdate must be called by another script every frame, because it is not
 * Unity's Update, and MyReset stops the drop.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyGravityDrop : MonoBehaviour {
	Vector3 myRotation;
	public float myStartTimer;
	public float myStartTime;
	public float myDropTime;

	public bool myStarted;
	public bool myShouldDrop;
	public bool myShouldRotate;

	GameObject myGameObject;

	void Awake() {
		myGameObject = gameObject;
	}

	public void MyShouldDropAfterTime(float time, bool shouldRotate) {
		myStartTimer = 0f;
		myStartTime = time;
		myShouldDrop = true;
		myShouldRotate = shouldRotate;
		float myRange = 1;
		myRotation = new Vector3(Random.Range(-myRange, myRange), Random.Range(-myRange, myRange), Random.Range(-myRange, myRange));
	}

	public void MyReset() {
		myStartTimer = 0f;
		myStartTime = 0f;
		myDropTime = 0f;
		myStarted = false;
		myShouldDrop = false;
		myShouldRotate = false;
	}

	public void MyUpdate() {
		if (myStartTimer >= myStartTime && !myStarted && myShouldDrop) {
			myStarted = true;
		}
		if (myStarted) {
			float y = 0;
			if (myShouldRotate) {
				transform.Rotate(myRotation, 50f*Time.deltaTime);
			}
			float a = 0;
			float b = 5;
			// Each frame moves down 5 times the squared drop time, so at 0.2 s elapsed that
			// frame's step is 0.2 units, and the steps keep growing.
			y -= (a*myDropTime+b*Mathf.Pow(myDropTime, 2));
			myDropTime += Time.deltaTime;
			Vector3 temp = myGameObject.transform.position;
			temp.y += y;
			myGameObject.transform.position = temp;
		}
		if (myShouldDrop) {
			myStartTimer += Time.deltaTime;
		}
	}
}
