// The host: registers the scenes, loads the loading scene, runs frames and reads one command a line
// from standard input, printing what the screen shows.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Runs the console player: scenes are registered and loaded, then each line of standard input
/// becomes one command against the live UI and input state.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel("LoadingScene");
		// Until the game scene is loaded and its objects have started, as before the first input on a device.
		while (Application.loadedLevelName != "GameScene")
		{
			Engine.Frame();
		}
		// Once the level name has switched, one more frame runs so the game scene has a frame of
		// its own before the first command is read.
		Engine.Frame();
		string line;
		// ReadLine returns null at end of input, which ends the loop like "quit"; both paths reach
		// Engine.Quit.
		while ((line = Console.ReadLine()) != null)
		{
			// RemoveEmptyEntries collapses repeated spaces, so "click   Store" gives ["click",
			// "Store"], and a blank line gives an empty array and is skipped.
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			if (!Run(words))
			{
				break;
			}
		}
		Engine.Quit();
	}

	/// <summary>
	/// Returns false only for "quit". Commands that change state break out of the switch so one
	/// Engine.Frame processes them; "screen", "wait" and unknown words return before that frame.
	/// </summary>
	private static bool Run(string[] words)
	{
		switch (words[0])
		{
			case "screen":
				Console.WriteLine("---- screen ----");
				Console.Write(UICamera.DescribeScreen());
				Console.WriteLine("----------------");
				return true;
			case "click":
				Report(UICamera.Click(Arg(words)), words);
				break;
			case "press":
				Report(UICamera.Press(Arg(words), true), words);
				break;
			case "release":
				Report(UICamera.Press(Arg(words), false), words);
				break;
			case "drag":
				// The drag target is the single word after "drag", and the next two words are the
				// drag delta.
				Report(UICamera.Drag(words[1], new Vector2(Number(words[2]), Number(words[3]))), words);
				break;
			case "swipe":
				SwipeRecognizer swipe = (SwipeRecognizer)UnityEngine.Object.FindObjectOfType(typeof(SwipeRecognizer));
				string name = swipe.gameObject.name;
				UICamera.Press(name, true);
				// Any direction word other than "up" swipes down; the press, drag and release all
				// go to the first SwipeRecognizer found, and their results are not reported.
				UICamera.Drag(name, new Vector2(0, words[1] == "up" ? 40 : -40));
				UICamera.Press(name, false);
				break;
			case "touch":
				// The argument is a fraction of the screen width: "touch 0.25" on a 640-wide
				// screen gives x = 160, with y at half the screen height.
				Vector2 position = new Vector2(Number(words[1]) * Screen.width, Screen.height / 2);
				Input.SetTouches(position);
				UICamera.TouchWater(true, position);
				break;
			case "untouch":
				Input.SetTouches();
				UICamera.TouchWater(false, Vector2.zero);
				break;
			case "tilt":
				// The value is negated: "tilt 0.5" sets y to -0.5.
				Input.acceleration = new Vector3(0, -Number(words[1]), 0);
				break;
			case "pause":
				Engine.ApplicationPause(true);
				break;
			case "resume":
				Engine.ApplicationPause(false);
				break;
			case "wait":
				Engine.Run(Number(words[1]));
				return true;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				return true;
		}
		Engine.Frame();
		return true;
	}

	private static string Arg(string[] words)
	{
		// Joins every word after the command, so names with spaces survive: "click Store Button"
		// gives "Store Button"; a lone command word gives an empty string.
		return string.Join(" ", words, 1, words.Length - 1);
	}

	private static float Number(string word)
	{
		// Invariant culture makes "0.5" parse the same under any system locale; text that is not a
		// number throws FormatException.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	private static void Report(bool found, string[] words)
	{
		// Silent on success; a miss prints, for example, "nothing to click named Foo".
		if (!found)
		{
			Console.WriteLine("nothing to " + words[0] + " named " + Arg(words));
		}
	}
}
