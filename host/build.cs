// Scene building: what the scene files of the Unity project would hold, made in code (only what the scripts reference).
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class host
{
	// a game object under _parent
	public static GameObject obj(string _name, Transform _parent = null)
	{
		// Unity creates the object at the scene root. SetParent with worldPositionStays false
		// keeps its local position, rotation and scale, so the child sits at its parent's origin.
		// With no parent it stays at the root.
		GameObject go = new GameObject(_name);
		if (_parent != null) go.transform.SetParent(_parent, false);
		return go;
	}

	/// <summary>
	/// The caller gets the component, not the object, and reaches the object through its transform
	/// or gameObject. The scene builders hang children under it that way.
	/// </summary>
	public static T add<T>(string _name, Transform _parent = null) where T : Component
	{
		return obj(_name, _parent).AddComponent<T>();
	}

	// a UI element: a game object with a RectTransform
	public static GameObject ui(string _name, Transform _parent)
	{
		GameObject go = obj(_name, _parent);
		// Adding a RectTransform replaces the plain Transform in place. The parent set by obj is
		// kept, and the object becomes usable by Image, Text and the layout components added
		// later.
		go.AddComponent<RectTransform>();
		return go;
	}

	/// <summary>
	/// Returns the component so it can be assigned straight to a script's field. Most UI fields in
	/// these builders are filled this way.
	/// </summary>
	public static T ui<T>(string _name, Transform _parent) where T : Component
	{
		return ui(_name, _parent).AddComponent<T>();
	}

	public static Text text(string _name, Transform _parent)
	{
		// No font or string is set here; a localization component added on top (as in button) or
		// the owning script fills the text.
		return ui(_name, _parent).AddComponent<Text>();
	}

	// a button with its label (a localization key, if any) and the persistent calls of its onClick
	public static Button button(string _name, Transform _parent, string _key = null, params UnityAction[] _onClick)
	{
		GameObject go = ui(_name, _parent);
		// The Image gives the button a graphic that UI raycasts can hit. rc later reads this same
		// Image back as its background_icon.
		go.AddComponent<Image>();
		// With a key, a child named "txt" carries the localization key. With a null key there is
		// no label child at all, as for the message buttons, the tutorial bubble and rc, which
		// adds its own "txt".
		if (_key != null) text("txt", go.transform).gameObject.AddComponent<localization>().textKey = _key;
		Button b = go.AddComponent<Button>();
		// Listeners run in array order on each click. For example, btn_login in the hub calls
		// hub.login(true) and then loginMenu.clickCloseButton. With no actions, params gives an
		// empty array and the button does nothing.
		foreach (UnityAction call in _onClick) b.onClick.AddListener(call);
		return b;
	}

	// a menu as menuManager opens it: animator, canvas group and a headline
	public static menu newMenu(string _name, Transform _parent, string _headlineKey = "")
	{
		// The Animator gets no controller here. With the default empty key, the headline Text is
		// still created.
		GameObject go = ui(_name, _parent);
		go.AddComponent<Animator>();
		go.AddComponent<CanvasGroup>();
		menu m = go.AddComponent<menu>();
		m.headlineKey = _headlineKey;
		m.txtHeadLine = text("headline", go.transform);
		return m;
	}

	// the message screen that menuManager.openMessage fills, the notification screen, and a message table of _count empty entries
	public static void messageScreens(menuManager _mm, Transform _parent, int _count)
	{
		// The message menu has no headline key. Its texts and images are filled by the message
		// component when menuManager opens a message.
		menu m = newMenu("message", _parent);
		message msg = m.gameObject.AddComponent<message>();
		msg.mManager = _mm;
		// Each lambda captures msg, which is already set, and passes a fixed index: 0 for yes, 1
		// for no, 2 for shop.
		msg.btnConfirm = button("btn_yes", m.transform, null, () => msg.buttonClick(0));
		msg.btnNo = button("btn_no", m.transform, null, () => msg.buttonClick(1));
		msg.btnShop = button("btn_shop", m.transform, null, () => msg.buttonClick(2));
		msg.txtTitle = text("txt_title", m.transform);
		msg.txtTitleSymbol = text("txt_title_symbol", m.transform);
		msg.txtMessage = text("txt_message", m.transform);
		msg.txtMessageItem = text("txt_message_item", m.transform);
		msg.txtMessageSymbol = text("txt_message_symbol", m.transform);
		// The arrays keep the order given here: symbol first, item second.
		msg.txtDescriptionSymbol = new[] { text("txt_price_symbol", m.transform), text("txt_price_item", m.transform) };
		msg.imgSymbol = new[] { ui<Image>("img_symbol", m.transform), ui<Image>("img_symbol_item", m.transform) };
		msg.imgItem = new[] { ui<Image>("img_item", m.transform) };
		_mm.messageScreen = m;
		_mm.notificationScreen = newMenu("notification", _parent);
		// The notification screen is a second, separate menu. Its text sits under that menu, not
		// under the message menu.
		_mm.notificationScreen.gameObject.AddComponent<notification>().txtNotification = text("txt_notification", _mm.notificationScreen.transform);
		// Fills indices 0 to _count−1 with unnamed "okay" entries on layer 4. Callers then
		// overwrite the indices they use; with 60 entries, for example, the hub sets 23, 27 and 31
		// and the shop sets 40 and 41.
		_mm.message = Enumerable.Range(0, _count).Select(_ => entry(string.Empty, message.buttonType.okay)).ToArray();
	}

	// an entry of menuManager's message table
	public static menuManager.messages entry(string _name, message.buttonType _type, int _layer = 4)
	{
		// Every array member gets a zero-length array, so none of them is null.
		return new menuManager.messages { name = _name, btnType = _type, messageLayer = _layer, specFunc = new menuManager.specFunc[0], closeLayer = new bool[0],
			openMenu = new menu[0], closeLayerNo = new bool[0], openMenuNo = new menu[0] };
	}

	// the top bar (playerStats): level emblem, experience bar, rank and currencies
	public static playerStats topBar(Transform _parent)
	{
		playerStats bar = ui<playerStats>("topbar", _parent);
		bar.anim = bar.gameObject.AddComponent<Animator>();
		bar.level = ui<levelImage>("level", bar.transform);
		// The back-reference links the level emblem to the bar that owns it; both have their own
		// Animator.
		bar.level.topBar = bar;
		bar.level.imgEmblem = ui<Image>("emblem", bar.level.transform);
		bar.level.txtLevel = text("txt_level", bar.level.transform);
		bar.level.anim = bar.level.gameObject.AddComponent<Animator>();
		bar.experienceBar = ui<experienceBar>("experience", bar.transform);
		bar.experienceBar.bar = ui<Slider>("bar", bar.experienceBar.transform);
		bar.txtRank = text("txt_rank", bar.transform);
		bar.txtSoftCurrency = text("txt_soft", bar.transform);
		bar.txtHardCurrency = text("txt_hard", bar.transform);
		return bar;
	}

	// an avatar picture: the eight parts, the medal and the silhouette
	public static avatar picture(string _name, Transform _parent)
	{
		avatar a = ui<avatar>(_name, _parent);
		// Makes eight Images named after categoryNames values 0 to 7 via ToString, so parts[i]
		// lines up with category value i.
		a.parts = Enumerable.Range(0, 8).Select(i => ui<Image>(((categoryNames)i).ToString(), a.transform)).ToArray();
		a.imgMedal = ui<Image>("medal", a.transform);
		// The silhouette is a bare UI object with no Image.
		a.silhouette = ui("silhouette", a.transform);
		return a;
	}

	// the incoming challenge or friend request on its menu
	public static messageChallenge challengeMessage(Transform _parent)
	{
		menu m = newMenu("question_incoming_challenge", _parent);
		messageChallenge c = m.gameObject.AddComponent<messageChallenge>();
		foreach (string f in new[] { "txtTitle", "txtMessage", "txtName", "txtLevel", "txtRank" })
			typeof(messageChallenge).GetField(f).SetValue(c, text(f, m.transform));
		c.avatarPicture = picture("avatar_challenger", m.transform);
		// These buttons are not stored anywhere; their lambdas pass 0 for accept and 1 for deny to
		// buttonClick.
		button("btn_yes", m.transform, "btn_accept", () => c.buttonClick(0));
		button("btn_no", m.transform, "btn_deny", () => c.buttonClick(1));
		return c;
	}

	// the item pool and its inactive templates (objectManager.objectNames order)
	public static objectManager itemPool(Transform _canvas)
	{
		objectManager pool = add<objectManager>("objectManager", _canvas);
		Transform templates = obj("templates", _canvas).transform;
		// The holder is deactivated before the templates are built under it. The templates
		// therefore never become active in the scene and their scripts' Awake does not run, while
		// copies made with Instantiate under an active parent are active.
		templates.gameObject.SetActive(false);
		// Builds a shop item button: a toggleButton, the items subtype T, and a buttonConfig whose
		// fields point at its icon, currency, price, lock, amount and stamp children.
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
		// Three progress steps, named step0 to step2, each with a fill Image as its child.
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
		// Only the upgrade template's lock image gets the sprite material animation.
		u.lockImage.gameObject.AddComponent<spriteMaterialAnimation>();
		u.lockText = text("txt_lock", upgrade.transform);
		u.unlockableImage = ui<Image>("unlockable", upgrade.transform);
		GameObject category = ui("category", templates);
		categories c = category.AddComponent<categories>();
		c.headline = ui("headline", category.transform);
		c.textHeadline = text("txt_headline", c.headline.transform);
		c.groupItems = ui<ToggleGroup>("items", category.transform);
		// The grid layout sits on the same object as the items' ToggleGroup, so item buttons
		// instantiated into groupItems are laid out by it.
		c.layoutGroup = c.groupItems.gameObject.AddComponent<GridLayoutGroup>();
		// Slots 2, 3 and 5 all reuse the one category template, and slot 1 is the upgrade. The
		// template at (int)objectNames.amount must be the itemAmount button, because ammoPanel
		// calls GetComponent<itemAmount>() on its copy.
		pool.prefabs = new[] { itemButton<itemShop>("item"), upgrade, category, category, itemButton<itemAmount>("amount"), category };
		return pool;
	}

	// an item's info field
	public static infoField info(Transform _parent)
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

	// a round button with its persistent call
	public static itemsButtonRC rc(string _name, Transform _parent, string _key, buttonSymbols _symbol, UnityAction _onClick)
	{
		// The button is built without a key, so rc's own "txt" child is its only label. The single
		// call still goes through button's params array.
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

	// a tab of a sub-shop with its categories
	public static shopManager.tab tab(string _name, bool _upgrade, params categoryNames[] _cats)
	{
		// Each category is wrapped in its own tabCats. A tab given no categories gets an empty
		// array.
		return new shopManager.tab { name = _name, isUpgrade = _upgrade, categories = System.Array.ConvertAll(_cats, x => new shopManager.tabCats { category = x }) };
	}

	// a sub-shop of _shop (layer 2): tabs of categories, the list, the info field and the buy button; buying asks messages 40 and 41
	// and shows the bought currency in _currency (none in the garden)
	public static shopManager sub(string _name, bool _info, shopMain _shop, objectManager _pool, buyCurrency _currency, params shopManager.tab[] _tabs)
	{
		// The sub-shop becomes a sibling of the shop menu. Its headline key drops the first four
		// characters of the name: "scr_shop_avatar" gives "head_shop_avatar". A name shorter than
		// four characters makes Substring throw.
		menu m = newMenu(_name, _shop.transform.parent, "head_" + _name.Substring(4));
		shopManager s = m.gameObject.AddComponent<shopManager>();
		s.objectManager = _pool;
		s.mManager = _shop.mManager;
		s.scrShop = _shop;
		// 40 and 41 are indices into menuManager.message, which hubShop overwrites with the buy
		// question and the not-enough-money entry.
		s.buyMessageID = 40;
		s.moneyMessageID = 41;
		s.buyHardcurrency = true;
		s.buttonsToRefresh = new itemAmount[0];
		s.currencyAnimations = _currency;
		s.scrollView = ui<ScrollRect>("scroll", m.transform);
		s.targetContainer = ui("content", s.scrollView.transform);
		s.targetContainer.AddComponent<ToggleGroup>();
		// Without _info the field stays null; the avatar shop is built this way.
		s.infoField = _info ? info(m.transform) : null;
		s.rcBtnBuy = rc("btn_buy", m.transform, "btn_buy", buttonSymbols.buy, s.buyItem);
		button("btn_back", m.transform, "btn_back", s.closeSub);
		// btnBuy is the Button on the same object as rcBtnBuy, so both refer to one control.
		s.btnBuy = s.rcBtnBuy.GetComponent<Button>();
		s.tabs = _tabs;
		// shopTabs[i] belongs to tabs[i], each named "tab_" plus the tab's name.
		s.shopTabs = System.Array.ConvertAll(_tabs, t => ui<toggleButton>("tab_" + t.name, m.transform));
		for (int i = 0; i < _tabs.Length; i++)
		{
			// Each listener captures its own copy of i. With two tabs the clicks call openTab(0)
			// and openTab(1); capturing i itself would make both call openTab(2).
			int n = i;
			onPointerClick(s.shopTabs[i].gameObject, () => s.openTab(n));
		}
		return s;
	}

	// the ammo selection panel (layer 1) over the pool's items; its connected ammo button (under _buttonParent) shows and keeps the choice
	public static contentManager ammoPanel(string _name, Transform _canvas, objectManager _pool, Transform _buttonParent, menuManager _manager)
	{
		menu panel = newMenu(_name, _canvas, "cat_itemAmmo");
		contentManager content = panel.gameObject.AddComponent<contentManager>();
		// The connectedButton selection type ties the panel to the ammo button made below.
		content.autoSelectMenu = contentManager.selectionTypeMenu.connectedButton;
		content.objectManager = _pool;
		content.targetContainer = ui("content", panel.transform);
		content.targetContainer.AddComponent<ToggleGroup>();
		// Instantiate copies the pool's amount template, which is active itself, under the duel
		// menu, so the copy is active. Unity names it "amount(Clone)", and the next line renames
		// it.
		content.connectedButton = Object.Instantiate(_pool.prefabs[(int)objectManager.objectNames.amount], _buttonParent).GetComponent<itemAmount>();
		content.connectedButton.name = "btn_ammo";
		content.connectedButton.category = categoryNames.itemAmmo;
		// Clicking the ammo button opens the panel as a layer-1 menu through the manager.
		onPointerClick(content.connectedButton.gameObject, () => _manager.openMenu1(panel));
		content.infoField = info(panel.transform);
		content.rcButton = rc("btn_use", panel.transform, "btn_use", buttonSymbols.confirm, content.clickConfirmButton);
		content.confirmButton = content.rcButton.GetComponent<Button>();
		content.mManager = _manager;
		// Holds a single ammo category; hubShop then sets its shop name and tab.
		content.categories = new[] { new contentManager.categoryValues { category = categoryNames.itemAmmo } };
		return content;
	}

	// a call on an object's pointer click, as the scene hangs it on a Toggle (which has no onClick)
	public static void onPointerClick(GameObject _go, UnityAction _call)
	{
		EventTrigger.Entry click = new EventTrigger.Entry();
		// The listener drops the event data and runs _call with no arguments.
		click.callback.AddListener(_ => _call());
		// Each call adds a new EventTrigger component holding one entry rather than reusing an
		// existing one.
		_go.AddComponent<EventTrigger>().triggers.Add(click);
	}
}
