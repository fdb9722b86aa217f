/*
 * Turns mouse or touch gestures into flag values and queues them for other scripts to consume.
 * MyUpdateInput must be called each frame; it reads the mouse, replaces that result with the touch
 * result outside the editor, and appends anything other than None to myInputQueue. A press records
 * its start point and yields a TouchDown quadrant. The matching release yields a swipe if the
 * movement was large enough, otherwise a TouchUp quadrant. A press that lands on UI tagged MyUI
 * starts no gesture, so its release is ignored too.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class MyInput : MonoBehaviour {
	public List<MyLocation> myInputQueue;

	public Vector3 myMousePosition_Start = Vector3.zero;
	public Vector2 myTouchPosition_Start = Vector2.zero;
	public bool myMouseDownInProgress = false;
	public bool myTouchDownInProgress = false;

	/// <summary>
	/// Each member is its own bit, so a quadrant result combines one horizontal and one vertical
	/// flag; None is bit 1, not zero, so every quadrant result also carries the None bit.
	/// </summary>
	public enum MyLocation {
		None = 				1<<0, // 1
		TouchDown_Left = 	1<<1, // 2
		TouchDown_Right = 	1<<2, // 4
		TouchDown_Top = 	1<<3, // 8
		TouchDown_Bottom = 	1<<4, // 16
		TouchUp_Left = 		1<<5, // 32
		TouchUp_Right = 	1<<6, // 64
		TouchUp_Top = 		1<<7, // 128
		TouchUp_Bottom = 	1<<8, // 256
		Swipe_Up = 			1<<9, // 512
		Swipe_Down = 		1<<10, // 1024
		Swipe_Left = 		1<<11, // 2048
		Swipe_Right = 		1<<12, // 4096
	}

	void Start () {
		myInputQueue = new List<MyLocation>();
	}

	static GameObject FindParentWithTag(GameObject childObject, string tag) {
		Transform t = childObject.transform;
		// Starts from the parent, so the child's own tag is never checked here; reaching the root
		// returns null.
		while (t.parent != null) {
			if (t.parent.tag == tag) {
				return t.parent.gameObject;
			}
			t = t.parent.transform;
		}
		return null; // Could not find a parent with given tag.
	}

	/// <summary>
	/// Raycasts the UI at a screen point and returns true only when the topmost hit, or one of its
	/// ancestors, is tagged MyUI.
	/// </summary>
	bool WasJustAButton(Vector3 position) {
		PointerEventData pointer = new PointerEventData(EventSystem.current);
		pointer.position = position;
		List<RaycastResult> raycastResults = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointer, raycastResults);
		if (raycastResults.Count > 0) {
			GameObject hitObject = raycastResults[0].gameObject;
			if (FindParentWithTag(hitObject, "MyUI") || hitObject.tag == "MyUI") {
				return true;
			}
		}
		return false;
	}

	MyLocation MyGetInputLocationWithLocation_TouchUp(Vector3 location) {
		MyLocation returnLocation = MyLocation.None;
		// Integer screen halves split the quadrants, and a point on the centre line counts as left
		// or bottom: on a 1080-wide screen x=600 is Right and x=540 is Left.
		if (location.x > Screen.width/2) {
			returnLocation |= MyLocation.TouchUp_Right;
		} else {
			returnLocation |= MyLocation.TouchUp_Left;
		}
		if (location.y > Screen.height/2) {
			returnLocation |= MyLocation.TouchUp_Top;
		} else {
			returnLocation |= MyLocation.TouchUp_Bottom;
		}
		return returnLocation;
	}

	MyLocation MyGetInputLocationWithLocation_TouchDown(Vector3 location) {
		MyLocation returnLocation = MyLocation.None;
		if (location.x > Screen.width/2) {
			returnLocation |= MyLocation.TouchDown_Right;
		} else {
			returnLocation |= MyLocation.TouchDown_Left;
		}
		if (location.y > Screen.height/2) {
			returnLocation |= MyLocation.TouchDown_Top;
		} else {
			returnLocation |= MyLocation.TouchDown_Bottom;
		}
		return returnLocation;
	}

	MyLocation MyCheckFor_Mouse() {
		Vector3 mousePosition = Input.mousePosition;
		bool isJustAButton = WasJustAButton(mousePosition);
		// Without a recorded press, the later release falls through to None.
		if (Input.GetMouseButtonDown(0) && !isJustAButton) {
			myMouseDownInProgress = true;
			myMousePosition_Start = mousePosition;
			return MyGetInputLocationWithLocation_TouchDown(Input.mousePosition);
		} else if (Input.GetMouseButtonUp(0) && myMouseDownInProgress) {
			myMouseDownInProgress = false;
			MyLocation mySwipeLocation = MyCheckForSwipe(myMousePosition_Start, mousePosition);
			if (mySwipeLocation != MyLocation.None) {
				return mySwipeLocation;
			} else {
				return MyGetInputLocationWithLocation_TouchUp(mousePosition);
			}
		}
		return MyLocation.None;
	}
	
	MyLocation MyCheckFor_Touch() {
		if (Input.touchCount > 0) {
			// Only the last touch in Unity's touch list is examined.
			Touch touch = Input.GetTouch(Input.touchCount-1);
			Vector3 touchPosition = touch.position;
			bool isJustAButton = WasJustAButton(touchPosition);
			if (touch.phase == TouchPhase.Began && !isJustAButton) {
				myTouchDownInProgress = true;
				myTouchPosition_Start = touchPosition;
				return MyGetInputLocationWithLocation_TouchDown(touchPosition);
			} else if (touch.phase == TouchPhase.Ended && myTouchDownInProgress) {
				myTouchDownInProgress = false;
				MyLocation mySwipeLocation = MyCheckForSwipe(myTouchPosition_Start, touchPosition);
				if (mySwipeLocation != MyLocation.None) {
					return mySwipeLocation;
				} else {
					return MyGetInputLocationWithLocation_TouchUp(touchPosition);
				}
			}
		}
		return MyLocation.None;
	}

	MyLocation MyCheckForSwipe(Vector3 start, Vector3 finish) {
		// The swipe threshold is 5% of the shorter screen side, 54 pixels on 1920x1080. The larger
		// movement picks the axis, so moving 100 right and 60 up is Swipe_Right, and a tie goes to
		// the vertical test.
		float distance = Mathf.Min(Screen.width, Screen.height)*0.05f;
		Vector3 speed = new Vector3(Mathf.Abs(finish.x - start.x), Mathf.Abs(finish.y - start.y), Mathf.Abs(finish.z - start.z));
		Vector3 relativeSpeed = finish-start;
		if (speed.x > speed.y) {
			if (relativeSpeed.x > distance) {
				return MyLocation.Swipe_Right;
			} else if (relativeSpeed.x < -distance) {
				return MyLocation.Swipe_Left;
			}
		} else {
			if (relativeSpeed.y > distance) {
				return MyLocation.Swipe_Up;
			} else if (relativeSpeed.y < -distance) {
				return MyLocation.Swipe_Down;
			}
		}
		return MyLocation.None;
	}

	// MyInput Functions

	public MyLocation MyGetAndClearLastQueueItem() {
		// Pops from the end, so it returns the newest item (LIFO).
		if (myInputQueue.Count > 0) {
			int i = myInputQueue.Count-1;
			MyLocation item = myInputQueue[i];
			myInputQueue.RemoveAt(i);
			return item;
		}
		return MyLocation.None;
	}

	public void MyClearInputQueue() {
		myInputQueue.Clear();
	}

	public bool MyInputIs_SwipeUp(MyLocation location) {
		return MyInputIncludes(location, MyLocation.Swipe_Up);
	}
	
	public bool MyInputIs_SwipeDown(MyLocation location) {
		return MyInputIncludes(location, MyLocation.Swipe_Down);
	}
	
	public bool MyInputIs_SwipeLeft(MyLocation location) {
		return MyInputIncludes(location, MyLocation.Swipe_Left);
	}
	
	public bool MyInputIs_SwipeRight(MyLocation location) {
		return MyInputIncludes(location, MyLocation.Swipe_Right);
	}

	public bool MyInputIs_TouchUp_Top (MyLocation location) {
		return MyInputIncludes(location, MyLocation.TouchUp_Top);
	}
	
	/// <summary>
	/// Every quadrant result holds Top or Bottom, so this is true for any TouchUp result and false
	/// for swipes.
	/// </summary>
	public bool MyInputIs_TouchUp_Anywhere(MyLocation location) {
		return MyInputIncludes(location, MyLocation.TouchUp_Top) || MyInputIncludes(location, MyLocation.TouchUp_Bottom);
	}
	
	public bool MyInputIs_TouchUp_BottomLeft(MyLocation location) {
		return MyInputIncludes(location, MyLocation.TouchUp_Bottom) && MyInputIncludes(location, MyLocation.TouchUp_Left);
	}
	
	public bool MyInputIs_TouchUp_BottomRight(MyLocation location) {
		return MyInputIncludes(location, MyLocation.TouchUp_Bottom) && MyInputIncludes(location, MyLocation.TouchUp_Right);
	}

	//Includes
	
	public bool MyInputIncludes(MyLocation checkLocation, MyLocation compareLocation) {
		// True when any bit of compareLocation is set, so a combined mask matches on any one of
		// its flags.
		return (checkLocation & compareLocation) != 0;
	}

	public bool MyInputIsAnywhere_TouchUp(MyLocation checkLocation) {
		return MyInputIncludes(checkLocation, MyLocation.TouchUp_Top)
			|| MyInputIncludes(checkLocation, MyLocation.TouchUp_Bottom)
			|| MyInputIncludes(checkLocation, MyLocation.TouchUp_Left)
			|| MyInputIncludes(checkLocation, MyLocation.TouchUp_Right);
	}
	
	public bool MyInputIsAnywhere_TouchDown(MyLocation checkLocation) {
		return MyInputIncludes(checkLocation, MyLocation.TouchDown_Top)
			|| MyInputIncludes(checkLocation, MyLocation.TouchDown_Bottom)
				|| MyInputIncludes(checkLocation, MyLocation.TouchDown_Left)
				|| MyInputIncludes(checkLocation, MyLocation.TouchDown_Right);

	}

	/// <summary>
	/// The mouse is polled even outside the editor, which keeps its press state updated, but only
	/// the touch result is kept there.
	/// </summary>
	public void MyUpdateInput() {
		MyLocation myMouseInput = MyCheckFor_Mouse();
		if (!Application.isEditor) {
			myMouseInput = MyCheckFor_Touch();
		}
		if (myMouseInput != MyLocation.None) {
			myInputQueue.Add(myMouseInput);
		}
	}
}
