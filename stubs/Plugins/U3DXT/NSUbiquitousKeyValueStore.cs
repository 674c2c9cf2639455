// Stands in for U3DXT's binding of the iOS key-value store's change reasons.
namespace U3DXT.iOS.Native.Foundation
{
	public enum NSUbiquitousKeyValueStoreChangeReasonValues
	{
		ServerChange
	}
}
