/*
 * Runs a cube puzzle game. The player rotates a piece that has popped out of a big cube, then
 * pushes it back in to test whether it fits. Handlers subscribed to MyGameManager and
 * MyPlayerManager turn game-status changes into coroutine sequences, and turn input into rotations
 * or push attempts. The local myGameStatus decides which input is accepted and when myGameTimer
 * runs. myNumCorrect picks the level, which sets piece size, cube size and scramble count.
 * Coroutines wait on child movements through a counter that each completion callback decrements,
 * yielding a frame at a time until it reaches zero. Update drives the timer, light, shadows and
 * camera every frame.
 */
using System;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

using Random = UnityEngine.Random;

/// <summary>
/// Start reads the MyGameManager and MyPlayerManager singletons and subscribes to their delegates,
/// so both must be ready before this component starts.
/// </summary>
public class MyCube : Singleton<MyCube> {
	// Set in Inspector
	public Light myDirectionalLight;
	public GameObject myCameraTarget;
	public GameObject myHelpObject;
	public GameObject myPuzzlePiece;
	public GameObject myBigCubeObject;
	public GameObject myHelpDirections00, myHelpDirections0, myHelpDirections1, myHelpDirections2;
	public GameObject myTimeBonus;
	public GameObject myTimeBonus_DiamondHit;
	/// <summary>
	/// Stays false until a push succeeds in _MySequence_PopIn. While false, the directions follow
	/// the intro, and pop-out uses one fixed rotation instead of random ones.
	/// </summary>
	public bool myHelpCompleted;
	/// <summary>
	/// Local phase, separate from MyGameManager.MyGameStatus. The input handler and Update read
	/// this value, not the manager's.
	/// </summary>
	public MyGameStatus myGameStatus;
	/// <summary>
	/// Successful pushes since the last reset. _MySetLevel divides it by 5 to choose the level.
	/// </summary>
	public int myNumCorrect;
	/// <summary>
	/// Kept at piece size + 2 by _MySetLevel and MyUpdateLevel. Positions and camera distances lerp
	/// on where it sits between cubeMin and cubeMax.
	/// </summary>
	public float mySize_Cube;
	public int myComplexity;
	public float myShakeAmount;
	public MySmoothMove mySmoothMove_Parent;
	public MyPuzzlePiece myPuzzle;

	private MyGameManager myGameManager;
	private MyPlayerManager myPlayerManager;
	public MyBigCube myBigCube;

	// Properties
	public int myBallCost;
	public Vector3 myRandomNegative, myRandomRotation;
	/// <summary>
	/// Seconds of play. It advances only in Playing or Directions_Push, and is zeroed when a game
	/// starts and when the destruct sequence starts.
	/// </summary>
	public float myGameTimer;

	/// <summary>
	/// Distance the current camera glide started from. It takes the target distance once the glide
	/// ends.
	/// </summary>
	private float myCameraOldDistance;
	private float myCameraTargetDistance, myCameraActualDistance;
	/// <summary>
	/// Elapsed glide time, clamped to myCameraMoveDuration. A duration of 0 makes the camera snap
	/// straight to the target distance.
	/// </summary>
	public float myCameraMoveTime;
	public bool myCameraIsMoving;
	public float myCameraMoveDuration;

	public bool myCameraOption1;
	public bool myCameraOption2;
	public bool myCameraOption3;

	public bool myContinuousUpdatePosition;

	public float myVerticalDistanceMinimum, myVerticalDistanceMaximum;
	public float myVerticalDistancePuzzleMinimum, myVerticalDistancePuzzleMaximum;
	public float myVerticalCameraDistanceMinimum, myVerticalCameraDistanceMaximum;

	public float myHorizontalCameraDistanceMinimum, myHorizontalCameraDistanceMaximum;
	/// <summary>
	/// Cube sizes that map to lerp fraction 0 and 1. For example, size 8.5 gives (8.5-5)/7 = 0.5.
	/// Mathf.Lerp clamps the fraction, so sizes outside the range use the end values.
	/// </summary>
	private float cubeMin = 5.0f, cubeMax = 12.0f;

	//Fps
	public float deltaTime = 0.0f;
	public List<float> myTimes;
	public float myFPS, myCurrentFPS;
	public int myMinimumScore;

	public int myScreenShotCubeSize;

	/// <summary>
	/// Handle of the running _MyDestructSequence. MyReset_Destruct kills it so a pending explosion
	/// does not fire.
	/// </summary>
	CoroutineHandle myCoroutine_DestructSequence;
	public float myNumRotations;
	CoroutineHandle mySequence_PopOut_Screenshot;
	public float myDestructTime, mySpinTime, mySpinAngle;
	public Vector3 mySpinVector;

	bool myTapToContinue;
	#region Time
	public enum MyHelpState {Reset, Instructions, Rotate, Push, Ready };
	public enum MyGameStatus {NotPlaying, Popping, Intro, Playing, Directions_Start, Directions_Rotate, Directions_Push, Exploding, Screenshot, }; //Do not even think of deleting a state until you remove references in game
	#endregion

	public enum MyPosition {
		Cube_0,
		Cube_1,

		Puzzle_0,
		Puzzle_1,
		Puzzle_2,
		Puzzle_2A,
		Puzzle_2B,
		Puzzle_2C,
		Puzzle_3,
	}

	public enum MyMoveDirection {
		Clockwise,
		CounterClockwise,
		Forward,
		Backward,
		Left,
		Right
	};

	#region Delegates

