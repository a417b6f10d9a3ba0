// The shop (avatar items, hard currency), the item selection panel and the catapult upgrades in the hub,
// then the dummyValues rules they rest on. A sub-shop opens as shopMain's animation event (aeToggleMenu) would open it.
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each scene test starts with enter(), so it plays a new player; the asserts below imply 500 coins
/// and 20 gems at the start.
/// </summary>
public class shopTests
{
	// a new player logged in through the name entry, the hub tutorial ended
	static void enter()
	{
		play.hub();
		// A random six-character hex suffix keeps each player name new on the server that lives
		// through the whole run.
		play.type("press btn_new_game", "type input_name shopper" + Guid.NewGuid().ToString("N").Substring(0, 6), "press btn_okay", "wait 0.5", "press btn_end_tutorial", "press btn_yes");
	}

	// the hub's shop button, then the sub-shop's button
	static string shop(string _sub) { return play.type("press btn_shop", "press btn_shop_" + _sub, "scr_shop aeToggleMenu", "show"); }

	/// <summary>
	/// Presses buy, confirms with yes, and waits 1.5 seconds before printing.
	/// </summary>
	static string buy() { return play.type("press btn_buy", "press btn_yes", "wait 1.5", "show"); }


	/// <summary>
	/// Soft and hard currency as the top bar shows them, e.g. "1,700/10".
	/// </summary>
	static string bar() { return play.find<Text>("txt_soft").text + "/" + play.find<Text>("txt_hard").text; }

	[Fact]
	public void theBankSellsCoinsAfterAskingAndSendsThePoorToTheGems()
	{
		enter();
		shop("currency");
		// The coin chest costs 50 gems while the player has 20, so buy opens the notEnoughMoney
		// question, whose button 2 leads to the gem page.
		string s = play.type("item3 OnPointerClick", "show");
		Assert.Contains("txt_title=Chest of coins txt_price=50 txt_effect=Effect: 8,000 txt=Not enough money", s);
		s = play.type("press btn_buy", "show");
		Assert.Contains("[notEnoughMoney]", s);
		s = play.type("notEnoughMoney buttonClick 2", "show");
		Assert.Contains("txt_category=Gems txt_title=Handful of gems", s);
		play.type("press tab_coins", "item1 OnPointerClick");
		// Coins item 1: 500 + 1,200 = 1,700 coins, and the gems fall from 20 to 10.
		s = buy();
		Assert.Contains("[scr_buy_currency] txt_amount=+1,200", s);
		Assert.Equal("1,700/10", bar());
		Assert.Equal(1700, dummyValues.getPlayerCredit(currencies.soft));
	}

	[Fact]
	public void avatarItemsDressThePreviewAndOnceBoughtTheHubAvatar()
	{
		enter();
		// avatarHat is the fifth of the eight avatar slots, which is why buying hat 1 later stores
		// "0,0,0,0,1,0,0,0".
		Assert.Equal("iconAvatar_14", play.find<avatar>("avatar_hub").parts[(int)categoryNames.avatarHat].sprite.name);
		Assert.Equal("miscAchievementsMedals_0", play.find<avatar>("avatar_hub").imgMedal.sprite.name);
		shop("avatar");
		// Selecting dresses only the preview; the hub avatar changes after buy, while coins fall
		// from 500 to 350 and gems stay at 20.
		play.type("item1 OnPointerClick");
		Assert.Equal("iconAvatar_15", play.find<avatar>("avatar_preview").parts[(int)categoryNames.avatarHat].sprite.name);
		Assert.True(play.find<shopManager>("scr_shop_avatar").btnBuy.interactable);
		buy();
		Assert.Equal("iconAvatar_15", play.find<avatar>("avatar_hub").parts[(int)categoryNames.avatarHat].sprite.name);
		Assert.Equal("0,0,0,0,1,0,0,0", PlayerPrefs.GetString(dummyValues.returnPrefsKey("avatar")));
		Assert.Equal("350/20", bar());
		play.type("press tab_pictures", "item1 OnPointerClick");
		Assert.False(play.find<shopManager>("scr_shop_avatar").btnBuy.interactable);
		// the shop opens again on the avatar shop's first tab, as an item panel's jump to the shop opens it
		play.type("press btn_back", "scr_shop aeToggleMenu", "scr_shop clickCloseShop", "wait 0.5");
		shopMain main = play.find<shopMain>("scr_shop");
		// Setting indexShop and indexTab before openMenu1 opens the shop straight into the avatar
		// sub-shop at tab 0.
		main.indexShop = (int)shopMain.shopNames.avatar;
		main.indexTab = 0;
		play.type("hub openMenu1 scr_shop");
		Assert.True(main.anim.GetBool("subMenu"));
		Assert.Equal(0, play.find<shopManager>("scr_shop_avatar").currentTab);
	}

