/*
 * Checks single components separately: MyInput, the puzzle piece's silhouette and fit, the big
 * cube's layout, skin and light, MySmoothMove's tweens, and the carousel's snap. Each test builds
 * either MainScene or a one-object scene through Game.StartScene, so no state carries over. Press
 * feeds raw touches straight into MyInput.MyUpdateInput and returns what was queued. Projection
 * recomputes a silhouette independently of the piece. CubeWithHoles prepares the pressed-in front
 * face that the colour tests then compare against.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using L = MyInput.MyLocation;
using Object = UnityEngine.Object;

// The rules the jobs rest on: input, the piece's silhouette and fit, the big cube, tweens, carousel.
public class RuleTests {
	// Finger down at one point, up at another, through MyInput's own update.
	static List<L> Press(MyInput input, float x1, float y1, float x2, float y2) {
		// The queue is cleared first, so the returned list holds only this press: the entry for
		// finger down, then the entry for lift.
		input.MyClearInputQueue();
		Input.SetTouches(new Touch { position = new Vector2(x1, y1), phase = TouchPhase.Began });
		input.MyUpdateInput();
		Input.SetTouches(new Touch { position = new Vector2(x2, y2), phase = TouchPhase.Ended });
		input.MyUpdateInput();
		Input.SetTouches();
		// Returns a copy, so later presses do not change a list a test is still holding.
		return new List<L>(input.myInputQueue);
	}

	static MyInput OwnInput() {
		// A scene holding only an EventSystem and MyInput, with no Play button to block presses.
		// One frame is run before the component is used.
		Game.StartScene(() => new GameObject("Input", typeof(EventSystem), typeof(MyInput)));
		UnityPlayer.Frame();
		return Object.FindObjectOfType<MyInput>();
	}

	static L Release(MyInput input, float x1, float y1, float x2, float y2) {
		// Index 1 is the entry recorded on lift: either the TouchUp halves or a swipe direction.
		return Press(input, x1, y1, x2, y2)[1];
	}

	[Fact]
	public void Input_TapFlagsTheHalvesItLandsIn_MidlineCountsAsLeftAndBottom() {
		MyInput input = OwnInput();
		Assert.Equal(new[] { L.None | L.TouchDown_Right | L.TouchDown_Top, L.None | L.TouchUp_Right | L.TouchUp_Top }, Press(input, 900, 1500, 900, 1500));
		Assert.Equal(new[] { L.None | L.TouchDown_Left | L.TouchDown_Bottom, L.None | L.TouchUp_Left | L.TouchUp_Bottom }, Press(input, 100, 200, 100, 200));
		// The exact centre, (540, 960), counts as left and bottom; one pixel further, at (541,
		// 961), counts as right and top.
		Assert.Equal(L.None | L.TouchUp_Left | L.TouchUp_Bottom, Release(input, 540, 960, 540, 960));
		Assert.Equal(L.None | L.TouchUp_Right | L.TouchUp_Top, Release(input, 541, 961, 541, 961));
	}

	[Fact]
	public void Input_SwipeGoesByTheDominantAxisPast54Pixels_ShorterMovesAreTaps() {
		MyInput input = OwnInput();
		// A move of 55 px is past the threshold. On a diagonal the longer axis decides: (+100,
		// -80) is right, (+80, -100) is down.
		Assert.Equal(L.Swipe_Right, Release(input, 540, 960, 595, 960));
		Assert.Equal(L.Swipe_Left, Release(input, 540, 960, 485, 960));
		Assert.Equal(L.Swipe_Up, Release(input, 540, 960, 540, 1015));
		Assert.Equal(L.Swipe_Down, Release(input, 540, 960, 540, 905));
		Assert.Equal(L.Swipe_Right, Release(input, 300, 900, 400, 820));
		Assert.Equal(L.Swipe_Down, Release(input, 300, 900, 380, 800));
		// 54 px is not past the threshold: a tap where the finger lifts.
		Assert.Equal(L.None | L.TouchUp_Right | L.TouchUp_Bottom, Release(input, 540, 960, 594, 960));
		Assert.Equal(L.None | L.TouchUp_Left | L.TouchUp_Top, Release(input, 500, 1000, 500, 1054));
	}

	[Fact]
	public void Input_PressStartingOnTheMainScenesPlayButtonIsIgnored() {
		MyInput input = Game.StartMainScene().myInput;
		// A press that starts on Play queues nothing, even when the finger drags away. The same
		// row at x 100 queues both entries.
		Assert.Empty(Press(input, 540, 320, 540, 320));
		Assert.Empty(Press(input, 540, 320, 540, 800));
		Assert.Equal(2, Press(input, 100, 320, 100, 320).Count);
	}

	/// <summary>
	/// Rebuilds MainScene's piece with the given help flag, complexity and size.
	/// </summary>
	static MyPuzzlePiece Piece(bool helpCompleted, int size, int complexity) {
		Game.StartMainScene();
		MyCube cube = Game.Cube;
		cube.myHelpCompleted = helpCompleted;
		cube.myComplexity = complexity;
		cube.myPuzzle.mySize_PuzzlePiece = size;
		cube.myPuzzle.MyCreatePuzzle();
		return cube.myPuzzle;
	}

	/// <summary>
	/// Rows are indexed by y and columns by x. A cell is 1 when any block along z is set. Example:
	/// blocks (1,2,0) and (2,2,1) give row 2 = {0, 1, 1}.
	/// </summary>
	static List<List<int>> Projection(int[,,] blocks, int size) {
		List<List<int>> rows = new List<List<int>>();
		for (int y = 0; y < size; y++) {
			rows.Add(new List<int>());
			for (int x = 0; x < size; x++) {
				int hit = 0;
				for (int z = 0; z < size; z++)
					hit |= blocks[x, y, z];
				rows[y].Add(hit);
			}
		}
		return rows;
	}

	[Fact]
	public void Piece_SilhouetteIsTheBlocksProjectionAlongZ() {
		MyPuzzlePiece piece = Piece(false, 3, 1);
		// The tutorial piece: blocks (1,2,0) and (2,2,1), a silhouette of row 2, columns 1 and 2.
		Assert.Equal(2, piece.myBlocks[1, 2, 0] + piece.myBlocks[2, 2, 1]);
		Assert.Equal(2, piece.myCubes.Count);
		List<List<int>> tutorial = new List<List<int>> { new List<int> { 0, 0, 0 }, new List<int> { 0, 0, 0 }, new List<int> { 0, 1, 1 } };
		Assert.Equal(tutorial, piece.myOriginalShadow);
		// On an unturned piece, a freshly made shadow equals the stored original.
		Assert.Equal(tutorial, piece.MyCreateShadow());

		// With help done and complexity 2, a size-4 piece has 8 cubes.
		Game.Cube.myHelpCompleted = true;
		Game.Cube.myComplexity = 2;
		piece.mySize_PuzzlePiece = 4;
		for (int i = 0; i < 3; i++) {
			// A turned piece is set straight before its blocks are laid.
			piece.transform.localRotation = Quaternion.Euler(0, 90, 0);
			piece.MyCreatePuzzle();
			Assert.Equal(8, piece.myCubes.Count);
			// Each rebuild is checked against Projection of its own blocks, not against a fixed
			// shape.
			List<List<int>> expected = Projection(piece.myBlocks, 4);
			Assert.Equal(expected, piece.myOriginalShadow);
			Assert.Equal(expected, piece.MyCreateShadow());
		}
	}

	[Fact]
	public void Piece_FitsOnlyWithAnEqualSilhouetteWhileStill() {
		MyPuzzlePiece piece = Piece(false, 3, 1);
		List<List<int>> original = piece.myOriginalShadow;
		// MyArrayIsEqual compares cell by cell. A single changed cell, or null on either side,
		// makes it false.
		Assert.True(piece.MyArrayIsEqual(original, piece.MyCreateShadow()));
		List<List<int>> other = piece.MyCreateShadow();
		other[0][0] = 1;
		Assert.False(piece.MyArrayIsEqual(original, other));
		Assert.False(piece.MyArrayIsEqual(null, original));
		Assert.False(piece.MyArrayIsEqual(original, null));
		Assert.True(piece.MyCheckIfPuzzlePieceWillFit());

		// A quarter turn about z changes the tutorial silhouette, so the piece no longer fits.
		piece.transform.Rotate(0, 0, 90);
		Assert.False(piece.MyCheckIfPuzzlePieceWillFit());
		piece.transform.localRotation = Quaternion.identity;

		// A move that leaves the silhouette as it is: still no fit until it ends.
		piece.mySmoothMove.MyMove(piece.transform.localPosition, 0.5f, () => {});
		Assert.True(piece.MyArrayIsEqual(original, piece.MyCreateShadow()));
		// The silhouette is equal, yet there is no fit while the 0.5 second move runs; after 0.6
		// seconds it fits.
		Assert.False(piece.MyCheckIfPuzzlePieceWillFit());
		UnityPlayer.Wait(0.6f);
		Assert.True(piece.MyCheckIfPuzzlePieceWillFit());
	}

	[Fact]
	public void BigCube_SizeMakesTwelveEdgesAndSixFaces() {
		Game.StartMainScene();
		MyBigCube big = Game.Cube.myBigCube;
		foreach (int size in new[] { 7, 6 }) {
			// Size 7 then size 6, so the second build must replace the cubes of the first.
			Game.Cube.mySize_Cube = size;
			big.MyCreateCube("Black");
			UnityPlayer.Frame();
			// For size 7: 12 * 5 + 8 = 68 corner-list cubes, 25 per face and 150 in all; for size
			// 6: 56, 16 and 96.
			int edges = 12 * (size - 2) + 8, inner = (size - 2) * (size - 2);
			Assert.Equal(edges, big.myMiniCubes_Corner.Count);
			Assert.Equal(6 * inner, big.myMiniCubes_Face.Count);
			Assert.Equal(inner, big.myMiniCubes_Front.Count);
			// The child count matches too, so no cubes from size 7 remain under the parent.
			Assert.Equal(edges, big.myCubes_Corner.transform.childCount);
		}
	}

	[Fact]
	public void BigCube_EachCubeShowsItsOwnTileOfTheSkin() {
		Game.StartMainScene();
		MyBigCube big = Game.Cube.myBigCube;
		big.MyChangeMaterial("Checker");
		float n = Game.Cube.mySize_Cube;
		// The skin is cut into n by n tiles, each 1/n of the texture.
		Vector2 scale = Vector2.one / n;
		foreach (GameObject go in big.myMiniCubes_Corner) {
			Vector3 p = go.GetComponent<MyMiniCube>().myXYZ;
			// Each of a corner cube's six material slots shows the tile for that side. Example for
			// n = 5: the cube at (0, 0, 0) has slot 0 at tile (4, 0), an offset of (0.8, 0).
			Vector2[] tiles = { new Vector2(n - p.x - 1, p.y), new Vector2(p.x, p.y), new Vector2(n - p.z - 1, p.y), new Vector2(p.x, p.z), new Vector2(p.z, p.y), new Vector2(p.x, n - p.z - 1) };
			Material[] slots = go.GetComponent<Renderer>().sharedMaterials;
			for (int i = 0; i < 6; i++) {
				Assert.True(slots[i].mainTextureOffset == tiles[i] / n, go.name + " " + p + " slot " + i + ": " + slots[i].mainTextureOffset);
				Assert.True(slots[i].mainTextureScale == scale);
				Assert.Equal("Checker", slots[i].mainTexture.name);
			}
		}
		foreach (GameObject go in big.myMiniCubes_Face) {
			Material material = go.GetComponent<Renderer>().sharedMaterial;
			// A face cube has one material, whose offset is its own face coordinate divided by n.
			Assert.True(material.mainTextureOffset == go.GetComponent<MyMiniCube>().myXY / n);
			Assert.True(material.mainTextureScale == scale);
		}
	}

	// A fresh unturned size 5 cube, and the tutorial piece before its front face.
	static MyBigCube CubeWithHoles() {
		Game.StartMainScene();
		MyCube cube = Game.Cube;
		cube.myBigCube.MyCreateCube("Checker");
		cube.myPuzzle.MyCreatePuzzle();
		// The piece is moved to Puzzle_3 before the front is pressed.
		cube.myPuzzlePiece.transform.localPosition = cube.MyPositionFor(MyCube.MyPosition.Puzzle_3);
		cube.myBigCube.MyDepressTheShadow(MyBigCube.MyShadowType.Depress);
		return cube.myBigCube;
	}

	// A front cell (x, y) lies before the piece's cell (x - 1, y - 1) on a size 5 cube with a size 3 piece.
	static int Cell(List<List<int>> shadow, Vector2 xy) {
		// Example: front cell (2, 3) reads the piece's cell (1, 2).
		return Game.Cube.myPuzzle.MyGetInt((int)xy.x - 1, (int)xy.y - 1, shadow);
	}

	[Fact]
	public void BigCube_DepressPressesTheFrontCellsUnderTheSilhouetteTwoUnitsIn() {
		MyBigCube big = CubeWithHoles();
		List<List<int>> original = Game.Cube.myPuzzle.myOriginalShadow;
		int pressed = 0;
		foreach (GameObject go in big.myMiniCubes_Face) {
			MyMiniCube mini = go.GetComponent<MyMiniCube>();
			// A cell is a hole only on the front face and only under a 1 in the original
			// silhouette. It is pushed 2 units along z and flagged as in shadow.
			bool hole = big.myMiniCubes_Front.Contains(go) && Cell(original, mini.myXY) == 1;
			Assert.Equal(hole, mini.myIsInShadow);
			Assert.True(mini.myLocation == (hole ? mini.myOriginalLocation + new Vector3(0, 0, 2) : mini.myOriginalLocation), mini.myXY + " " + mini.myLocation);
			pressed += hole ? 1 : 0;
		}
		// The tutorial silhouette has two cells, so exactly two cubes are pressed.
		Assert.Equal(2, pressed);
	}

	[Fact]
	public void BigCube_ColourReddensOnlyOpenFrontCellsWhereTheSilhouettesDiffer() {
		MyBigCube big = CubeWithHoles();
		MyPuzzlePiece piece = Game.Cube.myPuzzle;
		// A quarter turn about z makes the current silhouette differ from the original.
		piece.transform.Rotate(0, 0, 90);
		List<List<int>> now = piece.MyCreateShadow();
		// The second time after the skin is put back on the same cubes, as a return to the intro does.
		for (int pass = 0; pass < 2; pass++) {
			big.MyDepressTheShadow(MyBigCube.MyShadowType.Color);
			int red = 0;
			foreach (GameObject go in big.myMiniCubes_Face) {
				MyMiniCube mini = go.GetComponent<MyMiniCube>();
				// Red marks front cells that are not pressed in and where the two silhouettes
				// differ. Pressed holes are never reddened.
				bool wrong = big.myMiniCubes_Front.Contains(go) && !mini.myIsInShadow && Cell(piece.myOriginalShadow, mini.myXY) != Cell(now, mini.myXY);
				Material material = go.GetComponent<Renderer>().sharedMaterial;
				Assert.True(wrong == (material.color == Color.red), "pass " + pass + ": " + go.transform.parent.name + " " + mini.myXY + (wrong ? " not red" : " red"));
				// A reddened cell also loses its texture.
				Assert.Equal(wrong, material.mainTexture == null);
				red += wrong ? 1 : 0;
			}
			Assert.Equal(2, red);
			// Putting the skin back before the second pass checks that reddening still works after
			// a re-skin.
			big.MyChangeMaterial("Checker");
		}
	}

	[Fact]
	public void BigCube_LightHueRunsFrom150DegreesToRedWithThePercent() {
		Game.StartMainScene();
		MyBigCube big = Game.Cube.myBigCube;
		// The hue runs linearly from 150 degrees at 0% to 0 at 100%, so 50% gives 75 degrees. The
		// colour uses saturation 0.5 and value 1.
		float[] percents = { 0, 0.5f, 1 }, hues = { 150 / 360f, 75 / 360f, 0 };
		for (int i = 0; i < 3; i++) {
			big.MySetLightColorForPercent(percents[i]);
			Material material = big.myLight.GetComponent<Renderer>().material;
			Assert.True(material.color == Color.HSVToRGB(hues[i], 0.5f, 1), percents[i] + ": " + material.color);
			Color.RGBToHSV(material.color, out float h, out _, out _);
			// The hue is taken mod 1 so red compares as 0 either way.
			Assert.Equal(hues[i], h % 1, 3);
			// The emission uses the same hue at full saturation, with myEmission as its HDR value.
			Assert.True(material.GetColor("_EmissionColor") == Color.HSVToRGB(hues[i], 1, big.myEmission, true));
		}
	}

	static MySmoothMove Mover() {
		// A scene holding only the tweened object.
		Game.StartScene(() => new GameObject("Mover", typeof(MySmoothMove)));
		return Object.FindObjectOfType<MySmoothMove>();
	}

	[Fact]
	public void SmoothMove_MoveAndRotateReachTheirEndAndCallBack() {
		MySmoothMove move = Mover();
		int done = 0;
		move.MyMove(new Vector3(3, 0, 0), 0.5f, () => done++);
		UnityPlayer.Wait(0.25f);
		// Halfway through the 0.5 second move, x lies between 1 and 2, and the callback has not
		// run yet.
		Assert.InRange(move.transform.localPosition.x, 1, 2);
		Assert.Equal(0, done);
		UnityPlayer.Wait(0.35f);
		Assert.True(move.transform.localPosition == new Vector3(3, 0, 0));
		Assert.Equal(1, done);
		Assert.False(move.myIsMoving);
		// A (0, 1, 0) rotation ends at 90 degrees about y and leaves the position alone.
		move.MyRotate(new Vector3(0, 1, 0), 0.5f, () => done++);
		UnityPlayer.Wait(0.6f);
		Assert.True(Quaternion.Angle(Quaternion.Euler(0, 90, 0), move.transform.localRotation) < 0.01f);
		Assert.True(move.transform.localPosition == new Vector3(3, 0, 0));
		Assert.Equal(2, done);
	}

	[Fact]
	public void SmoothMove_SecondCallWhileMovingCompletesAtOnceWithoutMoving() {
		MySmoothMove move = Mover();
		int first = 0, second = 0;
		move.MyMove(new Vector3(3, 0, 0), 0.5f, () => first++);
		UnityPlayer.Wait(0.1f);
		// While a move is still running, a second move or rotation calls its callback at once and
		// changes nothing; the counter reaches 2 right away.
		move.MyMove(new Vector3(0, 5, 0), 0.5f, () => second++);
		move.MyRotate(new Vector3(1, 0, 0), 0.5f, () => second++);
		Assert.Equal(2, second);
		UnityPlayer.Wait(0.6f);
		Assert.Equal(1, first);
		Assert.True(move.transform.localPosition == new Vector3(3, 0, 0));
		Assert.True(move.transform.localRotation == Quaternion.identity);
	}

	[Fact]
	public void SmoothMove_PingPongPassesTheFarPointAndEndsWhereItBegan() {
		MySmoothMove move = Mover();
		bool done = false;
		float far = 0;
		// Goes from the origin out to (0, 2, 0) and back. The peak over 70 frames is tracked to
		// confirm the far point is reached.
		move.MyPingPongLocation(Vector3.zero, new Vector3(0, 2, 0), 1, () => done = true);
		for (int i = 0; i < 70; i++) {
			UnityPlayer.Frame();
			far = Mathf.Max(far, move.transform.localPosition.y);
		}
		Assert.InRange(far, 1.99f, 2);
		// It ends within 1e-4 of the start, and the callback has run.
		Assert.True((move.transform.localPosition - Vector3.zero).magnitude < 1e-4f);
		Assert.True(done);
	}

	[Fact]
	public void SmoothMove_StopAllMotionStopsAMoveWithoutItsCallback() {
		MySmoothMove move = Mover();
		bool done = false;
		move.MyMove(new Vector3(3, 0, 0), 1, () => done = true);
		UnityPlayer.Wait(0.3f);
		// Stopped at 0.3 seconds of a 1 second move, the object stays between x 0.5 and 1.5 and
		// the callback never runs.
		move.MyStopAllMotion();
		Vector3 stopped = move.transform.localPosition;
		UnityPlayer.Wait(1.2f);
		Assert.InRange(stopped.x, 0.5f, 1.5f);
		Assert.True(move.transform.localPosition == stopped && !done);

	}

	// The countdown stops the shake and starts the breathe in one frame.
	[Fact]
	public void SmoothMove_MoveStartedRightAfterStoppingAShakeReachesItsEnd() {
		MySmoothMove move = Mover();
		// Shakes around the origin before the stop.
		move.MyStartShaking(Vector3.zero, 1, 0.5f);
		UnityPlayer.Wait(0.1f);
		move.MyStopAllMotion();
		bool done = false;
		move.MyMove(new Vector3(3, 0, 0), 2, () => done = true);
		// At 1.5 seconds into the 2 second move, the object is between x 2 and 2.5 and not
		// finished; at 2.1 seconds it rests exactly at 3.
		UnityPlayer.Wait(1.5f);
		Assert.False(done, "the move ended early");
		Assert.InRange(move.transform.localPosition.x, 2, 2.5f);
		UnityPlayer.Wait(0.6f);
		Assert.True(move.transform.localPosition == new Vector3(3, 0, 0), move.transform.localPosition.ToString());
	}

	static MyBallChoice Choice(int number) {
		// Finds a choice by its number, or null if there is none.
		return Array.Find(Object.FindObjectsOfType<MyBallChoice>(), c => c.myBallNum == number);
	}

	/// <summary>
	/// Returns the index of the stop closest to the content's x. Because the comparison is strict,
	/// a tie keeps the lower index.
	/// </summary>
	static int NearestStop(MyHorizontalScrollSnap snap) {
		int nearest = 0;
		float x = snap.myContent.localPosition.x;
		for (int i = 1; i < snap.myPositions.Count; i++)
			if (Mathf.Abs(x - snap.myPositions[i].x) < Mathf.Abs(x - snap.myPositions[nearest].x))
				nearest = i;
		return nearest;
	}

	// Once the snap has arrived, choice k sits at its stop in the centre, focused.
	static void AssertSettlesOn(MyHorizontalScrollSnap snap, int k) {
		// Waits up to 600 frames for the scroll to end, then runs one more frame so focus can
		// update before the checks.
		for (int i = 0; i < 600 && snap.myShouldScrollToTarget; i++)
			UnityPlayer.Frame();
		UnityPlayer.Frame();
		Assert.False(snap.myShouldScrollToTarget);
		Assert.True((snap.myContent.localPosition - snap.myPositions[k]).magnitude < 0.5f, snap.myContent.localPosition + " vs " + snap.myPositions[k]);
		Assert.InRange(Choice(k).transform.position.x, -0.5f, 0.5f);
		Assert.True(Choice(k).myChoiceIsFocused);
	}

	[Fact]
	public void Carousel_HasAStopPerChoiceOnePageApartEachCentringItsChoice() {
		Game.StartMainScene();
		MyHorizontalScrollSnap snap = Object.FindObjectOfType<MyHorizontalScrollSnap>();
		// There are 17 stops, one page (1080 px) apart.
		Assert.Equal(17, snap.myPositions.Count);
		Assert.True(snap.myContent.localPosition == snap.myPositions[0]);
		for (int k = 0; k < 17; k++) {
			if (k > 0)
				Assert.Equal(1080, Mathf.Abs(snap.myPositions[k].x - snap.myPositions[k - 1].x), 2);
			// Placing the content at stop k puts choice k at world x 0.
			snap.myContent.localPosition = snap.myPositions[k];
			Assert.Equal(0, Choice(k).transform.position.x, 2);
		}
	}

	[Fact]
	public void Carousel_DragSettlesOnTheNearestStop() {
		Game.StartMainScene();
		MyHorizontalScrollSnap snap = Object.FindObjectOfType<MyHorizontalScrollSnap>();
		// A 600 px swipe left. The loop waits until the snap starts scrolling to a target.
		UnityPlayer.Swipe(800, 700, 200, 700);
		for (int i = 0; i < 600 && !snap.myShouldScrollToTarget; i++)
			UnityPlayer.Frame();
		Assert.True(snap.myShouldScrollToTarget);
		int k = NearestStop(snap);
		// The swipe has moved past stop 0, and the carousel settles on whichever stop was nearest.
		Assert.True(k > 0);
		AssertSettlesOn(snap, k);
	}

	[Fact]
	public void Carousel_TapOnAChoiceScrollsToItThoughAnotherStopIsNearer() {
		Game.StartMainScene();
		MyHorizontalScrollSnap snap = Object.FindObjectOfType<MyHorizontalScrollSnap>();
		// Choice 3 at 500 px left of the centre, choice 4 at 580 px right: stop 3 is the nearer.
		snap.myContent.localPosition = snap.myPositions[3] - new Vector3(500, 0, 0);
		Assert.Equal(3, NearestStop(snap));
		// On choice 4's block.
		UnityPlayer.Tap(1000, 700);
		// A tap on a choice wins over the nearest stop: the carousel settles on 4, not 3.
		AssertSettlesOn(snap, 4);
	}
}
