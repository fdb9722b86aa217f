/*
 * Builds and animates a puzzle cube made of mini cube GameObjects, and spreads a player's texture
 * or color across its faces. MyCreateCube destroys the old pieces and builds edge and corner
 * pieces with MyMakeCorners. Face pieces are built either there or by MyMakeFaces, and
 * MyChangeMaterial then textures everything; each piece goes into myMiniCubes_All and into the
 * corner or side lists that other methods iterate. Breathe, shake, bump, pulsate, spin, expand and
 * push-back animations hand work to each piece's MySmoothMove or MyMiniCube, and Timing coroutines
 * count down finished pieces before firing one completion callback. MyDepressTheShadow finds the
 * face nearest in world z, reads how it is turned, and compares the puzzle's original and current
 * shadows cell by cell. MyReset stops all motion and restores positions, shadow state and light
 * color.
 */
using System;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

public class MyBigCube : MonoBehaviour
{
    /// <summary>
    /// Edge and corner pieces: every piece MyMakeCorners builds with at least two grid coordinates
    /// on the outer boundary.
    /// </summary>
    public List<GameObject> myMiniCubes_Corner;

    /// <summary>
    /// Each side list holds only the non-corner face pieces of that side; they are filled together
    /// with myMiniCubes_Face by MyMakeCorners or MyMakeFace.
    /// </summary>
    public List<GameObject> myMiniCubes_Front;
    public List<GameObject> myMiniCubes_Back;
    public List<GameObject> myMiniCubes_Top;
    public List<GameObject> myMiniCubes_Bottom;
    public List<GameObject> myMiniCubes_Right;
    public List<GameObject> myMiniCubes_Left;
    /// <summary>
    /// All non-corner face pieces across the six sides; bump and pulsate act only on these.
    /// </summary>
    public List<GameObject> myMiniCubes_Face;

    /// <summary>
    /// Every piece built, corner or face; MyCreateCube destroys these and clears the list before
    /// rebuilding.
    /// </summary>
    public List<GameObject> myMiniCubes_All;

    /// <summary>
    /// Scaled from the cube size and recolored by MySetLightColorForPercent.
    /// </summary>
    public GameObject myLight;

    /// <summary>
    /// Parent transforms that MyMakeCorners and MyMakeFace attach pieces to, one for corners and
    /// one per side.
    /// </summary>
    public GameObject myCubes_Corner;

    public GameObject myCubes_Front;
    public GameObject myCubes_Back;
    public GameObject myCubes_Top;
    public GameObject myCubes_Bottom;
    public GameObject myCubes_Left;
    public GameObject myCubes_Right;

    public GameObject myPlane_Front;
    public GameObject myPlane_Back;
    public GameObject myPlane_Top;
    public GameObject myPlane_Bottom;
    public GameObject myPlane_Left;
    public GameObject myPlane_Right;

    /// <summary>
    /// One material per texture tile, size*size in all, looked up row-major as y*size+x by
    /// MyMaterialForOffset; pieces showing the same tile share one instance.
    /// </summary>
    public List<Material> myMaterials;

    /// <summary>
    /// When true, face positions are built as full cubes by MyMakeCorners and textured on every
    /// material slot like corners; when false, MyMakeFaces adds single panels instead.
    /// </summary>
    public bool myFaceSameAsCorner;

    /// <summary>
    /// Drives the whole-cube rotation in _MySpinRoutine and is stopped by MyStopAllMovements.
    /// </summary>
    public MySmoothMove myCube_SmoothMove;

    public MyCube myCube;

    /// <summary>
    /// Returns false when the camera lies on the side the object's forward axis points toward
    /// (positive dot product), and true otherwise, including when the camera is exactly side-on.
    /// </summary>
    private bool MyIsFacingCamera(GameObject thisObject)
    {
        float dot;
        dot = Vector3.Dot(thisObject.transform.forward, Camera.main.transform.position - thisObject.transform.position);
        if (dot > 0)
            return false;
        return true;
    }
    
    public void MyBlowUp()
    {
        // Stops every piece's smooth-move motion before impulses are applied to the rigidbodies.
        MyStopShaking();

        foreach (var cube in myMiniCubes_All)
        {
            float upwardsForce = 30f;
            // Force ranges from 75 to 125. A radius of 0 makes AddExplosionForce apply regardless
            // of distance, and the upwards modifier of 30 tilts the push upward.
            float explosionForce = UnityEngine.Random.Range(0.75f, 1.25f) * 100;

            Vector3 torque = MyRandomVectorFloat(2);
            // Each piece gets its own explosion point within 0.5 per axis of the cube's local
            // position, so pieces scatter unevenly.
            Vector3 explosionPoint = transform.localPosition + MyRandomVectorFloat(0.5f);

            Rigidbody rigi = cube.GetComponent<Rigidbody>();
            rigi.AddExplosionForce(explosionForce, explosionPoint, 0, upwardsForce);
            rigi.AddTorque(torque);
        }


        // The same scatter is applied to the puzzle's own cubes, each of which needs a Rigidbody
        // for the calls below.
        foreach (var miniCube in myCube.myPuzzle.myCubes)
        {
            float upwardsForce = 30f;
            float explosionForce = UnityEngine.Random.Range(0.75f, 1.25f) * 100;

            Vector3 torque = MyRandomVectorFloat(2);
            Vector3 explosionPoint = transform.localPosition + MyRandomVectorFloat(0.5f);

            Rigidbody rigi = miniCube.GetComponent<Rigidbody>();
            rigi.AddExplosionForce(explosionForce, explosionPoint, 0, upwardsForce);
            rigi.AddTorque(torque);
        }
    }
    