	[Fact]
	public void aGemPackGoesToTheStoreWhichAnswersUnpaid()
	{
		enter();
		shop("currency");
		// The pack goes to the store, which answers with error_iap, and the hard currency stays at
		// 20.
		string s = play.type("press tab_gems", "item2 OnPointerClick", "press btn_buy", "press btn_yes", "wait 0.5", "show");
		Assert.Contains("[error_iap]", s);
		Assert.Equal(20, dummyValues.getPlayerCredit(currencies.hard));
		// only a paid purchase books the pack's gems
		purchaseManager.instance.ProcessPurchase(new PurchaseEventArgs(new Product("android2")));
		play.type("wait 0.5");
		Assert.Equal(90, dummyValues.getPlayerCredit(currencies.hard));
	}

	[Fact]
	public void theAmmoPanelUsesOwnedAmmoAndSendsToTheShopForOther()
	{
		enter();
		// At 100 XP (level 2) the unowned pumpkin offers "Shop", and btn_use jumps to its shop
		// page; once bought, the same item offers "Use", closes the panel and puts item 1 on
		// btn_ammo.
		dummyValues.playerStats.currentXP = 100;
		string s = play.type("hub openMenu1 scr_select_ammo", "amount1 OnPointerClick", "show");
		Assert.Contains("txt_title=Heavy pumpkin txt_price=30 txt_effect=Effect: 15 txt=Shop", s);
		s = play.type("press btn_use", "scr_shop aeToggleMenu", "show");
		Assert.Contains("txt_category=Ammunition txt_title=Heavy pumpkin", s);
		buy();
		s = play.type("scr_shop_catapult closeSub", "scr_shop aeToggleMenu", "scr_shop clickCloseShop", "hub openMenu1 scr_select_ammo", "amount1 OnPointerClick", "show");
		Assert.Contains("txt_title=Heavy pumpkin txt_price=30 txt_effect=Effect: 15 txt=Use", s);
		s = play.type("press btn_use", "show");
		Assert.DoesNotContain("[scr_select_ammo]", s);
		Assert.Equal(1, play.find<itemAmount>("btn_ammo").itemID);
		// over two categories that share item ids, in a container without a toggle group, the button's own item is selected
		contentManager content = play.find<contentManager>("scr_select_ammo");
		// Without a ToggleGroup and with itemSeeds prepended, two categories carry item 1; the
		// exception count, read before reopening, must not change, and the ammo item must stay
		// selected.
		UnityEngine.Object.Destroy(content.targetContainer.GetComponent<ToggleGroup>());
		content.categories = new[] { new contentManager.categoryValues { category = categoryNames.itemSeeds }, content.categories[0] };
		int errors = EngineLoop.exceptions;
		play.type("wait 0.1", "hub openMenu1 scr_select_ammo");
		Assert.Equal(errors, EngineLoop.exceptions);
		Assert.Equal(categoryNames.itemAmmo, content.selectedItem.category);
	}

	[Fact]
	public void boughtUpgradesShowInTheStatsAndOnTheCatapultAndUnlockTheNext()
	{
		enter();
		Assert.Contains("txt_damage=+ 0 / 50%", shop("catapult"));
		// the workshop may show the avatar too: an upgrade bought there is no selected item
		play.find<shopManager>("scr_shop_catapult").avatarPicture = play.find<avatar>("avatar_preview");
		// Buying the first arm upgrade shows the next one, arms 2 at 800, which this player cannot
		// buy yet.
		Assert.Contains("txt_title=Catapult arms 2 txt_price=800", buy());
		Assert.False(play.find<shopManager>("scr_shop_catapult").btnBuy.interactable);
		// At 300 XP (level 3), going back to the main shop and in again shows the bought damage as
		// "+ 10 / 50%".
		dummyValues.playerStats.currentXP = 300;
		string s = play.type("press btn_back", "scr_shop aeToggleMenu", "show");
		Assert.Contains("[scr_shop] headline=Shop", s);
		Assert.DoesNotContain("[scr_shop_catapult]", s);
		s = play.type("press btn_shop_catapult", "scr_shop aeToggleMenu", "show");
		Assert.Contains("Effect: 15 txt=Not enough money", s);
		Assert.Contains("txt_damage=+ 10 / 50%", s);
		// upgrade0 unlocks arm 1; a fresh hub then shows the arm upgrade, not the shovel, with the
		// arm0 material.
		play.type("upgrade0 OnPointerClick");
		Assert.True(dummyValues.isUnlocked(categoryNames.upgradeCatapultArm, 1));
		play.scene("hub");
		play.type("wait 0.2");
		Assert.True(host.find("upgrade_arm").activeSelf && !host.find("upgrade_shovel").activeSelf);
		Assert.Equal("arm0", play.find<MeshRenderer>("arm").material.name);
	}

	// the item table's rules, on an inventory of its own
	static void inventory(int _xp, string _json)
	{
		// XP is set first, then the whole inventory is replaced from the JSON, so items left by
		// scene tests play no part.
		dummyValues.playerStats.currentXP = _xp;
		dummyValues.setInventory(JSONObject.Parse(_json));
	}

