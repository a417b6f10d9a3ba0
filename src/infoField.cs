using UnityEngine;
using UnityEngine.UI;

// the info panel of the shop and the item panels: category, item, price and effect of the selected item
public class infoField : MonoBehaviour {
	[Header ("References")]
	public Text txtCategory;
	public Text txtTitle;
	public Image itemImage;
	public Image currencyImage;
	public Text txtPrice;
	public Text txtEffect;

	public void updateInfo (categoryNames _category, int _itemID, bool _hidePrice) {
		string categoryKey = dummyValues.getLocaKey (_category);
		txtCategory.text = localization.getLocalizedString (categoryKey, categoryKey);
		// items without a title are named after their category
		txtTitle.text = localization.getLocalizedString (dummyValues.getLocaKey (_category, _itemID), txtCategory.text + " " + (_itemID + 1));
		itemImage.sprite = spriteManager.returnSprite (dummyValues.getSpriteType (_category, 0),
			dummyValues.getValue (_category, _itemID, dummyValues.itemData.spriteValue));

		// owned items show no price
		bool showPrice = !_hidePrice && dummyValues.notInInventar (_category, _itemID);
		currencyImage.enabled = showPrice;
		txtPrice.enabled = showPrice;
		currencyImage.sprite = spriteManager.returnSprite (spriteTypes.miscCurrency, (int)dummyValues.getCurrency (_category, _itemID));
		txtPrice.text = dummyValues.getStringValue (dummyValues.getValue (_category, _itemID, dummyValues.itemData.price));

		int effect = dummyValues.getValue (_category, _itemID, dummyValues.itemData.effect);
		txtEffect.enabled = effect != 0;
		txtEffect.text = localization.getLocalizedString ("info_effect", "Effect") + ": " + dummyValues.getStringValue (effect);
	}
}
