/*
 * Drifts a child object slowly down in local space within a unit square, and moves it back to the
 * top at a fresh random x once it falls below -1.
 */
using UnityEngine;

public class MyFloatingPlatform : MonoBehaviour {
	private Vector3 myPosition;

	public float myRandomX() {
		return Random.Range(-1f, 1f);
	}

	public float myRandomY() {
		return Random.Range(-1f, 1f);
	}

	public float myRandomZ() {
		return 1;
	}

	public void MySetPositionAnywhere() {
		myPosition = new Vector3(myRandomX(), myRandomY(), myRandomZ());
	}

	public void MySetPositionAtTop() {
		myPosition = new Vector3(myRandomX(), 1, myRandomZ());
	}

	void Update() {
		myPosition.y -= Time.deltaTime*0.1f;
		if (myPosition.y < -1) {
			MySetPositionAtTop();
		}
		transform.localPosition = myPosition;
	}
}
