/*
 * Loads the Loader scene, records the game manager's status over four frames, then checks the
 * carousel's pages, the cube's piece counts and that the cube turns by itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests {
	[Fact]
	public void J1_LoaderSceneStartsIntoIntroWithCarouselAndTurningCube() {
		UnityPlayer.Setup();
		SceneManager.LoadScene("Loader");
		MyGameManager.MyGameStatus[] seen = new MyGameManager.MyGameStatus[4];
		for (int i = 0; i < seen.Length; i++) {
			UnityPlayer.Frame();
			// The manager is looked up again each frame rather than once, since it may not exist
			// until the loader has built MainScene.
			MyGameManager manager = Object.FindObjectOfType<MyGameManager>();
			seen[i] = manager.myGameStatus;
		}
		// The loader's frame builds MainScene; its parts then see each status for a frame.
		Assert.Equal(new[] { MyGameManager.MyGameStatus.Preloading, MyGameManager.MyGameStatus.Preloading, MyGameManager.MyGameStatus.PreloadingEnd, MyGameManager.MyGameStatus.Intro }, seen);
		MyHorizontalScrollSnap carousel = Object.FindObjectOfType<MyHorizontalScrollSnap>();
		Assert.Equal(17, carousel.myContent.childCount);
		// Each carousel page should have a matching snap position.
		Assert.Equal(17, carousel.myPositions.Count);
		MyCube cube = Game.Cube;
		Assert.Equal(5, cube.mySize_Cube);
		// A size 5 cube: 44 edge cubes and 6 faces of 3x3.
		Assert.Equal(44, cube.myBigCube.myMiniCubes_Corner.Count);
		Assert.Equal(54, cube.myBigCube.myMiniCubes_Face.Count);
		Quaternion before = cube.myBigCube.transform.localRotation;
		UnityPlayer.Wait(1);
		// A turn of more than 10 degrees shows the cube rotates with no input.
		Assert.True(Quaternion.Angle(before, cube.myBigCube.transform.localRotation) > 10);
	}
}
