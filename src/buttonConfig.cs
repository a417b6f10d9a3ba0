using UnityEngine;
using UnityEngine.UI;

// the look of an item button: icon, price, lock, amount and the bought stamp (each part but the icon is optional)
public class buttonConfig : MonoBehaviour {
	[Header ("icon")]
	public Image icon;

	[Header ("price")]
	public Image currencyImage;
	public Text priceText;

	[Header ("lock")]
	public Image lockImage;
	public Text lockText;

	[Header ("amount")]
	public Text amountText;

	[Header ("bought")]
	public Image stamp;

	public void changePrice (currencies _currency, string _price) {
		if (priceText != null) {
			currencyImage.sprite = spriteManager.returnSprite (spriteTypes.miscCurrency, (int)_currency);
			priceText.text = _price;
		}
	}

	public void lockItem (bool _locked, int _unlockLevel) {
		if (lockImage != null) {
			lockImage.enabled = _locked;
			lockText.enabled = _locked;
			lockText.text = _unlockLevel.ToString ();
		}
	}

	public void changeAmount (int _amount) {
		if (amountText != null) {
			amountText.enabled = _amount > 0;
			amountText.text = dummyValues.getStringValue (_amount);
		}
	}

	// an owned item shows the stamp instead of its price
	public void allreadyBought (bool _bought) {
		if (priceText != null) {
			currencyImage.enabled = !_bought;
			priceText.enabled = !_bought;
		}
		if (stamp != null) {
			stamp.enabled = _bought;
		}
	}
}
