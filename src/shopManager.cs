/*
 * Builds the item and upgrade lists for a shop screen from pooled objects, keeps the buy button
 * and info panel in step with the selected toggle, and runs the buy flow. When the shop opens,
 * onOpen works out which tabs may be opened, then openTab clears the pools, fills the container
 * through loadInfos and selects a starting button. selectedItem and selectedUpgrade are shared
 * state: at most one of them is meant to be set, and buyItem, buyItemFromServer and the server
 * callback all read them. A purchase goes from buyItem to a confirmation message, then to
 * buyItemFromServer, and then to buyItemFromServerCallback, which refreshes stats, inventory,
 * avatar and buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class shopManager : MonoBehaviour
{
    /// <summary>
    /// One category shown inside a tab; the two non-serialized fields hold the pooled category
    /// container and, for upgrade tabs, the upgrade object created for this entry.
    /// </summary>
    [System.Serializable]
    public class tabCats
    {
        public bool allowSwitchOff;
        public categoryNames category;
        [System.NonSerialized]
        public categories categoryGO;
        [System.NonSerialized]
        public itemUpgrade upgradeGO;
    }

    /// <summary>
    /// A tab: either a list of item categories, or, when isUpgrade is set, a list of upgrade
    /// categories shown as one upgrade each.
    /// </summary>
    [System.Serializable]
    public class tab
    {
        public string name;
        public bool isUpgrade;
        public tabCats[] categories;
        public Animator animNotification;
        /// <summary>
        /// Set by loadInfos to the toggle that selectFirstButton turns on after the tab is built.
        /// </summary>
        [System.NonSerialized]
        public toggleButton firstButton;
    }

    [HeaderAttribute("Item Management")]
    public objectManager objectManager;
    public GameObject targetContainer;

    [HeaderAttribute("Connections")]
    public infoField infoField;
    public avatar avatarPicture;
    public avatar hubAvatarPicture;
    public Button btnBuy;
    public itemsButtonRC rcBtnBuy;
    public menuManager mManager;
    public itemAmount[] buttonsToRefresh;
    public ScrollRect scrollView;
    public GameObject GOBtnHarvester;
    public harvesterManager harvester;
    public toggleButton[] shopTabs;
    public buyCurrency currencyAnimations;

    public bool isAvatarShop;
    public bool isGardenShop;
    public shopMain scrShop;
    public int buyMessageID = 4;
    public int moneyMessageID = 28;

    public int currentTab;
    [System.NonSerialized]
    public itemShop selectedItem;
    [System.NonSerialized]
    public itemUpgrade selectedUpgrade;

    public tab[] tabs;

    /// <summary>
    /// When false, onOpen finds the first tab containing the hard currency category and makes its
    /// tab button non-interactable.
    /// </summary>
    public bool buyHardcurrency;
    private bool hardCurrencyFound;
    [System.NonSerialized]
    public categoryNames conCategory = categoryNames.none;
    [System.NonSerialized]
    public int conItemID = -1;
    /// <summary>
    /// Tab to open in the currency shop after a failed purchase; buyItem sets it to 0 or 1.
    /// </summary>
    private int currencyTab;
    private bool harvesterBought;
    /// <summary>
    /// Used by scrollForce; 100 maps to a normalized position of 1.0.
    /// </summary>
    public int scrollPercent = 100;
    private bool conFound;
    private RectTransform targetTrans;
    /// <summary>
    /// Indexed by category number; onItemChange only writes slots 4 to 7, while refreshAvatar fills
    /// all eight.
    /// </summary>
    private int[] avatarItmes = new int[8];
    /// <summary>
    /// Scroll position applied in openTab; 1 is the top of a ScrollRect's vertical range.
    /// </summary>
    private float autoScroll = 1;
    /// <summary>
    /// True only when the last permission passed to setStateBuyBtn was 0; buyItem uses it to choose
    /// between the buy confirmation and the money message.
    /// </summary>
    private bool itemBuyAble;

    void onOpen()
    {
        // Notification badges read scrShop.hDummy, so they are updated only when that data exists.
        if (scrShop != null && scrShop.hDummy != null)
        {
            checkNotification();
        }
        if (!buyHardcurrency)
        {
            hardCurrencyFound = false;
            // Stops at the first tab that has a hard currency category and disables the tab button
            // at the same index.
            for (int i = 0; i < tabs.Length; i++)
            {
                for (int l = 0; l < tabs[i].categories.Length; l++)
                {
                    if (tabs[i].categories[l].category == categoryNames.currencyHard)
                    {
                        hardCurrencyFound = true;
                        break;
                    }
                }
                if (hardCurrencyFound)
                {
                    shopTabs[i].interactable = false;
                    break;
                }
            }
        }
        if (GOBtnHarvester != null && isGardenShop)
        {
            // The harvester button shows only when both farm upgrades have an amount of exactly 1;
            // openTab also refuses tab 4 in the garden shop until this is true.
            harvesterBought = dummyValues.getValue(categoryNames.upgradeAmmofarmRow, 0, dummyValues.itemData.amount) == 1 && dummyValues.getValue(categoryNames.upgradeAmmofarmVessel, 0, dummyValues.itemData.amount) == 1;
            GOBtnHarvester.SetActive(harvesterBought);
        }
        // Setting currentTab to -1 makes openTab reload the tab even if it was already current,
        // and keeps the click sound from playing on open.
        int tab = currentTab;
        currentTab = -1;
        openTab(tab);
    }

    [ButtonAttribute]

    public void scrollForce()
    {
        // Example: a scrollPercent of 25 gives a normalized position of 0.25.
        scrollView.verticalNormalizedPosition = (scrollPercent / 100.0f);
    }

    public void Update()
    {
        // Runs once after loadInfos finds the connected item; it waits until the container has a
        // non-zero height, which means layout has been done.
        if(conFound)
        { 
            if (targetContainer.GetComponent<RectTransform>().rect.height != 0)
            {

                Vector2 pos = targetContainer.transform.InverseTransformPoint(targetTrans.position);

                float scrollHeight = scrollView.GetComponent<RectTransform>().rect.height;

                // The target's local y is negative below the container's top, so it is converted
                // into a normalized scroll position. Example: a container 2000 high, a view 500
                // high and a target at y = -750 give 1 + (-750 / 1500) = 0.5.
                autoScroll = 1 + (pos.y / (targetContainer.GetComponent<RectTransform>().rect.height - scrollHeight));

                scrollView.verticalNormalizedPosition = autoScroll;
                // The value has already been applied, so it is reset to the top for the next tab
                // change.
                autoScroll = 1f;

                conFound = false;
            }
        }
    }

    public void openTab(int _tab)
    {
        // Reopening the current tab does nothing.
        if (_tab != currentTab)
        {
            if (_tab != 4 || !isGardenShop || harvesterBought)
            {
                // Tab 1 is blocked when onOpen found hard currency and buying it is turned off.
                if (_tab != 1 || !hardCurrencyFound || buyHardcurrency)
                {
                    for (int i = 0; i < shopTabs.Length; i++)
                    {
                        shopTabs[i].isOn = i == _tab;
                    }

                    if (currentTab != -1)
                    {
                        soundManager.play("sfx_button_click_02");
                    }

                    // Pooled objects from the previous tab have to be returned before loadInfos
                    // takes new ones, or both tabs' entries would stay under the container.
                    resetObjects();


                    loadInfos(_tab);

                    // loadInfos runs before currentTab changes, but selectFirstButton reads
                    // tabs[currentTab], so this assignment has to come before it.
                    currentTab = _tab;

                    if (!isAvatarShop && !tabs[_tab].isUpgrade)
                    {
                        selectFirstButton();
                    }
                    else if (tabs[_tab].isUpgrade)
                    {
                        // loadInfos has already set selectedUpgrade to the tab's first upgrade, so
                        // its info and buy state are shown here.
                        infoField.updateInfo(selectedUpgrade.category, selectedUpgrade.upgrade, false);
                        setStateBuyBtn(true, dummyValues.getBuyPermission(selectedUpgrade.category, selectedUpgrade.upgrade));
                    }
                    else
                    {
                        // Avatar shops start with nothing selected: the preview shows the saved
                        // avatar and the buy button stays off until an item is toggled on.
                        refreshAvatar();
                        avatarPicture.setMedal(dummyValues.returnCountryMedal());
                        if (btnBuy != null)
                        {
                            btnBuy.interactable = false;
                        }
                    }

                    // When a connected item was found, Update sets the scroll position once layout
                    // is ready, so it is not overwritten here.
                    if (!conFound)
                    {
                        scrollView.verticalNormalizedPosition = autoScroll;
                    }

                    if (autoScroll != 1f)
                    {
                        autoScroll = 1f;
                    }
                }
            }
        }
    }

	/// <summary>
	/// Returns every pooled entry before the shop closes this sub-view.
	/// </summary>
	public void closeSub()
	{
        resetObjects();
        scrShop.extCloseShopSub();
    }

    public void selectFirstButton()
    {
        toggleButton firstToggle = tabs[currentTab].firstButton;

        if (firstToggle != null)
        {
            // Turning off sound around the isOn change keeps this automatic selection silent.
            firstToggle.soundEnabled = false;
            firstToggle.isOn = true;
            firstToggle.soundEnabled = true;

            // The info panel is updated for whichever component the first button carries, item or
            // upgrade.
            if (firstToggle.GetComponent<itemShop>() != null)
            {
                itemShop tmpItem = firstToggle.GetComponent<itemShop>();
                tmpItem.refresh();
                infoField.updateInfo(tmpItem.category, tmpItem.itemID, false);
            }

            if (firstToggle.GetComponent<itemUpgrade>() != null)
            {
                itemUpgrade tmpUp = firstToggle.GetComponent<itemUpgrade>();
                tmpUp.refresh();
                infoField.updateInfo(tmpUp.category, tmpUp.upgrade, false);
            }
        }
    }

    void loadInfos(int _tab)
    {
        bool isUp = tabs[_tab].isUpgrade;

        ToggleGroup tGroup = targetContainer.GetComponent<ToggleGroup>();

        // Upgrade tabs always use an empty headline; item tabs replace it in each loop pass.
        string tmpHead = string.Empty;

        if (isUp)
        {
            selectedItem = null;

            // Upgrade tabs use a single category container, taken from the first entry, and every
            // upgrade is parented under it.
            tGroup.allowSwitchOff = tabs[_tab].categories[0].allowSwitchOff;

            tabs[_tab].categories[0].categoryGO = objectManager.returnObject(objectManager.objectNames.upgradesCategories, targetContainer.transform).GetComponent<categories>();
            tabs[_tab].categories[0].categoryGO.changeHeadline(tmpHead);

            for (int i = 0; i < tabs[_tab].categories.Length; i++)
            {
                categoryNames category = tabs[_tab].categories[i].category;
                // Creates one pooled upgrade object for each configured upgrade category.
                itemUpgrade upGO = objectManager.returnObject(objectManager.objectNames.upgrades, tabs[_tab].categories[0].categoryGO.transform).GetComponent<itemUpgrade>();
                tabs[_tab].categories[i].upgradeGO = upGO;

                upGO.oManager = objectManager;
                upGO.sManager = this;
                upGO.tab = _tab;
                upGO.setUpgrade(category);

                toggleButton tmpTog = upGO.GetComponent<toggleButton>();
                // The container's ToggleGroup is used when there is one; otherwise the category's
                // own item group is used.
                tmpTog.group = tGroup == null ? tabs[_tab].categories[i].categoryGO.groupItems : tGroup;
                // upGO is declared inside the loop, so each listener captures its own upgrade.
                tmpTog.onValueChanged.AddListener((bool value) => { onUpgradeChange(upGO, value, _tab); });

                if (i == 0)
                {
                    tabs[_tab].firstButton = tmpTog;
                    // The first upgrade starts out selected; openTab shows its info right after
                    // this.
                    selectedUpgrade = upGO;
                }
            }
        }
        else
        {
            selectedUpgrade = null;
            conFound = false;
            targetTrans = null;

            for (int j = 0; j < tabs[_tab].categories.Length; j++)
            {
                categoryNames category = tabs[_tab].categories[j].category;
                // With several categories, the last category's allowSwitchOff setting is the one
                // that stays on the group.
                tGroup.allowSwitchOff = tabs[_tab].categories[j].allowSwitchOff;

                tabs[_tab].categories[j].categoryGO = objectManager.returnObject(objectManager.objectNames.itemCategories, targetContainer.transform).GetComponent<categories>();

                // A headline is shown only when the tab has more than one category; the loca key
                // itself is the fallback text.
                tmpHead = tabs[_tab].categories.Length > 1 ? localization.getLocalizedString(dummyValues.getLocaKey(category), dummyValues.getLocaKey(category)) : string.Empty;

                tabs[_tab].categories[j].categoryGO.changeHeadline(tmpHead);

                // Creates one pooled item for each index from 0 to the category's item count minus
                // one.
                for (int i = 0; i < dummyValues.getValue(category, dummyValues.categoryData.numberItems); i++)
                {
                    itemShop tmpShop = objectManager.returnObject(objectManager.objectNames.items, tabs[_tab].categories[j].categoryGO.groupItems.transform).GetComponent<itemShop>();
                    tmpShop.setItem(category, i);

                    toggleButton tmpTog = tmpShop.GetComponent<toggleButton>();
                    tmpTog.group = tGroup == null ? tabs[_tab].categories[j].categoryGO.groupItems : tGroup;
                    tmpTog.onValueChanged.AddListener((bool value) => { onItemChange(tmpShop, value); });

                    // Compares the pending conItemID with each item's connected ID. The first
                    // match scrolls to its category container and becomes the button selected on
                    // open.
                    if (!conFound && conItemID != -1 && conItemID == dummyValues.getValue(tmpShop.category, tmpShop.itemID, dummyValues.itemData.conectedID))
                    {
                        conFound = true;
                        conItemID = -1;
                        targetTrans = tabs[_tab].categories[j].categoryGO.GetComponent<RectTransform>();
                        tabs[_tab].firstButton = tmpTog;
                    }

                    // If nothing has matched yet, the first item of the first category is the
                    // default selection; a later match still replaces it.
                    if (!conFound && j == 0 && i == 0)
                    {
                        tabs[_tab].firstButton = tmpTog;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called from each item toggle's onValueChanged with the new state.
    /// </summary>
    public void onItemChange(itemShop _item, bool _toggleOn)
    {
        _item.onClickItem(_toggleOn);

        // With an info panel, only a toggle turning on changes the selection; a toggle turning off
        // skips to the avatar branch.
        if (infoField != null && _toggleOn)
        {
            selectedItem = _item;
            selectedUpgrade = null;
            infoField.updateInfo(_item.category, _item.itemID, false);
        }
        else if (avatarPicture != null)
        {
            int catID = (int)_item.category;
            // Categories 4 to 7 are avatar parts: turning one on previews that item, and turning
            // it off brings back the saved item for that category.
            if (catID > 3 && catID < 8)
            {
                if (!_toggleOn)
                {
                    selectedItem = null;
                    avatarItmes[catID] = dummyValues.getAvatarItemID(_item.category);
                }
                else
                {
                    selectedItem = _item;
                    avatarItmes[catID] = _item.itemID;
                }
                avatarConfigurator.updateAvatar(_item.category, avatarItmes[catID], avatarPicture);
            }
        }

        // Only a toggle turning on updates the buy button, so turning the old item off does not
        // overwrite the new item's state.
        if(_toggleOn)
        { 
            setStateBuyBtn(selectedItem != null, dummyValues.getBuyPermission(_item.category, _item.itemID));
        }
    }

    public void onUpgradeChange(itemUpgrade _upgrade, bool _toggleOn, int _tab)
    {
        _upgrade.onClickUpgradeItem(_toggleOn);

        if (infoField != null && _toggleOn)
        {
            selectedUpgrade = _upgrade;
            selectedItem = null;
            infoField.updateInfo(_upgrade.category, _upgrade.upgrade, false);
        }

        // Unlike items, this runs on both toggle states; after a toggle turns off, the state comes
        // from whichever upgrade is still selected.
        setStateBuyBtn(selectedUpgrade != null, dummyValues.getBuyPermission(_upgrade.category, _upgrade.upgrade));
    }

    /// <summary>
    /// Permission 0 shows the green buy label, 1 shows the red no-funds label, and any other value
    /// leaves the label as it is. The button is interactable only for 0 or 1, and only when
    /// something is selected.
    /// </summary>
    private void setStateBuyBtn(bool _interactable, int _buyable)
    {
        this.itemBuyAble = _buyable == 0;

        if (btnBuy != null)
        {
            btnBuy.interactable = _interactable && _buyable <= 1;
        }

        if (rcBtnBuy != null)
        {
            if (_buyable == 0)
            {
                rcBtnBuy.changeText("btn_buy");
                rcBtnBuy.changeColor(buttonColors.green);
            }
            else if (_buyable == 1)
            {
                rcBtnBuy.changeText("btn_noFund");
                rcBtnBuy.changeColor(buttonColors.red);
            }
        }
    }

    public void buyItem()
    {
        // These defaults stay when nothing is selected.
        categoryNames _category = categoryNames.pictureSkins;
        int _itemID = -1;

        if (selectedItem != null)
        {
            _itemID = selectedItem.itemID;
            _category = selectedItem.category;
        }
        else if (selectedUpgrade != null)
        {
            _itemID = selectedUpgrade.upgrade;
            _category = selectedUpgrade.category;
        }

        // Permission 0 asks for confirmation, and the message callback goes to buyItemFromServer.
        // Any other value opens the money message instead, which leads to openShopCurrency.
        if (this.itemBuyAble)
        {
            mManager.message[buyMessageID].category = _category;
            mManager.message[buyMessageID].itemID = _itemID;
            mManager.message[buyMessageID].keyTitle = returnLocaKey(_category, _itemID);

            mManager.openMessage(buyMessageID, buyItemFromServer);
        }
        else
        {
            currencyTab = 0;

            // The currency shop opens on tab 1 only when hard currency can be bought and either
            // soft currency is itself unaffordable or soft currency is what is being bought;
            // otherwise it opens on tab 0.
            if (dummyValues.getBuyPermission(categoryNames.currencySoft, 0) == 1 || _category == categoryNames.currencySoft)
            {
                if (buyHardcurrency)
                {
                    currencyTab = 1;
                }
            }

            mManager.message[moneyMessageID].shopName = shopMain.shopNames.currency;
            mManager.message[moneyMessageID].category = _category;
            mManager.message[moneyMessageID].itemID = _itemID;
            mManager.openMessage(moneyMessageID, openShopCurrency);
        }
    }

    public void resetObjects()
    {
        objectManager.resetObjects(objectManager.objectNames.items);
        objectManager.resetObjects(objectManager.objectNames.upgrades);
        objectManager.resetObjects(objectManager.objectNames.itemCategories);
        objectManager.resetObjects(objectManager.objectNames.upgradesCategories);
    }

    /// <summary>
    /// Example: an empty data key for category pictureSkins and item 3 gives
    /// "info_pictureSkins_title_3". If localization lacks that key, the generic buy question
    /// heading is used.
    /// </summary>
    string returnLocaKey(categoryNames _category, int _itemID)
    {
        string key = dummyValues.getLocaKey(_category, _itemID);

        if (key == string.Empty)
        {
            key = "info_" + _category.ToString() + "_title_" + _itemID.ToString();
        }

        if (!localization.containsKey(key))
        {
            key = "msg_question_buy_head";
        }
        return key;
    }

    void refreshAvatar()
    {
        if (avatarPicture != null)
        {
            // Resets the preview to the saved avatar item for each of the eight categories, from 0
            // to 7.
            for (int i = 0; i < avatarItmes.Length; i++)
            {
                avatarItmes[i] = dummyValues.getAvatarItemID((categoryNames)i);
                avatarConfigurator.updateAvatar((categoryNames)i, avatarItmes[i], avatarPicture);
            }
        }
    }

    public void openShopCurrency(int _btnIndex)
    {
        // Only message button 2 leads to the currency shop.
        if (_btnIndex == 2)
        {
            if (buyHardcurrency || currencyTab == 0)
            {
                // If this manager is already showing the currency shop, it switches tabs directly;
                // otherwise the main shop switches sub-shops.
                if (scrShop.indexShop == (int)shopMain.shopNames.currency)
                {
                    openTab(currencyTab);
                }
                else
                {
                    scrShop.extToggleShopSub(shopMain.shopNames.currency, currencyTab);
                }
            }
        }
    }
    #region BuyItemFromServer

    public void buyItemFromServer(int _btnIndex)
    {
        // Button 0 confirms the purchase.
        if (_btnIndex == 0)
        {
            // Hard currency is bought through purchaseManager and not through the shop endpoint.
            if (selectedItem != null && selectedItem.category == categoryNames.currencyHard)
            {
                purchaseManager.instance.buy(selectedItem.itemID);
                return;
            }
            Dictionary<string, string> data = new Dictionary<string, string>();

            if (selectedItem != null)
            {
                // The server gets the category as its enum number and the item or upgrade ID as
                // text.
                data.Add("cat", ((int)selectedItem.category).ToString());
                data.Add("id", selectedItem.itemID.ToString());
            }
            else if (selectedUpgrade != null)
            {
                data.Add("cat", ((int)selectedUpgrade.category).ToString());
                data.Add("id", selectedUpgrade.upgrade.ToString());
            }
            else {
				return;
			}

            APIWrapper.post("shop/buy", data, buyItemFromServerCallback);
        }
    }

    public void checkNotification()
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            if (tabs[i].animNotification != null && scrShop != null)
            {
                // The badge for tab i reads unlocks[i], so the unlocks array has to have an entry
                // for each tab.
                tabs[i].animNotification.SetBool("activate", scrShop.hDummy.unlocks[i] > 0);
            }
        }
    }

    void buyItemFromServerCallback(long _code, JSONObject _message)
    {
        // Any code other than 200, or a null message, shows the purchase error.
        if (_code == 200 && _message != null)
        {

            dummyValues.updateUserStats(_message);
            dummyValues.setInventory(_message.GetObject("inventory"));
            mManager.topBar.refreshPlayerStats();

            if (btnBuy != null && isAvatarShop)
            {
                btnBuy.interactable = false;
            }
            if (avatarPicture != null && selectedItem != null)
            {
                int catID = (int)selectedItem.category;
                // For avatar categories 4 to 7, the bought item is saved as worn; the hub avatar
                // is redrawn only when saveAvatar returns 0.
                if (catID > 3 && catID < 8)
                {
                    int _return = dummyValues.saveAvatar(selectedItem.category, selectedItem.itemID);

                    if (_return == 0 && hubAvatarPicture != null)
                    {
                        avatarConfigurator.updateAvatar(selectedItem.category, selectedItem.itemID, hubAvatarPicture);
                    }

                    dummyValues.setUserStats();
                }
            }

            if (selectedItem != null)
            {
                selectedItem.buyItem();
                if (currencyAnimations != null)
                {
                    if (selectedItem.category == categoryNames.currencySoft || selectedItem.category == categoryNames.currencyHard)
                    {
                        mManager.openMenu(3, currencyAnimations.GetComponent<menu>());
                        currencyAnimations.showAnimation(selectedItem.category, selectedItem.itemID);
                    }
                }
                if (infoField != null)
                {
                    infoField.updateInfo(selectedItem.category, selectedItem.itemID, false);
                }
                if (btnBuy != null)
                {
                    // After a purchase the button stays active only if the item can still be
                    // bought with permission 0.
                    btnBuy.interactable = (dummyValues.getBuyPermission(selectedItem.category, selectedItem.itemID) == 0 && selectedItem != null);
                }
                // In the garden shop, each refresh button whose category equals the bought item's
                // connected category switches to the connected item ID.
                if (buttonsToRefresh.Length > 0 && isGardenShop)
                {
                    int tmpCat = dummyValues.getValue(selectedItem.category, dummyValues.categoryData.connectedCategory);
                    int tmpId = dummyValues.getValue(selectedItem.category, selectedItem.itemID, dummyValues.itemData.conectedID);
                    for (int i = 0; i < buttonsToRefresh.Length; i++)
                    {
                        if ((int)buttonsToRefresh[i].category == tmpCat)
                        {
                            buttonsToRefresh[i].changeItem((categoryNames)tmpCat, tmpId);
                        }
                    }
                }
            }

            if (selectedUpgrade != null)
            {
                selectedUpgrade.buyUpgrade();
                if (infoField != null)
                {
                    infoField.updateInfo(selectedUpgrade.category, selectedUpgrade.upgrade, false);
                }
                if (btnBuy != null)
                {
                    btnBuy.interactable = (dummyValues.getBuyPermission(selectedUpgrade.category, selectedUpgrade.upgrade) == 0 && selectedUpgrade != null);
                }
                // Every successful upgrade purchase asks the harvester, if one is set, to rebuild.
                if (harvester != null)
                {
                    harvester.buildHarvester();
                }
            }
        }
        else
        {
            errorMessageManager.showError(mManager, errorMessageManager.errorType.buyItem, APIWrapper.getError(_message, _code));
        }
    }
    #endregion BuyItemFromServer
}
