using UnityEngine;

/// <summary>
/// Has no members; it serves only as a component to attach.
/// </summary>
public class MyListArray : MonoBehaviour {
}
