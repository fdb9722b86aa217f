using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the game's status and score, hands the player's input to the game, and runs the Play button.
/// </summary>
public class MyGameManager : Singleton<MyGameManager> {
	public enum MyGameStatus { Preloading, PreloadingEnd, Intro, Directions, Playing, Died }

	public delegate void MyDelegate_HandleInput(MyInput input, MyInput.MyLocation location);
	public delegate void MyDelegate_GameStatusChanged(MyGameStatus status);
	public delegate bool MyDelegate_ShouldShowDirectionsAfterIntro();

	public MyDelegate_HandleInput myDelegate_HandleInput;
	public MyDelegate_GameStatusChanged myDelegate_GameStatusChanged;
	public MyDelegate_ShouldShowDirectionsAfterIntro myDelegate_ShouldShowDirectionsAfterIntro;

	// Set in Inspector
	public MyInput myInput;
	public MySound mySound;
	public GameObject myUI_Canvas;
	public GameObject myUI_Directions;
	public Text myTextScore;
	public Text myTextDiamonds;

	public MyGameStatus myGameStatus;
	public bool myShadowsAreOff;
	public int myScore;
	public int myDiamondsCollected;

	/// <summary>
	/// Every part sees Preloading, then PreloadingEnd, for a frame each before the Intro.
	/// </summary>
	private IEnumerator Start() {
		MyChangeStatus(MyGameStatus.Preloading);
		yield return null;
		MyChangeStatus(MyGameStatus.PreloadingEnd);
		yield return null;
		MyChangeStatus(MyGameStatus.Intro);
	}

	private void Update() {
		myInput.MyUpdateInput();
		while (myInput.myInputQueue.Count > 0) {
			MyInput.MyLocation location = myInput.MyGetAndClearLastQueueItem();
			myDelegate_HandleInput(myInput, location);
			// After dying, a tap goes back to the intro, where the game is reset.
			if (myGameStatus == MyGameStatus.Died && myInput.MyInputIs_TouchUp_Anywhere(location))
				MyChangeStatus(MyGameStatus.Intro);
		}
	}

	public void MyChangeStatus(MyGameStatus status) {
		myGameStatus = status;
		if (myDelegate_GameStatusChanged != null)
			myDelegate_GameStatusChanged(status);
	}

	public void MyButtonAction_Play() {
		if (myGameStatus != MyGameStatus.Intro)
			return;
		if (myDelegate_ShouldShowDirectionsAfterIntro())
			MyChangeStatus(MyGameStatus.Directions);
		else
			MyChangeStatus(MyGameStatus.Playing);
	}

	public void MyUpdateScoreText() {
		myTextScore.text = myScore.ToString();
		myTextDiamonds.text = myDiamondsCollected.ToString();
	}
}
