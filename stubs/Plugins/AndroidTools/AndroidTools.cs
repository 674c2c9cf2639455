// Stands in for the Android share plug-in: ShareText prints one line with what it would share.
using System;

public static class AndroidTools
{
	public static void ShareText(string text, string subject)
	{
		Console.WriteLine("[share] \"" + subject + "\": " + text);
	}
}
