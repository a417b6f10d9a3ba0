// Hub scene, shop part: the shop and its four sub-shops, the item pool with its templates, the currency animation,
// the ammo selection panel and the catapult model.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class host
{
	static void hubShop(menuManager _manager, hubDummy _hub, Transform _canvas)
	{

		// messages 40 (buy this item?) and 41 (not enough money: to the bank), on the messages' layer
		_manager.message[40] = entry("question_buy", message.buttonType.yesNo);
		_manager.message[41] = entry("notEnoughMoney", message.buttonType.ShopNo);

		// the pool and its inactive templates (objectManager.objectNames order)
		objectManager pool = add<objectManager>("objectManager", _canvas);
		Transform templates = obj("templates", _canvas).transform;
		templates.gameObject.SetActive(false);
		GameObject itemButton<T>(string _name) where T : items
		{
			GameObject go = ui(_name, templates);
			go.AddComponent<toggleButton>();
			go.AddComponent<T>();
			buttonConfig b = go.AddComponent<buttonConfig>();
			b.icon = ui<Image>("icon", go.transform);
			b.currencyImage = ui<Image>("currency", go.transform);
			b.priceText = text("txt_price", go.transform);
			b.lockImage = ui<Image>("lock", go.transform);
			b.lockText = text("txt_lock", go.transform);
			b.amountText = text("txt_amount", go.transform);
			b.stamp = ui<Image>("stamp", go.transform);
			return go;
		}
		GameObject upgrade = ui("upgrade", templates);
		upgrade.AddComponent<toggleButton>();
		itemUpgrade u = upgrade.AddComponent<itemUpgrade>();
		u.anim = upgrade.AddComponent<Animator>();
		u.itemImage = ui<Image>("icon", upgrade.transform);
		u.progressImages = new upgradeStates[3];
		for (int i = 0; i < 3; i++)
		{
			u.progressImages[i] = ui<upgradeStates>("step" + i, upgrade.transform);
			u.progressImages[i].fill = ui<Image>("fill", u.progressImages[i].transform);
		}
		u.currencyFrame = ui<Image>("frame", upgrade.transform);
		u.currencyImage = ui<Image>("currency", upgrade.transform);
		u.currencyText = text("txt_price", upgrade.transform);
		u.stamp = ui<Image>("stamp", upgrade.transform);
		u.lockImage = ui<Image>("lock", upgrade.transform);
		u.lockImage.gameObject.AddComponent<spriteMaterialAnimation>();
		u.lockText = text("txt_lock", upgrade.transform);
		u.unlockableImage = ui<Image>("unlockable", upgrade.transform);
		GameObject category = ui("category", templates);
		categories c = category.AddComponent<categories>();
		c.headline = ui("headline", category.transform);
		c.textHeadline = text("txt_headline", c.headline.transform);
		c.groupItems = ui<ToggleGroup>("items", category.transform);
		c.layoutGroup = c.groupItems.gameObject.AddComponent<GridLayoutGroup>();
		pool.prefabs = new[] { itemButton<itemShop>("item"), upgrade, category, category, itemButton<itemAmount>("amount"), category };

		// builders: info field, round button
		infoField info(Transform _parent)
		{
			infoField f = ui<infoField>("info", _parent);
			f.txtCategory = text("txt_category", f.transform);
			f.txtTitle = text("txt_title", f.transform);
			f.itemImage = ui<Image>("img_item", f.transform);
			f.currencyImage = ui<Image>("img_currency", f.transform);
			f.txtPrice = text("txt_price", f.transform);
			f.txtEffect = text("txt_effect", f.transform);
			return f;
		}
		itemsButtonRC rc(string _name, Transform _parent, string _key, buttonSymbols _symbol, UnityAction _onClick)
		{
			Button b = button(_name, _parent, null, _onClick);
			itemsButtonRC r = b.gameObject.AddComponent<itemsButtonRC>();
			r.locaKey = _key;
			r.spriteValue = _symbol;
			r.background_icon = b.GetComponent<Image>();
			r.icon = ui<Image>("icon", b.transform);
			r.released = ui<Image>("released", b.transform);
			r.pressed = ui<Image>("pressed", b.transform);
			r.disabled = ui<Image>("disabled", b.transform);
			r.txtBtn = text("txt", b.transform);
			return r;
		}

		// the shop menu (layer 1) and the currency animation (layer 3)
		menu main = newMenu("scr_shop", _canvas, "head_shop");
		main.showTopbar = true;
		shopMain shop = main.gameObject.AddComponent<shopMain>();
		shop.mManager = _manager;
		shop.hDummy = _hub;
		shop.anim = main.GetComponent<Animator>();
		shop.animNotification = ui<Animator>("badge_upgrades", main.transform);
		_hub.shopNotification.GetComponent<Button>().onClick.AddListener(() => _manager.openMenu1(main));
		menu anim = newMenu("scr_buy_currency", _canvas);
		buyCurrency currency = anim.gameObject.AddComponent<buyCurrency>();
		currency.icon = ui<Image>("icon", anim.transform);
		currency.txtAmount = text("txt_amount", anim.transform);

		// the sub-shops (layer 2): tabs of categories, the list, the info field and the buy button
		shopManager.tab tab(string _name, bool _upgrade, params categoryNames[] _cats)
		{
			return new shopManager.tab { name = _name, isUpgrade = _upgrade, categories = Array.ConvertAll(_cats, x => new shopManager.tabCats { category = x }) };
		}
		shopManager sub(string _name, bool _info, params shopManager.tab[] _tabs)
		{
			menu m = newMenu(_name, _canvas, "head_" + _name.Substring(4));
			shopManager s = m.gameObject.AddComponent<shopManager>();
			s.objectManager = pool;
			s.mManager = _manager;
			s.scrShop = shop;
			s.buyMessageID = 40;
			s.moneyMessageID = 41;
			s.buyHardcurrency = true;
			s.buttonsToRefresh = new itemAmount[0];
			s.currencyAnimations = currency;
			s.scrollView = ui<ScrollRect>("scroll", m.transform);
			s.targetContainer = ui("content", s.scrollView.transform);
			s.targetContainer.AddComponent<ToggleGroup>();
			s.infoField = _info ? info(m.transform) : null;
			s.rcBtnBuy = rc("btn_buy", m.transform, "btn_buy", buttonSymbols.buy, s.buyItem);
			s.btnBuy = s.rcBtnBuy.GetComponent<Button>();
			s.tabs = _tabs;
			s.shopTabs = Array.ConvertAll(_tabs, t => ui<toggleButton>("tab_" + t.name, m.transform));
			for (int i = 0; i < _tabs.Length; i++)
			{
				int n = i;
				EventTrigger.Entry click = new EventTrigger.Entry();
				click.callback.AddListener(_ => s.openTab(n));
				s.shopTabs[i].gameObject.AddComponent<EventTrigger>().triggers.Add(click);
			}
			return s;
		}
		shopManager avatarShop = sub("scr_shop_avatar", false, tab("clothes", false, categoryNames.avatarHat, categoryNames.avatarGlasses, categoryNames.avatarBeard, categoryNames.avatarClothes),
			tab("pictures", false, categoryNames.avatarBackground, categoryNames.pictureSkins, categoryNames.avatarHead, categoryNames.avatarFace));
		avatarShop.isAvatarShop = true;
		avatarShop.avatarPicture = picture("avatar_preview", avatarShop.transform);
		avatarShop.hubAvatarPicture = picture("avatar_hub", _hub.hubMenu.transform);
		avatarShop.hubAvatarPicture.player = true;
		shopManager bank = sub("scr_shop_currency", true, tab("coins", false, categoryNames.currencySoft), tab("gems", false, categoryNames.currencyHard));
		shopManager garden = sub("scr_shop_garden", true, tab("items", false, categoryNames.itemSeeds, categoryNames.itemFertilizer, categoryNames.itemFuel),
			tab("upgrades", true, categoryNames.upgradeAmmofarmRow, categoryNames.upgradeAmmofarmVessel));
		garden.isGardenShop = true;
		shopManager workshop = sub("scr_shop_catapult", true, tab("upgrades", true, categoryNames.upgradeCatapultArm, categoryNames.upgradeCatapultShovel,
			categoryNames.upgradeCatapultCrank, categoryNames.upgradeCatapultFrame, categoryNames.upgradeCatapultBase), tab("ammo", false, categoryNames.itemAmmo));
		// the upgrade tabs (0 workshop, 1 garden) carry the unlock badges that hubDummy.unlocks counts
		workshop.tabs[0].animNotification = ui<Animator>("badge", workshop.shopTabs[0].transform);
		garden.tabs[1].animNotification = ui<Animator>("badge", garden.shopTabs[1].transform);
		_hub.shop = new[] { avatarShop, bank, garden, workshop };
		shop.shops = Array.ConvertAll(_hub.shop, s => s.GetComponent<menu>());

		// the workshop's catapult stats
		catapultUpgradeManager stats = workshop.gameObject.AddComponent<catapultUpgradeManager>();
		foreach (string f in new[] { "txt_damage", "txt_areaDamage", "txt_critDamage", "txt_armor", "txt_health" })
			typeof(catapultUpgradeManager).GetField(f).SetValue(stats, text(f, workshop.transform));

		// the ammo selection panel (layer 1) for the duel menu's ammo button; ammo not owned leads to the workshop's ammo tab
		menu panel = newMenu("scr_select_ammo", _canvas, "cat_itemAmmo");
		contentManager content = panel.gameObject.AddComponent<contentManager>();
		content.autoSelectMenu = contentManager.selectionTypeMenu.connectedButton;
		content.objectManager = pool;
		content.targetContainer = ui("content", panel.transform);
		content.targetContainer.AddComponent<ToggleGroup>();
		content.connectedButton = Object.Instantiate(pool.prefabs[4], _hub.duelMenu.transform).GetComponent<itemAmount>();
		content.connectedButton.name = "btn_ammo";
		content.connectedButton.category = categoryNames.itemAmmo;
		content.infoField = info(panel.transform);
		content.rcButton = rc("btn_use", panel.transform, "btn_use", buttonSymbols.confirm, content.clickConfirmButton);
		content.confirmButton = content.rcButton.GetComponent<Button>();
		content.mManager = _manager;
		content.menuShop = main;
		content.categories = new[] { new contentManager.categoryValues { category = categoryNames.itemAmmo, shopName = shopMain.shopNames.catapult, shopTab = 1 } };

		// the catapult model beside the globe: each part shows the best upgrade bought
		catapultUpgrades cata = add<catapultUpgrades>("catapult");
		string[] parts = { "arm", "shovel", "crank", "frame", "base" };
		Renderer[][] renders = new Renderer[5][];
		catapultUpgrades.cataMaterials[][] mats = new catapultUpgrades.cataMaterials[5][];
		for (int p = 0; p < 5; p++)
		{
			renders[p] = new Renderer[] { add<MeshRenderer>(parts[p], cata.transform) };
			mats[p] = new catapultUpgrades.cataMaterials[3];
			for (int l = 0; l < 3; l++) mats[p][l] = new catapultUpgrades.cataMaterials { mat = new[] { new Material { name = parts[p] + l } } };
		}
		cata.render_arms = renders[0]; cata.render_shovel = renders[1]; cata.render_crank = renders[2]; cata.render_frame = renders[3]; cata.render_base = renders[4];
		cata.mat_arms = mats[0]; cata.mat_shovel = mats[1]; cata.mat_crank = mats[2]; cata.mat_frame = mats[3]; cata.mat_base = mats[4];
		cata.cataUpgrades = Array.ConvertAll(new[] { "arm", "shovel", "crank", "frame", "base", "base2" }, x => obj("upgrade_" + x, cata.transform));
		foreach (GameObject g in cata.cataUpgrades) g.SetActive(false);
	}
}
