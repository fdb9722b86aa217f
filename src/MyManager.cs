using UnityEngine;

/// <summary>
/// One shared instance through MySingleton.
/// </summary>
public class MyManager : MySingleton<MyManager> {
	public bool mySceneIsLoaded = false;
	public string myGlobalVar = "whatever";

	/// <summary>
	/// The protected constructor stops other code from calling new on this class.
	/// </summary>
	protected MyManager () {} // guarantee this will be always a singleton only - can't use the constructor!
}