    /// <summary>
    /// Int Random.Range excludes its maximum, hence range + 1, so range 2 gives -2..2 inclusive.
    /// With nonZero the draw repeats until it is not 0, so range 2 yields one of -2, -1, 1, 2.
    /// </summary>
    private int MyRandomNumber(int range, bool nonZero)
    {
        if (nonZero)
        {
            int num = 0;
            while (num == 0)
            {
                num = UnityEngine.Random.Range(-range, range + 1);
            }
            return num;
        }
        else return UnityEngine.Random.Range(-range, range + 1);
    }

    /// <summary>
    /// Yields a vector with one randomly chosen axis set to zero and the other two non-zero. With
    /// range at 2, the first remaining axis in x, y, z order falls in -4..4 and the second in
    /// -2..2; num 1, for example, gives (±1..4, 0, ±1..2).
    /// </summary>
    public Vector3 MyRandomVectorInteger2_NonZero(int range)
    {
        range = 2;
        Vector3 vector = Vector3.zero;
        int num = UnityEngine.Random.Range(0, 3);
        if (num == 0)
        {
            vector = new Vector3(0, MyRandomNumber(range * 2, true), MyRandomNumber(range, true));
        }
        if (num == 1)
        {
            vector = new Vector3(MyRandomNumber(range * 2, true), 0, MyRandomNumber(range, true));
        }
        if (num == 2)
        {
            vector = new Vector3(MyRandomNumber(range * 2, true), MyRandomNumber(range, true), 0);
        }
        return vector;
    }
    
    /// <summary>
    /// Redraws all three components until at least one is non-zero; each lies in -range..range, so
    /// range 1 gives one of the 26 non-zero unit-grid directions.
    /// </summary>
    public Vector3 MyRandomVectorInteger_NonZero(int range)
    {
        Vector3 vector = Vector3.zero;
        while (vector == Vector3.zero)
        {
            vector = new Vector3(MyRandomNumber(range, false), MyRandomNumber(range, false), MyRandomNumber(range, false));
        }
        return vector;
    }

    /// <summary>
    /// Float Random.Range includes both ends, so each component lies in [-range, range].
    /// </summary>
    Vector3 MyRandomVectorFloat(float range)
    {
        return new Vector3(UnityEngine.Random.Range(-range, range), UnityEngine.Random.Range(-range, range), UnityEngine.Random.Range(-range, range));
    }
    
    /// <summary>
    /// Runs the whole-cube rotation and the face bump at the same time. Each completion callback
    /// decrements numRoutines, and the routine yields once per frame until both have reported
    /// before calling onComplete.
    /// </summary>
    IEnumerator<float> _MySpinRoutine(Action onComplete)
    {
        Singleton<MyGameManager>.Instance.mySound.MyPlaySound(Singleton<MyGameManager>.Instance.mySound.myAudioSpin);
        float time = 0.75f;
        int numRoutines = 2;
        // Components are each -1, 0 or 1 and never all zero.
        Vector3 spinVector = MyRandomVectorInteger_NonZero(1);


        //spin to destination
        myCube_SmoothMove.MyRotate(
                spinVector,
            time,
            () =>
            {
                numRoutines--;
            });

        MyBump(() =>
        {
            numRoutines--;
        });

        // wait for routines
        while (numRoutines > 0)
        {
            yield return 0f;
        }

        onComplete();
    }

    /// <summary>
    /// Handle of the latest pulsate coroutine; the repeating and quick variants both store here so
    /// MyStopPulsating can kill whichever is running.
    /// </summary>
    private CoroutineHandle myCoroutine_BumpThenPulsate;
    private CoroutineHandle myCoroutine_Pulsating;

    /// <summary>
    /// Also clears MyBall's rotate flag and resets the main camera's local rotation, returning cube
    /// and view to their start pose.
    /// </summary>
    public void MyResetCubePosition()
    {
        GetComponent<MyBall>().myShouldRotate = false;
        transform.localPosition = myCube.MyPositionFor(MyCube.MyPosition.Cube_0);
        Camera.main.transform.localRotation = Quaternion.identity;

        foreach (var cube in myMiniCubes_All)
        {
            MyMiniCube miniCube = cube.GetComponent<MyMiniCube>();
            // Motion is stopped and physics velocities zeroed before the stored location and
            // rotation are written back, which undoes both animation and any MyBlowUp scatter.
            miniCube.mySmoothMove.MyStopAllMotion();
            miniCube.MyResetPosition();
            cube.GetComponent<Rigidbody>().velocity = Vector3.zero;
            cube.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            cube.transform.localPosition = miniCube.myLocation;
            cube.transform.localRotation = miniCube.myRotation;
        }

        // Light scale is cube size minus 2.05; size 4 gives 1.95 per axis, the same value
        // MyCreateCube sets.
        var faceLengthRatio = 2.05f;
        var cubeSize = myCube.mySize_Cube;
        myLight.transform.localScale = Vector3.one * (cubeSize - faceLengthRatio);
    }

