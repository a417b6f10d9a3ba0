// Hub scene (build index 0): the login, hub and duel menus, messages, top bar, tutorials, globe, countries and sounds; the shop part is hubShop().
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class host
{
	/// <summary>
	/// Builds the canvas, sounds, menus, tutorials, top bar and globe first, then the camera with
	/// menuManager and hubDummy, and wires them together. hubShop runs last because it reads
	/// hub.hubMenu, duelMenu and shopNotification, and overwrites entries of the message table that
	/// messageScreens creates.
	/// </summary>
	static void hubScene()
	{
		// The canvas is a root object, created with no parent.
		Transform canvas = ui("canvas", null).transform;
		canvas.gameObject.AddComponent<Canvas>();
		GameObject hubGo = obj("hub");
		// Lambdas capture these variables, not their values, so a click reaches the components
		// assigned at the end. Any call on them made directly while building, outside a lambda,
		// would still see null.
		menuManager manager = null;	// the main camera's scripts, added last (their Start opens menus after the menus' own); the buttons call them
		hubDummy hub = null;
		InputField input(string _name, Transform _parent) { return ui<InputField>(_name, _parent); }
		// Creates a menu on the canvas with a headline key and a flag for showing the top bar.
		menu scr(string _name, string _key, bool _topbar = false)
		{
			menu m = newMenu(_name, canvas, _key);
			m.showTopbar = _topbar;
			return m;
		}
		countDown clock(string _name, Transform _parent)
		{
			// Each clock starts at zero seconds with no message targets and has four RawImage
			// digits, digit0 to digit3.
			countDown c = ui<countDown>(_name, _parent);
			c.seconds = 0;
			c.messageTargets = new MonoBehaviour[0];
			c.digitSprites = Enumerable.Range(0, 4).Select(i => ui<RawImage>("digit" + i, c.transform)).ToArray();
			return c;
		}

		// sounds: one source per name the scripts play, music intro and loop
		soundManager sound = add<soundManager>("sound");
		// Music is not started automatically.
		sound.autoPlayMusic = false;
		AudioSource source(string _name, float _seconds)
		{
			AudioSource s = add<AudioSource>(_name, sound.transform);
			// Length in samples is seconds × 44100, mono at 44100 Hz. For example, 2 s gives 88200
			// samples, the 8 s intro 352800, and the 60 s loop 2646000.
			s.clip = AudioClip.Create(_name, (int)(_seconds * 44100), 1, 44100, false);
			return s;
		}
		// Sixteen names, each turned into a soundData whose only field set is its own source, and
		// each source is named after the sound.
		sound.serializedSounds = new[] { "mx_main_theme", "sfx_ambience_matchmakingscreen", "sfx_hub_fly-in", "sfx_transition_hub-globe", "sfx_matchmaking_found",
			"sfx_window_fly-in", "sfx_window_fly-out", "sfx_tutorial_lock-on", "sfx_button_click_01", "sfx_button_click_02", "sfx_shop_buy_02", "sfx_shop_buy_03",
			"sfx_shop_buy_04", "sfx_shop_unlock", "sfx_shop_transition_back", "sfx_shop_transition_forward" }.Select(n => new soundManager.soundData { source = source(n, 2) }).ToList();
		sound.musicIntro = source("mx_hub_intro", 8);
		sound.musicLoop = source("mx_hub_loop", 60);

		// cover, login menus, news scroll
		GameObject cover = ui("cover", canvas);
		// The cover is not a menu; menuManager only gets its Animator, as coverScreen.
		cover.AddComponent<Animator>();
		cover.AddComponent<CanvasGroup>();
		menu splash = scr("scr_splash", "head_login");
		// The splash stays enabled at start and is the manager's only start menu.
		splash.disableOnStart = false;
		loginManager login = splash.gameObject.AddComponent<loginManager>();
		// Resume logs in with false; the email login button in the login menu logs in with true.
		login.btnResume = button("btn_resume", splash.transform, "btn_resume", () => hub.login(false));
		button("btn_new_game", splash.transform, "btn_login", login.startNewGame);
		menu loginMenu = scr("scr_login", "head_login");
		// This button sits on the splash but opens the login menu as a layer-1 menu.
		button("btn_email_login", splash.transform, "btn_login", () => manager.openMenu1(loginMenu));
		InputField email = input("input_email", loginMenu.transform), password = input("input_password", loginMenu.transform);
		Button btnLogin = button("btn_login", loginMenu.transform, "btn_login", () => hub.login(true), loginMenu.clickCloseButton);
		menu nameMenu = scr("scr_name_entry", "head_name_entry");
		screenNameEntry names = nameMenu.gameObject.AddComponent<screenNameEntry>();
		names.nameEntry = input("input_name", nameMenu.transform);
		// The lambda drops the typed text and calls the parameterless onValueChanged.
		names.nameEntry.onValueChanged.AddListener(_ => names.onValueChanged());
		names.btnOkay = button("btn_okay", nameMenu.transform, "btn_okay", names.clickOnOkay, nameMenu.clickCloseButton);
		// The okay button starts disabled.
		names.btnOkay.interactable = false;
		login.nameEntry = nameMenu;
		// The news menu has an empty headline key; its scroll component shows the title key
		// "head_news" instead.
		menu news = scr("scr_news", "");
		scroll notes = news.gameObject.AddComponent<scroll>();
		notes.autoOpenScroll = true;
		notes.title = "head_news";
		notes.txtTitle = text("txt_title", news.transform);
		notes.txtNotification = text("txt_news", news.transform);
		notes.imgIcon = ui<Image>("icon", news.transform);
		notes.animScroll = ui<Animator>("scroll", news.transform);
		// A click anywhere on the news menu object calls clickOnScroll.
		onPointerClick(news.gameObject, notes.clickOnScroll);

		// hub and duel menus with their badges, the matchmaking wait and the incoming challenge
		menu hubMenu = scr("scr_hub", "head_hub", true);
		usernameDisplay hubName = ui<usernameDisplay>("username", hubMenu.transform);
		hubName.txtUsername = text("txt_username", hubName.transform);
		Button globeBtn = button("btn_globe", hubMenu.transform, "btn_duel", () => hub.globeClicked());
		// The badge name is also the button's localization key. The Animator sits on the button
		// object, whose Button is fetched later by GetComponent (the garden here, the shop in
		// hubShop).
		Animator badge(string _name) { return button(_name, hubMenu.transform, _name).gameObject.AddComponent<Animator>(); }
		Animator shopBadge = badge("btn_shop"), gardenBadge = badge("btn_garden"), questBadge = badge("btn_quests");
		gardenBadge.GetComponent<Button>().onClick.AddListener(() => manager.loadScene("ammofarm"));
		// Gets no listener yet; the options menu is hooked to it once that menu exists.
		Button optionsBtn = button("btn_options", hubMenu.transform, "btn_options");
		menu duelMenu = scr("scr_duel", "head_duel", true);
		button("btn_matchmaking", duelMenu.transform, "btn_matchmaking", () => hub.startMatchmaking());
		button("btn_training", duelMenu.transform, "btn_training", () => hub.startTraining());
		// Zooms out first, then reopens the hub menu as a layer-0 menu.
		button("btn_back", duelMenu.transform, "btn_back", () => hub.zoomOut(), () => manager.openMenu0(hubMenu));
		menu wait = scr("scr_wait_matchmaking", "head_wait_matchmaking");
		countDown waitClock = clock("clock_matchmaking", wait.transform);
		avatar enemy = picture("avatar_enemy", wait.transform);
		button("btn_cancel", wait.transform, "btn_cancel", () => hub.stopMatchmaking());
		messageChallenge challenge = challengeMessage(canvas);
		// The challenge clock hangs under the challenge message's own menu object.
		countDown challengeClock = clock("clock_challenge", challenge.transform);

		// account, options (volume), countries with their panel prefab
		menu account = scr("scr_account", "head_account", true);
		InputField accName = input("input_account_name", account.transform), accEmail = input("input_account_email", account.transform), accPassword = input("input_account_password", account.transform);
		usernameDisplay accDisplay = ui<usernameDisplay>("username", account.transform);
		accDisplay.txtUsername = text("txt_account", accDisplay.transform);
		accDisplay.withEmail = true;
		button("btn_save", account.transform, "btn_save", () => hub.setUserInfo());
		menu options = scr("scr_options", "head_options", true);
		optionsBtn.onClick.AddListener(() => manager.openMenu1(options));
		optionsScreen optionsScr = options.gameObject.AddComponent<optionsScreen>();
		optionsScr.sldVolume = ui<Slider>("sld_volume", options.transform);
		// The slider's value is dropped and the slider itself is passed to the sound manager.
		optionsScr.sldVolume.onValueChanged.AddListener(_ => sound.setMasterVolumeFromUI(optionsScr.sldVolume));
		button("btn_account", options.transform, "head_account", () => manager.openMenu1(account));
		// Logout first saves the options, then closes the options menu, then logs out and returns
		// to the splash.
		button("btn_logout", options.transform, "btn_logout", optionsScr.save, options.clickCloseButton, () => hub.logoutAndGoBackToSplash());
		button("btn_share", options.transform, "btn_share", () => hub.shareFacebook());
		button("btn_invite", options.transform, "btn_invite", () => hub.inviteFacebook());
		menu countries = scr("scr_countries", "head_countries", true);
		countryManager cm = ui<countryManager>("countries", countries.transform);
		cm.panelParent = ui("list", cm.transform).transform;
		GameObject countriesBtn = button("btn_countries", hubMenu.transform, "head_countries", () => manager.openMenu1(countries)).gameObject;
		Transform prefabs = obj("prefabs", canvas).transform;
		// An inactive holder, so the country panel template under it stays out of the live UI.
		prefabs.gameObject.SetActive(false);
		countryPanel panel = ui<countryPanel>("countryPanel", prefabs);
		panel.txtName = text("txt_country", panel.transform);
		panel.rawFlag = ui<flag>("flag", panel.transform);
		panel.rawFlag.image = panel.rawFlag.gameObject.AddComponent<RawImage>();
		cm.panelPrefab = panel.gameObject;

		// tutorials: the bubble screen, its arrow, the end button and one explanationManager per tutorial
		menu tutMenu = scr("scr_tutorial", "");
		tutorialScreen tutScr = tutMenu.gameObject.AddComponent<tutorialScreen>();
		tutScr.txtBubble = text("txt_bubble", tutMenu.transform);
		// The bubble is a label-less button that calls tutScr.click; its RectTransform is what the
		// screen positions.
		tutScr.bubble = button("bubble", tutMenu.transform, null, tutScr.click).GetComponent<RectTransform>();
		// Two anchor RectTransforms, top first and bottom second.
		tutScr.places = new[] { ui("place_top", tutMenu.transform).GetComponent<RectTransform>(), ui("place_bottom", tutMenu.transform).GetComponent<RectTransform>() };
		// Only the arrow is deactivated; its "arrows" container stays active.
		tutorialArrow arrow = ui("arrow", ui("arrows", canvas).transform).AddComponent<tutorialArrow>();
		arrow.gameObject.SetActive(false);
		GameObject endTut = button("btn_end_tutorial", canvas, "btn_cancel", () => hub.endTutorial()).gameObject;
		// One hidden end button is shared by every tutorial and by hub.endTutorialButton.
		endTut.SetActive(false);
		// Returns a fresh empty array on each call.
		T[] none<T>() { return new T[0]; }
		// Every phase shows the name entry menu on layer 1. An arrow pointing from the top is
		// added only when a target is given, and each key becomes one bubble in order. For
		// example, phase(false, null, "tut_login_0", "tut_login_1") gives two bubbles and no
		// arrow.
		explanationManager.phase phase(bool _instant, GameObject _arrowTo, params string[] _keys)
		{
			return new explanationManager.phase { instantTransition = _instant, userActionTime = none<float>(), phaseEndFadeOut = none<GameObject>(), phaseEndFadeIn = none<GameObject>(),
				showMenu = new explanationManager.menus { menuToShow = nameMenu, menuLayer = 1 },
				arrowTargets = _arrowTo == null ? none<explanationManager.arrowSetup>() : new[] { new explanationManager.arrowSetup { arrowTarget = _arrowTo, direction = tutorialArrow.arrowPosition.top } },
				bubbles = _keys.Select(k => new explanationManager.bubble { locaKey = k, fadeOut = none<GameObject>(), fadeIn = none<GameObject>(), arrowTargets = none<explanationManager.arrowSetup>() }).ToArray() };
		}
		explanationManager tutorial(tutorialNames _type, Transform _on, params explanationManager.phase[] _phases)
		{
			// With no host, the tutorial gets a new object named after its type on the canvas;
			// tutorialNames.shop gives "tut_shop" and the name "tutorial_shop".
			explanationManager e = (_on ?? obj("tut_" + _type, canvas).transform).gameObject.AddComponent<explanationManager>();
			e.tutType = _type;
			e.TutorialName = "tutorial_" + _type;
			e.tutorialScr = tutScr;
			e.tutorialMenu = tutMenu;
			e.btn_end_tutorial = endTut;
			e.arrows = new[] { arrow };
			e.disableOnStart = none<GameObject>();
			e.phases = _phases;
			e.optionsMenu = options;
			e.accountMenu = account;
			return e;
		}
		// Dedicated hosts under the hub and duel menus.
		GameObject tutHubGo = obj("tut_hub", hubMenu.transform), tutDuelGo = obj("tut_duel", duelMenu.transform);
		// This array's order fixes the indices used below: 0 login, 1 hub, 2 duel, 3 shop, 4
		// upgrades, 5 quests, 6 statistics, 7 avatar, 8 options. Only the hub tutorial's first
		// phase points an arrow, at the real globe button.
		explanationManager[] tuts = {
			tutorial(tutorialNames.login, splash.transform, phase(false, null, "tut_login_0", "tut_login_1"), phase(false, null, "tut_login_1")),
			tutorial(tutorialNames.hub, tutHubGo.transform, phase(false, globeBtn.gameObject, "tut_hub_0"), phase(false, null, "tut_duel_0")),
			tutorial(tutorialNames.duel, tutDuelGo.transform, phase(false, null, "tut_duel_0"), phase(false, null, "tut_duel_0")),
			tutorial(tutorialNames.shop, null, phase(false, null, "tut_shop_0")),
			tutorial(tutorialNames.upgrades, null, phase(false, null, "tut_upgrades_0")),
			tutorial(tutorialNames.quests, null, phase(false, null, "tut_quests_0")),
			tutorial(tutorialNames.statistics, countries.transform, phase(false, null, "tut_statistics_0")),
			tutorial(tutorialNames.avatar, null, phase(false, null, "tut_avatar_0")),
			tutorial(tutorialNames.options, null, phase(false, null, "tut_options_0"), phase(false, null, "tut_options_0"), phase(false, null, "tut_options_0")) };
		// The options tutorial's component starts disabled.
		tuts[8].enabled = false;
		// the hub tutorial's own globe button over the hub's, from the end of its first phase: the tap zooms in and ends the tutorial
		// (its second phase passes at once), before the duel menu opens and starts the duel tutorial
		GameObject tutGlobe = button("btn_globe", tutHubGo.transform, "btn_duel", () => hub.globeClicked(), tuts[1].startNewPhase, tuts[1].checkPhase).gameObject;
		tutGlobe.SetActive(false);
		// Both fields get the same one-element array: phase 0 fades the button in at its end, and
		// phase 1 fades it out at its end.
		tuts[1].phases[0].phaseEndFadeIn = tuts[1].phases[1].phaseEndFadeOut = new[] { tutGlobe };

		// top bar: level emblem, experience, rank and currencies
		playerStats bar = topBar(canvas);

		// the globe with its clouds and glow, the zoom positions
		hubGlobe globe = add<hubGlobe>("globe");
		globe.turnX = obj("turnX", globe.transform).transform;
		globe.turnY = obj("turnY", globe.turnX).transform;
		globe.globe = add<MeshRenderer>("earth", globe.turnY);
		MeshRenderer clouds = add<MeshRenderer>("clouds", globe.transform), glow = add<MeshRenderer>("glow", globe.transform);
		// Reading .material gives this renderer its own material instance, and the float named
		// _Progress2 is set to 1 on it.
		glow.material.SetFloat("_Progress2", 1);
		Transform zoomIn = obj("zoomedInPos").transform, zoomOut = obj("zoomedOutPos").transform;
		zoomIn.position = new Vector3(0, 0, -4);
		// Both zoom targets lie on the z axis, at −4 and −12.
		zoomOut.position = new Vector3(0, 0, -12);

		// the main camera holds menuManager and hubDummy
		hubGo.AddComponent<Camera>();
		// Assigning these fills the variables the earlier lambdas captured.
		manager = hubGo.AddComponent<menuManager>();
		hub = hubGo.AddComponent<hubDummy>();
		manager.startMenu = new[] { splash };
		manager.hDummy = hub;
		manager.scrollNotes = notes;
		manager.coverScreen = cover.GetComponent<Animator>();
		manager.topBar = bar;
		manager.cManager = cm.gameObject;
		manager.btnTopCountries = countriesBtn;
		// Creates the message table with indices 0 to 59; the lines below and hubShop overwrite
		// single entries.
		messageScreens(manager, canvas, 60);
		manager.message[(int)messageOrder.noMatchFound] = entry("noMatchFound", message.buttonType.yesNo);
		manager.message[(int)messageOrder.challengeDenied] = entry("challengeDenied", message.buttonType.okay);
		manager.message[(int)messageOrder.withdrawChallenge] = entry("withdrawChallenge", message.buttonType.yesNo);
		manager.message[23] = entry("question_cancel_tutorial", message.buttonType.yesNo);
		manager.message[27] = entry("question_quit", message.buttonType.yesNo);
		manager.message[31] = entry("gps", message.buttonType.okay);
		// Three notifications, all on layer 6.
		manager.notification = new[] { "saved", "bought", "challenge_sent" }.Select(n => new menuManager.notifications { name = n, notificationLayer = 6 }).ToArray();
		hub.manager = manager;
		hub.hubMenu = hubMenu;
		hub.duelMenu = duelMenu;
		hub.splashMenu = splash;
		hub.wait_matchmaking = wait;
		hub.msg_incoming_challenge = challenge;
		hub.matchmakingCounter = waitClock;
		hub.challengeFriendCounter = challengeClock;
		hub.matchmakingAvatar = enemy;
		hub.zoomedInPos = zoomIn;
		hub.zoomedOutPos = zoomOut;
		hub.fadeStuff = new Renderer[] { clouds };
		hub.glowStuff = new Renderer[] { glow };
		hub.shopNotification = shopBadge;
		hub.gardenNotification = gardenBadge;
		hub.questNotification = questBadge;
		hub.userDisp = accDisplay;
		hub.hubDisplay = hubName;
		hub.statsBar = bar;
		hub.btn_login_login = btnLogin;
		hub.input_email = email;
		hub.input_password = password;
		hub.input_username_account = accName;
		hub.input_email_account = accEmail;
		hub.input_password_account = accPassword;
		hub.endTutorialButton = endTut;
		hub.tut_login = tuts[0]; hub.tut_hub = tuts[1]; hub.tut_duel = tuts[2]; hub.tut_shop = tuts[3]; hub.tut_upgrade = tuts[4];
		hub.tut_quests = tuts[5]; hub.tut_statistics = tuts[6]; hub.tut_avatar = tuts[7]; hub.tut_options = tuts[8];
		// Every tutorial gets the manager, which did not exist when they were built.
		foreach (explanationManager e in tuts) e.manager = manager;
		login.mManager = manager;
		names.hDummy = hub;
		notes.mManager = manager;
		// Placed last because hubShop relies on the fields and message entries set above.
		hubShop(manager, hub, canvas);
	}
}
