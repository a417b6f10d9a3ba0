/*
 * Shared dialog screen whose fields are filled in by `menuManager` before each display.
 * `refreshMessage` picks the visible buttons from `btnType` and one of three layouts: an item
 * layout when both `category` and `itemID` are set, a symbol layout when `symbol` is set, and
 * plain text otherwise. `buttonClick` closes the dialog's own menu and then passes the button
 * index to `callback`.
 */
using UnityEngine;
using UnityEngine.UI;

public class message : MonoBehaviour {

    [Header("Connections")]
    public Button btnConfirm;
    public Button btnNo;
    public Button btnShop;
    public Text txtTitle;
    public Text txtTitleSymbol;
    public Text txtMessage;
    public Text txtMessageItem;
    public Text txtMessageSymbol;
    public Text[] txtDescriptionSymbol;
    public Image[] imgSymbol;
    public menuManager mManager;
    public Image[] imgItem;

    /// <summary>
    /// `okay` shows only confirm; `yesNo` shows confirm and no; `ShopNo` shows shop and no.
    /// </summary>
    public enum buttonType
    {
        okay,
        yesNo,
        ShopNo
    }
    [System.NonSerialized]public buttonType btnType;
    [System.NonSerialized]public symbols symbol;
    [System.NonSerialized]public bool isRed;
    [System.NonSerialized]public int layer;
    [System.NonSerialized]public messageCallback callback;

    [System.NonSerialized]
    public string keyTitle = string.Empty;
    [System.NonSerialized]
    public string keyMessage = string.Empty;
    [System.NonSerialized]
    public string keyDescription = string.Empty;
    [System.NonSerialized]
    public categoryNames category = categoryNames.none;
    [System.NonSerialized]
    public int itemID = -1;

    public delegate void messageCallback(int _btnIndex);

    public void refreshMessage()
    {

        btnConfirm.gameObject.SetActive(btnType == buttonType.yesNo || btnType == buttonType.okay);
        btnNo.gameObject.SetActive(btnType == buttonType.yesNo || btnType == buttonType.ShopNo);
        btnShop.gameObject.SetActive(btnType == buttonType.ShopNo);


        // Item layout needs both values; a category with `itemID` -1 falls back to the symbol or
        // plain layout.
        bool showItem = (category != categoryNames.none && itemID != -1);


        txtTitle.enabled = !showItem;
        txtTitleSymbol.enabled = showItem;
        txtMessage.enabled = !showItem && symbol == symbols.none;
        txtMessageSymbol.enabled = !showItem && symbol != symbols.none;
        txtMessageItem.enabled = showItem;

        txtDescriptionSymbol[0].enabled = !showItem && symbol != symbols.none;
        imgSymbol[0].enabled = !showItem && symbol != symbols.none;

        txtDescriptionSymbol[1].enabled = showItem;
        imgSymbol[1].enabled = showItem;
        imgItem[0].enabled = showItem;

        // Placeholders are set first. Localization gets the key itself as its fallback, so a
        // missing translation shows the raw key.
        txtTitle.text = "no key";
        txtTitleSymbol.text = "no key";
        if (keyTitle != string.Empty)
        {
            txtTitle.text = localization.getLocalizedString(keyTitle, keyTitle);
            txtTitleSymbol.text = localization.getLocalizedString(keyTitle, keyTitle);
        }
        txtMessage.text = "no key";
        if (keyMessage != string.Empty)
        {
            if(showItem == false && symbol == symbols.none)
            {
                txtMessage.text = localization.getLocalizedString(keyMessage, keyMessage);
            }
            else if(showItem == false && symbol != symbols.none)
            {
                txtMessageSymbol.text = localization.getLocalizedString(keyMessage, keyMessage);
            }
            else if(showItem == true)
            {
                txtMessageItem.text = localization.getLocalizedString(keyMessage, keyMessage);
            }
        }

        txtDescriptionSymbol[0].text = "no key";
        txtDescriptionSymbol[1].text = "no key";
        if (showItem == true)
        {
            // The item sprite comes from the category's sprite type and the item's sprite value.
            // `keyDescription` is then overwritten with the item's price string, so the
            // description slot shows the price.
            Sprite imgSprite = spriteManager.returnSprite((spriteTypes)dummyValues.getValue(category, dummyValues.categoryData.spriteType), dummyValues.getValue(category, itemID, dummyValues.itemData.spriteValue));
            imgItem[0].sprite = imgSprite;

            keyDescription = dummyValues.getStringValue(dummyValues.getValue(category, itemID, dummyValues.itemData.price));

            // Picks a `miscSymbols` index by currency: 7 for hard, 6 for soft, 0 for anything
            // else.
            int symbolType = 0;
            if (dummyValues.getCurrency(category, itemID) == currencies.hard)
            {
                symbolType = 7;
            }
            else if (dummyValues.getCurrency(category, itemID) == currencies.soft)
            {
                symbolType = 6;
            }
            imgSymbol[1].sprite = spriteManager.returnSprite(spriteTypes.miscSymbols, symbolType);
        }
        else if(showItem == false && symbol != symbols.none)
        {
            imgSymbol[0].sprite = spriteManager.returnSprite(spriteTypes.miscSymbols, (int)symbol);
        }
        if (keyDescription != string.Empty)
        {            
            // Dark grey by default; `isRed` raises only the red channel, giving (1, 0.2, 0.2).
            Color newTextCol = new Color(0.2f, 0.2f, 0.2f);
            if (isRed == true)
            {
                newTextCol.r = 1f;
            }
            txtDescriptionSymbol[0].color = newTextCol;
            txtDescriptionSymbol[0].text = localization.getLocalizedString(keyDescription, keyDescription);
            txtDescriptionSymbol[1].color = newTextCol;
            txtDescriptionSymbol[1].text = localization.getLocalizedString(keyDescription, keyDescription);
            
        }
    }

    /// <summary>
    /// The dialog closes before the callback runs, so the callback can open another menu on the
    /// same layer. `onMessageClick` treats index 0 as yes and any other index as no.
    /// </summary>
    public void buttonClick(int _btnIndex)
    {
        if (mManager != null)
        {//close this message
            mManager.closeMenu(this.GetComponent<menu>());
        }

        if (callback != null)
        {
            callback(_btnIndex);
        }
    }
}