	/// <summary>
	/// The smooth-move references and the back link myBigCube.myCube are assigned before the reset
	/// coroutine is started, because the reset and later sequences move the cube and the piece
	/// through them.
	/// </summary>
	private void Start() {
		myGameManager = Singleton<MyGameManager>.Instance;
		myPlayerManager = Singleton<MyPlayerManager>.Instance;

		myBigCube = myBigCubeObject.GetComponent<MyBigCube>();
		myPuzzle = myPuzzlePiece.GetComponent<MyPuzzlePiece>();

		myGameManager.myDelegate_HandleInput += Handle_MyDelegate_HandleInput;
		myGameManager.myDelegate_GameStatusChanged += Handle_MyDelegate_GameStatusChanged;
		myGameManager.myDelegate_ShouldShowDirectionsAfterIntro += Handle_MyDelegate_ShouldShowDirectionsAfterIntro;

		myPlayerManager.myPlayerDelegate_MyPlayerNames += HandleMyPlayerDelegate_MyPlayerNames;
		myPlayerManager.myPlayerDelegate_MyPlayerChanged += Handle_MyPlayerDelegate_MyPlayerChanged;
		myPlayerManager.myPlayerDelegate_MyPlayerChoice += Handle_MyPlayerDelegate_MyPlayerChoice;
		myPlayerManager.myPlayerDelegate_MyPlayerCost += HandleMyPlayerDelegate_MyPlayerCost;

		myBigCube.myCube_SmoothMove = myBigCube.GetComponent<MySmoothMove>();
		myPuzzle.mySmoothMove = myPuzzlePiece.GetComponent<MySmoothMove>();
		mySmoothMove_Parent = GetComponent<MySmoothMove>();
		myBigCube.myCube = this;

		Timing.RunCoroutine(_MyReset_Game());
	}

	List<string> HandleMyPlayerDelegate_MyPlayerNames() {
		// A new list is built on each call. The order matters, because MyCurrentPlayer indexes it
		// with myPlayerManager.myCurrentSelectedPrefab.
		List<String> names = new List<string> {"Black", "Smiley", "Checker", "Dark", "Diamond", "Rainbow", "Clouds",  "Pool", "Electric", "Lava", "Gold", "Wood", "Maze", "Plaid", "Ripple", "ZigZag", "Sci Fi"};
		return names;
	}

	/// <summary>
	/// Every player number gets the same cost.
	/// </summary>
	int HandleMyPlayerDelegate_MyPlayerCost(int playerNum) {
		return myBallCost;
	}

	GameObject Handle_MyPlayerDelegate_MyPlayerChoice(int choice) {
		// Loads the prefab from Resources on every call and instantiates it at the origin. The
		// choice argument does not change which prefab is made.
		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Ball Choice"), new Vector3(0, 0, 0), Quaternion.identity);
		return obj;
	}

	bool Handle_MyDelegate_ShouldShowDirectionsAfterIntro() {
		return !myHelpCompleted;
	}

	void Handle_MyPlayerDelegate_MyPlayerChanged(string player) {
		myBigCube.MyChangeMaterial(player);
	}

	/// <summary>
	/// Which inputs count depends on the local status. Playing allows rotations and the top-tap
	/// push. Directions_Rotate allows rotations only. Directions_Push allows only the push.
	/// Directions_Start takes any tap as "continue". Within each chain, only the first matching
	/// gesture acts.
	/// </summary>
	void Handle_MyDelegate_HandleInput(MyInput input, MyInput.MyLocation location) {
		if (myGameStatus == MyGameStatus.Playing)	{
			// Swipe control
			if (input.MyInputIs_SwipeUp(location))
				MyRotatePuzzle(MyMoveDirection.Forward);
			else if (input.MyInputIs_SwipeDown(location))
				MyRotatePuzzle(MyMoveDirection.Backward);
			else if (input.MyInputIs_SwipeLeft(location))
				MyRotatePuzzle(MyMoveDirection.Left);
			else if (input.MyInputIs_SwipeRight(location))
				MyRotatePuzzle(MyMoveDirection.Right);
			else if (input.MyInputIs_TouchUp_BottomLeft(location))
				MyRotatePuzzle(MyMoveDirection.CounterClockwise);
			else if (input.MyInputIs_TouchUp_BottomRight(location))
				MyRotatePuzzle(MyMoveDirection.Clockwise);

			// Flick control for puzzle/cube manipulation
			else if (input.MyInputIs_TouchUp_Top(location))
				Timing.RunCoroutine(_MySequence_PopIn());
		}

		if (myGameStatus == MyGameStatus.Directions_Rotate) {
			if (input.MyInputIs_SwipeUp(location))
				MyRotatePuzzle(MyMoveDirection.Forward);
			else if (input.MyInputIs_SwipeDown(location))
				MyRotatePuzzle(MyMoveDirection.Backward);
			else if (input.MyInputIs_SwipeLeft(location))
				MyRotatePuzzle(MyMoveDirection.Left);
			else if (input.MyInputIs_SwipeRight(location))
				MyRotatePuzzle(MyMoveDirection.Right);
			else if (input.MyInputIs_TouchUp_BottomLeft(location))
				MyRotatePuzzle(MyMoveDirection.CounterClockwise);
			else if (input.MyInputIs_TouchUp_BottomRight(location))
				MyRotatePuzzle(MyMoveDirection.Clockwise);
		}

		if (myGameStatus == MyGameStatus.Directions_Push)
			if (input.MyInputIs_TouchUp_Top(location)) {
				// The grid cube is hidden while the help sequence waits for the right rotation, so
				// it is shown again before the push.
				myPuzzle.myGridCube.SetActive(true);
				Timing.RunCoroutine(_MySequence_PopIn());
			}

		if (myGameStatus == MyGameStatus.Directions_Start)
			if (input.MyInputIs_TouchUp_Anywhere(location))
				myTapToContinue = true;
	}

