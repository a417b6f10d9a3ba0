// Hub scene, shop part: the shop and its four sub-shops, the item pool with its templates, the currency animation,
// the ammo selection panel and the catapult model.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class host
{
	static void hubShop(menuManager _manager, hubDummy _hub, Transform _canvas)
	{

		// messages 40 (buy this item?) and 41 (not enough money: to the bank), on the messages' layer
		_manager.message[40] = entry("question_buy", message.buttonType.yesNo);
		_manager.message[41] = entry("notEnoughMoney", message.buttonType.ShopNo);

		// the pool and its inactive templates
		objectManager pool = itemPool(_canvas);

		// the shop menu (layer 1) and the currency animation (layer 3)
		menu main = newMenu("scr_shop", _canvas, "head_shop");
		main.showTopbar = true;
		shopMain shop = main.gameObject.AddComponent<shopMain>();
		shop.mManager = _manager;
		shop.hDummy = _hub;
		shop.anim = main.GetComponent<Animator>();
		shop.animNotification = ui<Animator>("badge_upgrades", main.transform);
		// The hub's shop badge gets this listener in addition to any it already has.
		_hub.shopNotification.GetComponent<Button>().onClick.AddListener(() => _manager.openMenu1(main));
		menu currencyMenu = newMenu("scr_buy_currency", _canvas);
		buyCurrency currency = currencyMenu.gameObject.AddComponent<buyCurrency>();
		currency.icon = ui<Image>("icon", currencyMenu.transform);
		currency.txtAmount = text("txt_amount", currencyMenu.transform);

		// the sub-shops (layer 2)
		shopManager avatarShop = sub("scr_shop_avatar", false, shop, pool, currency, tab("clothes", false, categoryNames.avatarHat, categoryNames.avatarGlasses, categoryNames.avatarBeard, categoryNames.avatarClothes),
			tab("pictures", false, categoryNames.avatarBackground, categoryNames.pictureSkins, categoryNames.avatarHead, categoryNames.avatarFace));
		avatarShop.isAvatarShop = true;
		avatarShop.avatarPicture = picture("avatar_preview", avatarShop.transform);
		// The hub's avatar picture lives on the hub menu but is held by the avatar shop.
		avatarShop.hubAvatarPicture = picture("avatar_hub", _hub.hubMenu.transform);
		avatarShop.hubAvatarPicture.player = true;
		shopManager bank = sub("scr_shop_currency", true, shop, pool, currency, tab("coins", false, categoryNames.currencySoft), tab("gems", false, categoryNames.currencyHard));
		shopManager garden = sub("scr_shop_garden", true, shop, pool, currency, tab("items", false, categoryNames.itemSeeds, categoryNames.itemFertilizer, categoryNames.itemFuel),
			tab("upgrades", true, categoryNames.upgradeAmmofarmRow, categoryNames.upgradeAmmofarmVessel));
		garden.isGardenShop = true;
		shopManager workshop = sub("scr_shop_catapult", true, shop, pool, currency, tab("upgrades", true, categoryNames.upgradeCatapultArm, categoryNames.upgradeCatapultShovel,
			categoryNames.upgradeCatapultCrank, categoryNames.upgradeCatapultFrame, categoryNames.upgradeCatapultBase), tab("ammo", false, categoryNames.itemAmmo));
		// the upgrade tabs (0 workshop, 1 garden) carry the unlock badges that hubDummy.unlocks counts
		workshop.tabs[0].animNotification = ui<Animator>("badge", workshop.shopTabs[0].transform);
		garden.tabs[1].animNotification = ui<Animator>("badge", garden.shopTabs[1].transform);
		// The order avatar, bank, garden, workshop also sets shop.shops and the open-button
		// indices.
		_hub.shop = new[] { avatarShop, bank, garden, workshop };
		shop.shops = Array.ConvertAll(_hub.shop, s => s.GetComponent<menu>());
		for (int i = 0; i < 4; i++)
		{
			int n = i;	// shopMain.shopNames order
			// For "scr_shop_avatar" this gives "btn_shop_avatar", labelled with the sub-shop's
			// headline key "head_shop_avatar".
			button("btn_" + shop.shops[i].name.Substring(4), main.transform, shop.shops[i].headlineKey, () => shop.clickOpenShopSub(n));
		}

		// the workshop's catapult stats
		catapultUpgradeManager stats = workshop.gameObject.AddComponent<catapultUpgradeManager>();
		// Each name must match a public instance field of catapultUpgradeManager, or SetValue
		// throws.
		foreach (string f in new[] { "txt_damage", "txt_areaDamage", "txt_critDamage", "txt_armor", "txt_health" })
			typeof(catapultUpgradeManager).GetField(f).SetValue(stats, text(f, workshop.transform));

		// the ammo selection panel (layer 1) for the duel menu's ammo button; ammo not owned leads to the workshop's ammo tab
		contentManager content = ammoPanel("scr_select_ammo", _canvas, pool, _hub.duelMenu.transform, _manager);
		content.menuShop = main;
		content.categories[0].shopName = shopMain.shopNames.catapult;
		// The workshop's tabs are upgrades at 0 and ammo at 1, so 1 leads to the ammo tab.
		content.categories[0].shopTab = 1;

		// the catapult model beside the globe: each part shows the best upgrade bought
		catapultUpgrades cata = add<catapultUpgrades>("catapult");
		string[] parts = { "arm", "shovel", "crank", "frame", "base" };
		Renderer[][] renders = new Renderer[5][];
		catapultUpgrades.cataMaterials[][] mats = new catapultUpgrades.cataMaterials[5][];
		for (int p = 0; p < 5; p++)
		{
			renders[p] = new Renderer[] { add<MeshRenderer>(parts[p], cata.transform) };
			mats[p] = new catapultUpgrades.cataMaterials[3];
			// Each part has three levels with one material each, named part plus level: "arm0",
			// "arm1", "arm2".
			for (int l = 0; l < 3; l++) mats[p][l] = new catapultUpgrades.cataMaterials { mat = new[] { new Material { name = parts[p] + l } } };
		}
		cata.render_arms = renders[0]; cata.render_shovel = renders[1]; cata.render_crank = renders[2]; cata.render_frame = renders[3]; cata.render_base = renders[4];
		cata.mat_arms = mats[0]; cata.mat_shovel = mats[1]; cata.mat_crank = mats[2]; cata.mat_frame = mats[3]; cata.mat_base = mats[4];
		// There are six upgrade objects, base having a second one, and all start inactive.
		cata.cataUpgrades = Array.ConvertAll(new[] { "arm", "shovel", "crank", "frame", "base", "base2" }, x => obj("upgrade_" + x, cata.transform));
		foreach (GameObject g in cata.cataUpgrades) g.SetActive(false);
	}
}
