/*
 * Fills an in-app product button with a title, description, price and icon. Text comes from store
 * product info when that info is actual, and from localized text otherwise. For a non-consumable
 * item the player already owns, the buy button is swapped for a purchased sprite. Start subscribes
 * to product-info and market-purchase events only when they are still needed and records each
 * subscription in a flag, so OnDestroy removes only what was added. Language changes re-read the
 * text through Localize.
 */
using Soomla;
using UnityEngine;

public class SDIAPProductButton : MonoBehaviour
{
    private const string LOCALIZATION_KEY_TITLE = "STORE_{0}";
    private const string LOCALIZATION_KEY_DESCRIPTION = "STORE_{0}_DESCRIPTION";
	
	
    public StoreAssets.EAllItemIds itemId;
    [SerializeField] private UILabel nameLabel;
    [SerializeField] private UILabel nameLabelShadow;
    [SerializeField] private UILabel descriptionLabel;
    [SerializeField] private UILabel priceLabel;
    [SerializeField] private UILabel priceLabelShadow;
    [SerializeField] private GameObject purchasedItemSprite;
    [SerializeField] private GameObject buyButton;
    [SerializeField] private UISprite iconSprite;

    private bool m_subscribedToInfoUpdate;
    private bool m_subscribedToMarketPurchase;
    private bool m_isNonConsumable;
    private bool m_hasNonConsumableItem;
    private string m_itemIdStr;

    LanguageCode m_Language;
    private bool m_Started;

    private void Start()
    {
        m_itemIdStr = itemId.ToString();
        m_isNonConsumable = StoreInterface.instance.IsNonConsumable(m_itemIdStr);

        if(m_isNonConsumable)
        {
            m_hasNonConsumableItem = StoreInterface.instance.HasNonConsumableItem(m_itemIdStr);
            if(!m_hasNonConsumableItem)
            {
                Soomla.Events.OnMarketPurchase += OnMarketPurchase;
                m_subscribedToMarketPurchase = true;
            }
        }

        //NOTE: If product info was not yet retrieved,
        //Soomla returns default data with storeId == null and other price and name.
        if (!UpdateTextFromProductInfo())
        {
            // The handler stays subscribed until OnDestroy, so every later product-info event
            // rewrites the labels.
            StoreInterface.instance.OnProductInfoRecieved += OnProductsInfoRecieved;
            m_subscribedToInfoUpdate = true;
        }

        iconSprite.spriteName = StoreAssets.GetItemSpriteId(itemId);
        // OnEnable runs before Start and sees the default ownership flags, which show the buy
        // button. This call applies the real state once Start has read it.
        UpdateButtonForNonConsumableItem();
        m_Started = true;
    }

    private void OnEnable()
    {
        UpdateButtonForNonConsumableItem();
        // Before Start, m_itemIdStr is not yet set, so localization waits until Start has run.
        if(m_Started) Localize();
    }

    private bool UpdateTextFromProductInfo()
    {
        SProductInfo productInfo = SProductInfo.GetProductInfo(m_itemIdStr);

        string nameText = productInfo.localizedTitle;
        string descriptionText = productInfo.localizedDescription;

        if(!productInfo.isActual)
        {
            string itemIdStr = itemId.ToString();
            nameText = Language.Get(string.Format(LOCALIZATION_KEY_TITLE, itemIdStr));
            descriptionText = Language.Get(string.Format(LOCALIZATION_KEY_DESCRIPTION, itemIdStr));
        }

        nameLabelShadow.text = nameLabel.text = nameText;
        descriptionLabel.text = descriptionText;

        // The price always comes from productInfo, even when the info is not actual, unlike the
        // name and description.
        priceLabelShadow.text = priceLabel.text = productInfo.localizedPrice;
        return productInfo.isActual;
    }

    private void OnProductsInfoRecieved()
    {
        UpdateTextFromProductInfo();
    }

    private void OnDestroy()
    {
        if (m_subscribedToInfoUpdate)
        {
            StoreInterface.instance.OnProductInfoRecieved -= OnProductsInfoRecieved;
        }

        if(m_subscribedToMarketPurchase)
        {
            Soomla.Events.OnMarketPurchase -= OnMarketPurchase;
        }
    }

    private void UpdateButtonForNonConsumableItem()
    {
        // Without a purchased sprite, the buy button is also left untouched.
        if(purchasedItemSprite == null) return;

        if(m_isNonConsumable && m_hasNonConsumableItem)
        {
            if(buyButton.active) buyButton.SetActiveRecursively(false);
            if(!purchasedItemSprite.active) purchasedItemSprite.SetActiveRecursively(true);
        }
        else
        {
            if(!buyButton.active) buyButton.SetActiveRecursively(true);
            if(purchasedItemSprite.active) purchasedItemSprite.SetActiveRecursively(false);
        }
    }

    private void OnMarketPurchase(PurchasableVirtualItem pvi)
    {
        // Ids are compared as strings; m_itemIdStr is the enum name assigned in Start.
        if(pvi.ItemId == m_itemIdStr)
        {
            m_hasNonConsumableItem = true;
            UpdateButtonForNonConsumableItem();
        }
    }

    /// <summary>
    /// Reloads the text only when the given language differs from the one last applied by Localize.
    /// </summary>
    private void ChangedLanguage(LanguageCode code)
    {
        if(m_Language != code)
            Localize();			
    }

    private void OnLocalize()
    {
        if(m_Language != Language.CurrentLanguage())
            Localize();
    }

    private void Localize()
    {
        UpdateTextFromProductInfo();
        // The applied language is recorded after the text update, so later OnLocalize or
        // ChangedLanguage calls for the same language do nothing.
        m_Language = Language.CurrentLanguage();
    }
}