	[Fact]
	public void levelsNeedFiftyTimesLevelTimesLevelMinusOneExperience()
	{
		// Level L starts at 50·L·(L-1) XP: 100 for level 2, 300 for 3, 1000 for 5 and 4500 for 10,
		// so 99 and 299 stay one level lower.
		Assert.Equal(new[] { 1, 1, 2, 2, 3, 5, 10 }, Array.ConvertAll(new[] { 0, 99, 100, 299, 300, 1000, 4500 }, dummyValues.getLevel));
	}

	[Fact]
	public void buyAndUsePermissionsFollowOwnershipLevelAndMoney()
	{
		// 100 XP is level 2, with 250 coins and no gems; in these cases 3 means owned or free, 2
		// an item level above the player's, 1 a price above the balance, and 0 buyable.
		inventory(100, "{\"currencySoft\":{\"0\":250},\"currencyHard\":{\"0\":0},\"avatarHat\":{\"1\":1},\"itemSeeds\":{\"1\":2},\"upgradeCatapultArm\":{\"0\":1}}");
		Assert.Equal(3, dummyValues.getBuyPermission(categoryNames.avatarHat, 1));		// owned once
		Assert.Equal(3, dummyValues.getBuyPermission(categoryNames.avatarHat, 0));		// free, owned from the start
		Assert.Equal(3, dummyValues.getBuyPermission(categoryNames.upgradeCatapultArm, 0));
		Assert.Equal(0, dummyValues.getBuyPermission(categoryNames.itemSeeds, 1));		// counted: again and again
		Assert.Equal(2, dummyValues.getBuyPermission(categoryNames.avatarHat, 2));		// level 3
		Assert.Equal(1, dummyValues.getBuyPermission(categoryNames.avatarClothes, 1));	// 300 > 250
		Assert.Equal(1, dummyValues.getBuyPermission(categoryNames.currencySoft, 0));	// paid in gems
		Assert.Equal(0, dummyValues.getBuyPermission(categoryNames.currencyHard, 5));	// paid in the store
		// 0 for the owned seeds and the free ammo, 1 for seeds 2, which the inventory lacks.
		Assert.Equal(0, dummyValues.getUsePermission(categoryNames.itemSeeds, 1));
		Assert.Equal(1, dummyValues.getUsePermission(categoryNames.itemSeeds, 2));
		Assert.Equal(0, dummyValues.getUsePermission(categoryNames.itemAmmo, 0));		// free
	}

	[Fact]
	public void setValueAddsToTheItemAndTheInventoryReplacesAmounts()
	{
		inventory(0, "{\"itemFuel\":{\"1\":2}}");
		// setValue adds: 2 + 3 - 1 = 4; an absent id reads 0, and setInventory with "{}" clears
		// item 1 as well.
		dummyValues.setValue(categoryNames.itemFuel, 1, dummyValues.itemData.amount, 3);
		dummyValues.setValue(categoryNames.itemFuel, 1, dummyValues.itemData.amount, -1);
		Assert.Equal(4, dummyValues.getValue(categoryNames.itemFuel, 1, dummyValues.itemData.amount));
		Assert.Equal(0, dummyValues.getValue(categoryNames.itemFuel, 0, dummyValues.itemData.amount));
		inventory(0, "{}");
		Assert.Equal(0, dummyValues.getValue(categoryNames.itemFuel, 1, dummyValues.itemData.amount));
	}

	[Fact]
	public void theAvatarStringKeepsEightIdsAndTheDevicesChoiceWins()
	{
		// Non-numbers and empty entries become 0, and only the first eight entries count, so the
		// ninth, 9, is dropped.
		Assert.Equal(new[] { 1, 0, 2, 0, 0, 0, 0, 3 }, dummyValues.stringToAvatar("1,x,2,,0,0,0,3,9"));
		dummyValues.playerStats.id = -7;
		// With the device key removed, the server's string decides (hat 2); after setUserStats
		// stores the local beard 3, a server string of zeros for the same id no longer overwrites
		// 2, 1 and 3.
		PlayerPrefs.DeleteKey(dummyValues.returnPrefsKey("avatar"));
		dummyValues.updateUserStats(JSONObject.Parse("{\"id\":-7,\"avatar\":\"0,0,0,0,2,1,0,0\"}"));
		Assert.Equal(2, dummyValues.getAvatarItemID(categoryNames.avatarHat));
		dummyValues.playerStats.itemIDsAvatar[(int)categoryNames.avatarBeard] = 3;
		dummyValues.setUserStats();
		dummyValues.updateUserStats(JSONObject.Parse("{\"id\":-7,\"avatar\":\"0,0,0,0,0,0,0,0\"}"));
		Assert.Equal(new[] { 0, 0, 0, 0, 2, 1, 3, 0 }, dummyValues.playerStats.itemIDsAvatar);
	}
}
