/*
 * Builds a random block puzzle inside a size×size×size grid, outlines the grid with a Vectrosity
 * line cube, and records the puzzle's silhouette. The silhouette is the set of grid cells whose
 * ray along +z hits a collider. MyCreatePuzzle clears the old pieces, draws the lines, scales the
 * grid cube, places blocks, and then captures that silhouette as myOriginalShadow.
 * MyCheckIfPuzzlePieceWillFit later recomputes the silhouette and compares it cell by cell. Start
 * must have run first, because block placement reads myCube.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;

public class MyPuzzlePiece : MonoBehaviour
{
    /// <summary>
    /// Holds the silhouette from creation time, indexed as [y][x], with 1 where a ray hit.
    /// </summary>
    public List<List<int>> myOriginalShadow;
    public List<GameObject> myCubes;

    public GameObject myGridCube;

    /// <summary>
    /// Cell occupancy: 1 where a block was placed and 0 elsewhere.
    /// </summary>
    public int[,,] myBlocks;
    public  Color myGridColor;
    public VectorLine myGridLines;

    public float mySize_PuzzlePiece;
    public MyCube myCube;

    public MySmoothMove mySmoothMove;

    void Start()
    {
        myCube = Singleton<MyCube>.Instance;
    }

    public void MyDestroyPuzzleCube()
    {
        VectorLine.Destroy(ref myGridLines);
        myGridCube.SetActive(false);
    }

    public void MyDestroyPuzzle()
    {

        myOriginalShadow = null;

        transform.localPosition = Vector3.zero;
        if (myCubes != null)
        {
            foreach(GameObject g in myCubes)
            {
                Destroy(g);
            }
            myCubes.Clear();
        }
        myGridCube.transform.localScale = Vector3.one;
        // This also hides the grid cube and removes the grid lines, so a cleared puzzle shows
        // nothing.
        MyDestroyPuzzleCube();

    }

    public void MyCreateGridLines()
    {
        
        int size = (int)mySize_PuzzlePiece;
        VectorLine.Destroy(ref myGridLines);

        myGridLines = new VectorLine("Grid Lines", new List<Vector3>(), 1.0f);
        myGridLines.layer = LayerMask.NameToLayer("Default");

        float moveMagnitude = size;
        // The offset centres the cube on the local origin; for size 3 the corners sit at ±1.5 on
        // each axis.
        Vector3 moveLines = new Vector3(-moveMagnitude / 2.0f, -moveMagnitude / 2.0f, -moveMagnitude / 2);

        // The step equals size, so each loop visits only 0 and size. Each double loop adds 4 point
        // pairs, one edge of the outline per pair, which gives the 12 edges of the cube.
        int increment = size;

        for (int y = 0; y <= size; y += increment)
        {
            for (int z = 0; z <= size; z += increment)
            {
                myGridLines.points3.Add(new Vector3(0, y, z) + moveLines);
                myGridLines.points3.Add(new Vector3(size, y, z) + moveLines);
            }
        }

        for (int x = 0; x <= size; x += increment)
        {
            for (int z = 0; z <= size; z += increment)
            {
                myGridLines.points3.Add(new Vector3(x, 0, z) + moveLines);
                myGridLines.points3.Add(new Vector3(x, size, z) + moveLines);
            }
        }

        for (int x = 0; x <= size; x += increment)
        {
            for (int y = 0; y <= size; y += increment)
            {
                myGridLines.points3.Add(new Vector3(x, y, 0) + moveLines);
                myGridLines.points3.Add(new Vector3(x, y, size) + moveLines);
            }
        }

        // The lines follow this transform, so they move and rotate with the piece.
        myGridLines.drawTransform = transform;
        myGridLines.color = myGridColor;
        myGridLines.Draw3DAuto();
    }

    public void MyCreatePuzzle()
    {

        int size = (int)mySize_PuzzlePiece;
        // The rotation is reset before any block is placed, so block offsets line up with the
        // world axes that MyCreateShadow's rays use.
        transform.rotation = Quaternion.identity;
        transform.localRotation = Quaternion.identity;
        MyDestroyPuzzle();
        MyCreateGridLines();

        float gridCubeSize = .01f;
        // The extra 0.01 makes the grid cube slightly larger than the block volume.
        myGridCube.transform.localScale = new Vector3(size + gridCubeSize, size + gridCubeSize, size + gridCubeSize);
        myGridCube.SetActive(true);

        myCubes = new List<GameObject>();

        myBlocks = new int[size, size, size];

        MyAddBlocksRandomly();

        // The shadow must be taken after all blocks exist, since it is the reference every later
        // fit check compares against.
        myOriginalShadow = MyCreateShadow();
    }

    void MyAddBlocksRandomly()
    {
        int size = (int)mySize_PuzzlePiece;
        // Until help is completed, two fixed blocks are placed at (1,2,0) and (2,2,1), which needs
        // a size of at least 3.
        if (!myCube.myHelpCompleted)
        {
            MyAddBlockAtPosition(1, 2, 0,size);
            MyAddBlockAtPosition(2, 2, 1,size);
        }
        else
        {
            int numOfCubesOnATypicalSide = size;

            int maxCubesInPuzzle = (int)Mathf.Pow(size, 3);

            // Since size cubed is never below size for sizes of 1 or more, this is size ×
            // myComplexity; for example, size 3 and complexity 2 give 6 blocks out of 27 cells.
            // The count must stay at or below size cubed, because each pick removes its cell from
            // the list.
            int numberOfBlocksInPuzzle = Mathf.Min(numOfCubesOnATypicalSide, maxCubesInPuzzle) * myCube.myComplexity;
            List<Vector3> emptySpots = new List<Vector3>();
            for (int x = 0; x < size; x++)
            {
                for (int y = 0; y < size; y++)
                {
                    for (int z = 0; z < size; z++)
                    {
                        emptySpots.Add(new Vector3(x, y, z));
                    }
                }
            }

            for (int numOfCubesAdded = 0; numOfCubesAdded < numberOfBlocksInPuzzle; numOfCubesAdded++)
            {
                int randomIndex = Random.Range(0, emptySpots.Count);
                Vector3 randomSpot = emptySpots[randomIndex];
                MyAddBlockAtPosition((int)randomSpot.x, (int)randomSpot.y, (int)randomSpot.z,size);
                // Removing the chosen cell keeps picks without repeats, so no cell gets two
                // blocks.
                emptySpots.RemoveAt(randomIndex);
            }
        }
    }

    void MyAddBlockAtPosition(int x, int y, int z, int mySize)
    {
        myBlocks[x, y, z] = 1;
        GameObject newCube = (GameObject)Instantiate(Resources.Load("Prefabs/Cube - Puzzle"), Vector3.zero, Quaternion.identity);
        newCube.GetComponent<Renderer>().material = myCube.myBigCube.MyMaterial("White");

        // Indices are centred on the origin: for size 3, index 0 goes to -1 and index 2 to 1; for
        // size 4, index 0 goes to -1.5.
        Vector3 position = new Vector3(x - (mySize - 1)/2.0f, y - (mySize - 1)/2.0f, z - (mySize - 1)/2.0f);
        newCube.transform.parent = transform;
        newCube.transform.localPosition = position;
        myCubes.Add(newCube);

    }


    public void MySetPuzzleCollidersEnabled(bool enabled_Puzzle)
    {
        if (myCubes != null)
        {
            foreach (GameObject g in myCubes)
            {
                BoxCollider boxCollider = g.GetComponent<BoxCollider>();
                boxCollider.enabled = enabled_Puzzle;
            }
        }

    }

    public bool MyCheckIfPuzzlePieceWillFit()
    {
        if (mySmoothMove.myIsMoving)
            return false;

        bool shadowsAreEqual = MyArrayIsEqual(myOriginalShadow, MyCreateShadow());


        return (shadowsAreEqual);
    }

    public List<List<int>> MyCreateShadow()
    {
        // Puzzle colliders are on only while the rays are cast and are turned off again
        // afterwards. Any other collider crossed by a ray also counts as a hit.
        MySetPuzzleCollidersEnabled(true);

        List<List<int>> tempArray = MyCreateEmptyArray();

        RaycastHit hit;

        Vector3 piecePosition = transform.position;
        for (int y = 0; y < mySize_PuzzlePiece; y++)
        {
            for (int x = 0; x < mySize_PuzzlePiece; x++)
            {

                // Each ray starts 50 units in front of a cell centre along -z, offset from the
                // piece's world position, and reaches 100 units, so it crosses the whole grid
                // along +z.
                Ray ray = new Ray(new Vector3(x - (mySize_PuzzlePiece - 1) / 2.0f, y - (mySize_PuzzlePiece - 1) / 2.0f, -50) + piecePosition, new Vector3(0, 0, 1));
                bool hitSomething = Physics.Raycast(ray, out hit, 100.0f);
                if (hitSomething)
                {
                    MySetInt(x, y, 1, tempArray);
                }
            }
        }
        MySetPuzzleCollidersEnabled(false);

        return tempArray;

    }

    public List<List<int>> MyCreateEmptyArray()
    {
        List<List<int>> tempArray = new List<List<int>>(); 
        for (int y = 0; y < mySize_PuzzlePiece; y++)
        {
            List<int> tempList = new List<int>();
            for (int x = 0; x < mySize_PuzzlePiece; x++)
            {
                tempList.Add(0);
            }
            tempArray.Add(tempList);
        }
        return tempArray;
    }


    public int MyGetInt(int x, int y, List<List<int>> theList)
    {
        if (theList != null)
        {
            // Indices outside the grid, or a null list, read as 0 instead of throwing.
            if (x >= 0 && y >= 0 && x < mySize_PuzzlePiece && y < mySize_PuzzlePiece)
            {
                List<int> tempList = theList[y];
                return tempList[x];
            }
        }

        //There are some cases where something must resize, which will cause pieces to move outside the grid
        return 0;
    }

    public void MySetInt(int x, int y, int value, List<List<int>> theList)
    {
        // Writes outside the grid are ignored.
        if (x >= 0 && y >= 0 && x < mySize_PuzzlePiece && y < mySize_PuzzlePiece)
        {
            List<int> tempList = theList[y];
            tempList[x] = value;
        }
    }

    public bool MyArrayIsEqual(List<List<int>> firstList, List<List<int>> secondList)
    {
        // A missing shadow never matches, so the check fails before any puzzle has been created.
        if (firstList == null || secondList == null)
            return false;

        bool arraysAreEqual = true;
        for (int y = 0; y < mySize_PuzzlePiece; y++)
        {
            for (int x = 0; x < mySize_PuzzlePiece; x++)
            {
                if (MyGetInt(x,y,firstList) != MyGetInt(x,y,secondList))
                    arraysAreEqual = false;
            }
        }
        return arraysAreEqual;

    }

    public void MyLog(List<List<int>>theList)
    {
        for (int y = 0; y < mySize_PuzzlePiece; y++)
        {
            string myString = "Y: " + y;
            for (int x = 0; x < mySize_PuzzlePiece; x++)
            {
                myString += " " + MyGetInt(x, y, theList);
            }
            Debug.Log(myString);
        }
    }

    public Vector2 MyPuzzleLocationForCubeLocation(Vector2 cubeLocation)
    {
        // The result is integer division: a cube of size 5 and a piece of size 3 give an offset of
        // 1, so (3,4) maps to (2,3).
        int gridOffset = ((int)myCube.mySize_Cube - (int)mySize_PuzzlePiece) / 2;
        return new Vector2(cubeLocation.x - gridOffset, cubeLocation.y - gridOffset);
    }
}
