/*
 * Builds the carousel of skin pages from four delegates, which must be set before the first Update
 * while the game is Preloading. On each Intro frame, it focuses the page with the smallest
 * myDistanceFromZero; if that skin is unlocked and not already chosen, it selects the skin and
 * passes its name to the change delegate. Unlock spends the game manager's diamonds and records
 * the skin in PlayerPrefs under a key for each skin.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cube skins: builds the carousel of choices, gives the big cube the focused unlocked skin, and
/// unlocks skins for diamonds. What was bought is kept in PlayerPrefs.
/// </summary>
public class MyPlayerManager : Singleton<MyPlayerManager> {
	public delegate List<string> MyPlayerDelegate_MyPlayerNames();
	public delegate void MyPlayerDelegate_MyPlayerChanged(string player);
	public delegate GameObject MyPlayerDelegate_MyPlayerChoice(int choice);
	public delegate int MyPlayerDelegate_MyPlayerCost(int playerNum);

	public MyPlayerDelegate_MyPlayerNames myPlayerDelegate_MyPlayerNames;
	public MyPlayerDelegate_MyPlayerChanged myPlayerDelegate_MyPlayerChanged;
	public MyPlayerDelegate_MyPlayerChoice myPlayerDelegate_MyPlayerChoice;
	public MyPlayerDelegate_MyPlayerCost myPlayerDelegate_MyPlayerCost;

	// Set in Inspector
	public MyHorizontalScrollSnap myScrollSnap;

	public int myCurrentSelectedPrefab;
	public List<MyBallChoice> myBallChoices;

	private MyGameManager myGameManager;

	private void Start() {
		myGameManager = Singleton<MyGameManager>.Instance;
	}

	private void Update() {
		// Update runs after every Start, so the delegates are set by now.
		if (myGameManager.myGameStatus == MyGameManager.MyGameStatus.Preloading && myBallChoices.Count == 0)
			MyCreateBallChoices();
		if (myGameManager.myGameStatus == MyGameManager.MyGameStatus.Intro)
			MyFocusNearestChoice();
	}

	void MyCreateBallChoices() {
		List<string> names = myPlayerDelegate_MyPlayerNames();
		// The count of names sets the number of pages, and index i picks the name, the page object
		// and the cost alike.
		for (int i = 0; i < names.Count; i++) {
			GameObject choice = myPlayerDelegate_MyPlayerChoice(i);
			MyBallChoice ballChoice = choice.GetComponent<MyBallChoice>();
			ballChoice.myBallNum = i;
			ballChoice.MyChangeBall(names[i]);
			ballChoice.myTextDescription.text = names[i];
			ballChoice.myTextCost.text = myPlayerDelegate_MyPlayerCost(i).ToString();
			choice.transform.SetParent(myScrollSnap.myContent, false);
			myBallChoices.Add(ballChoice);
		}
		// The scroll snap counts its pages here, so they must exist first.
		myScrollSnap.MyStart();
	}

	void MyFocusNearestChoice() {
		MyBallChoice focused = null;
		foreach (MyBallChoice ballChoice in myBallChoices) {
			ballChoice.myChoiceIsFocused = false;
			// The page with the smallest myDistanceFromZero wins, with the first one kept on a
			// tie, and every other page loses focus.
			if (focused == null || ballChoice.myDistanceFromZero < focused.myDistanceFromZero)
				focused = ballChoice;
		}
		focused.myChoiceIsFocused = true;
		// Scrolling onto a locked page leaves the current skin as it was, and a skin that is
		// already selected is not sent again.
		if (MyBallIsUnlocked(focused.myBallNum) && focused.myBallNum != myCurrentSelectedPrefab)
			MySelectBall(focused.myBallNum);
	}

	void MySelectBall(int ballNum) {
		myCurrentSelectedPrefab = ballNum;
		myPlayerDelegate_MyPlayerChanged(myPlayerDelegate_MyPlayerNames()[ballNum]);
	}

	public bool MyBallIsUnlocked(int ballNum) {
		// Skin 0 is always unlocked; skin 3, for example, needs the PlayerPrefs key "Ball Unlocked
		// 3" set to true.
		return ballNum == 0 || PlayerPrefsX.GetBool("Ball Unlocked " + ballNum);
	}

	/// <summary>
	/// Nothing happens unless the focused page is locked and affordable. With 7 diamonds and a cost
	/// of 5, 2 diamonds remain, the score text updates, and the skin is unlocked and applied at
	/// once.
	/// </summary>
	public void MyButtonAction_Unlock() {
		MyBallChoice focused = myBallChoices.Find(ballChoice => ballChoice.myChoiceIsFocused);
		if (focused == null || MyBallIsUnlocked(focused.myBallNum))
			return;
		int cost = myPlayerDelegate_MyPlayerCost(focused.myBallNum);
		if (myGameManager.myDiamondsCollected < cost)
			return;
		myGameManager.myDiamondsCollected -= cost;
		myGameManager.MyUpdateScoreText();
		PlayerPrefsX.SetBool("Ball Unlocked " + focused.myBallNum, true);
		MySelectBall(focused.myBallNum);
	}
}