	/// <summary>
	/// Maps the manager's status to the matching local sequence. Any other status is ignored here.
	/// </summary>
	void Handle_MyDelegate_GameStatusChanged(MyGameManager.MyGameStatus status) {
		if (status == MyGameManager.MyGameStatus.Intro)
			Timing.RunCoroutine(_MyReset_Game());
		else if (status == MyGameManager.MyGameStatus.Playing) {
			Timing.RunCoroutine(_MyStartGame(() => {}));
		}
		else if (status == MyGameManager.MyGameStatus.Directions) {
			Timing.RunCoroutine(_MyHelpSequence());
		}
	}

	#endregion Delegates

	#region Movement Functions
	/// <summary>
	/// Returns local offsets along y and z. Example with cube 5 and piece 3: puzzleInFront = 2.5 +
	/// 3 = 5.5, so Puzzle_1 sits at z -5.5. puzzleInHole = 2.5 - 1.5 = 1, so Puzzle_3 sits at z -1.
	/// Puzzle_2 and Puzzle_3 also drop by the size-scaled vertical distance.
	/// </summary>
	public Vector3 MyPositionFor(MyPosition position) {
		float verticalDistance = Mathf.Lerp(myVerticalDistanceMinimum, myVerticalDistanceMaximum, (mySize_Cube - cubeMin) / (cubeMax - cubeMin));
		float verticalDistancePuzzle = Mathf.Lerp(myVerticalDistancePuzzleMinimum, myVerticalDistancePuzzleMaximum, (mySize_Cube - cubeMin) / (cubeMax - cubeMin));
		float puzzleInFront = mySize_Cube / 2.0f + myPuzzle.mySize_PuzzlePiece;
		float puzzleInHole = mySize_Cube / 2.0f - myPuzzle.mySize_PuzzlePiece / 2;

		switch (position) {
		case MyPosition.Puzzle_0:
			return (new Vector3(0.0f, 0.0f, 0.0f));
		case MyPosition.Puzzle_1:
			return (new Vector3(0.0f, 0.0f, -puzzleInFront));
		case MyPosition.Puzzle_2:
			return (new Vector3(0.0f, -verticalDistancePuzzle, -puzzleInFront));
		case MyPosition.Puzzle_3:
			return (new Vector3(0.0f, -verticalDistancePuzzle, -puzzleInHole));

		case MyPosition.Cube_0:
			return (new Vector3(0.0f, 0.0f, 0.0f));
		case MyPosition.Cube_1:
			return (new Vector3(0.0f, verticalDistance, 0.0f));

		// Puzzle_2A, Puzzle_2B, Puzzle_2C and any other unlisted value fall through to the zero
		// vector below.
		default:
			break;
		}
		// When in doubt, place it at the world's origin.
		return Vector3.zero;
	}

	/// <summary>
	/// Turns a direction into a unit axis: Forward/Backward use x, Left/Right use y, and the two
	/// turns use z. It then starts a 0.25 s rotation of the piece. It does not check game status;
	/// callers decide when rotating is allowed.
	/// </summary>
	public void MyRotatePuzzle(MyMoveDirection myMoveDirection) {
		myGameManager.mySound.MyPlaySound(myGameManager.mySound.myAudioRotate);
		Vector3 vector = Vector3.zero;
		if (myMoveDirection == MyMoveDirection.CounterClockwise)
			vector.z = 1;
		if (myMoveDirection == MyMoveDirection.Clockwise)
			vector.z = -1;
		if (myMoveDirection == MyMoveDirection.Forward)
			vector.x = 1;
		if (myMoveDirection == MyMoveDirection.Backward)
			vector.x = -1;
		if (myMoveDirection == MyMoveDirection.Left)
			vector.y = 1;
		if (myMoveDirection == MyMoveDirection.Right)
			vector.y = -1;

		myPuzzle.mySmoothMove.MyRotate(vector, 0.25f, () => {});
	}
	#endregion

	/// <summary>
	/// Shows the directions UI, moves all four direction panels out, then brings in only the panel
	/// for this state and sets the help Animator's "State" integer. At the end the directions UI
	/// stays visible for every state except Reset.
	/// </summary>
	public void MySetHelpState(MyHelpState state) {
		myGameManager.myUI_Directions.SetActive(true);
		myHelpObject.SetActive(true);
		Animator helpObjectAnimator = myHelpObject.GetComponent<Animator>();
		MyAnimate myAnimate00 = myHelpDirections00.GetComponent<MyAnimate>();
		MyAnimate myAnimate0 = myHelpDirections0.GetComponent<MyAnimate>();
		MyAnimate myAnimate1 = myHelpDirections1.GetComponent<MyAnimate>();
		MyAnimate myAnimate2 = myHelpDirections2.GetComponent<MyAnimate>();
		myAnimate00.MyMoveOut();
		myAnimate0.MyMoveOut();
		myAnimate1.MyMoveOut();
		myAnimate2.MyMoveOut();

		if (state == MyHelpState.Reset)
			helpObjectAnimator.SetInteger("State", 0);
		if (state == MyHelpState.Instructions) {
			helpObjectAnimator.SetInteger("State", 0);
			myAnimate00.MyAnimateInOrOut(MyAnimate.MyInOrOut.In);
		}
		if (state == MyHelpState.Rotate) {
			helpObjectAnimator.SetInteger("State", 1);
			myAnimate0.MyAnimateInOrOut(MyAnimate.MyInOrOut.In);
		}
		if (state == MyHelpState.Push) {
			helpObjectAnimator.SetInteger("State", 2);
			myAnimate1.MyAnimateInOrOut(MyAnimate.MyInOrOut.In);
		}
		if (state == MyHelpState.Ready) {
			helpObjectAnimator.SetInteger("State", 0);
			myAnimate2.MyAnimateInOrOut(MyAnimate.MyInOrOut.In);
		}

		myGameManager.myUI_Directions.SetActive(state != MyHelpState.Reset);
	}

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so it yields 0 or 1 and each sign
	/// has an even chance.
	/// </summary>
	int MyRandomSign() {
		if (Random.Range(0, 2) == 0)
			return -1;
		return 1;
	}

