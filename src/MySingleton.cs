using UnityEngine;

/// <summary>
/// Singleton under MyManager's name; it adds nothing.
/// </summary>
public class MySingleton<T> : Singleton<T> where T : MonoBehaviour {
}
