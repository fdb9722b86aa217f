/*
 * Drives MainScene the way a player would, using UnityPlayer taps, swipes and frame waits, and
 * then checks the game manager's and cube's public fields. Turn maps an index in turns to a finger
 * gesture. TurnPieceHome searches for the shortest list of those indices that brings the piece's
 * rotation back to identity, then plays them. Push taps the screen to send the piece in. Every
 * test begins with Game.StartMainScene, directly or through StartPlaying, which resets the static
 * engine, PlayerPrefs and the random seed. Because of that reset, the tests do not depend on the
 * order they run in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The game played as a finger plays it on MainScene's 1080x1920 screen.
public class PlayTests {
	/// <summary>
	/// Each axis is one 90-degree turn. Its index here matches the gesture at the same index in
	/// Turn's table. The search in TurnPieceHome and the turn test both use this array to predict
	/// the rotation.
	/// </summary>
	static readonly Vector3[] turns = { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };

	/// <summary>
	/// Steps UnityPlayer one frame at a time until the condition holds or the given seconds of
	/// simulated time have passed. The last check is an assert, so a timeout fails the test instead
	/// of falling through.
	/// </summary>
	static void WaitFor(Func<bool> condition, float seconds = 20) {
		for (float t = 0; t < seconds && !condition(); t += UnityPlayer.FrameTime)
			UnityPlayer.Frame();
		Assert.True(condition());
	}

	/// <summary>
	/// The tap lands on the Play button. Both statuses are accepted because either one means a
	/// piece is in front of the cube and ready to be turned.
	/// </summary>
	static void PlayAndWaitForPiece(MyCube cube) {
		UnityPlayer.Tap(540, 320);
		WaitFor(() => cube.myGameStatus == MyCube.MyGameStatus.Playing || cube.myGameStatus == MyCube.MyGameStatus.Directions_Rotate);
	}

	// Swipes up, down, left, right and taps on the bottom-left and bottom-right quarters, in the order of turns.
	static void Turn(int move) {
		// A four-number entry is a swipe from (x1, y1) to (x2, y2); a two-number entry is a tap.
		// Screen y grows upward. For example, index 2 slides the finger from x 800 to x 300, a
		// swipe left, and pairs with Vector3.up in turns.
		float[][] fingers = { new float[] { 540, 1200, 540, 1600 }, new float[] { 540, 1600, 540, 1200 }, new float[] { 800, 1400, 300, 1400 }, new float[] { 300, 1400, 800, 1400 }, new float[] { 150, 300 }, new float[] { 930, 300 } };
		float[] f = fingers[move];
		if (f.Length == 4)
			UnityPlayer.Swipe(f[0], f[1], f[2], f[3]);
		else
			UnityPlayer.Tap(f[0], f[1]);
		// The 0.3 second wait lets the turn finish before the next gesture, so the turn test can
		// compare exact rotations right after each call.
		UnityPlayer.Wait(0.3f);
	}

	// The fewest turns that undo the piece's pop-out turns, found on the piece's rotation, then made by finger.
	static void TurnPieceHome(MyCube cube) {
		// A breadth-first search over rotations. Each entry pairs a rotation with the moves that
		// led to it. The list is expanded in order, so entries appear in order of path length, and
		// Find returns the shortest path home.
		List<KeyValuePair<Quaternion, List<int>>> paths = new List<KeyValuePair<Quaternion, List<int>>>();
		paths.Add(new KeyValuePair<Quaternion, List<int>>(cube.myPuzzle.transform.localRotation, new List<int>()));
		// The loop stops at the first expanded entry within 1 degree of identity, which absorbs
		// float drift. Example: if the piece sits at Euler(-90, 0, 0), entry 0 adds six children;
		// child 1 (move 0) multiplies by Euler(90, 0, 0) and reaches identity, so one swipe up is
		// played.
		for (int i = 0; Quaternion.Angle(paths[i].Key, Quaternion.identity) > 1; i++)
			for (int move = 0; move < turns.Length; move++)
				paths.Add(new KeyValuePair<Quaternion, List<int>>(paths[i].Key * Quaternion.Euler(90 * turns[move]), new List<int>(paths[i].Value) { move }));
		foreach (int move in paths.Find(p => Quaternion.Angle(p.Key, Quaternion.identity) <= 1).Value)
			Turn(move);
	}

	/// <summary>
	/// A tap in the upper middle of the screen, away from the bottom-corner taps that Turn uses.
	/// The game treats it as a push.
	/// </summary>
	static void Push() {
		UnityPlayer.Tap(540, 1400);
	}

	/// <summary>
	/// Marking help as completed before pressing Play skips the tutorial; the Play-button test
	/// shows that without it Play goes to Directions.
	/// </summary>
	static MyGameManager StartPlaying() {
		MyGameManager manager = Game.StartMainScene();
		Game.Cube.myHelpCompleted = true;
		PlayAndWaitForPiece(Game.Cube);
		return manager;
	}

	/// <summary>
	/// Reads the first corner mini cube's shared material. A material with no main texture is
	/// reported as "Black".
	/// </summary>
	static string Skin(MyCube cube) {
		Material material = cube.myBigCube.myMiniCubes_Corner[0].GetComponent<Renderer>().sharedMaterial;
		return material.mainTexture != null ? material.mainTexture.name : "Black";
	}

	// A slow drag across the carousel that stops before the finger lifts, so no fling carries it on.
	static void DragCarousel(float dx) {
		// Each of the first 20 frames moves the finger by dx / 20; for dx = -1080 that is 54 px
		// per frame, ending at x = -540. The next 40 frames hold it still, then the touch ends,
		// touches are cleared, and 3 seconds pass so the snap can settle.
		Vector2 from = new Vector2(540, 700);
		Input.SetTouches(new Touch { position = from, phase = TouchPhase.Began });
		UnityPlayer.Frame();
		for (int i = 1; i <= 60; i++) {
			Input.SetTouches(new Touch { position = from + new Vector2(dx * Mathf.Min(i, 20) / 20, 0), phase = i <= 20 ? TouchPhase.Moved : TouchPhase.Stationary });
			UnityPlayer.Frame();
		}
		Input.SetTouches(new Touch { position = from + new Vector2(dx, 0), phase = TouchPhase.Ended });
		UnityPlayer.Frame();
		Input.SetTouches();
		UnityPlayer.Wait(3);
	}

	/// <summary>
	/// Returns the first focused choice, or null if none is focused.
	/// </summary>
	static MyBallChoice Focused() {
		return Object.FindObjectOfType<MyPlayerManager>().myBallChoices.Find(choice => choice.myChoiceIsFocused);
	}

	[Fact]
	public void J2_FocusedUnlockedChoiceBecomesTheSkinWhileALockedOneShowsItsLock() {
		// A skin bought in an earlier run stays bought.
		PlayerPrefsX.SetBool("Ball Unlocked 2", true);
		// Game.StartMainScene would delete the pref set just above, so the scene is started by
		// hand to keep it.
		UnityPlayer.Setup();
		UnityEngine.SceneManagement.SceneManager.LoadScene("MainScene");
		UnityPlayer.Wait(0.5f);
		MyCube cube = Game.Cube;
		// One page to the left moves focus from choice 0 to choice 1, which is still locked.
		DragCarousel(-1080);
		MyBallChoice locked = Focused();
		Assert.Equal(1, locked.myBallNum);
		Assert.Single(Object.FindObjectOfType<MyPlayerManager>().myBallChoices, choice => choice.myChoiceIsFocused);
		// A focused choice sits within 1 unit of the centre and is scaled above 1.19.
		Assert.True(Mathf.Abs(locked.transform.position.x) < 1);
		Assert.True(locked.transform.localScale.x > 1.19f);
		Assert.True(locked.myLock.activeSelf);
		// Focusing a locked choice leaves the cube's skin unchanged.
		Assert.Equal("Black", Skin(cube));
		DragCarousel(-1080);
		// Choice 2 was unlocked through the pref, so focusing it puts its texture on the cube.
		Assert.Equal(2, Focused().myBallNum);
		Assert.False(Focused().myLock.activeSelf);
		Assert.Equal("Checker", Skin(cube));
	}

	[Fact]
	public void J3_UnlockPaysWithDiamondsAndTakesTheSkinButNotWithTooFew() {
		MyGameManager manager = Game.StartMainScene();
		manager.myDiamondsCollected = 5;
		DragCarousel(-1080);
		// Taps the unlock button below the carousel. Five diamonds pay for choice 1 exactly.
		UnityPlayer.Tap(540, 140);
		UnityPlayer.Frame();
		Assert.Equal(0, manager.myDiamondsCollected);
		Assert.Equal("0", manager.myTextDiamonds.text);
		Assert.False(Focused().myLock.activeSelf);
		Assert.Equal("Smiley", Skin(Game.Cube));
		manager.myDiamondsCollected = 4;
		// Choice 2 is locked in this test because StartMainScene cleared the pref that J2 sets.
		// With four diamonds the unlock is refused: nothing is spent and the skin stays on choice
		// 1's.
		DragCarousel(-1080);
		UnityPlayer.Tap(540, 140);
		UnityPlayer.Frame();
		Assert.Equal(4, manager.myDiamondsCollected);
		Assert.True(Focused().myLock.activeSelf);
		Assert.Equal("Smiley", Skin(Game.Cube));
	}

	[Fact]
	public void PlayButtonStartsTheTutorialUntilHelpIsDoneAndPlayOnlyFromTheIntro() {
		MyGameManager manager = Game.StartMainScene();
		UnityPlayer.Tap(540, 320);
		Assert.Equal(MyGameManager.MyGameStatus.Directions, manager.myGameStatus);
		Assert.True(Game.Cube.myHelpDirections00.activeSelf);
		UnityPlayer.Wait(1);
		// Calling Play again while the tutorial runs leaves the status at Directions.
		manager.MyButtonAction_Play();
		Assert.Equal(MyGameManager.MyGameStatus.Directions, manager.myGameStatus);
		manager.MyChangeStatus(MyGameManager.MyGameStatus.Intro);
		Game.Cube.myHelpCompleted = true;
		UnityPlayer.Tap(540, 320);
		Assert.Equal(MyGameManager.MyGameStatus.Playing, manager.myGameStatus);
	}

	[Fact]
	public void J4_TutorialTurnsThePieceHomeAndAPushStartsRealPlayWithoutScoring() {
		MyGameManager manager = Game.StartMainScene();
		MyCube cube = Game.Cube;
		// Help is not completed on a fresh start, so Play opens the tutorial.
		UnityPlayer.Tap(540, 320);
		UnityPlayer.Wait(1);
		Assert.Equal(MyCube.MyGameStatus.Directions_Start, cube.myGameStatus);
		// The same tap that pushes in play brings out the tutorial piece: two cubes, turned so
		// they do not fit yet.
		UnityPlayer.Tap(540, 1400);
		WaitFor(() => cube.myGameStatus == MyCube.MyGameStatus.Directions_Rotate);
		Assert.Equal(2, cube.myPuzzle.myCubes.Count);
		Assert.False(cube.myPuzzle.MyCheckIfPuzzlePieceWillFit());
		TurnPieceHome(cube);
		WaitFor(() => cube.myGameStatus == MyCube.MyGameStatus.Directions_Push);
		Assert.True(cube.myHelpDirections1.activeSelf);
		// Finishing the tutorial marks help as done and switches to real play, but adds no score.
		Push();
		WaitFor(() => cube.myGameStatus == MyCube.MyGameStatus.Playing);
		Assert.True(cube.myHelpCompleted);
		Assert.Equal(MyGameManager.MyGameStatus.Playing, manager.myGameStatus);
		Assert.Equal(0, manager.myScore);
	}

	[Fact]
	public void J4_AnExplosionDuringTheTutorialRestartsIt() {
		MyGameManager manager = Game.StartMainScene();
		MyCube cube = Game.Cube;
		UnityPlayer.Tap(540, 320);
		UnityPlayer.Tap(540, 1400);
		WaitFor(() => cube.myGameStatus == MyCube.MyGameStatus.Directions_Rotate);
		TurnPieceHome(cube);
		WaitFor(() => cube.myGameStatus == MyCube.MyGameStatus.Directions_Push);
		// Nothing is pushed, so the countdown runs out. The 17 seconds allow for the explosion and
		// the tutorial starting over.
		WaitFor(() => cube.myGameStatus == MyCube.MyGameStatus.Directions_Start, 17);
		Assert.Equal(MyGameManager.MyGameStatus.Directions, manager.myGameStatus);
		Assert.True(cube.myHelpDirections00.activeSelf);
	}

	[Fact]
	public void J5_AFittedPushScoresAndAQuickOneAlsoGivesADiamond() {
		MyGameManager manager = StartPlaying();
		MyCube cube = Game.Cube;
		TurnPieceHome(cube);
		// Undoing the pop-out turns is enough to make the silhouette match.
		Assert.True(cube.myPuzzle.MyCheckIfPuzzlePieceWillFit());
		Push();
		// The time bonus appears for a quick fit. By then every mini cube is back at its original
		// location.
		WaitFor(() => cube.myTimeBonus.activeSelf);
		Assert.All(cube.myBigCube.myMiniCubes_All, c => Assert.Equal(c.GetComponent<MyMiniCube>().myOriginalLocation, c.GetComponent<MyMiniCube>().myLocation));
		WaitFor(() => cube.myGameStatus == MyCube.MyGameStatus.Playing);
		Assert.Equal(1, manager.myScore);
		Assert.Equal(1, manager.myDiamondsCollected);
		Assert.Equal("1", manager.myTextScore.text);
		// A fit made after 3 seconds of countdown scores without a diamond.
		UnityPlayer.Wait(3.5f);
		// StartPlaying has already left the new piece turned out, so it has to be turned home
		// again.
		TurnPieceHome(cube);
		Push();
		WaitFor(() => cube.myGameStatus == MyCube.MyGameStatus.Playing);
		Assert.Equal(2, manager.myScore);
		Assert.Equal(1, manager.myDiamondsCollected);
	}

	[Fact]
	public void J6_FiveFitsRaiseThePieceTo4AndTheCubeTo6() {
		MyGameManager manager = StartPlaying();
		MyCube cube = Game.Cube;
		// Each of the five fits starts with a piece of size 3. The growth is checked only after
		// the fifth.
		for (int fit = 0; fit < 5; fit++) {
			Assert.Equal(3, cube.myPuzzle.mySize_PuzzlePiece);
			TurnPieceHome(cube);
			Push();
			WaitFor(() => cube.myGameStatus == MyCube.MyGameStatus.Playing);
		}
		Assert.Equal(5, manager.myScore);
		Assert.Equal(4, cube.myPuzzle.mySize_PuzzlePiece);
		Assert.Equal(6, cube.mySize_Cube);
		// A size-6 cube has 12 * (6 - 2) + 8 = 56 corner-list cubes, and the piece's silhouette
		// has 4 rows.
		Assert.Equal(12 * 4 + 8, cube.myBigCube.myMiniCubes_Corner.Count);
		Assert.Equal(4, cube.myPuzzle.myOriginalShadow.Count);
	}

	[Fact]
	public void J7_AWrongPushTurnsTheWrongCellsRedAndExplodes() {
		MyGameManager manager = StartPlaying();
		MyCube cube = Game.Cube;
		// StartPlaying leaves the piece turned out, so this push is wrong by construction.
		Assert.False(cube.myPuzzle.MyCheckIfPuzzlePieceWillFit());
		Push();
		WaitFor(() => manager.myGameStatus == MyGameManager.MyGameStatus.Died, 3);
		Assert.Contains(cube.myBigCube.myMiniCubes_Face, c => c.GetComponent<Renderer>().sharedMaterial.color == Color.red);
		UnityPlayer.Wait(0.5f);
		// Half a second after the death, every mini cube is moving, which shows the cube has
		// exploded.
		Assert.All(cube.myBigCube.myMiniCubes_All, c => Assert.NotEqual(Vector3.zero, c.GetComponent<Rigidbody>().velocity));
	}

	[Fact]
	public void J7_TheCountdownShakesThenBreathesThenExplodesWhileTheLightTurnsRed() {
		MyGameManager manager = StartPlaying();
		MyCube cube = Game.Cube;
		float h, s, v;
		// Records the light's starting hue so the reddening can be measured against it.
		Color.RGBToHSV(cube.myBigCube.myLight.GetComponent<Renderer>().material.color, out h, out s, out v);
		UnityPlayer.Wait(6);
		MySmoothMove mini = cube.myBigCube.myMiniCubes_All[0].GetComponent<MySmoothMove>();
		Assert.True(mini.myIsShaking);
		float hueLater;
		Color.RGBToHSV(cube.myBigCube.myLight.GetComponent<Renderer>().material.color, out hueLater, out s, out v);
		// After 6 seconds the hue has dropped by at least 0.1 but has not yet reached red.
		Assert.InRange(hueLater, 0.01f, h - 0.1f);
		UnityPlayer.Wait(6);
		Assert.False(mini.myIsShaking);
		// After 12 seconds the shake has stopped and the light is scaled past its base size by
		// more than 0.1, while the game is still in play.
		Assert.True(cube.myBigCube.myLight.transform.localScale.x > cube.mySize_Cube - 2.05f + 0.1f);
		Assert.Equal(MyGameManager.MyGameStatus.Playing, manager.myGameStatus);
		WaitFor(() => manager.myGameStatus == MyGameManager.MyGameStatus.Died, 5);
	}

	[Fact]
	public void J8_ATapAfterDyingGoesBackToTheIntroWithANewCube() {
		MyGameManager manager = StartPlaying();
		MyCube cube = Game.Cube;
		// The push that follows does not fit, so the game dies.
		cube.myNumCorrect = 3;
		Push();
		WaitFor(() => manager.myGameStatus == MyGameManager.MyGameStatus.Died, 3);
		UnityPlayer.Wait(1);
		UnityPlayer.Tap(540, 1400);
		UnityPlayer.Frame();
		Assert.Equal(MyGameManager.MyGameStatus.Intro, manager.myGameStatus);
		Assert.Equal(MyCube.MyGameStatus.Intro, cube.myGameStatus);
		Assert.Equal(0, manager.myScore);
		Assert.Equal("0", manager.myTextScore.text);
		// Returning to the intro stops every mini cube, clears the red cells and shows a score of
		// 0.
		Assert.All(cube.myBigCube.myMiniCubes_All, c => Assert.Equal(Vector3.zero, c.GetComponent<Rigidbody>().velocity));
		Assert.DoesNotContain(cube.myBigCube.myMiniCubes_Face, c => c.GetComponent<Renderer>().sharedMaterial.color == Color.red);
	}

	[Fact]
	public void J9_SoundOffOutlivesAGameResetAndOnBringsSoundsAndIconBack() {
		MyGameManager manager = Game.StartMainScene();
		Image icon = manager.mySound.myButtonSoundOnOff.GetComponent<Image>();
		// Taps the sound button in the top-right corner. The off sprite is set as an override on
		// the icon.
		UnityPlayer.Tap(980, 1820);
		Assert.Equal(manager.mySound.mySpriteOff, icon.overrideSprite);
		// Going back to the intro resets the game. The list of heard sounds is cleared so that
		// only sounds played after this point count.
		manager.MyChangeStatus(MyGameManager.MyGameStatus.Intro);
		AudioSource.heard.Clear();
		UnityPlayer.Tap(540, 320);
		UnityPlayer.Tap(540, 1400);
		UnityPlayer.Wait(2);
		// Two seconds of Play and a push produce no sound while sound is off.
		Assert.Empty(AudioSource.heard);
		UnityPlayer.Tap(980, 1820);
		// Turning sound back on plays the button sound and removes the icon override.
		Assert.Contains(manager.mySound.myAudioButton, AudioSource.heard);
		Assert.Null(icon.overrideSprite);
	}

	[Fact]
	public void J10_LevelControlsRebuildAtTheNewSizeClampedTo5Through12() {
		Game.StartMainScene();
		MyCube cube = Game.Cube;
		// Going from 5 to 6 rebuilds the cube with a piece of size 4 and 56 corner-list cubes.
		cube.MyIncreaseLevel();
		UnityPlayer.Frame();
		Assert.Equal(6, cube.mySize_Cube);
		Assert.Equal(4, cube.myPuzzle.mySize_PuzzlePiece);
		Assert.Equal(12 * 4 + 8, cube.myBigCube.myMiniCubes_Corner.Count);
		cube.MyMaxLevel();
		// Increasing past the maximum stays at 12: piece 10, and 6 * (12 - 2)^2 = 600 face cubes.
		cube.MyIncreaseLevel();
		UnityPlayer.Frame();
		Assert.Equal(12, cube.mySize_Cube);
		Assert.Equal(10, cube.myPuzzle.mySize_PuzzlePiece);
		Assert.Equal(6 * 100, cube.myBigCube.myMiniCubes_Face.Count);
		cube.MyMinLevel();
		// Decreasing below the minimum stays at 5: piece 3, 6 * 3^2 = 54 face cubes, and the piece
		// placed at Puzzle_3.
		cube.MyDecreaseLevel();
		UnityPlayer.Frame();
		Assert.Equal(5, cube.mySize_Cube);
		Assert.Equal(3, cube.myPuzzle.mySize_PuzzlePiece);
		Assert.Equal(54, cube.myBigCube.myMiniCubes_Face.Count);
		Assert.Equal(cube.MyPositionFor(MyCube.MyPosition.Puzzle_3), cube.myPuzzlePiece.transform.localPosition);
	}

	[Fact]
	public void J11_ScreenshotPosesHideTheUIAndTurnTheLightFullyRed() {
		MyGameManager manager = Game.StartMainScene();
		MyCube cube = Game.Cube;
		// The first icon pose hides the UI, builds a size-7 cube, tilts it -30 degrees about x
		// with the big cube at 45 degrees about y, and turns the light fully red.
		cube.MyScreenShotForIcon1();
		UnityPlayer.Frame();
		Assert.False(manager.myUI_Canvas.activeSelf);
		Assert.Equal(7, cube.mySize_Cube);
		Assert.Equal(MyCube.MyGameStatus.Screenshot, cube.myGameStatus);
		Assert.True(Quaternion.Angle(Quaternion.Euler(-30, 0, 0), cube.transform.localRotation) < 0.1f);
		Assert.True(Quaternion.Angle(Quaternion.Euler(0, 45, 0), cube.myBigCube.transform.localRotation) < 0.1f);
		float h, s, v;
		Color.RGBToHSV(cube.myBigCube.myLight.GetComponent<Renderer>().material.color, out h, out s, out v);
		Assert.Equal(0, h, 3);
		cube.MyScreenShotForIcon2();
		UnityPlayer.Frame();
		Assert.True(Quaternion.Angle(Quaternion.identity, cube.transform.localRotation) < 0.1f);
		// The screenshot pop-out ends with the piece hidden at Puzzle_0.
		cube.MySequencePopOut_Screenshot();
		WaitFor(() => !cube.myPuzzlePiece.activeSelf);
		Assert.Equal(cube.MyPositionFor(MyCube.MyPosition.Puzzle_0), cube.myPuzzlePiece.transform.localPosition);
	}

	[Fact]
	public void SwipesAndBottomTapsTurnThePieceEachItsOwnWay() {
		StartPlaying();
		MyCube cube = Game.Cube;
		for (int move = 0; move < turns.Length; move++) {
			// The rotation is read before each gesture, so each turn is checked against the one
			// just before it, within 0.1 degree.
			Quaternion before = cube.myPuzzle.transform.localRotation;
			Turn(move);
			Assert.True(Quaternion.Angle(before * Quaternion.Euler(90 * turns[move]), cube.myPuzzle.transform.localRotation) < 0.1f);
		}
	}

	[Fact]
	public void MyPositionForPlacesPieceAndCubeForTheirSizes() {
		Game.StartMainScene();
		MyCube cube = Game.Cube;
		// These positions are for the starting size of 5.
		Assert.Equal(new Vector3(0, 0, -5.5f), cube.MyPositionFor(MyCube.MyPosition.Puzzle_1));
		Assert.Equal(new Vector3(0, -2.83f, -1f), cube.MyPositionFor(MyCube.MyPosition.Puzzle_3));
		Assert.Equal(new Vector3(0, 2.55f, 0), cube.MyPositionFor(MyCube.MyPosition.Cube_1));
		cube.MyUpdateLevel(12);
		// At size 12, Cube_1 rises from y 2.55 to 6 and Puzzle_3 drops from y -2.83 to -6.91.
		Assert.Equal(new Vector3(0, 6f, 0), cube.MyPositionFor(MyCube.MyPosition.Cube_1));
		Assert.Equal(new Vector3(0, -6.91f, -1f), cube.MyPositionFor(MyCube.MyPosition.Puzzle_3));
	}

	[Fact]
	public void SetLevelFollowsTheTableOfCorrectFits() {
		MyGameManager manager = Game.StartMainScene();
		MyCube cube = Game.Cube;
		cube.myHelpCompleted = true;
		// With 12 correct fits, starting play gives piece 5, cube 7, complexity 1 and 2 rotations.
		// Three seconds allow the rebuild.
		cube.myNumCorrect = 12;
		manager.MyButtonAction_Play();
		UnityPlayer.Wait(3);
		Assert.Equal(5, cube.myPuzzle.mySize_PuzzlePiece);
		Assert.Equal(7, cube.mySize_Cube);
		Assert.Equal(1, cube.myComplexity);
		Assert.Equal(2, cube.myNumRotations);
		// With 40 correct fits: piece 8, cube 10, complexity 2, 3 rotations and a destruct time of
		// 16.
		cube.myNumCorrect = 40;
		manager.MyChangeStatus(MyGameManager.MyGameStatus.Playing);
		UnityPlayer.Wait(3);
		Assert.Equal(8, cube.myPuzzle.mySize_PuzzlePiece);
		Assert.Equal(10, cube.mySize_Cube);
		Assert.Equal(2, cube.myComplexity);
		Assert.Equal(3, cube.myNumRotations);
		Assert.Equal(16, cube.myDestructTime);
	}
}