	public Vector3 MyPuzzlePiece_RotationAmount(float angle) {
		return myBigCube.MyRandomVectorInteger_NonZero(1);
	}

	/// <summary>
	/// The light gets timer / destruct time. For example, 8 s into a 16 s countdown passes 0.5.
	/// </summary>
	void Update() {
		if (myGameStatus == MyGameStatus.Playing || myGameStatus == MyGameStatus.Directions_Push)
			myGameTimer += Time.deltaTime;

		// Screenshot mode pins the timer high, so the light fraction sits far above 1.
		if (myGameStatus == MyGameStatus.Screenshot)
			myGameTimer = 10000.0f;

		myBigCube.MySetLightColorForPercent(myGameTimer / myDestructTime);

		MyUpdateCamera();
		if (myGameManager.myShadowsAreOff)
			myDirectionalLight.shadows = LightShadows.None;
		else
			myDirectionalLight.shadows = LightShadows.Hard;
	}

	/// <summary>
	/// When set, the camera options overwrite the Inspector ranges on every frame. myCameraOption3
	/// is applied last, so its minimums win when several options are on.
	/// </summary>
	public void MyUpdateCamera() {
		if (myCameraOption1) {
			myVerticalDistanceMinimum = 2.78f;
			myVerticalCameraDistanceMinimum = -1.1f;
		}
		if (myCameraOption2) {
			myVerticalDistanceMinimum = 3.41f;
			myVerticalCameraDistanceMinimum = -0.5f;
		}
		if (myCameraOption3) {
			myHorizontalCameraDistanceMinimum = 40.0f;
			myHorizontalCameraDistanceMaximum = 96.0f;
			myVerticalDistanceMinimum = 2.55f;
			myVerticalDistancePuzzleMinimum = 2.83f;
			myVerticalCameraDistanceMinimum = 0.0f;
		}

		if (myCameraOption1 || myCameraOption2 || myCameraOption3) {
			myVerticalDistanceMaximum = 6f;
			myVerticalDistancePuzzleMaximum = 6.91f;
			myVerticalCameraDistanceMaximum = 0.0f;
		}

		// Pins the cube and piece to their in-play positions every frame, overriding any movement
		// in progress.
		if (myContinuousUpdatePosition) {
			myBigCube.transform.localPosition = MyPositionFor(MyPosition.Cube_1);
			myPuzzle.transform.localPosition = MyPositionFor(MyPosition.Puzzle_3);
		}

		Vector3 cubeVector = myBigCube.transform.position;
		Vector3 puzzleVector = myBigCube.transform.position;
		if (myPuzzlePiece != null)
			puzzleVector = myPuzzlePiece.transform.position;


		Vector3 targetPosition;
		targetPosition = Vector3.Lerp(cubeVector, puzzleVector, 0.5f);
		targetPosition.y -= mySize_Cube / 2.0f;
		targetPosition.y += myPuzzle.mySize_PuzzlePiece / 2;
		// The target takes the piece's world position here. Its y is then replaced by the
		// size-scaled vertical camera value.
		targetPosition = puzzleVector;

		targetPosition.y = Mathf.Lerp(myVerticalCameraDistanceMinimum, myVerticalCameraDistanceMaximum, (mySize_Cube - cubeMin) / (cubeMax - cubeMin));
		myCameraTarget.transform.position = targetPosition;

		// Camera distance scales with cube size. With the option3 range, size 5 gives 40 and size
		// 12 gives 96.
		myCameraTargetDistance = Mathf.Lerp(myHorizontalCameraDistanceMinimum, myHorizontalCameraDistanceMaximum, (mySize_Cube - cubeMin) / (cubeMax - cubeMin));
		// The camera glides from the old distance toward the target by elapsed/duration. For
		// example, old 40, target 96, duration 1 and 0.5 s elapsed give 68.
		if (myCameraMoveDuration > 0)
				myCameraActualDistance = Mathf.Lerp(myCameraOldDistance, myCameraTargetDistance, myCameraMoveTime / myCameraMoveDuration);
		else
			myCameraActualDistance = myCameraTargetDistance;

		myCameraIsMoving = myCameraActualDistance != myCameraTargetDistance;
		if (myCameraIsMoving) {
			myCameraMoveTime += Time.deltaTime;
			myCameraMoveTime =  Mathf.Clamp(myCameraMoveTime, 0, myCameraMoveDuration);
		} else {
			myCameraMoveTime = 0;
			myCameraOldDistance = myCameraTargetDistance;
		}

		// Sets the camera's local position at the piece's world height, pulled back along -z by
		// the current distance, and aims it at the target.
		Camera.main.gameObject.transform.localPosition = new Vector3(0, puzzleVector.y, -myCameraActualDistance);
		Camera.main.gameObject.transform.LookAt(myCameraTarget.transform);

		// The field of view is forced to 20 every frame, so the distance lerp above is what
		// changes apparent size.
		Camera.main.fieldOfView = 20.0f;	// Hack to to fake perspective shrink with fov and get around orthographic size bug
	}

	public void MyUpdateScore() {
		// The manager's score is a copy of myNumCorrect and is overwritten, not added to.
		Singleton<MyGameManager>.Instance.myScore = myNumCorrect;
		Singleton<MyGameManager>.Instance.MyUpdateScoreText();
	}

