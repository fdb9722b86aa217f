/*
 * Renders a GameObject once from half a unit above it into a 32x32 render texture with a 24-bit
 * depth buffer. The texture is created in Awake and released in OnDestroy, so PreLoadObject only
 * works between those two calls.
 */
using UnityEngine;

public class AssetGPULoader : MonoBehaviour {

	public Camera activeCamera;
	private RenderTexture _rt;

	private void Awake() {
		_rt = new RenderTexture(32, 32, 24);
		_rt.Create();
		activeCamera.targetTexture = _rt;
	}

	private void Start() {

	}

	private void OnDestroy() {
		_rt.Release();
	}

	public void PreLoadObject(GameObject obj) {
		SnapshotObject(obj);
	}

	private void SnapshotObject(GameObject obj) {
		// will snapshot the object in the _rt so it will be ready to render
    Vector3 pos = obj.transform.position;
    // The camera sits 0.5 units above the object's pivot and LookAt turns it straight down onto
    // it.
    pos += new Vector3(0,.5f,0);
    activeCamera.transform.position = pos;

    activeCamera.transform.LookAt(obj.transform.position);
        activeCamera.targetTexture = _rt;
        activeCamera.Render();

	RenderTexture.active = _rt;
    // Clearing the target after the manual Render stops the camera from drawing into _rt on later
    // frames.
    activeCamera.targetTexture = null;
    RenderTexture.active = null;
	}
}
