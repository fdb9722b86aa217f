/*
 * Slides a UI object in from, or out to, a point 500 local units off one side of its resting
 * position, and switches it active or inactive. Awake records the resting position, and every
 * offset is measured from it. MyAnimateInOrOut works out the offset from the direction, then
 * places the object and sets the target. For In, a MovementEffects coroutine eases it back to rest
 * unless immediately is set. Out jumps straight to the offset and deactivates the object. A Button
 * on an object that is still active is locked for 0.25 seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using MovementEffects;

public class MyAnimate : MonoBehaviour
{
	public enum MyInOrOut
	{
		In,
		Out
	}

	public enum MyDirection
	{
		Left,
		Right,
		Top,
		Bottom
	}

	/// <summary>
	/// Resting local position, read in Awake; In always returns here and Out is always measured
	/// from here.
	/// </summary>
	private Vector3 myPosition;
	private Vector3 myVelocity;
	private Vector3 myAnimateInPosition;

	private Vector3 myTargetPosition;
	public MyInOrOut myInOrOutStatus;
	public MyDirection myDirection;

	private void Awake()
	{
		myPosition = transform.localPosition;
		myTargetPosition = myPosition;
	}

	/// <summary>
	/// Runs for a fixed two seconds of frame time, whether or not the target is reached, then calls
	/// onComplete. myVelocity is reset so SmoothDamp starts from rest.
	/// </summary>
	private IEnumerator<float> _MyMove(System.Action onComplete)
	{
		myVelocity = Vector3.zero;
		float time = 0;
		while (time < 2)
		{
			transform.localPosition = Vector3.SmoothDamp
				(transform.localPosition,
				 myTargetPosition,
				 ref myVelocity,
				 0.25f);
			time += Time.deltaTime; yield return 0;
		}
		onComplete();
	}

	private void MyDisable()
	{
		gameObject.SetActive(false);
	}

	private void MyEnable()
	{
		gameObject.SetActive(true);
	}

	public void MyMoveOut()
	{
		MyAnimateInOrOut(MyInOrOut.Out, myDirection, true);
	}


	public void MyAnimateInOrOut(MyInOrOut inOrOut)
	{
		MyAnimateInOrOut(inOrOut, myDirection, false);
	}

	public void MyAnimateInOrOut(MyInOrOut inOrOut, MyDirection direction, bool immediately)
	{
		MyEnable();

		Vector3 myDeltaPosition = new Vector3(0, 0, 0);
		// Example: Left gives (-500,0,0); In starts at rest plus that offset and eases back to
		// rest.
		float myDistance = 500;
		if (direction == MyDirection.Left)
		{
			myDeltaPosition.x = -myDistance;
		}
		if (direction == MyDirection.Right)
		{
			myDeltaPosition.x = myDistance;
		}
		if (direction == MyDirection.Top)
		{
			myDeltaPosition.y = myDistance;
		}
		if (direction == MyDirection.Bottom)
		{
			myDeltaPosition.y = -myDistance;
		}

		myVelocity = Vector3.zero;

		if (inOrOut == MyInOrOut.In)
		{
			MyEnable();
			transform.localPosition = myPosition + myDeltaPosition;
			myTargetPosition = myPosition;

			if (!immediately)
			{
				Timing.RunCoroutine(_MyMove(() =>
				{
				}));
			}
		}

		if (inOrOut == MyInOrOut.Out)
		{
			transform.localPosition = myPosition;
			myTargetPosition = myPosition + myDeltaPosition;
			transform.localPosition = myTargetPosition;
			MyDisable();
		}

		Button button = gameObject.GetComponent<Button>();

		// After Out the object is inactive, so this is skipped; this also keeps StartCoroutine,
		// which needs an active object, from running.
		if (button && gameObject.activeInHierarchy)
		{
			button.interactable = false;
			StartCoroutine(MyEnableButton());
		}

		// With In, this replaces the coroutine with an instant snap to the resting position.
		if (immediately)
		{
			transform.localPosition = myTargetPosition;
		}

	}

	/// <summary>
	/// Only started when a Button exists; it waits 0.25 s and then makes the button interactable
	/// again.
	/// </summary>
	private IEnumerator MyEnableButton()
	{
		Button button = gameObject.GetComponent<Button>();
		yield return new WaitForSeconds(0.25f);
		button.interactable = true;
	}

}
