/*
 * Displays a purchase-count badge: the label text is always updated, and the sprite and label are
 * shown only when the count is above zero.
 */
using UnityEngine;


public class PotentialPurchasesIcon : MonoBehaviour
{
    [SerializeField] private UISprite sprite;
    [SerializeField] private UILabel label;


    public void RefreshStatus(int purchasesNumber)
    {
        label.text = purchasesNumber.ToString();
        SetVisibleState(purchasesNumber > 0);
    }

    private void SetVisibleState(bool state)
    {
        sprite.enabled = state;
        label.enabled = state;
    }
}
