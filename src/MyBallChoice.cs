/*
 * One entry in a ball chooser. While the game is in Intro, it scales itself each frame by its
 * horizontal distance from world x 0 and shows the lock when the player manager reports the ball
 * locked. MyChangeBall replaces the shown model with a new prefab instance under myContainer. It
 * then paints every material slot with the material myBigCube.MyMaterial returns for the given
 * name. Awake adds a MyBall spinner at 10 rpm to the container.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyBallChoice : MonoBehaviour
{
	public GameObject myContainer;
	public GameObject myBall;
	public GameObject myLock;
	public GameObject myBlock;
	public int myBallNum;
	public Text myTextCost;
	public Text myTextDescription;
	public bool myChoiceIsFocused;

	private MyGameManager myGameManager;
	private MyPlayerManager myPlayerManager;
	public float myDistanceFromZero;
	private float myCurrentScale;

	private Vector3 myVelocity;

	private void Awake()
	{
		myChoiceIsFocused = false;
		myGameManager = Singleton<MyGameManager>.Instance;
		myPlayerManager = Singleton<MyPlayerManager>.Instance;



		MyBall myScriptMyBall = myContainer.AddComponent<MyBall>();
		myScriptMyBall.myShouldRotate = true;
		myScriptMyBall.rpm = 10;
	}

	private void Update()
	{
		if (myGameManager.myGameStatus == MyGameManager.MyGameStatus.Intro)
		{
			myDistanceFromZero = Mathf.Abs(transform.position.x);
			float kDistToStartScaling = 30;

			float myScaleMin = 0.8f;
			float myScaleMax = 1.2f;

			// Example: a distance of 30 or less gives 1.2, 45 gives 1.0, and 60 or more gives 0.8.
			float myNewScale = Mathf.Lerp(myScaleMax, myScaleMin,
				Mathf.Clamp((myDistanceFromZero - kDistToStartScaling) / kDistToStartScaling, 0, 1));

		// With a smooth time of zero, the scale in effect reaches its target every frame.
		transform.localScale = Vector3.SmoothDamp(transform.localScale, 
				new Vector3(myNewScale, myNewScale, myNewScale),
				ref myVelocity, 0.0f  );

		bool isUnlocked = myPlayerManager.MyBallIsUnlocked(myBallNum);

			myLock.SetActive(!isUnlocked);
		}
	}

	public void MyChangeBall(string newBall)
	{
		if (myBall)
		{
			Destroy(myBall);
		}

		// The prefab is always the same; newBall only chooses the material.
		myBall = (GameObject)Instantiate(Resources.Load("Prefabs/Cube - Corner"), new Vector3(0, 0, 0), Quaternion.identity);
		myBall.layer = LayerMask.NameToLayer("UI");
		myBall.transform.SetParent(myContainer.transform, false);
		myBall.transform.localScale = Vector3.one * 0.5f;
		myBall.transform.localPosition = new Vector3(0, 0, 0);

		Renderer rendererBallComponent = myBall.gameObject.GetComponent<Renderer>();

		// The materials array is edited and then assigned back, because changing the returned
		// array by itself does not update the renderer.
		Material[] myMaterials = rendererBallComponent.materials;
		Material myNewMaterial = Singleton<MyCube>.Instance.myBigCube.MyMaterial(newBall);
		for (int lcv = 0; lcv < myMaterials.Length; lcv++)
		{
			myMaterials[lcv] = myNewMaterial;
		}
		rendererBallComponent.materials = myMaterials;

	}
}