	#region Reset
	public void MyReset_Help() {
		MySetHelpState(MyHelpState.Reset);
	}

	/// <summary>
	/// Stops the cube's shake and breathe movements and cancels the pending destruct countdown, so
	/// no explosion follows.
	/// </summary>
	public void MyReset_Destruct() {
		myBigCube.MyStopAllMovements();
		Timing.KillCoroutines(myCoroutine_DestructSequence);
	}

	public void MyReset_Puzzle() {
		myPuzzle.MyDestroyPuzzle();
		myBigCube.MyDepressTheShadow(MyBigCube.MyShadowType.Reset);
	}

	public void MyReset_TimeBonus() {
		myTimeBonus.SetActive(false);
	}

	public void MyHide_TimeBonus() {
		myTimeBonus.SetActive(false);
		ParticleSystem particleSystem = myTimeBonus_DiamondHit.GetComponent<ParticleSystem>();
		particleSystem.Stop();
	}

	public void MyShow_TimeBonus(Action onComplete) {
		Timing.RunCoroutine(_MyShow_TimeBonus(() => {onComplete();}));
	}


	IEnumerator<float> _MyShow_TimeBonus(Action onComplete) {
		Singleton<MyGameManager>.Instance.mySound.MyPlaySound(Singleton<MyGameManager>.Instance.mySound.myAudioTimeBonus);
		ParticleSystem particleSystem = myTimeBonus_DiamondHit.GetComponent<ParticleSystem>();
		myTimeBonus.SetActive(true);
		// Stop then Play restarts the particle effect from its beginning, even if it is still
		// running from an earlier bonus.
		particleSystem.Stop();
		particleSystem.Play();
		// Callers wait on this 2-second pause before hiding the bonus.
		yield return Timing.WaitForSeconds(2.0f);
		onComplete();
	}

	/// <summary>
	/// The piece is built at the cube's centre, then the shadow is depressed to mark its slot.
	/// </summary>
	private void MyCreatePuzzlePiece() {
		// Create puzzle, set inital position at tips
		myPuzzle.MyCreatePuzzle();
		myPuzzlePiece.transform.localPosition = MyPositionFor(MyPosition.Puzzle_0);
		myBigCube.MyDepressTheShadow(MyBigCube.MyShadowType.Depress);
	}

	public void MyReset_Positions() {
		myBigCube.MyReset();
	}

	string MyCurrentPlayer() {
		// An index outside the names list throws ArgumentOutOfRangeException.
		return HandleMyPlayerDelegate_MyPlayerNames()[myPlayerManager.myCurrentSelectedPrefab];
	}

	/// <summary>
	/// Keep this function up-to-date with any new feature or state that must be reset.
	/// </summary>
	/// <returns>The reset game wait.</returns>
	IEnumerator<float> _MyReset_Game() {
		// Restores the local status, player material and starting piece size of 3 before the
		// resets, so _MySetLevel below compares against size 3.
		myGameStatus = MyGameStatus.Intro;
		myBigCube.myLight.SetActive(true);
		myBigCube.MyChangeMaterial(MyCurrentPlayer());
		myPuzzle.mySize_PuzzlePiece = 3;
		Singleton<MyGameManager>.Instance.mySound.Start();

		myNumCorrect = 0;
		MyUpdateScore();
		MyReset_TimeBonus();
		MyReset_Help();
		MyReset_Destruct();
		MyReset_Puzzle();
		MyReset_Positions();
		myGameTimer = 0;

		// A duration of 0 makes the camera snap to the new size during the level change.
		myCameraMoveDuration = 0.0f;

		// Set the level and recreate
		int numRoutines = 0;
		// Counter pattern: increment before starting the child, decrement in its callback, and
		// yield each frame until the counter is zero.
		numRoutines++;
		Timing.RunCoroutine(_MySetLevel(() => {
			numRoutines--;
		}));
		while (numRoutines > 0) {
			yield return 0;
		}

		myBigCube.MyCreateCube(MyCurrentPlayer());
		// From here on, size changes glide the camera over one second.
		myCameraMoveDuration = 1;

		myBigCube.MyStartPulsating();
		myBigCube.MyStartRotating();
	}

	#region iPhone Screenshots
	public void MyScreenShotForIcon1() {
		// The cube is rebuilt with the "Black" material only when its size differs, with rotations
		// zeroed first. The final rotations and the Screenshot status, which pins the timer in
		// Update, are applied every time.
		if (mySize_Cube != myScreenShotCubeSize) {
			mySize_Cube = myScreenShotCubeSize;
			transform.localRotation = Quaternion.Euler(0, 0, 0);
			myBigCube.transform.localRotation = Quaternion.Euler(0, 0, 0);
			myBigCube.MyCreateCube("Black");
		}
		myGameManager.myUI_Canvas.SetActive(false);
		myBigCube.MyStopAllMovements();
		transform.localRotation = Quaternion.Euler(-30, 0, 0);
		myBigCube.transform.localRotation = Quaternion.Euler(0, 45, 0);
		myGameStatus = MyGameStatus.Screenshot;
	}

	public void MyScreenShotForIcon2() {
		if (mySize_Cube != myScreenShotCubeSize) {
			mySize_Cube = myScreenShotCubeSize;
			transform.localRotation = Quaternion.Euler(0, 0, 0);
			myBigCube.transform.localRotation = Quaternion.Euler(0, 0, 0);
			myBigCube.MyCreateCube("Black");
		}
		myGameManager.myUI_Canvas.SetActive(false);
		myBigCube.MyStopAllMovements();
		transform.localRotation = Quaternion.Euler(0, 0, 0);
		myBigCube.transform.localRotation = Quaternion.Euler(0, 0, 0);
		myGameStatus = MyGameStatus.Screenshot;
	}
	#endregion
	#endregion

