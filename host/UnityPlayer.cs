// The start: does the Unity player's part and no more. It registers the placeholder prefabs and art,
// builds the two scenes as the editor would have wired them, runs frames, turns a finger's taps and
// swipes into touches, and tells what the screen shows. Every rule of the game stays in src/.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Every method acts on whatever scene the engine loop holds. Setup must run first, because
/// SceneManager.LoadScene looks up the scene builders that Setup registers.
/// </summary>
public static class UnityPlayer {
	/// <summary>
	/// One frame of game time: Frame advances Time.time by exactly this much, and Wait counts in
	/// these steps.
	/// </summary>
	public const float FrameTime = 1 / 60f;
	static readonly string[] skinImages = { "Smiley", "Checker", "Dark", "Diamond", "Rainbow", "Clouds", "Pool", "Electric", "Lava", "Gold", "Wood", "Maze", "Plaid", "Ripple", "ZigZag", "Sci Fi" };

	// A portrait phone: touches, not the editor's mouse.
	public static void Setup() {
		// With these sizes the screen's half-extents are 540 by 960, which OnScreen and the button
		// coordinates in Show rely on.
		Screen.width = 1080;
		Screen.height = 1920;
		Application.isEditor = false;
		// Each maker runs on the first Resources.Load of its path with the engine's asset depth
		// raised, so the prefab it builds belongs to no scene and only its clones wake and get
		// updates. Corner cubes carry six material slots; face and puzzle cubes carry one.
		Resources.Register("Prefabs/Cube - Corner", () => MakeCube("Cube - Corner", 6, false));
		Resources.Register("Prefabs/Cube - Face", () => MakeCube("Cube - Face", 1, false));
		Resources.Register("Prefabs/Cube - Puzzle", () => MakeCube("Cube - Puzzle", 1, true));
		Resources.Register("Prefabs/Ball Choice", MakeBallChoice);
		Resources.Register("Prefabs/Floating Platform", () => {
			GameObject platform = new GameObject("Floating Platform");
			Child(new GameObject("Mesh", typeof(MeshFilter), typeof(MeshRenderer)), platform);
			return platform;
		});
		// Missing art: a blank texture named after each skin.
		foreach (string name in skinImages)
			Resources.Register("Player Images/" + name, () => new Texture2D(1, 1) { name = name });
		// The loader scene is a single object carrying MySceneLoader.
		SceneManager.RegisterScene("Loader", () => new GameObject("Scene Loader", typeof(MySceneLoader)));
		SceneManager.RegisterScene("MainScene", BuildMainScene);
	}

