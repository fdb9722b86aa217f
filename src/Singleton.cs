using UnityEngine;

/// <summary>
/// The scene's one T: the one the scene holds, else a new object holding a new T.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T myInstance;

	public static T Instance {
		get {
			if (myInstance == null) {
				myInstance = FindObjectOfType<T>();
				if (myInstance == null)
					myInstance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return myInstance;
		}
	}
}