    /// <summary>
    /// Each piece moves outward from the cube center along its rest direction by a random distance
    /// between half of magnitude and magnitude. With pingPong it oscillates between rest and that
    /// point; otherwise it moves there once and stays.
    /// </summary>
    public void MyStartBreathe(float duration, float magnitude, bool pingPong)
    {
        foreach (var cube in myMiniCubes_All)
        {
            MyMiniCube miniCube = cube.GetComponent<MyMiniCube>();
            float rand = UnityEngine.Random.Range(magnitude * 0.5f, magnitude);
            // Scaling by 0.1 leaves the normalized direction unchanged; a piece at the exact
            // center would get a zero offset.
            var dir = (Vector3.Normalize(miniCube.myLocation * 0.1f)) * rand;
            Vector3 destination = miniCube.myLocation + dir;
            if (pingPong)
                miniCube.mySmoothMove.MyPingPongLocation(miniCube.myLocation, destination, duration, () =>
                {

                });
            else
                miniCube.mySmoothMove.MyMove(destination, duration, () =>
                {

                });
        }
        float faceLengthRatio = 2.05f;

        float cubeSize = myCube.mySize_Cube;

        // The light grows by 1 over the same duration, one way even when pieces ping-pong; size 4
        // takes it from 1.95 to 2.95.
        myLight.GetComponent<MySmoothMove>().MyScale((cubeSize - faceLengthRatio + 1) * Vector3.one, duration, () =>
        {

        });
    }

    public void MyStopBreathe()
    {
        foreach (var cube in myMiniCubes_All)
        {
            MyMiniCube miniCube = cube.GetComponent<MyMiniCube>();
            miniCube.mySmoothMove.MyStopAllMotion();
        }
        myLight.GetComponent<MySmoothMove>().MyStopAllMotion();
    }

    /// <summary>
    /// Starts a cycle that relaunches itself every 3.5 seconds while myIsPulsating stays true.
    /// </summary>
    public void MyStartPulsating()
    {
        myCoroutine_Pulsating = Timing.RunCoroutine(_MyStartPulsatingRoutine());
    }
    public void MyStopPulsating()
    {
        // Killing the stored handle ends the current wait, and clearing the flag stops the
        // relaunch in case the running coroutine is not the one killed.
        Timing.KillCoroutines(myCoroutine_Pulsating);
        myIsPulsating = false;
        foreach (var cube in myMiniCubes_Face)
        {
            MyMiniCube miniCube = cube.GetComponent<MyMiniCube>();
            miniCube.MyStopPulsating();
        }
    }

    public void MyStartShaking()
    {
        foreach (var cube in myMiniCubes_All)
        {
            MyMiniCube miniCube = cube.GetComponent<MyMiniCube>();
            // Each piece shakes around its stored rest location, not its current position.
            miniCube.mySmoothMove.MyStartShaking(miniCube.myLocation, 0.02f, 0.001f);
        }
    }
    public void MyStopShaking()
    {
        foreach (var cube in myMiniCubes_All)
        {
            MyMiniCube miniCube = cube.GetComponent<MyMiniCube>();
            miniCube.mySmoothMove.MyStopAllMotion();
        }
    }

    public void MySpin(Action onComplete)
    {
        Timing.RunCoroutine(_MySpinRoutine(() =>
        {
            onComplete();
        }));
    }
    
    /// <summary>
    /// Bumps every face piece and fires onComplete once, from the callback of whichever piece
    /// finishes last, by counting down from the face count.
    /// </summary>
    public void MyBump(Action onComplete)
    {
        var numRoutines = myMiniCubes_Face.Count;
        foreach (var cube in myMiniCubes_Face)
        {
            MyMiniCube miniCube = cube.GetComponent<MyMiniCube>();
            miniCube.MyBump(() =>
            {
                numRoutines--;
                if (numRoutines == 0)
                    onComplete();
            });
        }
    }

    /// <summary>
    /// Stores its handle in the same field as the repeating pulsate so MyStopPulsating can cancel
    /// it.
    /// </summary>
    public void MyQuickPulsate(Action onComplete)
    {
        myCoroutine_Pulsating = Timing.RunCoroutine(_MyQuickPulsate(() =>
        {
            onComplete();
        }));
    }

    /// <summary>
    /// Sets myIsPulsating and leaves it set after finishing. It polls each frame until every face
    /// piece has reported back; with no face pieces it completes on its first pass.
    /// </summary>
    IEnumerator<float> _MyQuickPulsate(Action onComplete)
    {
        myIsPulsating = true;

        int numRoutines = myMiniCubes_Face.Count;
        foreach (var cube in myMiniCubes_Face)
        {
            MyMiniCube miniCube = cube.GetComponent<MyMiniCube>();
            miniCube.MyQuickPulsate(() =>
            {

                numRoutines--;
            });
        }

        while (numRoutines > 0)
        {
            yield return 0f;
        }
        onComplete();
    }

    public bool myIsPulsating;
    IEnumerator<float> _MyStartPulsatingRoutine()
    {
        myIsPulsating = true;
        foreach (var cube in myMiniCubes_Face)
        {
            MyMiniCube miniCube = cube.GetComponent<MyMiniCube>();
            miniCube.MyPulsate();
        }
        // The repeat goes through MyStartPulsating, which replaces the stored handle with the new
        // coroutine.
        yield return Timing.WaitForSeconds(3.5f);

        if (myIsPulsating)
            MyStartPulsating();
    }

