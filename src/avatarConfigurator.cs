/*
 * Stores an item id on the avatar part indexed by its category and sets that part's sprite from
 * the category's sprite type and the item's sprite value.
 */
using UnityEngine;

// puts an item's sprite on its avatar part
public static class avatarConfigurator {
	public static void updateAvatar (categoryNames _category, int _itemID, avatar _avatar) {
		int part = (int)_category;
		_avatar.itemIDs[part] = _itemID;
		_avatar.parts[part].sprite = spriteManager.returnSprite((spriteTypes)dummyValues.getValue(_category, dummyValues.categoryData.spriteType), dummyValues.getValue(_category, _itemID, dummyValues.itemData.spriteValue));
	}
}
