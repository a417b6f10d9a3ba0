/*
 * Fills a buttonConfig on the same GameObject with an item's icon, price, lock, amount and bought
 * status from dummyValues. Start picks the mode: a category item when category is set, otherwise a
 * plain sprite whose index is itemID.
 */
using UnityEngine;
using System;

public class items : MonoBehaviour {
	public spriteTypes spriteType;
	int spriteValue;
	public categoryNames category = categoryNames.none;
	public int itemID;

	[NonSerialized]
	public int amount = -1;

	void Start () {
		if (category != categoryNames.none) {
			changeItem (category, itemID);
		} else if (spriteType != spriteTypes.none) {
			changeItem ();
		}
	}

	public void changeItem (categoryNames _category, int _itemID) {
		category = _category;
		itemID = _itemID;
		// The sprite type is read from item 0 of the category and used for every item in it.
		spriteType = dummyValues.getSpriteType (category, 0);
		spriteValue = dummyValues.getValue (category, itemID, dummyValues.itemData.spriteValue);
		buttonConfig btn = GetComponent<buttonConfig> ();
		if (btn != null) {
			btn.icon.sprite = spriteManager.returnSprite (spriteType, spriteValue);
			btn.changePrice (dummyValues.getCurrency (category, itemID), 
				dummyValues.getStringValue (dummyValues.getValue (category, itemID, dummyValues.itemData.price)));
		}
		refreshStatus ();
	}
	void changeItem () {
		// With no category, itemID is used directly as the sprite index.
		spriteValue = itemID;
		buttonConfig btn = GetComponent<buttonConfig> ();
		if (btn != null) {
			btn.icon.sprite = spriteManager.returnSprite (spriteType, spriteValue);
		}
		refreshStatus ();
	}
		
	public void refreshStatus () {
		buttonConfig btn = GetComponent<buttonConfig> ();
		if (btn != null) {
			int unlockLevel = dummyValues.getValue (category, itemID, dummyValues.itemData.unlockLevel);
			// Locked only when the unlock level is above the player level, so an equal level
			// counts as unlocked.
			btn.lockItem (unlockLevel > dummyValues.getPlayerLevel (), unlockLevel);
			amount = dummyValues.getValue (category, itemID, dummyValues.itemData.amount); 
			btn.changeAmount (amount);
			btn.allreadyBought (!dummyValues.notInInventar (category, itemID));
		}
	}
}
