// The garden scene ("ammofarm"): the camera with gardenDummy looking down on 3 rows of 7 pots, the harvester and fuel tank,
// the UI (tools, top bar, messages, pot info, incoming challenge, shop) and the prefabs gardenDummy instantiates.
// Pot R_C lies under the screen point (960 + (C - 3) * 250, 790 - R * 250): `mouse X Y` + `click` taps it, `click 1` holds it.
using UnityEngine;
using UnityEngine.UI;

public static partial class host
{
	/// <summary>
	/// Each name becomes one AudioSource under the sound manager, and the sources enter
	/// serializedSounds in this same order.
	/// </summary>
	static readonly string[] gardenSounds = { "sfx_ambience_ammofarm", "sfx_ammofarm_fertilizer-spray", "sfx_ammofarm_plant_seed", "sfx_ammofarm_watering_can",
		"sfx_ammofarm_molder", "sfx_ammofarm_growth-level-up", "sfx_ammofarm_mold_removal", "sfx_ammofarm_sickle", "sfx_ammofarm_weeder",
		"sfx_ammofarm_new_pot", "sfx_ammofarm_fuel", "sfx_shop_buy_02", "sfx_button_click_01", "sfx_window_fly-in", "sfx_window_fly-out" };

	/// <summary>
	/// Builds the objects of the "ammofarm" scene that host.start registers and hands them to
	/// fields of the gardenDummy on the camera, the menuManager and the shop.
	/// </summary>
	static void gardenScene()
	{
		// sounds
		soundManager sm = add<soundManager>("soundManager");
		sm.autoPlayMusic = false;
		foreach (string s in gardenSounds)
		{
			AudioSource a = add<AudioSource>(s, sm.transform);
			// 44100 samples at 44100 Hz on one channel make a one-second mono clip named after its
			// sound.
			a.clip = AudioClip.Create(s, 44100, 1, 44100, false);
			sm.serializedSounds.Add(new soundManager.soundData { source = a });
		}

		// the camera where gardenDummy.Start puts it (16:9), looking straight down
		Camera cam = add<Camera>("garden");
		cam.transform.position = new Vector3(0f, 3.06f, -8.34f);
		// Euler(90, 0, 0) turns the camera's forward axis from +Z to -Y, so the view points
		// straight down from a height of 3.06.
		cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		gardenDummy g = cam.gameObject.AddComponent<gardenDummy>();

		// prefabs under an inactive holder; effects remove themselves
		Transform prefabs = obj("prefabs").transform;
		// The children of this inactive holder are inactive in the hierarchy, so host.press never
		// reaches them, and host.find returns one only when no active object carries the same
		// name.
		prefabs.gameObject.SetActive(false);
		// Only the tool and effect prefabs go through fx; the juice and collectTrail prefabs are
		// made without destroyAfter.
		GameObject fx(string _name)
		{
			GameObject go = obj(_name, prefabs);
			go.AddComponent<destroyAfter>();
			return go;
		}
		// Makes _count children named _name plus their index, so kinds("bag", 6, ...) yields bag0
		// to bag5.
		GameObject[] kinds(string _name, int _count, Transform _parent)
		{
			GameObject[] a = new GameObject[_count];
			for (int i = 0; i < _count; i++) a[i] = obj(_name + i, _parent);
			return a;
		}
		g.erdsackPrefab = fx("erdsack");
		g.gieskannePrefab = fx("gieskanne");
		g.sichelPrefab = fx("sichel");
		g.unkrautstecherPrefab = fx("unkrautstecher");
		g.harvestEffectGoodPrefab = fx("harvestEffectGood");
		g.harvestEffectRottenPrefab = fx("harvestEffectRotten");
		g.growEffectPrefab = fx("growEffect");
		g.growEffectRottenPrefab = fx("growEffectRotten");
		g.rottenEffectPrefab = fx("rottenEffect");
		g.wateringEffectPrefab = fx("wateringEffect");
		g.harvestRottenJuicePrefab = obj("juice", prefabs);
		g.collectTrail = obj("collectTrail", prefabs);
		g.dungEffects = kinds("dungEffect", 4, prefabs);
		dungFeedback dung = add<dungFeedback>("duenger", prefabs);
		dung.renderers0 = new Renderer[] { add<MeshRenderer>("spray", dung.transform) };
		dung.renderers1 = new Renderer[0];
		// Four materials, against one spray renderer in renderers0 and an empty renderers1.
		dung.mats = new Material[] { new Material(), new Material(), new Material(), new Material() };
		g.duengerPrefab = dung.gameObject;
		gardenSeeds seeds = add<gardenSeeds>("seeds", prefabs);
		seeds.anim = seeds.gameObject.AddComponent<Animator>();
		seeds.seedTypes = kinds("bag", 6, seeds.transform);
		g.seedsPrefab = seeds.gameObject;
		// One prefab per growth level 0 to 4, each with its own Animator and six pumpkin variants,
		// pumpkin0 to pumpkin5.
		g.plantStates = new GameObject[5];
		for (int l = 0; l < 5; l++)
		{
			gardenPlant p = add<gardenPlant>("plant_level" + l, prefabs);
			p.anim = p.gameObject.AddComponent<Animator>();
			p.plantTypes = kinds("pumpkin", 6, p.transform);
			g.plantStates[l] = p.gameObject;
		}

		// the pots: row R (0 back .. 2 front), column C
		gardenPot[][] rows = { new gardenPot[7], new gardenPot[7], new gardenPot[7] };
		for (int r = 0; r < 3; r++)
			for (int c = 0; c < 7; c++)
			{
				GameObject go = obj("pot_" + r + "_" + c);
				// For column 0 the x is 960 - 750 = 210, for column 3 it is 960 and for column 6
				// it is 1710; row 0 sits at y 790 and row 2 at y 290.
				Ray ray = cam.ScreenPointToRay(new Vector3(960 + (c - 3) * 250, 790 - r * 250, 0));
				// Moves along the ray to where it crosses the plane y = 0. Subtracting direction *
				// (origin.y / direction.y) leaves a height of exactly zero, so each pot lies on
				// the ground under its screen point and a click there meets its collider. For a
				// ray that starts at height 3 with a direction.y of -0.75, the factor is -4, which
				// is a step of 4 units along the ray.
				go.transform.position = ray.origin - ray.direction * (ray.origin.y / ray.direction.y);
				go.AddComponent<Collider>().size = new Vector3(0.6f, 0.4f, 0.6f);
				gardenPot pot = go.AddComponent<gardenPot>();
				pot.renderers = new Renderer[] { go.AddComponent<MeshRenderer>() };
				pot.highlight = obj("highlight", go.transform);
				pot.lockAnimator = add<Animator>("lock", go.transform);
				rows[r][c] = pot;
			}
		// Row index 0 goes to potsRow1, so potsRowN holds row N - 1, counting from the back.
		g.potsRow1 = rows[0];
		g.potsRow2 = rows[1];
		g.potsRow3 = rows[2];

		// harvester with a light a lane, fuel tank
		harvesterManager hv = add<harvesterManager>("harvester");
		hv.harvesterModel = obj("harvesterModel", hv.transform);
		hv.vesselModel = obj("vessel", hv.transform);
		// Each bulb gets an "on" Animator and an "off" object as children.
		hv.lightBulbs = new lightBulb[3];
		for (int i = 0; i < 3; i++)
		{
			hv.lightBulbs[i] = add<lightBulb>("light" + i, hv.transform);
			hv.lightBulbs[i].on = add<Animator>("on", hv.lightBulbs[i].transform);
			hv.lightBulbs[i].off = obj("off", hv.lightBulbs[i].transform);
		}
		g.harvester = hv;
		g.fuelTank = add<fuel>("fuelTank");
		g.fuelTank.transform.position = new Vector3(-3.5f, 0f, -8f);
		g.fuelTank.liquid = obj("liquid", g.fuelTank.transform).transform;

		// UI: manager, cover, the garden menu (layer 0) with the top bar, the tools and the basket
		Canvas canvas = ui<Canvas>("canvas", null);
		menuManager mm = add<menuManager>("manager", canvas.transform);
		g.mManager = mm;
		// host.covered treats canvas children placed before the cover as hidden behind it while it
		// blocks raycasts. The order in which objects are put under the canvas therefore decides
		// what a `press` can reach.
		GameObject cover = ui("cover", canvas.transform);
		cover.AddComponent<CanvasGroup>();
		mm.coverScreen = cover.AddComponent<Animator>();
		menu main = newMenu("scr_ammofarm", canvas.transform, "head_garden");
		main.disableOnStart = false;
		mm.startMenu = new[] { main };

		// The bar is a child of the garden menu, so host.show prints its texts under
		// [scr_ammofarm] and not on a line of its own.
		playerStats bar = topBar(main.transform);
		mm.topBar = g.statsBar = bar;

		ToggleGroup tools = main.gameObject.AddComponent<ToggleGroup>();
		// With allowSwitchOff set, the group may end up with no tool toggled on.
		tools.allowSwitchOff = true;
		// Makes btn_<name> under the garden menu, so `press btn_harvest` and the like reach it.
		// Only a tool with a category gets an amount text, which leaves the harvest button without
		// one.
		itemAmount tool(string _name, categoryNames _category, int _itemID)
		{
			GameObject go = ui("btn_" + _name, main.transform);
			go.AddComponent<Image>();
			go.AddComponent<toggleButton>().group = tools;
			buttonConfig cfg = go.AddComponent<buttonConfig>();
			cfg.icon = ui<Image>("icon", go.transform);
			if (_category != categoryNames.none) cfg.amountText = text("txt_" + _name, go.transform);
			itemAmount a = go.AddComponent<itemAmount>();
			a.spriteType = spriteTypes.iconItemTools;
			a.category = _category;
			a.itemID = _itemID;
			return a;
		}
		// The harvest tool uses categoryNames.none with item 1; the other three each name an item
		// category and an id.
		g.harvestBtnState = tool("harvest", categoryNames.none, 1);
		g.waterBtnState = tool("water", categoryNames.itemFuel, 0);
		g.seedBtnState = tool("seeds", categoryNames.itemSeeds, 0);
		g.soilBtnState = tool("fertilizer", categoryNames.itemFertilizer, 1);
		// The toggle buttons are read back from the same objects that carry the itemAmount states.
		g.harvestBtn = g.harvestBtnState.GetComponent<toggleButton>();
		g.waterBtn = g.waterBtnState.GetComponent<toggleButton>();
		g.seedBtn = g.seedBtnState.GetComponent<toggleButton>();
		g.soilBtn = g.soilBtnState.GetComponent<toggleButton>();
		// A burst of 10 on the harvest button, drawn on the scene's canvas.
		g.harvestBtnEffect = ui<spriteParticleSystem>("harvestEffect", g.harvestBtn.transform);
		g.harvestBtnEffect.canvas = canvas;
		g.harvestBtnEffect.burst = 10;
		g.harvestBtnEffect.gameObject.AddComponent<spriteParticleModule>();
		// The weeding button is not part of the tool group; it calls changeHarvestButtonIcon on
		// the garden.
		button("btn_weeding", main.transform, "btn_weeding", g.changeHarvestButtonIcon);
		g.basketButton = ui("btn_basket", main.transform).GetComponent<RectTransform>();
		g.basketButton.position = new Vector3(1800f, 100f, 0f);

		// message and notification screens with the garden's messages: 3 not enough money, 6 buy a pot, 40 and 41 the bank's (as the hub's)
		messageScreens(mm, canvas.transform, 42);
		// Message 3 is red, and its shopName is the currency sub-shop that is filled in at the end
		// of this method.
		mm.message[3] = entry("notEnoughMoney", message.buttonType.ShopNo, 1);
		mm.message[3].isRed = true;
		mm.message[3].shopName = shopMain.shopNames.currency;
		mm.message[6] = entry("question_buy_pot", message.buttonType.yesNo, 1);
		mm.message[40] = entry("question_buy", message.buttonType.yesNo);
		mm.message[41] = entry("notEnoughMoney", message.buttonType.ShopNo);
		// An empty array: the garden defines no notifications.
		mm.notification = new menuManager.notifications[0];

		// pot info
		menu info = newMenu("scr_pot_info", canvas.transform);
		potInfo pi = info.gameObject.AddComponent<potInfo>();
		pi.imgPlant = ui<Image>("plant_image", info.transform);
		pi.txtPlant = text("plant", info.transform);
		pi.txtState = text("state", info.transform);
		pi.txtTime = text("time", info.transform);
		pi.imgFertilizer = ui<Image>("fertilizer_image", info.transform);
		pi.txtFertilizer = text("fertilizer", info.transform);
		pi.txtFertilizerTime = text("fertilizer_time", info.transform);
		g.potInfo = info;

		// incoming challenge or friend request (layer 5)
		messageChallenge ch = challengeMessage(canvas.transform);
		g.msg_incoming_challenge = ch;

		// the shop, where "not enough money" leads: its bank (the sub-shop shopMain.shopNames.currency) with coins and gems
		menu shopMenu = newMenu("scr_shop", canvas.transform, "head_shop");
		g.shop = shopMenu.gameObject.AddComponent<shopMain>();
		g.shop.mManager = mm;
		g.shop.anim = shopMenu.GetComponent<Animator>();
		// Four sub-shop slots indexed by shopNames; only the currency slot is filled here, and the
		// others stay null.
		g.shop.shops = new menu[4];
		// The bank sub-shop draws its items from one item pool on the canvas and has two tabs:
		// coins with categoryNames.currencySoft and gems with currencyHard.
		g.shop.shops[(int)shopMain.shopNames.currency] = sub("scr_shop_currency", true, g.shop, itemPool(canvas.transform), null,
			tab("coins", false, categoryNames.currencySoft), tab("gems", false, categoryNames.currencyHard)).GetComponent<menu>();
	}
}
