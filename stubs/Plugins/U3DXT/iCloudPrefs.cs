// Stands in for U3DXT's iCloud key-value store (iCloudPrefs) and its change events, as a local file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using U3DXT.Core;
using U3DXT.iOS.Native.Foundation;

namespace U3DXT.iOS.Data
{
	/// <summary>
	/// The iCloud key-value store of one fixed local account, kept in the file "icloudprefs.txt" next
	/// to PlayerPrefs (folder FROG_PREFS_DIR, default $HOME/.frog-prefs), one "key=value" a line, read
	/// on every call and written on every change.
	///
	/// Test hook: SimulateChangeFromOtherDevice(key, value) writes a value as another device of the
	/// same account would, then raises ValuesChangedExternally (reason ServerChange).
	/// SimulateAccountChange() raises AccountChanged, as signing in to another account would.
	/// </summary>
	public static class iCloudPrefs
	{
		private const string FILE_NAME = "icloudprefs.txt";

		public static event EventHandler<EventArgs> AccountChanged;

		public static event EventHandler<iCloudPrefsChangedEventArgs> ValuesChangedExternally;

		public static string iCloudID
		{
			get
			{
				return "local-icloud-account";
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			string text;
			int value;
			if (Read().TryGetValue(key, out text) && int.TryParse(text, out value))
			{
				return value;
			}
			return defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, string> values = Read();
			values[key] = value.ToString();
			Write(values);
		}

		/// <summary>
		/// For tests: another device of the account changes key to value; this device hears of it.
		/// </summary>
		public static void SimulateChangeFromOtherDevice(string key, int value)
		{
			Dictionary<string, string> values = Read();
			string oldText;
			object oldValue = null;
			int old;
			if (values.TryGetValue(key, out oldText) && int.TryParse(oldText, out old))
			{
				oldValue = old;
			}
			values[key] = value.ToString();
			Write(values);

			EventHandler<iCloudPrefsChangedEventArgs> handlers = ValuesChangedExternally;
			if (handlers != null)
			{
				iCloudPrefsChange change = new iCloudPrefsChange(key, oldValue, value);
				handlers(null, new iCloudPrefsChangedEventArgs(NSUbiquitousKeyValueStoreChangeReasonValues.ServerChange, new iCloudPrefsChange[] { change }));
			}
		}

		/// <summary>
		/// For tests: the device signs in to another account; this device hears of it.
		/// </summary>
		public static void SimulateAccountChange()
		{
			EventHandler<EventArgs> handlers = AccountChanged;
			if (handlers != null)
			{
				handlers(null, EventArgs.Empty);
			}
		}

		private static string FilePath
		{
			get
			{
				return Path.Combine(CoreXT.DataFolder, FILE_NAME);
			}
		}

		private static Dictionary<string, string> Read()
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			if (!File.Exists(FilePath))
			{
				return values;
			}
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
			{
				int separator = line.IndexOf('=');
				if (separator > 0)
				{
					values[line.Substring(0, separator)] = line.Substring(separator + 1);
				}
			}
			return values;
		}

		private static void Write(Dictionary<string, string> values)
		{
			Directory.CreateDirectory(CoreXT.DataFolder);
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in values)
			{
				text.Append(pair.Key).Append('=').Append(pair.Value).Append('\n');
			}
			File.WriteAllText(FilePath, text.ToString(), Encoding.UTF8);
		}
	}

	/// <summary>
	/// One changed key: its value before and after the change (null where there was none).
	/// </summary>
	public class iCloudPrefsChange
	{
		public readonly string key;

		public readonly object oldValue;

		public readonly object newValue;

		public iCloudPrefsChange(string key, object oldValue, object newValue)
		{
			this.key = key;
			this.oldValue = oldValue;
			this.newValue = newValue;
		}
	}

	public class iCloudPrefsChangedEventArgs : EventArgs
	{
		public readonly NSUbiquitousKeyValueStoreChangeReasonValues reason;

		public readonly iCloudPrefsChange[] changes;

		public iCloudPrefsChangedEventArgs(NSUbiquitousKeyValueStoreChangeReasonValues reason, iCloudPrefsChange[] changes)
		{
			this.reason = reason;
			this.changes = changes;
		}
	}
}
