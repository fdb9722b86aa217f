/*
 * Drives up to four MyAnimate objects, one per side. Each is moved along the direction fixed by
 * its slot, which overrides its own myDirection. MyAnimateIn first activates the assigned objects
 * and then eases them in. MyAnimateOut and MyMoveOut both send them out; because MyAnimate places
 * Out objects and deactivates them at once, both end in the same state. The per-side methods act
 * on a single slot. Every path reactivates this object first. Empty slots are skipped, but an
 * assigned object without MyAnimate throws a NullReferenceException.
 */
using UnityEngine;

public class MyAnimations : MonoBehaviour {

	public GameObject myTop;
	public GameObject myBottom;
	public GameObject myLeft;
	public GameObject myRight;

	public void MyAnimateIn()
	{
		// Need to set this if it is not active
		if (myTop)
		{
			myTop.SetActive(true);
		}
		if (myBottom)
		{
			myBottom.SetActive(true);
		}
		if (myLeft)
		{
			myLeft.SetActive(true);
		}
		if (myRight)
		{
			myRight.SetActive(true);
		}

		// Passing false here starts each object's eased slide in.
		MyAnimateInOrOut(MyAnimate.MyInOrOut.In, false);
	}

	public void MyAnimateOut()
	{
		MyAnimateInOrOut(MyAnimate.MyInOrOut.Out, false);
	}

	public void MyMoveOut()
	{
		MyAnimateInOrOut(MyAnimate.MyInOrOut.Out, true);
	}


	/// <summary>
	/// The order is fixed: top, bottom, left, right. Each call also enables its own object.
	/// </summary>
	private void MyAnimateInOrOut(MyAnimate.MyInOrOut inOrOut, bool immediately)
	{
		// Need to reenable this one because we had to disable it to get the button not
		// to be tappable in a line when animating in it out
		gameObject.SetActive(true);

		if (myTop)
		{
			MyAnimate myAnimationClass = myTop.GetComponent<MyAnimate>();
			myAnimationClass.MyAnimateInOrOut(inOrOut, MyAnimate.MyDirection.Top, immediately);
		}
		if (myBottom)
		{
			MyAnimate myAnimationClass = myBottom.GetComponent<MyAnimate>();
			myAnimationClass.MyAnimateInOrOut(inOrOut, MyAnimate.MyDirection.Bottom, immediately);
		}
		if (myLeft)
		{
			MyAnimate myAnimationClass = myLeft.GetComponent<MyAnimate>();
			myAnimationClass.MyAnimateInOrOut(inOrOut, MyAnimate.MyDirection.Left, immediately);
		}
		if (myRight)
		{
			MyAnimate myAnimationClass = myRight.GetComponent<MyAnimate>();
			myAnimationClass.MyAnimateInOrOut(inOrOut, MyAnimate.MyDirection.Right, immediately);
		}
	}

	/// <summary>
	/// The same steps as the shared path, limited to the top slot; the callers choose the phase and
	/// whether it snaps.
	/// </summary>
	public void MyAnimateInOrOut_Top(MyAnimate.MyInOrOut inOrOut, bool immediately)
	{
		gameObject.SetActive(true);
		if (myTop)
		{
			MyAnimate myAnimationClass = myTop.GetComponent<MyAnimate>();
			myAnimationClass.MyAnimateInOrOut(inOrOut, MyAnimate.MyDirection.Top, immediately);
		}
	}
	public void MyAnimateInOrOut_Bottom(MyAnimate.MyInOrOut inOrOut, bool immediately)
	{
		gameObject.SetActive(true);
		if (myBottom)
		{
			MyAnimate myAnimationClass = myBottom.GetComponent<MyAnimate>();
			myAnimationClass.MyAnimateInOrOut(inOrOut, MyAnimate.MyDirection.Bottom, immediately);
		}
	}
	public void MyAnimateInOrOut_Left(MyAnimate.MyInOrOut inOrOut, bool immediately)
	{
		gameObject.SetActive(true);
		if (myLeft)
		{
			MyAnimate myAnimationClass = myLeft.GetComponent<MyAnimate>();
			myAnimationClass.MyAnimateInOrOut(inOrOut, MyAnimate.MyDirection.Left, immediately);
		}
	}
	public void MyAnimateInOrOut_Right(MyAnimate.MyInOrOut inOrOut, bool immediately)
	{
		gameObject.SetActive(true);
		if (myRight)
		{
			MyAnimate myAnimationClass = myRight.GetComponent<MyAnimate>();
			myAnimationClass.MyAnimateInOrOut(inOrOut, MyAnimate.MyDirection.Right, immediately);
		}
	}
}