	/// <summary>
	/// Every cube gets a rigidbody and materialSlots new Standard materials; the slot count and the
	/// collider are all that tell the three kinds apart.
	/// </summary>
	static GameObject MakeCube(string name, int materialSlots, bool hasCollider) {
		GameObject cube = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer), typeof(Rigidbody));
		Material[] materials = new Material[materialSlots];
		for (int i = 0; i < materialSlots; i++)
			materials[i] = new Material(Shader.Find("Standard"));
		cube.GetComponent<Renderer>().sharedMaterials = materials;
		// Only the puzzle cubes have colliders: the piece's shadow rays count any collider they hit.
		if (hasCollider)
			cube.AddComponent<BoxCollider>();
		return cube;
	}

	/// <summary>
	/// One carousel page, screen-wide and 500 high, with the MyBallChoice fields wired to its
	/// children: the lock, the block, the description 200 above the centre and the cost 200 below
	/// it.
	/// </summary>
	static GameObject MakeBallChoice() {
		Image page = UI<Image>("Ball Choice", null, 0, 0, Screen.width, 500);
		MyBallChoice choice = page.gameObject.AddComponent<MyBallChoice>();
		choice.myContainer = Child(new GameObject("Container"), page.gameObject);
		choice.myLock = UI<Image>("Lock", page.gameObject, 0, -60, 120, 120).gameObject;
		choice.myBlock = UI<Image>("Block", page.gameObject, 0, 0, 300, 300).gameObject;
		choice.myTextDescription = UI<Text>("Description", page.gameObject, 0, 200, 600, 80);
		choice.myTextCost = UI<Text>("Cost", page.gameObject, 0, -200, 300, 80);
		return page.gameObject;
	}

	/// <summary>
	/// Parents without keeping the world position, so the local values set before or after stay as
	/// given; returning the child lets calls chain.
	/// </summary>
	static GameObject Child(GameObject child, GameObject parent) {
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	// A UI element centred at (x, y) from its parent's centre, w by h pixels.
	static T UI<T>(string name, GameObject parent, float x, float y, float w, float h) where T : Component {
		GameObject element = new GameObject(name, typeof(RectTransform), typeof(T));
		if (parent != null)
			Child(element, parent);
		element.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
		element.transform.localPosition = new Vector3(x, y, 0);
		return element.GetComponent<T>();
	}

	/// <summary>
	/// The image is tagged MyUI and carries the Button. Show lists it by its object name, such as
	/// "Play Button", while the Label child shows the bare name.
	/// </summary>
	static Button MakeButton(string name, GameObject canvas, float x, float y, float w, float h) {
		Image image = UI<Image>(name + " Button", canvas, x, y, w, h);
		image.tag = "MyUI";
		UI<Text>("Label", image.gameObject, 0, 0, w, h).text = name;
		return image.gameObject.AddComponent<Button>();
	}

	/// <summary>
	/// A child object named for the sound, holding its own AudioSource; this name is what Show
	/// prints when the source is heard.
	/// </summary>
	static AudioSource Sound(string name, GameObject parent) {
		return Child(new GameObject(name, typeof(AudioSource)), parent).GetComponent<AudioSource>();
	}

	/// <summary>
	/// Runs inside the engine's scene load, so no Awake fires until the whole scene exists and
	/// every field set below is in place.
	/// </summary>
	static void BuildMainScene() {
		new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
		Light light = new GameObject("Directional Light", typeof(Light)).GetComponent<Light>();
		light.transform.rotation = Quaternion.Euler(50, -30, 0);
		new GameObject("EventSystem", typeof(EventSystem));

		// The canvas sits at the world origin, so each UI position here is an offset from the
		// screen centre; Show adds 540 and 960 to turn it into pixels from the bottom left.
		GameObject canvas = UI<RectTransform>("Canvas", null, 0, 0, Screen.width, Screen.height).gameObject;
		Text score = UI<Text>("Score", canvas, 0, 860, 300, 100);
		Text diamonds = UI<Text>("Diamonds", canvas, -400, 860, 200, 100);
		ScrollRect carousel = UI<ScrollRect>("Carousel", canvas, 0, -250, Screen.width, 500);
		// The content is the carousel's own size. MyPlayerManager later parents the choice pages
		// under it, and the scroll snap is given the same content.
		carousel.content = UI<RectTransform>("Content", carousel.gameObject, 0, 0, Screen.width, 500);
		MyHorizontalScrollSnap scrollSnap = carousel.gameObject.AddComponent<MyHorizontalScrollSnap>();
		scrollSnap.myContent = carousel.content;
		Button play = MakeButton("Play", canvas, 0, -640, 400, 140);
		Button unlock = MakeButton("Unlock", canvas, 0, -820, 400, 120);
		Button soundOnOff = MakeButton("Sound", canvas, 440, 860, 140, 140);
		GameObject directions = UI<RectTransform>("Directions", canvas, 0, 0, Screen.width, Screen.height).gameObject;
		string[] helpTexts = { "Tap to continue", "Swipe, or tap the bottom corners, to turn the piece until it fits the holes", "Tap the top half to push the piece in", "Ready!" };
		MyAnimate[] help = new MyAnimate[helpTexts.Length];
		for (int i = 0; i < helpTexts.Length; i++) {
			// The four lines stack downward from y 600 in steps of 100 (600, 500, 400, 300), and
			// each gets the MyAnimate.MyDirection value whose number is its index.
			Text text = UI<Text>("Help " + i, directions, 0, 600 - i * 100, 1000, 100);
			text.text = helpTexts[i];
			help[i] = text.gameObject.AddComponent<MyAnimate>();
			help[i].myDirection = (MyAnimate.MyDirection)i;
		}
		Text timeBonus = UI<Text>("Time Bonus", canvas, 0, 500, 600, 120);
		timeBonus.text = "Time Bonus!";

		GameObject manager = new GameObject("Game Manager");
		MyGameManager gameManager = manager.AddComponent<MyGameManager>();
		gameManager.myInput = manager.AddComponent<MyInput>();
		// Input and sound live on the manager's own object, and every sound source becomes a child
		// of it.
		MySound sound = gameManager.mySound = manager.AddComponent<MySound>();
		sound.myAudioButton = Sound("Button", manager);
		sound.myAudioGlitch = Sound("Glitch", manager);
		sound.myAudioSpin = Sound("Spin", manager);
		sound.myAudioPopIn_Start = Sound("Pop In Start", manager);
		sound.myAudioPopIn_End = Sound("Pop In End", manager);
		sound.myAudioPopOut = Sound("Pop Out", manager);
		sound.myAudioRotate = Sound("Rotate", manager);
		sound.myAudioExplode = Sound("Explode", manager);
		sound.myAudioPulsate = Sound("Pulsate", manager);
		sound.myAudioTimeBonus = Sound("Time Bonus", manager);
		sound.myAudioExpand = Sound("Expand", manager);
		sound.myButtonSoundOnOff = soundOnOff;
		sound.mySpriteOff = new Sprite { name = "Sound Off" };
		gameManager.myUI_Canvas = canvas;
		gameManager.myUI_Directions = directions;
		gameManager.myTextScore = score;
		gameManager.myTextDiamonds = diamonds;
		// Play goes to the game manager and Sound to MySound; Unlock is wired further down, once
		// the player manager exists.
		play.onClick.AddListener(gameManager.MyButtonAction_Play);
		soundOnOff.onClick.AddListener(sound.MyButtonAction_Sound);

		MyPlayerManager playerManager = new GameObject("Player Manager").AddComponent<MyPlayerManager>();
		playerManager.myScrollSnap = scrollSnap;
		unlock.onClick.AddListener(playerManager.MyButtonAction_Unlock);

		// The big cube, puzzle piece, camera target, help object and diamond-hit effect are all
		// children of one Cube object, and the big cube holds one empty parent for each group of
		// mini cubes.
		GameObject cubeObject = new GameObject("Cube", typeof(MySmoothMove));
		MyCube cube = cubeObject.AddComponent<MyCube>();
		cube.myBigCubeObject = Child(new GameObject("Big Cube", typeof(MyBigCube), typeof(MyBall), typeof(MySmoothMove)), cubeObject);
		cube.myBigCubeObject.GetComponent<MyBall>().rpm = 5;
		MyBigCube bigCube = cube.myBigCubeObject.GetComponent<MyBigCube>();
		bigCube.myLight = Child(new GameObject("Light", typeof(MeshFilter), typeof(MeshRenderer), typeof(MySmoothMove)), cube.myBigCubeObject);
		bigCube.myLight.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard"));
		bigCube.myCubes_Corner = Child(new GameObject("Corner Cubes"), cube.myBigCubeObject);
		bigCube.myCubes_Front = Child(new GameObject("Front Cubes"), cube.myBigCubeObject);
		bigCube.myCubes_Back = Child(new GameObject("Back Cubes"), cube.myBigCubeObject);
		bigCube.myCubes_Top = Child(new GameObject("Top Cubes"), cube.myBigCubeObject);
		bigCube.myCubes_Bottom = Child(new GameObject("Bottom Cubes"), cube.myBigCubeObject);
		bigCube.myCubes_Left = Child(new GameObject("Left Cubes"), cube.myBigCubeObject);
		bigCube.myCubes_Right = Child(new GameObject("Right Cubes"), cube.myBigCubeObject);
		bigCube.myEmission = 1.5f;
		cube.myPuzzlePiece = Child(new GameObject("Puzzle Piece", typeof(MyPuzzlePiece), typeof(MySmoothMove)), cubeObject);
		cube.myPuzzlePiece.GetComponent<MyPuzzlePiece>().myGridCube = Child(new GameObject("Grid Cube", typeof(MeshFilter), typeof(MeshRenderer)), cube.myPuzzlePiece);
		cube.myCameraTarget = Child(new GameObject("Camera Target"), cubeObject);
		cube.myHelpObject = Child(new GameObject("Help", typeof(Animator)), cubeObject);
		cube.myTimeBonus_DiamondHit = Child(new GameObject("Diamond Hit", typeof(ParticleSystem)), cubeObject);
		cube.myTimeBonus = timeBonus.gameObject;
		cube.myDirectionalLight = light;
		// The help texts go in order to the fields named 00, 0, 1 and 2, so the first line, "Tap
		// to continue", is myHelpDirections00.
		cube.myHelpDirections00 = help[0].gameObject;
		cube.myHelpDirections0 = help[1].gameObject;
		cube.myHelpDirections1 = help[2].gameObject;
		cube.myHelpDirections2 = help[3].gameObject;
		cube.mySize_Cube = 5;
		cube.myBallCost = 5;
		cube.myCameraOption3 = true;
		cube.myDestructTime = 16;
		cube.myScreenShotCubeSize = 7;
	}

	/// <summary>
	/// One pass of the engine loop: Start, Update, coroutines and LateUpdate, then destruction and
	/// any pending scene load.
	/// </summary>
	public static void Frame() {
		EngineLoop.RunFrame(FrameTime);
	}

	/// <summary>
	/// The count is rounded: 0.5 s gives 30 frames, 0.01 s gives 1 (0.6 rounds up), 0.008 s gives
	/// 0, and a negative time runs none.
	/// </summary>
	public static void Wait(float seconds) {
		for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime); i++)
			Frame();
	}

	/// <summary>
	/// A touch lasts exactly one frame: it is set, one frame reads it, and it is cleared so later
	/// frames see no finger.
	/// </summary>
	static void Touch(TouchPhase phase, Vector2 position) {
		Input.SetTouches(new Touch { position = position, phase = phase });
		Frame();
		Input.SetTouches();
	}

	// X and Y are pixels, (0, 0) at the bottom left, as Unity's.
	public static void Tap(float x, float y) {
		// Two frames in all, with the finger rising where it landed.
		Touch(TouchPhase.Began, new Vector2(x, y));
		Touch(TouchPhase.Ended, new Vector2(x, y));
	}

	public static void Swipe(float x1, float y1, float x2, float y2) {
		Vector2 from = new Vector2(x1, y1), to = new Vector2(x2, y2);
		Touch(TouchPhase.Began, from);
		// Five Moved touches fall at 1/6 to 5/6 of the way, so a swipe takes seven frames; from 0
		// 0 to 600 0, the finger passes x 100, 200, 300, 400 and 500.
		for (int i = 1; i < 6; i++)
			Touch(TouchPhase.Moved, Vector2.Lerp(from, to, i / 6f));
		Touch(TouchPhase.Ended, to);
	}

	/// <summary>
	/// The find calls see only active objects. In the loader scene neither the manager nor the cube
	/// exists yet, so the answer is "loading".
	/// </summary>
	public static string Show() {
		StringBuilder screen = new StringBuilder();
		MyGameManager gameManager = Object.FindObjectOfType<MyGameManager>();
		MyCube cube = Object.FindObjectOfType<MyCube>();
		if (gameManager == null || cube == null)
			return "loading";
		screen.AppendLine("status: " + gameManager.myGameStatus + " (cube: " + cube.myGameStatus + ")");
		// A text is listed only when it is active, enabled and not empty, with its world position
		// strictly inside the screen rectangle.
		foreach (Text text in Object.FindObjectsOfType<Text>())
			if (text.isActiveAndEnabled && text.text != "" && OnScreen(text.transform.position))
				screen.AppendLine("text " + text.name + ": " + text.text);
		// The skin is read from the first corner mini cube's material: its texture's name, or
		// "plain" and its colour when it has no texture. Nothing is printed while there are no
		// corner mini cubes.
		Material skin = cube.myBigCube.myMiniCubes_Corner.Count > 0 ? cube.myBigCube.myMiniCubes_Corner[0].GetComponent<Renderer>().sharedMaterial : null;
		if (skin != null)
			screen.AppendLine("skin on the big cube: " + (skin.mainTexture != null ? skin.mainTexture.name : "plain " + skin.color));
		MyPuzzlePiece piece = cube.myPuzzle;
		screen.AppendLine("cube size " + cube.mySize_Cube + ", piece size " + piece.mySize_PuzzlePiece);
		// Rows print top first, with y running from the piece size less one down to 0; the holes
		// are on the left and the piece's current silhouette from MyCreateShadow is on the right.
		if (piece.myOriginalShadow != null) {
			List<List<int>> silhouette = piece.MyCreateShadow();
			screen.AppendLine("holes   | piece   (fits now: " + (piece.MyCheckIfPuzzlePieceWillFit() ? "yes" : "no") + ")");
			for (int y = (int)piece.mySize_PuzzlePiece - 1; y >= 0; y--)
				screen.AppendLine(Row(piece, piece.myOriginalShadow, y) + " | " + Row(piece, silhouette, y));
		}
		screen.Append("sounds:");
		// Clearing after listing makes each Show report only the sounds heard since the previous
		// Show.
		foreach (AudioSource source in AudioSource.heard)
			screen.Append(" " + source.name);
		AudioSource.heard.Clear();
		screen.AppendLine();
		foreach (Button button in Object.FindObjectsOfType<Button>()) {
			Vector3 position = button.transform.position;
			// World positions are offsets from the screen centre, so the Play button at (0, -640)
			// prints as 540 320, in the same pixels that Tap takes.
			screen.AppendLine("button " + button.name + " at " + (int)(position.x + Screen.width / 2) + " " + (int)(position.y + Screen.height / 2));
		}
		return screen.ToString();
	}

	/// <summary>
	/// The halves are integer, 540 and 960, and a point exactly on the edge counts as off screen.
	/// </summary>
	static bool OnScreen(Vector3 position) {
		return Mathf.Abs(position.x) < Screen.width / 2 && Mathf.Abs(position.y) < Screen.height / 2;
	}

	/// <summary>
	/// One row of a grid, left to right: "#" where MyGetInt gives 1 and "." for anything else.
	/// </summary>
	static string Row(MyPuzzlePiece piece, List<List<int>> grid, int y) {
		string row = "";
		for (int x = 0; x < piece.mySize_PuzzlePiece; x++)
			row += piece.MyGetInt(x, y, grid) == 1 ? "#" : ".";
		return row;
	}
}
