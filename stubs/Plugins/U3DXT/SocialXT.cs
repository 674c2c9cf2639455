// Stands in for U3DXT's social sharing event arguments (post and share completion).
using System;

namespace U3DXT.iOS.Social
{
	public class PostCompletedEventArgs : EventArgs
	{
		public readonly bool completed;

		public PostCompletedEventArgs(bool completed)
		{
			this.completed = completed;
		}
	}

	public class ShareCompletedEventArgs : EventArgs
	{
		public readonly string activityType;

		public readonly bool completed;

		public ShareCompletedEventArgs(string activityType, bool completed)
		{
			this.activityType = activityType;
			this.completed = completed;
		}
	}
}
