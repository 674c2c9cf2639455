/*
 * Disables the store's horizontal scroller while the button is held and re-enables it on release.
 * On click, the button sends functionName with its own GameObject to the target, but only when
 * GameMenu allows store interaction. A missing receiver is not an error.
 */
using UnityEngine;

public class SDStoreButtonMessage : MonoBehaviour
{
    [SerializeField] private GameObject target;
    [SerializeField] private string functionName;
	

    private void OnPress(bool isPressed)
    {
        MonoSingleton<GameMenu>.Instance.SetStoreHorizontalScrollerEnableStateIfNeeded(!isPressed);
    }

	private void OnClick ()
	{
	    if (MonoSingleton<GameMenu>.Instance.InteractionInStoreAllowed())
        {
            target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
	}
}
