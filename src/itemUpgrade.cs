/*
 * Shows one upgrade category in a shop tab as a row of progress markers, the image of the current
 * upgrade, its price and its lock status. setUpgrade rebuilds all of it from dummyValues.
 * buyUpgrade advances the upgrade index and starts an Animator transition, and the animation
 * events aeBuyStateHasChanged and aeLockStateHasChanged complete the visual change.
 * lockStateIsChanging is shared by these methods: while it is true, setLockState leaves the lock
 * images alone so the running animation controls them.
 */
using UnityEngine;
using UnityEngine.UI;

public class itemUpgrade : MonoBehaviour {
	public categoryNames category = categoryNames.none;
	public int upgrade;

	[Header ("general")]
	public Animator anim;
	public objectManager oManager;
	public shopManager sManager;
	public int tab;

	[Header ("upgrade")]
	public Image itemImage;
	public upgradeStates[] progressImages;
	Sprite toggleSprite;

	[Header ("buy")]
	public Image currencyFrame;
	public Image currencyImage;
	public Text currencyText;
	public Image stamp;

	[Header ("lock")]
	public Image lockImage;
	public Text lockText;
	public Image unlockableImage;
	[System.NonSerialized] public bool isUnlockable;
	[System.NonSerialized] public bool isUnlocked;
	bool lockStateIsChanging;

	int lockState;
	int buyState;

	int numberUpgrades;

	/// <summary>
	/// Offset between the upgrade index and the progress marker index. It is 1 for the two ammofarm
	/// categories, whose counting starts at item 1, so marker i stands for item i + 1.
	/// </summary>
	int upgradeCompensation;

	public void refresh () {
		setUpgrade (category);
	}

	public void setUpgrade (categoryNames _category) {
		category = _category;
		numberUpgrades = dummyValues.getValue (_category, dummyValues.categoryData.numberItems);
		upgradeCompensation = 0;
		upgrade = 0;

		if (category == categoryNames.upgradeAmmofarmVessel || category == categoryNames.upgradeAmmofarmRow) {
			upgradeCompensation = 1;
			upgrade = 1;
		}

		// Counts owned items while filling markers. Each marker below numberUpgrades -
		// upgradeCompensation shows whether item upgrade is owned (amount 1). upgrade advances
		// only past owned items and stops at numberUpgrades - 1. Example with 4 items where items
		// 0 and 1 are owned: markers 0 and 1 are active, upgrade stops at 2, and markers 2 and 3
		// both check item 2, so both stay inactive.
		for (int i = 0; i < progressImages.Length; i++) {
			if (i < numberUpgrades - upgradeCompensation) {
				int amount = dummyValues.getValue (_category, upgrade, dummyValues.itemData.amount);
				progressImages [i].isActive (amount == 1);
				if (amount == 1 && upgrade < numberUpgrades - 1) {
					upgrade++;
				}
			} else {
				progressImages [i].disable ();
			}
		}

		spriteTypes sType = dummyValues.getSpriteType (_category, 0);
		int adder = 0;
		// When upgrade equals numberUpgrades, the sprite value of item upgrade - 1 plus one is
		// used. Otherwise adder stays 0 and item upgrade's own sprite value is used.
		if (upgrade == numberUpgrades) {
			adder = 1;
		}
		int sValue = dummyValues.getValue (_category, upgrade - adder, dummyValues.itemData.spriteValue) + adder;
		itemImage.sprite = spriteManager.returnSprite (sType, sValue);

		// Both calls read the final upgrade, so they must run after the loop has settled it.
		setPrice ();
		setLockState ();
	}

	public void onClickUpgradeItem (bool _toggleOn) {
		if (_toggleOn && isUnlockable && !isUnlocked) {
			// Set before setLockState so the lock images are not touched while the unlock
			// animation plays. aeLockStateHasChanged clears it.
			lockStateIsChanging = true;
			dummyValues.setUnlocked (category, upgrade);
			// Lowers this tab's count of pending unlocks before the shop notification is
			// rechecked.
			sManager.scrShop.hDummy.unlocks [tab]--;
			sManager.checkNotification ();
			setLockState ();
		}
	}