	#region Ball movements
	/// <summary>
	/// The help check is captured before myGameStatus is overwritten. An explosion during the push
	/// step restarts the help sequence; any other explosion sends the manager to Died.
	/// </summary>
	public void MyExplode() {
		myGameManager.mySound.MyPlaySound(myGameManager.mySound.myAudioExplode);

		bool wasInDirections = myGameStatus == MyGameStatus.Directions_Push;
		myGameStatus = MyGameStatus.Exploding;

		MyReset_Help();
		MyReset_Destruct();
		myPuzzle.MyDestroyPuzzleCube();
		myBigCube.MyBlowUp();

		//When you blow up, not in help, go to the Died Page
		if (wasInDirections)
			Timing.RunCoroutine(_MyHelpSequence());
		else
			myGameManager.MyChangeStatus(MyGameManager.MyGameStatus.Died);
	}

	public void MyIncreaseLevel() {
		// MyUpdateLevel clamps the result, so increasing from 12 stays at 12 and decreasing from 5
		// stays at 5.
		MyUpdateLevel(mySize_Cube + 1);
	}

	public void MyDecreaseLevel() {
		MyUpdateLevel(mySize_Cube - 1);
	}

	public void MyMinLevel() {
		MyUpdateLevel(cubeMin);
	}

	public void MyMaxLevel() {
		MyUpdateLevel(cubeMax);
	}

	/// <summary>
	/// Clamps to 5..12 and keeps the piece two smaller than the cube. For example, 13 becomes 12
	/// with a piece of 10. Camera duration 0 snaps the view, and the rebuilt cube and piece are
	/// placed straight into their in-play positions.
	/// </summary>
	public void MyUpdateLevel(float cubeSize) {
		//If too small
		if (cubeSize < cubeMin)
			cubeSize = cubeMin;

		//If too large
		if (cubeSize > cubeMax)
			cubeSize = cubeMax;

		//Update Camera Distance
		myCameraMoveDuration = 0;

		//Update Level
		myPuzzle.mySize_PuzzlePiece = cubeSize - 2;
		mySize_Cube = cubeSize;

		myBigCube.MyCreateCube(MyCurrentPlayer());
		myPuzzle.MyCreatePuzzle();
		myBigCube.transform.localPosition = MyPositionFor(MyPosition.Cube_1);
		myPuzzle.transform.localPosition = MyPositionFor(MyPosition.Puzzle_3);
	}

	#endregion
	#region My Coroutines

	/// <summary>
	/// Sets and updates the level based on the number of correct pieces.
	/// </summary>
	/// Currently, there are 6 levels, each level has:
	/// Puzzle Size: 3, 4, 5, 6, 7, 8
	/// Complexity: 1, 1, 1, 2, 2, 2
	/// Number of Rotations: 1, 1, 2, 2, 3 ,3
	/// <returns>The level wait.</returns>
	/// <param name="onComplete">On complete.</param>
	IEnumerator<float> _MySetLevel(Action onComplete) {
		// Level = min(correct / 5, 5). For example, 12 correct gives level 2: piece 5, cube 7,
		// complexity 1, two rotations.
		int levelIncrement = 5; //Number of puzzle maps before you gain a level
		int puzzleSize = 3;
		float oldPuzzleSize = myPuzzle.mySize_PuzzlePiece;
		int maxLevel = 5;
		int level = Mathf.Min(myNumCorrect / levelIncrement, maxLevel);
		if (level == 0) {
			puzzleSize = 3;
			myComplexity = 1;
			myDestructTime = 16.0f;
			myNumRotations = 1;
		}
		if (level == 1) {
			puzzleSize = 4;
			myComplexity = 1;
			myDestructTime = 16.0f;
			myNumRotations = 1;
		}
		if (level == 2) {
			puzzleSize = 5;
			myComplexity = 1;
			myDestructTime = 14.0f;
			myNumRotations = 2;
		}
		if (level == 3) {
			puzzleSize = 6;
			myComplexity = 2;
			myDestructTime = 14.0f;
			myNumRotations = 2;
		}
		if (level == 4) {
			puzzleSize = 7;
			myComplexity = 2;
			myDestructTime = 12.0f;
			myNumRotations = 3;
		}
		if (level == 5) {
			puzzleSize = 8;
			myComplexity = 2;
			myDestructTime = 12.0f;
			myNumRotations = 3;
		}

		// After the level branch, myDestructTime is set to 16, so the destruct sequence counts
		// down 16 seconds at every level.
		myDestructTime = 16.0f;
		myPuzzle.mySize_PuzzlePiece = puzzleSize;
		mySize_Cube = puzzleSize + 2;

		// If we are constructing a new puzzle, display in front for a bit to show what it is
		if (oldPuzzleSize != puzzleSize) {
			yield return Timing.WaitForSeconds(myCameraMoveDuration);
			myGameManager.mySound.MyPlaySound(myGameManager.mySound.myAudioExpand);
			myBigCube.MyCreateCube(MyCurrentPlayer());

			int numRoutines = 0;
			numRoutines++;
			myBigCube.MyQuickPulsate(() => {
				numRoutines--;
			});
			while (numRoutines > 0) {
				yield return 0;
			}
		}

		onComplete();
	}

