/*
 * Animated coin-purchase dialog that drives the shared overlay. Opening shows the overlay beneath
 * the dialog, and closing hides it. A coin purchase shows a second overlay level with its message,
 * which cancel, success or the error dialog each release once. OnCoinsPurchase hides both levels:
 * it releases the purchase level directly, and Close releases the dialog level after the closing
 * animation.
 */
using UnityEngine;


public class PurchaseCoinsDialog : SDAnimatedMenu
{
    [SerializeField] private Transform m_transform;
    
    
    public void Open()
    {
        // The base Open runs this action before animating, so the dialog becomes active and the
        // overlay appears as the slide begins.
        Open(() =>
        {
            SetActive(true);
        }, true);
    }

    private void Close()
    {
        // The base Close stores this action and runs it only when the closing tween finishes.
        Close(() =>
        {
            SetActive(false);
        }, true);
    }

    private void OnCloseButtonClick()
    {
        Close();
    }

    private void SetActive(bool state)
    {
        // The guard keeps Show and Hide from being called twice for the same state, which would
        // unbalance the overlay's level count.
        if (gameObject.active != state)
        {
            if(state)
            {
                MonoSingleton<GameMenu>.Instance.overlay.Show(m_transform, true);
            }
            else
            {
                MonoSingleton<GameMenu>.Instance.overlay.Hide();
            }   

            gameObject.SetActiveRecursively(state);
        }
    }

    public bool IsActive()
    {
        return gameObject.active;
    }

    public void OnBeforeCoinsPurchase()
    {
        MonoSingleton<GameMenu>.Instance.overlay.Show(m_transform, false);
    }

    public void OnCoinsPurchaseCancelled()
    {
        MonoSingleton<GameMenu>.Instance.overlay.Hide();
    }

    public void OnCoinsPurchase()
    {
        MonoSingleton<GameMenu>.Instance.overlay.Hide();
        Close();
    }
    
    public void OnErrorDialogClose()
    {
        MonoSingleton<GameMenu>.Instance.overlay.Hide();
    }
}
