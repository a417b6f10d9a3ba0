// an item of the shop's list; the shopManager buys the selected one
public class itemShop : items {
	public void setItem (categoryNames _category, int _itemID) {
		changeItem (_category, _itemID);
	}

	// selecting an item whose unlock level is reached marks it as seen, as itemUpgrade does
	public void onClickItem (bool _toggleOn) {
		if (_toggleOn && !dummyValues.isUnlocked (category, itemID) &&
			dummyValues.getPlayerLevel () >= dummyValues.getValue (category, itemID, dummyValues.itemData.unlockLevel)) {
			dummyValues.setUnlocked (category, itemID);
		}
	}

	// called once the server has sold the item and the inventory is updated
	public void buyItem () {
		soundManager.play (dummyValues.notInInventar (category, itemID) ? "sfx_shop_buy_03" : "sfx_shop_buy_04");
		refresh ();
	}

	public void refresh () {
		refreshStatus ();
	}
}