	/// <summary>
	/// Resets the round, sets the level, then pops the piece out. When the pop-out finishes, the
	/// local status follows the manager's status, and the destruct countdown starts only in
	/// Playing.
	/// </summary>
	public IEnumerator<float> _MyStartGame(Action onComplete) {
		MyReset_Destruct();
		MyReset_Puzzle();
		MyReset_Positions();
		MyReset_TimeBonus();
		myGameTimer = 0;

		int numRoutines = 0;
		// Zoom into puzzle
		numRoutines++;
		Timing.RunCoroutine(_MySetLevel(() => {
			numRoutines--;
		}));

		while (numRoutines > 0) {
			yield return 0;
		}


		Timing.RunCoroutine(_MySequence_PopOut(() => {
			if (myGameManager.myGameStatus == MyGameManager.MyGameStatus.Directions)
				myGameStatus = MyGameStatus.Directions_Rotate;

			if (myGameManager.myGameStatus == MyGameManager.MyGameStatus.Playing) {
				myGameStatus = MyGameStatus.Playing;
				myCoroutine_DestructSequence = Timing.RunCoroutine(_MyDestructSequence());
			}

			onComplete();
		}));
	}

	/// <summary>
	/// Any earlier run is killed first, so this sequence runs one instance at a time.
	/// </summary>
	public void MySequencePopOut_Screenshot() {
		if (mySequence_PopOut_Screenshot != null)
			Timing.KillCoroutines(mySequence_PopOut_Screenshot);

		mySequence_PopOut_Screenshot = Timing.RunCoroutine(_MySequence_PopOut_Screenshot());
	}

	/// <summary>
	/// Runs a full level set and pop-out, snaps the cube and piece back to the centre over zero
	/// time, then hides the piece.
	/// </summary>
	IEnumerator<float> _MySequence_PopOut_Screenshot() {
		myPuzzlePiece.SetActive(true);
		MyReset_Destruct();
		MyReset_Puzzle();
		MyReset_Positions();
		MyReset_TimeBonus();
		myGameTimer = 0;

		int numRoutines = 0;
		// Zoom into puzzle
		numRoutines++;
		Timing.RunCoroutine(_MySetLevel(() => {
			numRoutines--;
		}));

		while (numRoutines > 0) {
			yield return 0;
		}

		numRoutines++;
		Timing.RunCoroutine(_MySequence_PopOut(() => {
			numRoutines--;
		}));

		while (numRoutines > 0) {
			yield return 0;
		}


		// Set Position of Puzzle and Cube properly
		numRoutines++;
		myBigCube.myCube_SmoothMove.MyMove(MyPositionFor(MyPosition.Cube_0), 0.0f, () => {
			numRoutines--;
		});

		while (numRoutines > 0) {
			yield return 0;
		}

		numRoutines++;
		myPuzzle.mySmoothMove.MyMove(MyPositionFor(MyPosition.Puzzle_0), 0.0f, () => {
			numRoutines--;
		});

		while (numRoutines > 0) {
			yield return 0;
		}

		myPuzzlePiece.SetActive(false);
	}

	IEnumerator<float> _MySequence_PopOut(Action onComplete) {
		// Popping accepts no input, so nothing can act during the animation.
		myGameStatus = MyGameStatus.Popping;

		float time = 0.5f;
		MyReset_Puzzle();

		int numRoutines = 0;
		// Separate counter for the rotation steps, so each step finishes before the next one
		// starts.
		int numRotations = 0;
		numRoutines++;
		myBigCube.MySpin(() => {
			numRoutines--;
		});

		while (numRoutines > 0) {
			yield return 0;
		}



		MyCreatePuzzlePiece();
		myGameManager.mySound.MyPlaySound(myGameManager.mySound.myAudioPopOut);
		myBigCube.MyBump(() => {});
		numRoutines++;
		// After the cube spins and the piece is created at the centre, the piece slides out in
		// front of the cube over 0.5 s.
		myPuzzle.mySmoothMove.MyMove(MyPositionFor(MyPosition.Puzzle_1), time, () => {
			numRoutines--;
		});

		while (numRoutines > 0) {
			yield return 0;
		}

		// Until help is completed, the field is set to 1 and the rotation below is fixed. The next
		// _MySetLevel restores the level's count.
		if (!myHelpCompleted)
			myNumRotations = 1;

		//Rotations during Puzzle_1 to Puzzle_2
		for (int rotationNum = 1; rotationNum <= myNumRotations; rotationNum++) {
			// Splits the path from Puzzle_1 to Puzzle_2 into equal steps. With 2 rotations, step 1
			// ends halfway and step 2 at Puzzle_2, each lasting 0.25 s.
			Vector3 puzzlePosition = (MyPositionFor(MyPosition.Puzzle_2) - MyPositionFor(MyPosition.Puzzle_1)) * rotationNum / myNumRotations + MyPositionFor(MyPosition.Puzzle_1);
			Vector3 rotation = myBigCube.MyRandomVectorInteger_NonZero(1);
			if (!myHelpCompleted)
				rotation = new Vector3(1, 0, 2);

			numRotations++;
			myPuzzle.mySmoothMove.MyMoveAndRotate(puzzlePosition, rotation, time / myNumRotations, () => {
				numRotations--;
			});

			while (numRotations > 0) {
				yield return 0;
			}
		}


		numRoutines++;
		// The cube rises to Cube_1 first, and then the piece slides into the hole position
		// Puzzle_3.
		myBigCube.myCube_SmoothMove.MyMove(MyPositionFor(MyPosition.Cube_1), time, () => {
			numRoutines--;
		});

		while (numRoutines > 0) {
			yield return 0;
		}


		numRoutines++;
		myPuzzle.mySmoothMove.MyMove(MyPositionFor(MyPosition.Puzzle_3), time, () => {
			numRoutines--;
		});


		while (numRoutines > 0) {
			yield return 0;
		}

		onComplete();
	}

