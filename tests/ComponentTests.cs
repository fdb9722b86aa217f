/*
 * xUnit checks of the game's components: each test sets up a scene through Game.StartScene's
 * callback, moves time on with UnityPlayer.Frame or UnityPlayer.Wait, then asserts on positions,
 * colours, textures, counts or text. Small helpers build the repeated pieces: a UI element at a
 * fixed rest point, a tagged main camera, a vertex helper for a quad and a two-point mesh child.
 * The expected numbers rest on 60 frames a second and a 1080 by 1920 screen, as the frame-rate
 * test's text shows.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using D = MyAnimate.MyDirection;

public class ComponentTests {
	/// <summary>
	/// Passes only when the distance is strictly below the tolerance.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) {
		Assert.True(Vector3.Distance(expected, actual) < tolerance, "was " + actual.x + " " + actual.y + " " + actual.z);
	}

	/// <summary>
	/// A Text element resting at (10, 20, 0), the point every animation assert measures from.
	/// </summary>
	static MyAnimate Element(Transform parent, D direction) {
		MyAnimate element = new GameObject("Element", typeof(RectTransform), typeof(Text)).AddComponent<MyAnimate>();
		element.transform.SetParent(parent, false);
		element.transform.localPosition = new Vector3(10, 20, 0);
		element.myDirection = direction;
		return element;
	}

	[Fact]
	public void J12_MyAnimateSlidesInFromItsEdgeAndMovesOutHidden() {
		MyAnimate help = null;
		Game.StartScene(() => help = Element(null, D.Top));
		// From the top it starts 500 above rest, at (10, 520, 0); tolerance 5 allows early motion,
		// and after two seconds it must be at rest.
		help.MyAnimateInOrOut(MyAnimate.MyInOrOut.In);
		Near(new Vector3(10, 520, 0), help.transform.localPosition, 5);
		UnityPlayer.Wait(2);
		Near(new Vector3(10, 20, 0), help.transform.localPosition, 0.01f);
		// Checked without waiting: moving out is immediate and deactivates the element.
		help.MyMoveOut();
		Near(new Vector3(10, 520, 0), help.transform.localPosition);
		Assert.False(help.gameObject.activeSelf);
	}

	[Fact]
	public void J12_MyAnimationsMovesEachEdgeElementItsOwnEdgesWay() {
		MyAnimations edges = null;
		MyAnimate[] elements = new MyAnimate[4];
		Vector3 rest = new Vector3(10, 20, 0);
		// Slot order is top, bottom, left, right; each slot hides 500 units past its own edge.
		Vector3[] off = { new Vector3(0, 500, 0), new Vector3(0, -500, 0), new Vector3(-500, 0, 0), new Vector3(500, 0, 0) };
		Game.StartScene(() => {
			edges = new GameObject("Edges", typeof(RectTransform)).AddComponent<MyAnimations>();
			// Each element's own direction is the opposite of its slot's: the slot must rule.
			edges.myTop = (elements[0] = Element(edges.transform, D.Bottom)).gameObject;
			edges.myBottom = (elements[1] = Element(edges.transform, D.Top)).gameObject;
			edges.myLeft = (elements[2] = Element(edges.transform, D.Right)).gameObject;
			edges.myRight = (elements[3] = Element(edges.transform, D.Left)).gameObject;
		});
		System.Action<float, float, bool> all = (offset, tolerance, active) => {
			for (int i = 0; i < 4; i++) {
				Near(rest + off[i] * offset, elements[i].transform.localPosition, tolerance);
				Assert.Equal(active, elements[i].gameObject.activeSelf);
			}
		};
		edges.MyMoveOut();
		all(1, 1e-3f, false);
		edges.MyAnimateIn();
		all(1, 5, true);
		UnityPlayer.Wait(2);
		all(0, 0.01f, true);
		// Checked at once, so animating out is expected to finish and deactivate within the call.
		edges.MyAnimateOut();
		all(1, 1e-3f, false);
		edges.MyAnimateInOrOut_Left(MyAnimate.MyInOrOut.In, false);
		Near(rest + off[2], elements[2].transform.localPosition, 5);
		Assert.True(elements[2].gameObject.activeSelf && !elements[0].gameObject.activeSelf && !elements[3].gameObject.activeSelf);
		UnityPlayer.Wait(2);
		Near(rest, elements[2].transform.localPosition, 0.01f);
	}

	[Fact]
	public void J13_GradientBackgroundPutsTwoColourTextureOnQuadsOwnMaterial() {
		Color top = new Color(0.1f, 0.2f, 0.9f), bottom = new Color(0.8f, 0.3f, 0.1f);
		Material shared = new Material(Shader.Find("Standard"));
		Renderer quad = null;
		Game.StartScene(() => {
			quad = new GameObject("Quad", typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<Renderer>();
			quad.sharedMaterial = shared;
			MyGradientBackground background = quad.gameObject.AddComponent<MyGradientBackground>();
			background.myQuad = quad.gameObject;
			(background.myTopColor, background.myBottomColor) = (top, bottom);
		});
		UnityPlayer.Frame();
		// The renderer must get its own material; the shared one stays without a texture.
		Assert.NotSame(shared, quad.sharedMaterial);
		Assert.Null(shared.mainTexture);
		Texture2D texture = Assert.IsType<Texture2D>(quad.sharedMaterial.mainTexture);
		Assert.Equal((2, 1), (texture.width, texture.height));
		// Bottom colour at x 0, top at x 1; clamped wrapping keeps bilinear sampling at the edges
		// from blending in the opposite colour.
		Assert.Equal((bottom, top), (texture.GetPixel(0, 0), texture.GetPixel(1, 0)));
		Assert.Equal((FilterMode.Bilinear, TextureWrapMode.Clamp), (texture.filterMode, texture.wrapMode));
	}

	static void MainCamera() {
		// Camera.main looks for this tag; the offset and tilt make any error along the forward
		// axis show.
		GameObject camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
		camera.transform.position = new Vector3(1, 2, -3);
		camera.transform.rotation = Quaternion.Euler(10, 20, 0);
	}

	[Fact]
	public void J14_FloatingBackgroundFitsViewAndItsPlatformsDriftDownAndRespawn() {
		MyFloatingBackground floating = null;
		Game.StartScene(() => {
			MainCamera();
			floating = new GameObject("Floating").AddComponent<MyFloatingBackground>();
			floating.myFloatingBackground = new GameObject("Backdrop");
			floating.myFactor = 1.5f;
		});
		UnityPlayer.Frame();
		Transform backdrop = floating.myFloatingBackground.transform;
		Near(Camera.main.transform.position + Camera.main.transform.forward * 500, backdrop.position, 0.01f);
		// With the default 60° view: 1.5 × tan 30° × 500 ≈ 433.0 high, times 1080 / 1920 ≈ 243.6
		// wide.
		float height = 1.5f * Mathf.Tan(30 * Mathf.Deg2Rad) * 500;
		Near(new Vector3(height * 1080 / 1920f, height, 1), backdrop.localScale, 0.01f);
		floating.MyCreateFloatingPlatforms();
		Assert.Equal(10, floating.transform.childCount);
		Transform[] platforms = Enumerable.Range(0, 10).Select(floating.transform.GetChild).ToArray();
		Assert.All(platforms, p => Assert.Equal(LayerMask.NameToLayer("Floating Background"), p.GetChild(0).gameObject.layer));
		UnityPlayer.Frame();
		int respawns = 0;
		// 21 s of frames: each platform must fall 0.1 / 60 a frame, or reappear at y 1 once it
		// would pass -1; 2 units at 0.1 a second take 20 s, so all ten respawn at least once.
		for (int frame = 0; frame < 21 * 60; frame++) {
			float[] drifted = platforms.Select(p => p.localPosition.y - 0.1f / 60).ToArray();
			UnityPlayer.Frame();
			for (int i = 0; i < 10; i++)
				if (drifted[i] < -1 && platforms[i].localPosition.y == 1)
					respawns++;
				else
					Assert.Equal(drifted[i], platforms[i].localPosition.y, 1e-4);
		}
		Assert.True(respawns >= 10);
	}

	[Fact]
	public void J15_LitBackgroundFillsViewAt100AndPlacesLights() {
		MyLitBackground lit = null;
		Game.StartScene(() => {
			MainCamera();
			lit = new GameObject("Lit Background").AddComponent<MyLitBackground>();
			lit.myBG = new GameObject("Backdrop");
			lit.myTopLight = new GameObject("Top").AddComponent<Light>();
			lit.myBottomLight = new GameObject("Bottom").AddComponent<Light>();
		});
		UnityPlayer.Frame();
		Near(Camera.main.transform.position + Camera.main.transform.forward * 100, lit.myBG.transform.position, 0.01f);
		// 2 tan(30°) 100 = 115.47 high, times 1080/1920 = 64.95 wide, both rounded up.
		Near(new Vector3(65, 116, 1), lit.myBG.transform.localScale);
		// The lights' y of ±58 is half the rounded height 116, and their z of 50 half the distance
		// 100.
		Assert.Equal((400f, 400f), (lit.myTopLight.range, lit.myBottomLight.range));
		Near(new Vector3(0, 58, 50), lit.myTopLight.transform.localPosition);
		Near(new Vector3(0, -58, 50), lit.myBottomLight.transform.localPosition);
	}

	/// <summary>
	/// A 20 by 10 quad of four grey vertices, bottom left, bottom right, top right, top left, in
	/// two triangles; returns each vertex colour after the font's gradient.
	/// </summary>
	static Color32[] Colors(MyGradientFont font, MyGradientFont.Type type) {
		VertexHelper helper = new VertexHelper();
		for (int i = 0; i < 4; i++)
			helper.AddVert(new Vector3(i == 1 || i == 2 ? 20 : 0, i < 2 ? 0 : 10), new Color32(128, 128, 128, 255), Vector2.zero);
		helper.AddTriangle(0, 1, 2);
		helper.AddTriangle(2, 3, 0);
		font.GradientType = type;
		font.ModifyMesh(helper);
		UIVertex vertex = new UIVertex();
		return Enumerable.Range(0, 4).Select(i => { helper.PopulateUIVertex(ref vertex, i); return vertex.color; }).ToArray();
	}

	[Fact]
	public void J16_GradientFontColoursFromEndToStartAlongChosenAxis() {
		MyGradientFont font = null;
		Game.StartScene(() => font = new GameObject("Title", typeof(RectTransform), typeof(Text)).AddComponent<MyGradientFont>());
		Color32 black = new Color32(0, 0, 0, 255), white = new Color32(255, 255, 255, 255);
		// Corners: bottom left, bottom right, top right, top left.
		Assert.Equal(new[] { black, black, white, white }, Colors(font, MyGradientFont.Type.Vertical));
		// Vertical goes from black at the bottom to white at the top, horizontal from black at
		// left to white at right; no grey may remain.
		Assert.Equal(new[] { black, white, white, black }, Colors(font, MyGradientFont.Type.Horizontal));
	}

	[Fact]
	public void J17_FpsShowsRateAndResolution() {
		MyFPS fps = null;
		Game.StartScene(() => {
			fps = new GameObject("FPS").AddComponent<MyFPS>();
			fps.myTextFPS = new GameObject("FPS Text", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		});
		UnityPlayer.Wait(2);
		// The rate with one decimal, then the screen size and refresh rate.
		Assert.Equal("(60.0 fps) 1080 x 1920 @ 60Hz", fps.myTextFPS.text);
	}

	/// <summary>
	/// A child at the given local position with mesh points (0, 0, 0) and (0, 1, 0) and these
	/// materials in order.
	/// </summary>
	static GameObject MeshChild(Transform parent, Vector3 position, params Material[] materials) {
		GameObject child = new GameObject("Part", typeof(MeshFilter), typeof(MeshRenderer));
		child.transform.SetParent(parent, false);
		child.transform.localPosition = position;
		child.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up } };
		child.GetComponent<Renderer>().sharedMaterials = materials;
		return child;
	}

	[Fact]
	public void J18_MeshCombineMergesSingleMaterialChildrenPerMaterialName() {
		Material a = new Material(Shader.Find("Standard")) { name = "A" }, b = new Material(a) { name = "B" };
		GameObject parent = null, a1 = null, a2 = null, ab = null;
		Game.StartScene(() => {
			parent = new GameObject("Combiner", typeof(MyMeshCombine));
			parent.transform.position = new Vector3(5, 0, 0);
			parent.transform.rotation = Quaternion.Euler(0, 90, 0);
			a1 = MeshChild(parent.transform, new Vector3(1, 0, 0), a);
			a2 = MeshChild(parent.transform, new Vector3(0, 0, 2), a);
			ab = MeshChild(parent.transform, new Vector3(0, 3, 0), a, b);
		});
		UnityPlayer.Frame();
		MeshFilter[] combined = parent.GetComponentsInChildren<MeshFilter>().Where(f => f.name == "Combined mesh").ToArray();
		Assert.Equal(new[] { "A", "B" }, combined.Select(f => f.GetComponent<Renderer>().sharedMaterial.name).OrderBy(n => n));
		Vector3[] vertices = combined.First(f => f.GetComponent<Renderer>().sharedMaterial.name == "A").sharedMesh.vertices;
		// Parent-local space: though the parent sits at (5, 0, 0) turned 90°, a1 yields (1, 0, 0)
		// and (1, 1, 0), then a2 (0, 0, 2) and (0, 1, 2).
		Vector3[] expected = { new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 0, 2), new Vector3(0, 1, 2) };
		Assert.Equal(4, vertices.Length);
		Assert.All(Enumerable.Range(0, 4), i => Near(expected[i], vertices[i]));
		// Single-material children lose their renderers; ab, with two materials, keeps its own.
		Assert.True(a1.GetComponent<MeshRenderer>() == null && a2.GetComponent<MeshRenderer>() == null && ab.GetComponent<MeshRenderer>() != null);
	}

	[Fact]
	public void J19_GpuLoaderRendersObjectOnceFromAboveIntoSmallTarget() {
		Camera camera = null;
		AssetGPULoader loader = null;
		Game.StartScene(() => {
			camera = new GameObject("Camera").AddComponent<Camera>();
			loader = new GameObject("Loader").AddComponent<AssetGPULoader>();
			loader.activeCamera = camera;
		});
		// The 32 by 32 target with 24 depth bits must exist as soon as the scene starts.
		RenderTexture target = camera.targetTexture;
		Assert.Equal((32, 32, 24), (target.width, target.height, target.depth));
		GameObject asset = new GameObject("Asset");
		asset.transform.position = new Vector3(3, 1, 2);
		loader.PreLoadObject(asset);
		// Preloading puts the camera 0.5 above the asset looking straight down, renders once, then
		// clears the target and RenderTexture.active.
		Near(new Vector3(3, 1.5f, 2), camera.transform.position);
		Assert.True(Vector3.Angle(Vector3.down, camera.transform.forward) < 0.1f);
		Assert.True(camera.renderCount == 1 && camera.targetTexture == null && RenderTexture.active == null);
	}

	/// <summary>
	/// A null wait takes one frame per yield.
	/// </summary>
	static IEnumerator Pause(object wait, int times) {
		for (int i = 0; i < times; i++)
			yield return wait;
	}

	[Fact]
	public void J20_ParallelGroupCountsRunningCoroutines() {
		Game.StartScene(() => new GameObject("Parallel", typeof(MyParallelSupport)));
		MyRunInfo run = Pause(null, 3).MyParallelCoroutine("ComponentTests.J20");
		// The same group name returns the same run info, counting both coroutines.
		Assert.Same(run, Pause(new WaitForSeconds(0.5f), 1).MyParallelCoroutine("ComponentTests.J20"));
		Assert.Equal(2, run.count);
		// At 0.25 s the three-frame pause is done but the 0.5 s wait is not; by 0.75 s both have
		// ended.
		UnityPlayer.Wait(0.25f);
		Assert.Equal(1, run.count);
		UnityPlayer.Wait(0.5f);
		Assert.Equal(0, run.count);
	}

	[Fact]
	public void J21_ShakeSwingsAroundStartThenRestsAndReportsOnce() {
		MyShake shake = null;
		int ended = 0;
		Vector3 start = new Vector3(1, 2, 3), amount = new Vector3(0.5f, 0, 0.2f);
		Game.StartScene(() => {
			shake = new GameObject("Shaker").AddComponent<MyShake>();
			shake.transform.localPosition = start;
			shake.myShakeEnded = () => ended++;
		});
		// Two cycles in 1.2 s: a quarter cycle is 0.15 s.
		shake.MyShakeObject(amount, 1.2f, 2);
		// The first quarter cycle peaks at start + amount.
		UnityPlayer.Wait(0.15f);
		Near(start + amount, shake.transform.localPosition);
		// A shake started mid-shake is expected to be ignored: at 0.45 s, three quarters in, the
		// first shake reaches start − amount.
		shake.MyShakeObject(new Vector3(3, 3, 3), 10, 1);
		UnityPlayer.Wait(0.3f);
		Near(start - amount, shake.transform.localPosition);
		// At 1.25 s the 1.2 s shake is over, the object is at rest and the end is reported once;
		// half a second later still once.
		UnityPlayer.Wait(0.8f);
		Assert.True(shake.transform.localPosition == start && ended == 1);
		UnityPlayer.Wait(0.5f);
		Assert.True(shake.transform.localPosition == start && ended == 1);
	}

	[Fact]
	public void J22_GravityDropWaitsThenFallsFasterAndSpinsIfAsked() {
		MyGravityDrop spin = null, still = null;
		Game.StartScene(() => {
			spin = new GameObject("Spin").AddComponent<MyGravityDrop>();
			still = new GameObject("Still").AddComponent<MyGravityDrop>();
			spin.transform.position = still.transform.position = new Vector3(0, 10, 0);
		});
		spin.MyShouldDropAfterTime(0.5f, true);
		still.MyShouldDropAfterTime(0.5f, false);
		float lastFall = 0;
		// At 60 frames a second the 0.5 s wait covers frames 1 to 30, with no fall or turn; after
		// that each fall must beat the last, though frames 31 and 32 may still show none.
		for (int frame = 1; frame <= 60; frame++) {
			UnityPlayer.Frame();
			float y = spin.transform.position.y;
			spin.MyUpdate();
			still.MyUpdate();
			// y is read after the frame, so fall is what MyUpdate alone moved.
			float fall = y - spin.transform.position.y;
			if (frame <= 30)
				Assert.True(fall == 0 && spin.transform.rotation == Quaternion.identity, "frame " + frame);
			else
				Assert.True(fall > lastFall || (frame <= 32 && fall == 0), "frame " + frame);
			lastFall = fall;
		}
		Assert.True(Quaternion.Angle(Quaternion.identity, spin.transform.rotation) > 5);
		Assert.True(still.transform.position.y < 10 && still.transform.rotation == Quaternion.identity);
	}

	[Fact]
	public void J23_PulsateBreathesTextScaleAndAlphaTogether() {
		Text text = null;
		Game.StartScene(() => {
			text = new GameObject("Pulse", typeof(RectTransform), typeof(Text), typeof(MyPulsate)).GetComponent<Text>();
			text.color = new Color(0.2f, 0.4f, 0.6f, 0.3f);
		});
		float smallest = 2, largest = 0;
		// Over 3 s the scale must swing from about 1 to 1.2 with alpha (scale − 1) / 0.2,
		// transparent at 1 and opaque at 1.2; red stays 0.2.
		for (int frame = 0; frame < 180; frame++) {
			UnityPlayer.Frame();
			float scale = text.transform.localScale.x;
			Assert.True(Mathf.Abs(text.color.a - (scale - 1) / 0.2f) < 1e-3f && text.color.r == 0.2f, "frame " + frame);
			smallest = Mathf.Min(smallest, scale);
			largest = Mathf.Max(largest, scale);
		}
		Assert.True(smallest < 1.01f && largest > 1.19f, smallest + " to " + largest);
	}

	[Fact]
	public void J24_BallTurnsRpmTimesSixDegreesASecondAboutUp() {
		MyBall spinning = null, still = null;
		Game.StartScene(() => {
			spinning = new GameObject("Spinning").AddComponent<MyBall>();
			still = new GameObject("Still").AddComponent<MyBall>();
			spinning.myShouldRotate = true;
			// 10 rpm is 60° a second, so one second turns the ball 60° about up; the one without
			// myShouldRotate stays put.
			spinning.rpm = still.rpm = 10;
		});
		UnityPlayer.Wait(1);
		Assert.True(Quaternion.Angle(Quaternion.Euler(0, 60, 0), spinning.transform.rotation) < 0.5f);
		Assert.True(still.transform.rotation == Quaternion.identity);
	}

	[Fact]
	public void J25_ManagerInstanceIsMadeOnceOrFoundInScene() {
		Game.StartScene(() => { });
		// Empty scene: the first Instance call makes one and later calls return it; with one
		// already placed, that one is returned and none is added.
		MyManager made = MyManager.Instance;
		Assert.Same(made, MyManager.Instance);
		Assert.Single(Object.FindObjectsOfType<MyManager>());
		Game.StartScene(() => new GameObject("Held", typeof(MyManager)));
		Assert.Same(Object.FindObjectOfType<MyManager>(), MyManager.Instance);
		Assert.Single(Object.FindObjectsOfType<MyManager>());
	}

	static string[] Ids(MyAppSpecific app) {
		return new[] { app.myGameName, app.myAppNumber, app.myUnityProjectID, app.myLeaderboard, app.myAdmobBannerID, app.myAdmobInterstitialID };
	}

	[Fact]
	public void J26_AppIdentifiersAreSetByAwakeOnly() {
		MyAppSpecific app = null;
		string[] beforeAwake = null;
		Game.StartScene(() => {
			app = new GameObject("App").AddComponent<MyAppSpecific>();
			// Read inside set-up right after AddComponent, where the ids are expected null; after
			// set-up all six must be non-empty.
			beforeAwake = Ids(app);
		});
		Assert.All(beforeAwake, Assert.Null);
		Assert.All(Ids(app), id => Assert.False(string.IsNullOrEmpty(id)));
	}
}
