/*
 * Styles a button from inspector settings. Start applies the localized label, the colour set, the
 * icon and the text colour, and every sprite is fetched by index from spriteManager sheets.
 */
using UnityEngine;
using UnityEngine.UI;

public class itemsButtonRC : MonoBehaviour {
	public buttonColors colorButton;
	public enum textColors {
		white,
		grey,
		red
	}
	public textColors colorText;

	[Header ("References")]
	public Image background_icon;
	public Image icon;
	public Image released;
	public Image highlighted;
	public Image pressed;
	public Image disabled;
	public Text txtBtn;

	public buttonSymbols spriteValue = buttonSymbols.confirm;
	public string locaKey = string.Empty;

	void Start () {
		changeText (locaKey);
		changeColor (colorButton);
		changeIcon (spriteValue);
		changeTextColor (colorText);
	}

	public void clickButton () {
		soundManager.play ("sfx_button_click_01");
	}

	public void changeText (string _locaKey) {
		if (txtBtn != null) {
			// The key is also passed as the fallback, so a missing translation shows the key
			// itself.
			txtBtn.text = localization.getLocalizedString (_locaKey, _locaKey);
		}
	}

	public void changeTextColor (textColors _color) {
		if (txtBtn != null) {
			Color _c;
			// Grey and red use fixed values, and any other value gives white.
			if (_color == textColors.grey) {
				_c = new Color (0.5f, 0.5f, 0.5f, 1);
			} else if (_color == textColors.red) {
				_c = new Color (1, 0.16f, 0.16f, 1);
			} else {
				_c = new Color (1, 1, 1, 1);
			}
			txtBtn.color = _c;
		}
	}

	public void changeColor (buttonColors _color) {
		// Each buttonColors value owns five consecutive sprites in miscButtons, in this order:
		// background, released, highlighted, pressed and disabled. Example: colour 2 uses indices
		// 10 to 14. Highlighted is optional and skipped when unassigned.
		background_icon.sprite = spriteManager.returnSprite (spriteTypes.miscButtons, (int)_color * 5);
		released.sprite = spriteManager.returnSprite (spriteTypes.miscButtons, (int)_color * 5 + 1);
		if (highlighted != null) {
			highlighted.sprite = spriteManager.returnSprite (spriteTypes.miscButtons, (int)_color * 5 + 2);
		}
		pressed.sprite = spriteManager.returnSprite (spriteTypes.miscButtons, (int)_color * 5 + 3);
		disabled.sprite = spriteManager.returnSprite (spriteTypes.miscButtons, (int)_color * 5 + 4);
	}

	public void changeIcon (buttonSymbols _symbol) {
		spriteValue = _symbol;
		// Icon indices are shifted by one, so symbol 0 maps to sprite 1.
		icon.sprite = spriteManager.returnSprite (spriteTypes.miscIcons, (int)_symbol + 1);
	}
}