	IEnumerator<float> _MySequence_PopIn() {
		myGameManager.mySound.MyPlaySound(myGameManager.mySound.myAudioPopIn_Start);
		// Timer value is captured before MyReset_Destruct, which cancels the countdown. The fit is
		// checked before any movement, so the animation cannot change the result.
		float timeCompleted = myGameTimer;
		MyReset_Destruct();
		myGameStatus = MyGameStatus.Popping;
		bool match = myPuzzle.MyCheckIfPuzzlePieceWillFit();
		bool dontIncreaseScore = false;

		// In the directions, a push shows the Ready panel and never raises the score.
		if (myGameManager.myGameStatus == MyGameManager.MyGameStatus.Directions) {
			MySetHelpState(MyHelpState.Ready);
			dontIncreaseScore = true;
		}

		float time = 0.375f;
		int numRoutines = 0;

		numRoutines++;
		myPuzzle.mySmoothMove.MyMove(MyPositionFor(MyPosition.Puzzle_2), time, () => {
			numRoutines--;
		});

		while (numRoutines > 0) {
			yield return 0;
		}


		// The piece moves back to Puzzle_1 while the cube drops to Cube_0, and both are awaited
		// together.
		numRoutines++;
		myPuzzle.mySmoothMove.MyMove(MyPositionFor(MyPosition.Puzzle_1), time, () => {
			numRoutines--;
		});

		numRoutines++;
		myBigCube.myCube_SmoothMove.MyMove(MyPositionFor(MyPosition.Cube_0), time, () => {
			numRoutines--;
		});

		while (numRoutines > 0) {
			yield return 0;
		}

		if (!match) {
			myBigCube.MyDepressTheShadow(MyBigCube.MyShadowType.Color);
		}

		// The slide to the centre is not awaited; the match handling below runs during it.
		myPuzzle.mySmoothMove.MyMove(MyPositionFor(MyPosition.Puzzle_0), time, () => {});


		if (match) {
			myHelpCompleted = true;
			myGameManager.mySound.MyPlaySound(myGameManager.mySound.myAudioPopIn_End);
			numRoutines++;
			myBigCube.MyAnimatePushCubesBackIn(time, () => {
				numRoutines--;
			});

			while (numRoutines > 0) {
				yield return 0;
			}

			if (!dontIncreaseScore)
				++myNumCorrect;

			MyUpdateScore();
			myBigCube.MyQuickPulsate(() => {});

			if (myGameManager.myGameStatus == MyGameManager.MyGameStatus.Directions)
				myGameManager.MyChangeStatus(MyGameManager.MyGameStatus.Playing);
			else {
				// A diamond is earned only when the push comes within 3 seconds of play. 2.4 s
				// earns one; 3.0 s does not.
				if (timeCompleted < 3) {
					numRoutines++;
					MyShow_TimeBonus(() => {
						numRoutines--;
					});

					while (numRoutines > 0) {
						yield return 0;
					}

					++myGameManager.myDiamondsCollected;
					MyUpdateScore();
				}

				MyHide_TimeBonus();
				// After a non-directions match, the next round starts at once.
				Timing.RunCoroutine(_MyStartGame(() => {}));
			}
		} else {
			// A mismatch waits a quarter second, then explodes.
			yield return Timing.WaitForSeconds(0.25f);
			MyExplode();
		}

		MyReset_Help();
	}

	/// <summary>
	/// Splits the destruct time into three equal parts: calm, shaking, then breathing, then
	/// explode. With 16 s, shaking starts at about 5.33 s and breathing at about 10.67 s.
	/// </summary>
	IEnumerator<float> _MyDestructSequence() {
		myGameTimer = 0;

		yield return Timing.WaitForSeconds(myDestructTime / 3.0f);
		myBigCube.MyStartShaking();

		yield return Timing.WaitForSeconds(myDestructTime / 3.0f);
		myBigCube.MyStopShaking();
		myBigCube.MyStartBreathe(myDestructTime / 3.0f, 0.75f, false);

		yield return Timing.WaitForSeconds(myDestructTime / 3.0f);
		MyExplode();
	}

	/// <summary>
	/// Forces the "Black" material and clears myHelpCompleted, then shows the instructions until
	/// the input handler sets myTapToContinue on a tap.
	/// </summary>
	IEnumerator<float> _MyHelpSequence() {
		MySetHelpState(MyHelpState.Reset);
		myGameStatus = MyGameStatus.Directions_Start;
		myGameTimer = 0;

		myBigCube.MyChangeMaterial("Black");
		myHelpCompleted = false;
		MySetHelpState(MyHelpState.Instructions);

		myTapToContinue = false;
		while (!myTapToContinue)	{
			yield return 0;
		}


		MySetHelpState(MyHelpState.Reset);
		int numRoutines = 0;
		numRoutines++;
		Timing.RunCoroutine(_MyStartGame(() => {
			numRoutines--;
		}));

		while (numRoutines > 0) {
			yield return 0;
		}

		//Pop out
		MySetHelpState(MyHelpState.Rotate);
		// The grid cube is hidden, and the fit check is polled once per frame until the player's
		// rotations make the piece fit.
		myPuzzle.myGridCube.SetActive(false);
		bool match = false;
		while (!match) {

			match = myPuzzle.MyCheckIfPuzzlePieceWillFit();
			yield return 0;
		}

		MySetHelpState(MyHelpState.Push);

		// Directions_Push keeps the timer running and arms the destruct countdown. A slow push
		// explodes, and MyExplode then restarts this sequence.
		myGameStatus = MyGameStatus.Directions_Push;
		myCoroutine_DestructSequence = Timing.RunCoroutine(_MyDestructSequence());


	}

	#endregion
}