    /// <summary>
    /// Builds a new material on each call. The four named colors get a flat color, and any other
    /// string loads a texture from Resources under Player Images with that name. Metallic and
    /// glossiness are set the same in every case.
    /// </summary>
    public Material MyMaterial(string player)
    {
        Material mat = new Material(Shader.Find("Mobile/DiffuseX"));
        if (player == "Black")
        {
            mat.color = new Color(0.15f, 0.15f, 0.15f);
        }
        else if (player == "White")
        {
            float color = 1;
            mat.color = new Color(color, color, color);
        }
        else if (player == "Green")
        {
            mat.color = new Color(0, 1f, 0f);
        }
        else if (player == "Red")
        {
            mat.color = new Color(1, 0, 0);
        }
        else
        {
            mat.mainTexture = Resources.Load<Texture>("Player Images/" + player);
        }
        mat.SetFloat("_Metallic", 0);
        mat.SetFloat("_Glossiness", 1);
        return mat;
    }
    /// <summary>
    /// Creates size*size identical materials, one per texture tile, then assigns them so each
    /// visible side of a piece shows its own tile through texture offset and scale. Pieces showing
    /// the same tile share one material, so its offset is rewritten with the same value each time.
    /// </summary>
    public void MyChangeMaterial(string player)
    {
        if (myMaterials == null)
            myMaterials = new List<Material>();
        myMaterials.Clear();
        for (int x = 0; x < myCube.mySize_Cube; x++)
        {
            for (int y = 0; y < myCube.mySize_Cube; y++)
            {
                myMaterials.Add(MyMaterial(player));
            }
        }

        float cubeSize = myCube.mySize_Cube;

        foreach (var miniCube in myMiniCubes_All)
        {
            Renderer rend = miniCube.GetComponent<Renderer>();
            MyMiniCube mini = miniCube.GetComponent<MyMiniCube>();
            // Multi-sided pieces get one tile per material slot; single face panels get one tile
            // from myXY.
            if (mini.myIsCorner || myFaceSameAsCorner)
            {
                for (int i = 0; i < rend.materials.Length; i++)
                {
                    Vector2 offset = Vector2.zero;

                    float x = mini.myXYZ.x;
                    float y = mini.myXYZ.y;
                    float z = mini.myXYZ.z;

                    // Mirrored x and z indices; for size 4 and x 0, xRight is 3.
                    float xRight = cubeSize - x - 1;
                    float zRight = cubeSize - z - 1;
                    // The slot index picks which grid axes become the tile column and row; slots
                    // past 5 keep offset zero.
                    if (i == 0)
                        offset = new Vector2(xRight, y);
                    if (i == 1)
                        offset = new Vector2(x, y);
                    if (i == 2)
                        offset = new Vector2(zRight, y);
                    if (i == 3)
                        offset = new Vector2(x, z);
                    if (i == 4)
                        offset = new Vector2(z, y);
                    if (i == 5)
                        offset = new Vector2(x, zRight);

                    // The copied array is edited and written back as sharedMaterials so the slot
                    // holds the tile material itself rather than a per-renderer copy.
                    Material[] materials = rend.materials;

                    materials[i] = MyMaterialForOffset(offset, cubeSize);

                    rend.sharedMaterials = materials;

                    // Offset and scale are fractions of the image: size 4 with offset (2,3) gives
                    // texture offset (0.5,0.75) and scale 0.25.
                    rend.sharedMaterials[i].mainTextureOffset = (offset / myCube.mySize_Cube);
                    rend.sharedMaterials[i].mainTextureScale = ((Vector3.one / myCube.mySize_Cube));
                }
            }
            else
            {
                Vector2 offset = new Vector2(mini.myXY.x, mini.myXY.y);
                rend.sharedMaterial = MyMaterialForOffset(offset, cubeSize);
                rend.sharedMaterial.mainTextureOffset = (offset / myCube.mySize_Cube);
                rend.sharedMaterial.mainTextureScale = ((Vector3.one / myCube.mySize_Cube));
            }
        }
        // Frees materials and textures left without references after the replacement.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Row-major lookup: size 4 and offset (2,3) pick index 3*4+2 = 14; offsets must be whole
    /// numbers within 0..size-1 to stay in range.
    /// </summary>
    Material MyMaterialForOffset(Vector2 offset, float cubeSize)
    {
        return myMaterials[(int)offset.y * (int)cubeSize + (int)offset.x];
    }

    /// <summary>
    /// Treats the face piece with the lowest world z as nearest, records it in myFaceInFront, and
    /// returns whichever side list contains it. Returns null when the front list is empty or no
    /// piece was found.
    /// </summary>
    List<GameObject> MyFaceInFront()
    {
        List<GameObject> faceInFront = null;
        if (myMiniCubes_Front.Count > 0)
        {
            float closestZ = 100000;
            GameObject closestObject = null;
            foreach (var miniCube in myMiniCubes_Face)
            {
                if (miniCube.transform.position.z < closestZ)
                {
                    closestZ = miniCube.transform.position.z;
                    closestObject = miniCube;
                    myFaceInFront = closestObject;
                }
            }


            // Lists are tested in order, and a later match overrides an earlier one.
            if (myMiniCubes_Front.Contains(closestObject))
                faceInFront = myMiniCubes_Front;
            if (myMiniCubes_Back.Contains(closestObject))
                faceInFront = myMiniCubes_Back;
            if (myMiniCubes_Left.Contains(closestObject))
                faceInFront = myMiniCubes_Left;
            if (myMiniCubes_Right.Contains(closestObject))
                faceInFront = myMiniCubes_Right;
            if (myMiniCubes_Top.Contains(closestObject))
                faceInFront = myMiniCubes_Top;
            if (myMiniCubes_Bottom.Contains(closestObject))
                faceInFront = myMiniCubes_Bottom;
        }

        return faceInFront;
    }

    public enum MyFrontFaceRotation
    {
        None, Rotated_CW_90, Rotated_CW_180, Rotated_CW_270
    }

    /// <summary>
    /// Reads how the face is turned in world space from the relative x and y of its pieces at grid
    /// (1,1) and (size-2,size-2), which for size 4 are (1,1) and (2,2). Unrotated, (1,1) lies left
    /// of and below the other; the other quadrant combinations map to 90, 180 and 270. Missing
    /// pieces or equal coordinates fall back to None.
    /// </summary>
    MyFrontFaceRotation MyFrontFaceRotationForFaceInFront(List<GameObject> faceInFront)
    {
        var cubeSize = myCube.mySize_Cube;
        if (faceInFront != null)
        {
            GameObject topLeft = null;
            GameObject bottomRight = null;
            foreach (var miniCube in faceInFront)
            {
                MyMiniCube mini = miniCube.GetComponent<MyMiniCube>();
                if (mini.myXY == new Vector2(1, 1))
                    topLeft = miniCube;
                if (mini.myXY == new Vector2(cubeSize - 2, cubeSize - 2))
                    bottomRight = miniCube;
            }

            if (topLeft != null && bottomRight != null)
            {
                if (topLeft.transform.position.x < bottomRight.transform.position.x && topLeft.transform.position.y < bottomRight.transform.position.y)
                    return MyFrontFaceRotation.None;
                if (topLeft.transform.position.x < bottomRight.transform.position.x && topLeft.transform.position.y > bottomRight.transform.position.y)
                    return MyFrontFaceRotation.Rotated_CW_90;
                if (topLeft.transform.position.x > bottomRight.transform.position.x && topLeft.transform.position.y > bottomRight.transform.position.y)
                    return MyFrontFaceRotation.Rotated_CW_180;
                if (topLeft.transform.position.x > bottomRight.transform.position.x && topLeft.transform.position.y < bottomRight.transform.position.y)
                    return MyFrontFaceRotation.Rotated_CW_270;
            }
        }

        return MyFrontFaceRotation.None;
    }

    public enum MyShadowType
    {
        Reset, Depress, Color
    }

    /// <summary>
    /// Maps a face grid coordinate through the detected quarter turn; for size 4 and Rotated_CW_90,
    /// (0,1) becomes (1,3).
    /// </summary>
    Vector2 MyCubeLocationForFrontFaceRotation(MyFrontFaceRotation frontFaceRotation, Vector2 position)
    {
        if (frontFaceRotation == MyFrontFaceRotation.None)
            return position;
        if (frontFaceRotation == MyFrontFaceRotation.Rotated_CW_90)
            return new Vector2(position.y, myCube.mySize_Cube - 1 - position.x);
        if (frontFaceRotation == MyFrontFaceRotation.Rotated_CW_180)
            return new Vector2(myCube.mySize_Cube - 1 - position.x, myCube.mySize_Cube - 1 - position.y);
        if (frontFaceRotation == MyFrontFaceRotation.Rotated_CW_270)
            return new Vector2(myCube.mySize_Cube - 1 - position.y, position.x);
        return position;
    }

    /// <summary>
    /// Works only on the face nearest in world z. Reset, or a piece whose puzzle cell lies outside
    /// the puzzle grid, restores the rest location and clears the shadow mark. Depress sinks pieces
    /// whose original-shadow cell is 1 by 2 units against their outward direction. Color paints
    /// every material of a piece red where original and current shadows differ and the piece is not
    /// sunk. Only myLocation changes here, not the transform.
    /// </summary>
    public void MyDepressTheShadow(MyShadowType type)
    {
        var puzzle = myCube.myPuzzle;
        var puzzle_OriginalShadow = puzzle.myOriginalShadow;
        // The current shadow is rebuilt on every call, so it reflects the puzzle as it stands now.
        var puzzle_CurrentShadow = puzzle.MyCreateShadow();

        var faceInFront = MyFaceInFront();

        var frontFaceRotation = MyFrontFaceRotationForFaceInFront(faceInFront);

        if (faceInFront != null)
        {
            foreach (var faceSection in faceInFront)
            {
                var miniCube = faceSection.GetComponent<MyMiniCube>();

                var cubeLocation = MyCubeLocationForFrontFaceRotation(frontFaceRotation, miniCube.myXY);
                int row = (int)puzzle.MyPuzzleLocationForCubeLocation(cubeLocation).x;
                int column = (int)puzzle.MyPuzzleLocationForCubeLocation(cubeLocation).y;


                bool withinRange_x = row >= 0 && row < puzzle.mySize_PuzzlePiece;
                bool withinRange_y = column >= 0 && column < puzzle.mySize_PuzzlePiece;

                if (!withinRange_x || !withinRange_y || type == MyShadowType.Reset)
                {
                    miniCube.myLocation = miniCube.myOriginalLocation;
                    miniCube.myIsInShadow = false;
                    continue;
                }
                {
                    if (type == MyShadowType.Depress)
                    {
                        if (puzzle.MyGetInt(row, column, puzzle_OriginalShadow) == 1)
                        {
                            // A front piece with move direction (0,0,-1) at z -1.5 gets a stored z
                            // of 0.5.
                            miniCube.myLocation = miniCube.myOriginalLocation - (miniCube.myMoveDirection) * 2f;
                            miniCube.myIsInShadow = true;
                        }
                    }
                    if (type == MyShadowType.Color)
                    {
                        if (puzzle.MyGetInt(row, column, puzzle_OriginalShadow) != puzzle.MyGetInt(row, column, puzzle_CurrentShadow) && !miniCube.myIsInShadow)
                        {
                            Renderer rend = faceSection.GetComponent<Renderer>();
                            Material[] materials = rend.materials;
                            for (int i = 0; i < materials.Length; i++)
                            {
                                materials[i].mainTexture = null;
                                materials[i].color = Color.red;
                            }
                            rend.materials = materials;
                        }
                    }
                }
            }
        }
    }

    public void MyStopAllMovements()
    {
        MyStopPulsating();
        MyStopShaking();
        MyStopBreathe();
        MyStopRotating();
        myCube_SmoothMove.MyStopAllMotion();
    }

    public void MyAnimatePushCubesBackIn(float time, Action onComplete)
    {
        Timing.RunCoroutine(_MyAnimatePushCubesBackIn(time, () =>
        {
            onComplete();
        }));
    }

    /// <summary>
    /// Resets every piece's stored location to its rest location and animates it there, which
    /// undoes any depressed shadow, then polls each frame until all moves report back.
    /// </summary>
    IEnumerator<float> _MyAnimatePushCubesBackIn(float time, Action onComplete)
    {
        int numRoutines = myMiniCubes_All.Count;
        foreach (var cube in myMiniCubes_All)
        {
            MyMiniCube miniCube = cube.GetComponent<MyMiniCube>();
            miniCube.myLocation = miniCube.myOriginalLocation;
            miniCube.mySmoothMove.MyMove(miniCube.myLocation, time, () =>
            {
                numRoutines--;
            });
        }

        // wait for routines
        while (numRoutines > 0)
        {
            yield return 0f;
        }
        onComplete();
    }

    /// <summary>
    /// Snaps to the identity rotation only if MyBall was rotating, so a pose set while stopped is
    /// kept.
    /// </summary>
    public void MyStopRotating()
    {
        var wasRotating = GetComponent<MyBall>().myShouldRotate;
        if (wasRotating)
        {
            transform.localRotation = Quaternion.identity;
        }
        GetComponent<MyBall>().myShouldRotate = false;
    }

    public void MyStartRotating()
    {
        GetComponent<MyBall>().myShouldRotate = true;
    }
    /// <summary>
    /// Motion is stopped first so no running animation moves pieces after positions are restored;
    /// the light returns to the 0 percent color.
    /// </summary>
    public void MyReset()
    {
        MyStopAllMovements();
        MyResetCubePosition();
        MyDepressTheShadow(MyShadowType.Reset);
        MySetLightColorForPercent(0);
    }
    
    void MyAddFace(GameObject miniCube, Sprite[] spriteSource, float x, float y, Vector3 position, Vector3 rotation)
    {
    }

    /// <summary>
    /// Rebuilds the whole cube for the current mySize_Cube. Old pieces are destroyed and every list
    /// cleared, prefabs from Resources are instantiated as templates, pieces are copied from them,
    /// and the templates are then destroyed. During the Directions game status, plain black
    /// replaces the player texture.
    /// </summary>
    public void MyCreateCube(string player)
    {
        MyReset();
        transform.localRotation = Quaternion.identity;
        foreach (var cube in myMiniCubes_All)
        {
            Destroy(cube);
        }
        myMiniCubes_Corner.Clear();

        myMiniCubes_Front.Clear();
        myMiniCubes_Back.Clear();
        myMiniCubes_Top.Clear();
        myMiniCubes_Bottom.Clear();
        myMiniCubes_Right.Clear();
        myMiniCubes_Left.Clear();
        myMiniCubes_Face.Clear();

        myMiniCubes_All.Clear();

        float faceLengthRatio = 2.05f;

        float cubeSize = myCube.mySize_Cube;

        myLight.transform.localScale = new Vector3(cubeSize - faceLengthRatio, cubeSize - faceLengthRatio, cubeSize - faceLengthRatio);

        // Cast to GameObject because the untyped Resources.Load makes Instantiate return Object.
        var cornerPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/Cube - Corner"), Vector3.zero, Quaternion.identity);
        var facePrefab = (GameObject)Instantiate(Resources.Load("Prefabs/Cube - Face"), Vector3.zero, Quaternion.identity);

        MyMakeCorners(cubeSize, cornerPrefab);
        if (!myFaceSameAsCorner)
            MyMakeFaces(cubeSize, facePrefab, cornerPrefab);

        Destroy(facePrefab);
        Destroy(cornerPrefab);


        if (Singleton<MyGameManager>.Instance.myGameStatus != MyGameManager.MyGameStatus.Directions)
            MyChangeMaterial(player);
        else
            MyChangeMaterial("Black");
    }

    /// <summary>
    /// Starts pieces pulled inward and lets them slide out to their rest locations with a move
    /// duration of 5, calling onComplete once every move has finished; it has to be run as a Timing
    /// coroutine.
    /// </summary>
    public IEnumerator<float> _MyExpandToNewSize(Action onComplete)
    {
        var numRoutines = myMiniCubes_All.Count;

        var cubeSize = myCube.mySize_Cube;

        foreach (var cube in myMiniCubes_All)
        {

            MyMiniCube miniCube = cube.GetComponent<MyMiniCube>();

            Vector3 location = miniCube.myOriginalLocation;
            Vector3 startLocation = location;

            // Half the grid span, rounded to one decimal to match rounded coordinates; size 4
            // gives 1.5, and only coordinates on the positive boundary match it.
            var offset = Math.Round((cubeSize - 1) / 2f, 1);

            var faceLengthRatio = 0.95f;
            int looseEnd = 0;
            if (Math.Round(location.z, 1) == offset)
            {
                startLocation.z -= faceLengthRatio;
                looseEnd++;
            }
            if (Math.Round(location.x, 1) == offset)
            {
                startLocation.x -= faceLengthRatio;
                looseEnd++;
            }
            if (Math.Round(location.y, 1) == offset)
            {
                startLocation.y -= faceLengthRatio;
                looseEnd++;
            }

            // The more positive-boundary axes a piece has, the further it starts toward the
            // center: size 4 at (1.5,1.5,-1.5) starts from (0.55,0.55,-1.5)*0.8 =
            // (0.44,0.44,-1.2).
            if (looseEnd == 1)
            {
                startLocation *= 0.9f;
            }
            if (looseEnd == 2)
            {
                startLocation *= 0.8f;
            }
            if (looseEnd == 3)
            {
                startLocation *= 0.7f;
            }
            cube.transform.localPosition = startLocation;

            miniCube.mySmoothMove.MyMove(location, 5, () =>
            {
                numRoutines--;
            });

        }
        while (numRoutines > 0)
        {
            yield return 0f;
        }
        onComplete();
    }


    /// <summary>
    /// Walks every grid cell and builds only surface pieces, skipping interior cells. For size 3,
    /// the 27 cells give 20 edge and corner pieces, 6 face pieces and 1 skipped center.
    /// </summary>
    public void MyMakeCorners(float cubeSize, GameObject prefab)
    {
        for (float k = 0; k < cubeSize; k++)
        {
            for (float j = 0; j < cubeSize; j++)
            {
                for (float i = 0; i < cubeSize; i++)
                {

                    // Centers the grid on the origin: size 4 maps indices 0..3 to -1.5..1.5.
                    var position = new Vector3(i - (cubeSize - 1f) / 2f, j - (cubeSize - 1f) / 2f, k - (cubeSize - 1f) / 2f);
                    float maxIndex = myCube.mySize_Cube - 1;
                    bool isCorner = false;
                    // True when at least two of i, j, k sit at 0 or maxIndex, which covers both
                    // edges and corners.
                    if ((k == 0 && i == 0) ||
                        (k == 0 && i == maxIndex) ||
                        (k == 0 && j == 0) ||
                        (k == 0 && j == maxIndex) ||
                        (k == maxIndex && i == 0) ||
                        (k == maxIndex && i == maxIndex) ||
                        (k == maxIndex && j == 0) ||
                        (k == maxIndex && j == maxIndex) ||
                        (i == 0 && k == 0) ||
                        (i == 0 && k == maxIndex) ||
                        (i == 0 && j == 0) ||
                        (i == 0 && j == maxIndex) ||
                        (i == maxIndex && k == 0) ||
                        (i == maxIndex && k == maxIndex) ||
                        (i == maxIndex && j == 0) ||
                        (i == maxIndex && j == maxIndex) ||
                        (j == 0 && k == 0) ||
                        (j == 0 && k == maxIndex) ||
                        (j == 0 && i == 0) ||
                        (j == 0 && i == maxIndex) ||
                        (j == maxIndex && k == 0) ||
                        (j == maxIndex && k == maxIndex) ||
                        (j == maxIndex && i == 0) ||
                        (j == maxIndex && i == maxIndex))
                        isCorner = true;

                    // Exactly one boundary coordinate marks a face piece; these are dropped here
                    // unless myFaceSameAsCorner is set, leaving them to MyMakeFaces.
                    bool isFace = !isCorner && (i == 0 || j == 0 || k == 0 || i == maxIndex || j == maxIndex || k == maxIndex);
                    if (!myFaceSameAsCorner)
                        isFace = false;

                    if (isFace || isCorner)
                    {
                        GameObject newOBJ = (GameObject)Instantiate(prefab, position, Quaternion.identity);
                        MyMiniCube miniCube = newOBJ.AddComponent<MyMiniCube>();
                        myMiniCubes_All.Add(newOBJ);
                        if (isCorner)
                        {
                            myMiniCubes_Corner.Add(newOBJ);
                            newOBJ.transform.parent = myCubes_Corner.transform;
                        }
                        if (!isCorner)
                        {
                            myMiniCubes_Face.Add(newOBJ);
                            // Only one boundary test passes for a face piece, so myXY is set once.
                            // Opposite indices mirror the column on the back, left and bottom
                            // sides; size 4 with i 1 gives opp_i 2.
                            float opp_i = (cubeSize - 1) - i;
                            float opp_k = (cubeSize - 1) - k;
                            if (k == 0)
                            {
                                myMiniCubes_Front.Add(newOBJ);
                                newOBJ.transform.parent = myCubes_Front.transform;
                                miniCube.myXY = new Vector2(i, j);
                            }
                            if (k == maxIndex)
                            {
                                myMiniCubes_Back.Add(newOBJ);
                                newOBJ.transform.parent = myCubes_Back.transform;
                                miniCube.myXY = new Vector2(opp_i, j);
                            }
                            if (i == 0)
                            {
                                myMiniCubes_Left.Add(newOBJ);
                                newOBJ.transform.parent = myCubes_Left.transform;
                                miniCube.myXY = new Vector2(opp_k, j);
                            }
                            if (i == maxIndex)
                            {
                                myMiniCubes_Right.Add(newOBJ);
                                newOBJ.transform.parent = myCubes_Right.transform;
                                miniCube.myXY = new Vector2(k, j);
                            }
                            if (j == 0)
                            {
                                myMiniCubes_Bottom.Add(newOBJ);
                                newOBJ.transform.parent = myCubes_Bottom.transform;
                                miniCube.myXY = new Vector2(i, opp_k);
                            }
                            if (j == maxIndex)
                            {
                                myMiniCubes_Top.Add(newOBJ);
                                newOBJ.transform.parent = myCubes_Top.transform;
                                miniCube.myXY = new Vector2(i, k);
                            }
                        }
                        // The same base rotation that MyMakeFace adds to each side's own rotation.
                        newOBJ.transform.Rotate(-90, 180, 0);

                        miniCube.mySmoothMove = newOBJ.AddComponent<MySmoothMove>();
                        miniCube.myOriginalLocation = position;
                        miniCube.myLocation = position;
                        miniCube.myRotation = newOBJ.transform.localRotation;
                        newOBJ.transform.localPosition = position;
                        miniCube.myIsCorner = isCorner;
                        // Face pieces point outward along their single boundary axis, such as
                        // (0,0,-1) on the front; edge and corner pieces keep a zero direction.
                        if (isFace)
                        {
                            Vector3 moveDirection = Vector3.zero;
                            if (i == 0)
                                moveDirection.x = -1;
                            if (j == 0)
                                moveDirection.y = -1;
                            if (k == 0)
                                moveDirection.z = -1;
                            if (i == maxIndex)
                                moveDirection.x = 1;
                            if (j == maxIndex)
                                moveDirection.y = 1;
                            if (k == maxIndex)
                                moveDirection.z = 1;
                            miniCube.myMoveDirection = moveDirection;
                        }

                        miniCube.myOriginalLocation = position;
                        miniCube.myLocation = position;
                        newOBJ.transform.localPosition = position;
                        // Raw grid indices, which MyChangeMaterial uses to pick each slot's tile.
                        miniCube.myXYZ = new Vector3(i, j, k);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the (size-2)^2 inner panels of one side, spread along vectorX and vectorY and pushed
    /// out along moveDirection to the surface. For size 4, i and j run 1..2, giving in-plane
    /// offsets of ±0.5 plus 1.5 along moveDirection and a further 0.001 outward.
    /// </summary>
    public void MyMakeFace(float cubeSize, GameObject prefab, GameObject parent, List<GameObject> faces, Vector3 vectorX, Vector3 vectorY, Vector3 moveDirection, Vector3 rotate)
    {
        rotate += new Vector3(-90, 180, 0);
        for (float j = 1; j < cubeSize - 1; j++)
        {
            for (float i = 1; i < cubeSize - 1; i++)
            {
                var position = (i - ((cubeSize - 1f) / 2f)) * vectorX + (j - ((cubeSize - 1f) / 2f)) * vectorY;

                GameObject go;
                bool isCorner = false;
                // Panels are instantiated at the origin and placed only after parenting, so the
                // position is local to the side's parent.
                go = Instantiate(prefab, Vector3.zero, Quaternion.identity);
                go.transform.Rotate(rotate);
                myMiniCubes_All.Add(go);
                faces.Add(go);
                position += (moveDirection) * (myCube.mySize_Cube - 1f) / 2f;
                position += (moveDirection) * 0.001f;
                MyMiniCube miniCube = go.AddComponent<MyMiniCube>();
                miniCube.myIsCorner = isCorner;
                miniCube.myMoveDirection = moveDirection;
                miniCube.mySmoothMove = go.AddComponent<MySmoothMove>();

                go.transform.parent = parent.transform;
                miniCube.myOriginalLocation = position;
                miniCube.myLocation = position;
                go.transform.localPosition = position;
                // Grid coordinates run 1..size-2, the inner range that
                // MyFrontFaceRotationForFaceInFront searches.
                miniCube.myXY = new Vector2(i, j);
                myMiniCubes_Face.Add(go);
                miniCube.myRotation = go.transform.localRotation;
            }
        }
    }

    /// <summary>
    /// Each call gives one side its in-plane axes, outward direction and extra rotation.
    /// </summary>
    public void MyMakeFaces(float cubeSize, GameObject prefab, GameObject corner)
    {
        MyMakeFace(cubeSize, prefab, myCubes_Front, myMiniCubes_Front, new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, -1), new Vector3(0, 0, 0));
        MyMakeFace(cubeSize, prefab, myCubes_Back, myMiniCubes_Back, new Vector3(-1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1), new Vector3(0, 180, 0));
        MyMakeFace(cubeSize, prefab, myCubes_Left, myMiniCubes_Left, new Vector3(0, 0, -1), new Vector3(0, 1, 0), new Vector3(-1, 0, 0), new Vector3(0, 90, 0));
        MyMakeFace(cubeSize, prefab, myCubes_Right, myMiniCubes_Right, new Vector3(0, 0, 1), new Vector3(0, 1, 0), new Vector3(1, 0, 0), new Vector3(0, -90, 0));
        MyMakeFace(cubeSize, prefab, myCubes_Top, myMiniCubes_Top, new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 1, 0), new Vector3(-90, 0, 0));
        MyMakeFace(cubeSize, prefab, myCubes_Bottom, myMiniCubes_Bottom, new Vector3(1, 0, 0), new Vector3(0, 0, -1), new Vector3(0, -1, 0), new Vector3(-90, 180, 0));


    }

    /// <summary>
    /// Maps progress to hue by lerping from 150 degrees at 0 down to red at 1, with percent clamped
    /// to 0..1; 0.5 gives 75 degrees. The base color uses half saturation, while the emission uses
    /// full saturation at brightness myEmission as an HDR color. Reading material gives the light
    /// its own instance.
    /// </summary>
    public void MySetLightColorForPercent(float percent)
    {
        var centerColor = 150;
        var hue = Mathf.Lerp(centerColor / 360f, 0, percent);
        var color = Color.HSVToRGB(hue, 0.5f, 1);
        var emissionColor = Color.HSVToRGB(hue, 1, myEmission, true);
        var mat = myLight.GetComponent<Renderer>().material;
        mat.color = color;
        mat.SetColor("_EmissionColor", emissionColor);
    }

    public Material myMaterial;

    /// <summary>
    /// Set by MyFaceInFront to the face piece with the lowest world z.
    /// </summary>
    public GameObject myFaceInFront;
    public GameObject myFirstObject, myLastObject;
    /// <summary>
    /// Brightness for the light's emission color.
    /// </summary>
    public float myEmission;
}