	public void buyUpgrade () {
		// Acts only once the current item is owned. It marks that item's progress marker and moves
		// to the next item if there is one.
		if (dummyValues.getValue (category, upgrade, dummyValues.itemData.amount) == 1) {
			progressImages [upgrade - upgradeCompensation].activate ();
			if (upgrade < numberUpgrades - 1) {
				upgrade++;
			}
			int adder = 0;
			if (upgrade == numberUpgrades) {
				adder = 1;
			}
			// buyState 1 means the new current item is still for sale, and 2 otherwise. The
			// Animator chooses its transition from this integer.
			if (dummyValues.notInInventar (category, upgrade) && upgrade < numberUpgrades) {
				buyState = 1;
				soundManager.play ("sfx_shop_buy_03");
			} else {
				buyState = 2;
				soundManager.play ("sfx_shop_buy_04");
			}
			toggleSprite = spriteManager.returnSprite (dummyValues.getSpriteType (category, 0),
				dummyValues.getValue (category, upgrade - adder, dummyValues.itemData.spriteValue) + adder
			);
			// The next sprite is only loaded as the material's transition texture here.
			// itemImage.sprite is swapped later, in aeBuyStateHasChanged.
			itemImage.material.SetTexture ("_TransitionTex", toggleSprite.texture);
			anim.SetInteger ("buyState", buyState);
		}
	}

	public void aeBuyStateHasChanged () {
		itemImage.sprite = toggleSprite;
		setPrice ();
		buyState = 0;
		anim.SetInteger ("buyState", buyState);
		// If the player's level is below the new item's unlock level, the lock graphics are shown
		// at once with lock progress 1. lockStateIsChanging then stops setLockState from
		// overriding them.
		lockStateIsChanging = (dummyValues.getPlayerLevel () < dummyValues.getValue (category, upgrade, dummyValues.itemData.unlockLevel));
		if (lockStateIsChanging) {
			lockImage.enabled = true;
			lockText.enabled = true;
		}
		if (lockStateIsChanging) {
			lockImage.GetComponent<spriteMaterialAnimation> ().progress1 = 1;
		}
		setLockState ();
	}

	void setPrice () {
		bool notInInventar = dummyValues.notInInventar (category, upgrade);
		currencyFrame.enabled = notInInventar;
		currencyImage.enabled = notInInventar;
		currencyText.enabled = notInInventar;
		// The price widgets and the stamp are mutually exclusive: the price shows while the item
		// is not in the inventory, and the stamp shows once it is.
		stamp.enabled = !notInInventar;

		if (notInInventar) {
			currencyImage.sprite = spriteManager.returnSprite (spriteTypes.miscCurrency, (int)dummyValues.getCurrency (category, upgrade));
			currencyText.text = dummyValues.getStringValue (dummyValues.getValue (category, upgrade, dummyValues.itemData.price));
		}
	}

	void setLockState () {
		int unlockLevel = dummyValues.getValue (category, upgrade, dummyValues.itemData.unlockLevel);
		int playerLevel = dummyValues.getPlayerLevel ();
		isUnlockable = playerLevel >= unlockLevel;
		// An item counts as unlocked if it was unlocked explicitly, is owned, or has unlock level
		// 0.
		isUnlocked = dummyValues.isUnlocked (category, upgrade) || 
			dummyValues.getValue (category, upgrade, dummyValues.itemData.amount) == 1 || unlockLevel == 0;

		if (!lockStateIsChanging) {
			lockImage.enabled = !isUnlockable;
			lockText.enabled = !isUnlocked;
			unlockableImage.enabled = isUnlockable && !isUnlocked;
		}
		lockText.text = unlockLevel.ToString ();

		// lockState 1 means reachable by level but not yet unlocked, 2 means unlocked, and 0 means
		// locked. Example: player level 5 with unlock level 8 and not owned gives 0.
		if (isUnlockable && !isUnlocked) {
			lockState = 1;
		} else if (isUnlocked) {
			lockState = 2;
		} else {
			lockState = 0;
		}

		anim.SetInteger ("lockState", lockState);
	}

	public void aeLockStateHasChanged () {
		lockStateIsChanging = false;
		setLockState ();
	}
	public void aeSoundUnlocking () {
		// The unlock sound plays only when the player's level has reached the unlock level.
		if (isUnlockable) {
			soundManager.play ("sfx_shop_unlock");
		}
	}
}
