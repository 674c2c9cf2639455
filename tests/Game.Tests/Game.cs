using System;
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

	protected static T Find<T>() where T : Component
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}
}
