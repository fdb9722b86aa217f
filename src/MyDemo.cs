/*
 * Exposes Inspector references, one GameObject and one MySmoothMove per MyDemoStatus value plus a
 * hand object, with no behaviour of its own, so other scripts read and drive these objects.
 */
using UnityEngine;

public class MyDemo : MonoBehaviour {
	public enum MyDemoStatus {
		Clockwise,
		CounterClockwise,
		Left,
		Right,
		Up,
		Down,
		PopIn
	}

	public GameObject myDemo_Clockwise;
	public GameObject myDemo_CounterClockwise;
	public GameObject myDemo_Left;
	public GameObject myDemo_Right;
	public GameObject myDemo_Up;
	public GameObject myDemo_Down;
	public GameObject myDemo_PopIn;
	public GameObject myHand;

	public MySmoothMove mySmoothMove_Clockwise;
	public MySmoothMove mySmoothMove_CounterClockwise;
	public MySmoothMove mySmoothMove_Left;
	public MySmoothMove mySmoothMove_Right;
	public MySmoothMove mySmoothMove_Up;
	public MySmoothMove mySmoothMove_Down;
	public MySmoothMove mySmoothMove_PopIn;
}
