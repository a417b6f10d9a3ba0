// Scene building: what the scene files of the Unity project would hold, made in code (only what the scripts reference).
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class host
{
	// a game object under _parent
	public static GameObject obj(string _name, Transform _parent = null)
	{
		GameObject go = new GameObject(_name);
		if (_parent != null) go.transform.SetParent(_parent, false);
		return go;
	}

	public static T add<T>(string _name, Transform _parent = null) where T : Component
	{
		return obj(_name, _parent).AddComponent<T>();
	}

	// a UI element: a game object with a RectTransform
	public static GameObject ui(string _name, Transform _parent)
	{
		GameObject go = obj(_name, _parent);
		go.AddComponent<RectTransform>();
		return go;
	}

	public static T ui<T>(string _name, Transform _parent) where T : Component
	{
		return ui(_name, _parent).AddComponent<T>();
	}

	public static Text text(string _name, Transform _parent)
	{
		return ui(_name, _parent).AddComponent<Text>();
	}

	// a button with its label (a localization key, if any) and the persistent calls of its onClick
	public static Button button(string _name, Transform _parent, string _key = null, params UnityAction[] _onClick)
	{
		GameObject go = ui(_name, _parent);
		go.AddComponent<Image>();
		if (_key != null) text("txt", go.transform).gameObject.AddComponent<localization>().textKey = _key;
		Button b = go.AddComponent<Button>();
		foreach (UnityAction call in _onClick) b.onClick.AddListener(call);
		return b;
	}

	// a menu as menuManager opens it: animator, canvas group and a headline
	public static menu newMenu(string _name, Transform _parent, string _headlineKey = "")
	{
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
		menu m = newMenu("message", _parent);
		m.isMessage = true;
		message msg = m.gameObject.AddComponent<message>();
		msg.mManager = _mm;
		msg.btnConfirm = button("btn_yes", m.transform, null, () => msg.buttonClick(0));
		msg.btnNo = button("btn_no", m.transform, null, () => msg.buttonClick(1));
		msg.btnShop = button("btn_shop", m.transform, null, () => msg.buttonClick(2));
		msg.txtTitle = text("txt_title", m.transform);
		msg.txtTitleSymbol = text("txt_title_symbol", m.transform);
		msg.txtMessage = text("txt_message", m.transform);
		msg.txtMessageItem = text("txt_message_item", m.transform);
		msg.txtMessageSymbol = text("txt_message_symbol", m.transform);
		msg.txtDescriptionSymbol = new[] { text("txt_price_symbol", m.transform), text("txt_price_item", m.transform) };
		msg.imgSymbol = new[] { ui<Image>("img_symbol", m.transform), ui<Image>("img_symbol_item", m.transform) };
		msg.imgItem = new[] { ui<Image>("img_item", m.transform) };
		_mm.messageScreen = m;
		_mm.notificationScreen = newMenu("notification", _parent);
		_mm.notificationScreen.gameObject.AddComponent<notification>().txtNotification = text("txt_notification", _mm.notificationScreen.transform);
		_mm.message = Enumerable.Range(0, _count).Select(_ => entry(string.Empty, message.buttonType.okay)).ToArray();
	}

	// an entry of menuManager's message table
	public static menuManager.messages entry(string _name, message.buttonType _type, int _layer = 4)
	{
		return new menuManager.messages { name = _name, btnType = _type, messageLayer = _layer, specFunc = new menuManager.specFunc[0], closeLayer = new bool[0],
			openMenu = new menu[0], closeLayerNo = new bool[0], openMenuNo = new menu[0] };
	}

	// the top bar (playerStats): level emblem, experience bar, rank and currencies
	public static playerStats topBar(Transform _parent)
	{
		playerStats bar = ui<playerStats>("topbar", _parent);
		bar.anim = bar.gameObject.AddComponent<Animator>();
		bar.level = ui<levelImage>("level", bar.transform);
		bar.level.playerLevel = true;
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
		a.parts = Enumerable.Range(0, 8).Select(i => ui<Image>(((categoryNames)i).ToString(), a.transform)).ToArray();
		a.imgMedal = ui<Image>("medal", a.transform);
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
		button("btn_yes", m.transform, "btn_accept", () => c.buttonClick(0));
		button("btn_no", m.transform, "btn_deny", () => c.buttonClick(1));
		return c;
	}
}
