// Plain stand-in for PlayerPrefsX's bool settings, there so the game's scripts run here: a bool is kept in PlayerPrefs as an int 1 or 0.
using UnityEngine;

public static class PlayerPrefsX {
	public static bool GetBool(string name) {
		return PlayerPrefs.GetInt(name) == 1;
	}

	public static void SetBool(string name, bool value) {
		PlayerPrefs.SetInt(name, value ? 1 : 0);
	}
}
