using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// A test that plays the game as the host does: the scenes from the level table, frames of fixed
/// length and the host's input.
/// </summary>
public abstract class Game : Play
{
	protected void Start()
	{
		Scenes.Register();
		Application.LoadLevel("LoadingScene");
		Engine.Run(3);
	}

	// A returning player, who has seen the tutorial: a death is a real one.
	protected void StartSeen()
	{
		PlayerPrefs.SetInt("TutorialSeen", 1);
		PlayerPrefs.Save();
		Start();
	}

	protected static string Screen()
	{
		return UICamera.DescribeScreen();
	}

	protected static void Click(string name)
	{
		Assert.True(UICamera.Click(name), "no button " + name);
		Engine.Frame();
	}

	protected static void Wait(float seconds)
	{
		Engine.Run(seconds);
	}

	// A restart of the program: everything goes, the saved data stays.
	protected void Relaunch()
	{
		Engine.Reset();
		Start();
	}

	// The device tilted by x: positive steers right, as the host's tilt command.
	protected static void Tilt(float x)
	{
		Input.acceleration = new Vector3(0, -x, 0);
	}

	// A swipe on the game area, as the host's swipe command makes it.
	protected static void Swipe(bool up)
	{
		string name = Find<SwipeRecognizer>().gameObject.name;
		UICamera.Press(name, true);
		UICamera.Drag(name, new Vector2(0, up ? 40 : -40));
		UICamera.Press(name, false);
		Engine.Frame();
	}

	// What the game and the stand-ins print while action runs.
	protected static string Printed(Action action)
	{
		TextWriter stdout = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(stdout);
		}
		return printed.ToString();
	}

	protected static T Find<T>() where T : Component
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	// A field the object keeps to itself.
	protected static T Private<T>(object target, string field)
	{
		return (T)target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(target);
	}
}
