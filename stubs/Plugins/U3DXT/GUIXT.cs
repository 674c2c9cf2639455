// Stands in for U3DXT's native alert views (GUIXT.AlertDismissed and its event arguments).
using System;

namespace U3DXT.iOS.GUI
{
	public static class GUIXT
	{
		public static event EventHandler<AlertViewDismissedEventArgs> AlertDismissed;
	}

	public class AlertViewDismissedEventArgs : EventArgs
	{
		public readonly int selectedButtonIndex;

		public AlertViewDismissedEventArgs(int selectedButtonIndex)
		{
			this.selectedButtonIndex = selectedButtonIndex;
		}
	}
}
