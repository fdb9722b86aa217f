/*
 * Builds a two-pixel texture from the bottom and top colours and assigns it to the quad's
 * material, refreshing it about every tenth of a second. Start must run before the first Update,
 * since it creates the texture and fetches the material.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyGradientBackground : MonoBehaviour {
	public float myChangeBGHue;
	public float myChangeBGSat;
	public float myChangeBGBright;

	public float myChangeFGHue;
	public float myChangeFGSat;
	public float myChangeFGBright;

	public float myChangeColorRate;

	public bool myChangeColorsFlipped;
	public bool myStaticColors;

	Texture2D myTexture;
	public Material myFloatingBackgroundMaterial;

	public Color myTopColor;
	public Color myBottomColor;

	public Gradient myGradient;
	[Range(0, 1)] public float myHue = 0;

	public GameObject myQuad;

	int myColorCounterInt = 0;
	float myColorChangeTime = 0;

	public List<Color> myColors;
	bool myColorIsChanging;

	public Animator myAnimator;

	void MyChangeColor() {
	}
		
	void Update() {
		// The timer drops back to zero after 0.1 s, so the texture is rebuilt on the first frame
		// and on the first frame after each reset.
		if (myColorChangeTime == 0f) {
			MyUpdateBackgroundColor();
		}
		myColorChangeTime += Time.deltaTime;
		if (myColorChangeTime >= 0.1f) {
			myColorChangeTime = 0f;
		}
	}

	void Start () {
		myFloatingBackgroundMaterial = myQuad.GetComponent<Renderer>().material;

		myAnimator = GetComponent<Animator>();

		myTexture = new Texture2D(2, 1);
	}

	public void MyUpdateBackgroundColor() {
		myTexture.SetPixel(0, 1, myBottomColor);
		myTexture.SetPixel(1, 1, myTopColor);
		myTexture.filterMode = FilterMode.Bilinear;
		myTexture.wrapMode = TextureWrapMode.Clamp;
		myTexture.Apply();
		myFloatingBackgroundMaterial.mainTexture = myTexture;
	}

}
