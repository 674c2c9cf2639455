// A plain stand-in for the engine's Debug log: one line to standard output per call, silenced by Debug.Quiet.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool Quiet;

		public static void Log(object message)
		{
			Write("[log] ", message);
		}

		public static void LogWarning(object message)
		{
			Write("[warning] ", message);
		}

		public static void LogError(object message)
		{
			Write("[error] ", message);
		}

		// The exception and the stack frames of the game's code (the engine's reflection frames left out).
		public static void LogException(Exception exception)
		{
			string text = exception.GetType().FullName + ": " + exception.Message;
			string trace = exception.StackTrace ?? "";
			foreach (string line in trace.Split('\n'))
			{
				string frame = line.Trim();
				if (frame.Length > 0 && frame.IndexOf("System.Reflection.", StringComparison.Ordinal) < 0 && frame.IndexOf("InvokeStub_", StringComparison.Ordinal) < 0)
				{
					text += " | " + frame;
				}
			}
			Write("[exception] ", text);
		}

		private static void Write(string prefix, object message)
		{
			if (Quiet)
			{
				return;
			}
			string text = message == null ? "Null" : message.ToString();
			Console.Out.WriteLine(prefix + text.Replace("\r", "").Replace("\n", " | "));
		}
	}
}
