using UnityEngine;

/// <summary>
/// Stores a grid size; Unity adds a mesh filter and renderer alongside it.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class MyGrid : MonoBehaviour {
	public int GridSize;
}
