// Starts the game from its loader scene and reads a finger's commands from standard input, one a line.
using System;
using System.Globalization;
using UnityEngine.SceneManagement;

static class Program {
	const string Usage = "usage: tap X Y | swipe X1 Y1 X2 Y2 | wait SECONDS | show | quit";

	static void Main() {
		UnityPlayer.Setup();
		SceneManager.LoadScene("Loader");
		// Wait rounds 0.5 s to 30 frames of 1/60 s, so the loader scene runs that long before the
		// first screen is printed.
		UnityPlayer.Wait(0.5f);
		Console.WriteLine(UnityPlayer.Show());
		string line;
		// End of input ends the loop and the program, just as quit does.
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			float[] numbers = new float[words.Length - 1];
			bool numeric = true;
			// Every word after the command must parse as an invariant-culture float, so "tap 1,5
			// 2" or "wait x" prints the usage; the command word itself is never parsed.
			for (int i = 1; i < words.Length; i++)
				numeric &= float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i - 1]);
			// A command needs its exact count of numbers: "tap 5" or "quit 1" falls through to the
			// usage line.
			if (!numeric)
				Console.WriteLine(Usage);
			else if (words[0] == "quit" && numbers.Length == 0)
				return;
			else if (words[0] == "show" && numbers.Length == 0)
				Console.WriteLine(UnityPlayer.Show());
			else if (words[0] == "wait" && numbers.Length == 1)
				UnityPlayer.Wait(numbers[0]);
			else if (words[0] == "tap" && numbers.Length == 2)
				UnityPlayer.Tap(numbers[0], numbers[1]);
			else if (words[0] == "swipe" && numbers.Length == 4)
				UnityPlayer.Swipe(numbers[0], numbers[1], numbers[2], numbers[3]);
			else
				Console.WriteLine(Usage);
		}
	}
}
