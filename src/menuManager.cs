/*
 * Keeps a per-layer stack of UI menus, a shared dim cover and an optional top bar in step with
 * each other. `currentMenu` holds one menu per layer index. `openMenu` puts a menu on a layer,
 * replacing whatever was open there, and reorders siblings so the cover sits under the top
 * blending menu. `closeMenu` empties a slot, broadcasts `onClose` and scans downward to re-place
 * or hide the cover. Inspector-configured message and notification entries are copied into shared
 * screen components and opened through the same layer calls. Button results run each entry's
 * close, open and scene lists. `Update` turns Escape into a back action that depends on the active
 * scene's build index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class menuManager : MonoBehaviour {

    [Header("Build settings")]
    public bool betaBuild = false;
    /// <summary>
    /// Shared across instances and scenes; `Awake` only writes it when the instance flag is true,
    /// so once set it stays true for every later `menuManager`.
    /// </summary>
    public static bool isBetaBuild = false;

    [Header("References - Build settings")]
    public GameObject cManager;
    public GameObject btnTopCountries;
    public Button btnQuests;
    public GameObject imgComingSoon;
    public MeshRenderer globe;          
    public GameObject imgQuestPopup;
    public patchNotes pNotes;
    public GameObject patchNotes;
    public GameObject countryBar;

    [Header("References")]
    public menu[] startMenu;
    public hubDummy hDummy;
    public scroll scrollNotes;
    public Animator coverScreen;
    /// <summary>
    /// Filled in `Awake` from the cover Animator's object and switched together with the "blend"
    /// bool, so the cover only takes clicks and raycasts while it is shown.
    /// </summary>
    [NonSerialized]public CanvasGroup coverScreenCanvas;
    public playerStats topBar;
    private bool topBarIsOpen = false;
    /// <summary>
    /// The menu that currently owns the top bar; `closeTopbar` only hides the bar while this is
    /// null, so callers clear it before calling.
    /// </summary>
    private menu menuOpenedTopBar = null;
    public menu messageScreen;
    public menu notificationScreen;
    public explanationManager currentTutorial;

    /// <summary>
    /// One configurable dialog. In `closeLayer`/`closeLayerNo`, a true at index i closes layer i.
    /// In `openMenu`/`openMenuNo`, a non-null menu at index i is opened on layer i. When `keyTitle`
    /// or `keyMessage` is empty, `name` is used to build the key.
    /// </summary>
    [Serializable]
    public class messages
    {
        public int messageLayer;
        public bool isNotification;
        public message.buttonType btnType;
        public symbols symbol;
        public bool isRed;
        [Header("On Yes or Okay")]
        public specFunc[] specFunc;
        public bool[] closeLayer;
        public menu[] openMenu;
        [Header("On No")]
        public bool[] closeLayerNo;
        public menu[] openMenuNo;

        [Header("Messages")]
        public string name = string.Empty;
        public categoryNames category = categoryNames.none;
        public int itemID = -1;
        public string keyDescription = string.Empty;
        public string keyTitle = string.Empty;
        public string keyMessage = string.Empty;
        public shopMain.shopNames shopName = shopMain.shopNames.none;
        public int tabIndex = -1;
        public string nextScene = string.Empty;
        public string nextSceneNo = string.Empty;
    }
    /// <summary>
    /// Indexed by the id passed to `openMessage`; the Escape handler uses id 3 with the concede
    /// callback and id 27 with the quit callback.
    /// </summary>
    public messages[] message;

    [Serializable]
    public class specFunc
    {
        public specialFunctions specialFunction;
        public GameObject specialObject;
        public int specialParameter;
    }
    public enum specialFunctions
    {
        setCountDown,
        setHint,
        buyHarvester,
        refillFuel
    }

    /// <summary>
    /// `closeAfter` becomes the notification screen's `delay` in `openNotification`; an empty
    /// `keyNotification` is built from `name`.
    /// </summary>
    [Serializable]
    public class notifications
    {
        public int notificationLayer;
        [Header("Messages")]
        public string name = string.Empty;
        public string keyNotification = string.Empty;
        public float closeAfter = 1f;
    }
    public notifications[] notification;

    /// <summary>
    /// Index is the layer. Slots can be null gaps; the list grows in `openMenu` and is never
    /// shortened.
    /// </summary>
    List<menu> currentMenu = new List<menu>();
    /// <summary>
    /// Counts down every frame; Escape only acts once it is below zero. It is reset to 0.5 after
    /// each Escape and to 0.2 by every `openMenu`, so an Escape pressed right after a menu opens is
    /// ignored.
    /// </summary>
    float escapeDelay = 0.5f;

    void Awake()
    {
        // The static is copied before `buildSettings` because that method reads only the static.
        if (betaBuild)
        {
            menuManager.isBetaBuild = betaBuild;
        }

        buildSettings();
        // The cover starts hidden and click-through until a menu above layer 0 asks for it.
        if (coverScreen != null)
        {
            coverScreen.SetBool("blend", false);
            coverScreenCanvas = coverScreen.GetComponent<CanvasGroup>();                     
            coverScreenCanvas.interactable = false;
            coverScreenCanvas.blocksRaycasts = false;
        }
    }
    /// <summary>
    /// Mirrors the beta flag into `dummyValues` and hides the patch notes and top-countries button
    /// in beta builds; the country manager is always enabled and the coming-soon image always
    /// hidden.
    /// </summary>
    public void buildSettings()
    {
        dummyValues.isBetaBuild = menuManager.isBetaBuild;

        if (patchNotes != null)
            patchNotes.SetActive(!menuManager.isBetaBuild);
        if (pNotes != null)
            pNotes.enabled = !menuManager.isBetaBuild;
        if (cManager != null)
        {
            cManager.gameObject.SetActive(true);
            cManager.GetComponent<countryManager>().enabled = true;
            cManager.GetComponent<countryManager>().showCountries = true;
        }
        if (btnTopCountries != null)
            btnTopCountries.SetActive(!menuManager.isBetaBuild);
        if (imgQuestPopup != null)
            imgQuestPopup.SetActive(true);
        if (imgComingSoon != null)
            imgComingSoon.SetActive(false);
    }

	void Start() {

        // The array index doubles as the layer, so `startMenu[2]` opens on layer 2; a null entry
        // just closes that layer.
        for(int i = 0; i < startMenu.Length; i++)
        {
            openMenu(i, startMenu[i]);
        }


        if (menuManager.isBetaBuild == false && scrollNotes != null)
        {
            APIWrapper.get("news", getNewsCallback);
        }
    }

    /// <summary>
    /// Runs only for HTTP 200 with a body. Literal backslash-r sequences are stripped and literal
    /// backslash-n become real newlines.
    /// </summary>
    void getNewsCallback(long _code, JSONObject _json)
    {
        if (_code == 200 && _json != null)
        {
            scrollNotes.notification = string.Empty;
            scrollNotes.txtNotification.text = _json.GetString("news").Replace("\\r", string.Empty).Replace("\\n", System.Environment.NewLine);
            string r_key = dummyValues.returnPrefsKey("lastNews");
            // The stored id defaults to -1, so the first news always opens. Example: stored 4,
            // server id 5 opens the news on layer 1 and stores 5; the next launch sees 5, which is
            // not greater, and skips it.
            if(_json.GetNumber("id") > PlayerPrefs.GetInt(r_key, -1))
            {
                openMenu(1, scrollNotes.GetComponent<menu>());
                PlayerPrefs.SetInt(r_key, (int)_json.GetNumber("id"));
            }
        }
    }
	
	/// <summary>
	/// Escape priority: a running tutorial is ended first; otherwise an open menu above layer 0 is
	/// handled per scene; otherwise the base-layer back action for the scene runs.
	/// </summary>
	void Update() {

        escapeDelay -= Time.deltaTime;
		if(Input.GetKeyDown(KeyCode.Escape) == true && escapeDelay < 0)
        {
            escapeDelay = 0.5f;
            int highestLayer = getHighestLayer();
            // `m` is null when no layer holds an open menu, which sends control to the base-layer
            // branch.
            menu m = highestLayer >= 0 ? currentMenu[highestLayer] : null;

            if (currentTutorial != null)
            {
                currentTutorial.endTutorial();
            }
            else if (m != null && highestLayer > 0)
            {//close menu and layer if menu is opened 
                if (SceneManager.GetActiveScene().buildIndex == 0)
                {//only do "hub" code in hub
                    hubDummy m_hDummy = FindObjectOfType<hubDummy>();
                    // While the hub's end-tutorial button is visible, Escape either dismisses the
                    // cancel-tutorial question and its cover or calls `endTutorial` on the hub.
                    if (m_hDummy != null && m_hDummy.endTutorialButton.activeInHierarchy == true)
                    {
                        if (m.transform.name == "question_cancel_tutorial")
                        {
                            closeMenu(m);
                            closeCover();
                        }
                        else
                        {
                            m_hDummy.endTutorial();
                        }
                    }
                    else
                    {
                        // Shop screens swallow Escape and stay open.
                        if (m.transform.name == "scr_shop_avatar" ||
                        m.transform.name == "scr_shop_currency" ||
                        m.transform.name == "scr_shop_garden" ||
                        m.transform.name == "scr_shop_catapult")
                        { }
                        else if (m.transform.name == "scr_wait_matchmaking")
                        {//Stop Looking for Opponents
                            if (m_hDummy != null)
                            {
                                m_hDummy.stopMatchmaking();
                                closeMenu(m);
                                openMenu((int)menuOrder.mainMenu, m_hDummy.duelMenu);
                            }
                        }
                        else if (m.transform.name == "scr_friends" ||
                        m.transform.name == "scr_add_friends")
                        {//back to duel menu
                            if (m_hDummy != null)
                            {
                                closeMenu(m);
                                openMenu((int)menuOrder.mainMenu, m_hDummy.duelMenu);
                            }
                        }
                        else if (m.transform.name == "scr_wait_friends")
                        {//withdraw challenge
                            // Nothing is closed here; only `withdrawChallenge` is called.
                            if (m_hDummy != null)
                            {
                                m_hDummy.withdrawChallenge();
                            }
                        }
                        else if (m.transform.name == "question_incoming_challenge")
                        {//decline challenge                        
                            if (m_hDummy != null)
                            {
                                m_hDummy.acceptChallenge(false);
                            }
                        }
                        else if (m.transform.name == "scr_avatar")
                        {//close avatar menu
                            // `getMenu(highestLayer)` returns the same menu as `m`, so
                            // `saveChanges` runs before the avatar screen closes.
                            avatarMenu am = getMenu(highestLayer).GetComponent<avatarMenu>();
                            if (am != null)
                            {
                                am.saveChanges();
                            }
                            closeMenu(m);
                        }
                        else if (m.transform.name == "scr_options")
                        {//close options menu
                            m.GetComponent<optionsScreen>().save();
                            closeMenu(m);
                        }
                        else
                        {
                            closeMenu(m);
                        }
                    }
                }
                else if (SceneManager.GetActiveScene().buildIndex == 1)
                {
                    if (m.name == "scr_ingame_munition" || m.name == "question_concede")
                    {
                        closeMenu(m);
                    }
                    else
                    {
                        ingameDummy m_iDummy = FindObjectOfType<ingameDummy>();
                        // If that tutorial entry is -1 or 2, Escape offers message 3 with the
                        // concede callback, but only while the match is running and no versus
                        // screen is on top. Any other value ends the in-game tutorial instead.
                        if (dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.endTutorial] == -1 || dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.endTutorial] == 2)
                        {
                            if (m_iDummy != null && m_iDummy.matchOver == false && m.name.Contains("scr_versus") == false){
                                openMessage(3, m_iDummy.concedeCallback);
                            }
                        }
                        else
                        {
                            if (m_iDummy != null)
                            {
                                m_iDummy.tutManager.endTutorial();
                            }
                        }
                    }
                }
                else
                {
                    // Scenes other than build indices 0 and 1 look for `gardenDummy` on the main
                    // camera.
                    gardenDummy m_gDummy = Camera.main.GetComponent<gardenDummy>();
                    if (m.transform.name == "scr_shop_avatar" ||
                                            m.transform.name == "scr_shop_currency" ||
                                            m.transform.name == "scr_shop_garden" ||
                                            m.transform.name == "scr_shop_catapult")
                    { }
                    else if (m.transform.name == "question_incoming_challenge")
                    {//decline challenge
                        if (m_gDummy != null)
                        {
                            m_gDummy.acceptChallenge(false);
                        }
                    }
                    else if (m.transform.name == "question_buy_pot")
                    {//decline Buying a Pot
                        if (m_gDummy != null)
                        {
                            m_gDummy.buyPot(1);
                        }
                    }
                    else
                    {
                        closeMenu(m);
                    }
                }
            }
            else
            {
                // Also reached when only layer 0 is open (`highestLayer` 0) or nothing is open
                // (-1).
                if (SceneManager.GetActiveScene().buildIndex == 0)
                {//hub
                    hubDummy m_hDummy = FindObjectOfType<hubDummy>();

                    if (m != null && m.transform.name == "scr_duel")
                    {//close dual menu and open main menu
                        // Opening the hub menu on the main-menu layer replaces the duel menu
                        // there, so it needs no separate close.
                        openMenu((int)menuOrder.mainMenu, m_hDummy.hubMenu);

                        if (m_hDummy != null)
                        {
                            m_hDummy.zoomOut();
                        }
                    }
                    else if (m != null && (m.transform.name == "scr_friends" ||
                        m.transform.name == "scr_add_friends"))
                    {//back to duel menu
                        if (m_hDummy != null)
                        {
                            closeMenu(m);
                            openMenu((int)menuOrder.mainMenu, m_hDummy.duelMenu);
                        }
                    }
                    else if(hubDummy.doLogin == false)
                    {
                        if (m_hDummy != null)
                        {
                            m_hDummy.logoutAndGoBackToSplash();
                        }
                    }
                    else
                    {//close game
                        openMessage(27, hubDummy.quitCallback);
                    }
                }
                else if (SceneManager.GetActiveScene().buildIndex == 1)
                {
                    ingameDummy m_iDummy = FindObjectOfType<ingameDummy>();
                    if (dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.endTutorial] == -1 || dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.endTutorial] == 2)
                    {
                        if (m_iDummy != null)
                        {
                            openMessage(3, m_iDummy.concedeCallback);
                        }
                    }
                    else
                    {
                        if (m_iDummy != null)
                        {
                            m_iDummy.tutManager.endTutorial();
                        }
                    }
                }
                else if (SceneManager.GetActiveScene().buildIndex == 2)
                {
                    // Build index 2 goes back to the hub; other indices do nothing on base-layer
                    // Escape.
                    loadScene("hub");
                }
            }
        }
    }

    public void openMenu(int _layer, menu _menu)
    {
        openMenu(_layer, _menu, true);
    }
    /// <summary>
    /// Places `_menu` on `_layer` and updates cover, sibling order and top bar. A null menu closes
    /// the layer instead. With `_showCover` false the cover is hidden and the menu is simply raised
    /// to the top.
    /// </summary>
    public void openMenu(int _layer, menu _menu, bool _showCover)
    {
        escapeDelay = 0.2f;
        if (_menu == null)
        {
            closeMenu(_layer);
            return;
        }

        // Pads with nulls so the layer can be indexed; for example, a count of 1 with layer 3 adds
        // three nulls, giving a count of 4.
        while (currentMenu.Count <= _layer)
        {//add all missing layers
            currentMenu.Add(null);
        }
        if (currentMenu[_layer] != null && currentMenu[_layer].isOpen == true)
        {//close other menu that stands on the wanted layer
            // When the replaced menu owned the top bar, ownership passes to the new menu if it
            // also shows the bar; otherwise the bar closes at once.
            if(topBar != null && topBarIsOpen && currentMenu[_layer] == menuOpenedTopBar){
                if (_menu.showTopbar == true)
                {
                    menuOpenedTopBar = _menu;
                }
                else
                {
                    menuOpenedTopBar = null;
                    closeTopbar(0F);
                }
            }

            // The replaced menu is only flagged closed: it gets no `onClose` broadcast and its
            // GameObject stays active.
            currentMenu[_layer].isOpen = false;
        }

        _menu.gameObject.SetActive(true);
        currentMenu[_layer] = _menu;
        currentMenu[_layer].isOpen = true;
        currentMenu[_layer].layer = _layer;
        currentMenu[_layer].manager = this;
        // Receivers are optional, so menus without an `onOpen` handler open without error.
        currentMenu[_layer].BroadcastMessage("onOpen", SendMessageOptions.DontRequireReceiver);

        // Opens the bar only when no menu already owns it.
        if (topBar != null && topBarIsOpen == false && _menu.showTopbar == true && menuOpenedTopBar == null)
        {
            menuOpenedTopBar = _menu;
            openTopbar();
        }

        if (_showCover == true)
        {
            // Layer 0 never raises the cover. Menus with `noBlend` leave the cover alone and are
            // only raised to the top.
            if (_layer > 0 && coverScreen != null)
            {
                if (currentMenu[_layer].noBlend == false)
                {
                    //do cover
                    coverScreen.SetBool("blend", true);
                    coverScreenCanvas.interactable = true;
                    coverScreenCanvas.blocksRaycasts = true;
                    // The cover goes last first, so whatever is moved after it is drawn above it.
                    coverScreen.transform.SetAsLastSibling();
                    if (currentMenu[_layer].blendException == false)
                    {
                        currentMenu[_layer].transform.SetAsLastSibling();
                    }
                    else if (_layer - 1 > 0)
                    {
                        currentMenu[_layer - 1].transform.SetAsLastSibling();
                        currentMenu[_layer].transform.SetAsLastSibling();
                    }
                    if (topBar != null && topBar.isOpen == true)
                    {
                        // A visible top bar is kept above the cover.
                        topBar.transform.SetAsLastSibling();
                    }
                }
                else
                {
                    currentMenu[_layer].transform.SetAsLastSibling();
                }
            }

        }
        else
        {
            if (coverScreen != null)
            {
                coverScreen.SetBool("blend", false);
                coverScreenCanvas.interactable = false;
                coverScreenCanvas.blocksRaycasts = false;
            }
            currentMenu[_layer].transform.SetAsLastSibling();
        }

    }
    /// <summary>
    /// Fixed-layer wrappers take a single menu parameter so they can be bound to UI events in the
    /// inspector.
    /// </summary>
    public void openMenu0(menu _menu)
    {
        openMenu(0, _menu);
    }
    public void openMenu1(menu _menu)
    {
        openMenu(1, _menu);
    }
    public void openMenu2(menu _menu)
    {
        openMenu(2, _menu);
    }
    public void openMenu3(menu _menu)
    {
        openMenu(3, _menu);
    }
    public void openMenu4(menu _menu)
    {
        openMenu(4, _menu);
    }

    /// <summary>
    /// Copies entry `_messageID` into the shared message screen, renders it and opens it on the
    /// entry's layer.
    /// </summary>
    public void openMessage(int _messageID, message.messageCallback _callback = null)
    {
        message thisMessageBulk = messageScreen.GetComponent<message>();

        string m_name = message[_messageID].name;
        // `Component.name` renames the screen's GameObject, which is how `Update` tells dialogs
        // such as "question_concede" apart via `m.transform.name`.
        thisMessageBulk.name = m_name;
        string m_key = message[_messageID].keyTitle;
        // Key fallback order: explicit key, then a key built from the name, then "no key". For
        // example, the name "quit" gives "msg_quit_head" and "msg_quit_text".
        if (m_key == string.Empty && m_name != string.Empty)
        {
            m_key = "msg_" + m_name + "_head";
        }
        if (m_key == string.Empty && m_name == string.Empty)
        {
            m_key = "no key";
        }
        thisMessageBulk.keyTitle = m_key;

        m_key = message[_messageID].keyMessage;
        if (m_key == string.Empty && m_name != string.Empty)
        {
            m_key = "msg_" + m_name + "_text";
        }
        if (m_key == string.Empty && m_name == string.Empty)
        {
            m_key = "no key";
        }
        thisMessageBulk.keyMessage = m_key;

        thisMessageBulk.category = message[_messageID].category;
        thisMessageBulk.itemID = message[_messageID].itemID;
        thisMessageBulk.isRed = message[_messageID].isRed;
        thisMessageBulk.keyDescription = message[_messageID].keyDescription;
        thisMessageBulk.symbol = message[_messageID].symbol;
        thisMessageBulk.btnType = message[_messageID].btnType;

        // Without a caller callback, the click goes through `onMessageClick`, which runs the
        // entry's inspector-configured lists; a caller callback replaces those lists entirely.
        if (_callback == null)
        {
            _callback = delegate (int _btnIndex)
            {
                onMessageClick(_btnIndex, _messageID);
            };
        }
        thisMessageBulk.mManager = this;
        thisMessageBulk.layer = message[_messageID].messageLayer;
        thisMessageBulk.callback = _callback;

        // Rendered before opening, so the screen's `onOpen` handlers see the new content.
        thisMessageBulk.refreshMessage();

        openMenu(message[_messageID].messageLayer, messageScreen);
    }
    /// <summary>
    /// Differs from `openMessage` in always binding `onMessageClick` and in not setting `mManager`
    /// or calling `refreshMessage`.
    /// </summary>
    public void openEditorMessage(int _messageID)
    {
        message thisMessageBulk = messageScreen.GetComponent<message>();

        string m_name = message[_messageID].name;
        thisMessageBulk.name = m_name;
        string m_key = message[_messageID].keyTitle;
        if (m_key == string.Empty && m_name != string.Empty)
        {
            m_key = "msg_" + m_name + "_head";
        }
        if (m_key == string.Empty && m_name == string.Empty)
        {
            m_key = "no key";
        }
        thisMessageBulk.keyTitle = m_key;

        m_key = message[_messageID].keyMessage;
        if (m_key == string.Empty && m_name != string.Empty)
        {
            m_key = "msg_" + m_name + "_text";
        }
        if (m_key == string.Empty && m_name == string.Empty)
        {
            m_key = "no key";
        }
        thisMessageBulk.keyMessage = m_key;

        thisMessageBulk.category = message[_messageID].category;
        thisMessageBulk.itemID = message[_messageID].itemID;
        thisMessageBulk.symbol = message[_messageID].symbol;
        thisMessageBulk.isRed = message[_messageID].isRed;
        thisMessageBulk.keyDescription = message[_messageID].keyDescription;
        thisMessageBulk.btnType = message[_messageID].btnType;

        thisMessageBulk.callback = delegate (int _btnIndex) {
            onMessageClick(_btnIndex, _messageID);
        };
        thisMessageBulk.layer = message[_messageID].messageLayer;
        openMenu(message[_messageID].messageLayer, messageScreen);
    }

    /// <summary>
    /// Notification keys are built as "not_" + name + "_text" when no explicit key is set.
    /// </summary>
    public void openNotification(int _notificationID)
    {
        notification thisNotificationBulk = notificationScreen.GetComponent<notification>();

        string m_name = notification[_notificationID].name;
        
        string m_key = notification[_notificationID].keyNotification;
        if (m_key == string.Empty && m_name != string.Empty)
        {
            m_key = "not_" + m_name + "_text";
        }
        if (m_key == string.Empty && m_name == string.Empty)
        {
            m_key = "no key";
        }
        thisNotificationBulk.keyNotification = m_key;
        thisNotificationBulk.delay = notification[_notificationID].closeAfter;
        thisNotificationBulk.layer = notification[_notificationID].notificationLayer;

        thisNotificationBulk.refreshNotificaton();

        //keep notification from blending in blending animation
        notificationScreen.noBlend = true;
        // `noBlend` makes `openMenu` leave the cover alone. Passing the current blend state means
        // a shown cover stays shown, and a hidden one is hidden again; either way the notification
        // is raised to the top.
        openMenu(notification[_notificationID].notificationLayer, notificationScreen, coverScreen.GetBool("blend"));
        thisNotificationBulk.transform.SetAsLastSibling();
    }

    /// <summary>
    /// The message's own layer is closed first, so the open lists may reuse it. When `buttonClick`
    /// has already cleared that slot, this close does nothing. Button 0 runs the Yes lists; any
    /// other index runs the No lists.
    /// </summary>
    void onMessageClick(int _btnIndex, int _messageID)
    {
        closeMenu(message[_messageID].messageLayer);

        if (_btnIndex == 0)
        {//yes or okay
            for(int f = 0; f < message[_messageID].specFunc.Length; f++)
            {
                callSpecialFunction(message[_messageID].specFunc[f]);
            }
            

            // Closing runs before opening, so a menu can be reopened on a layer that was just
            // cleared. Array index i is the layer.
            for (int i = 0; i < message[_messageID].closeLayer.Length; i++)
            {
                if (message[_messageID].closeLayer[i] == true)
                {
                    closeMenu(i);
                }
            }
            for (int i = 0; i < message[_messageID].openMenu.Length; i++)
            {
                menu m = message[_messageID].openMenu[i];
                if (m != null)
                {
                    openMenu(i, m);
                }
            }

            if (message[_messageID].nextScene != string.Empty)
            {
                loadScene(message[_messageID].nextScene);
            }
        }
        else
        {//no
            for (int i = 0; i < message[_messageID].closeLayerNo.Length; i++)
            {
                if (message[_messageID].closeLayerNo[i] == true)
                {
                    closeMenu(i);
                }
            }
            for (int i = 0; i < message[_messageID].openMenuNo.Length; i++)
            {
                menu m = message[_messageID].openMenuNo[i];
                if (m != null)
                {
                    openMenu(i, m);
                }
            }

            if (message[_messageID].nextSceneNo != string.Empty)
            {
                loadScene(message[_messageID].nextSceneNo);
            }
        }
    }

    /// <summary>
    /// Out-of-range or empty layers are ignored. The slot is cleared before `onClose` is broadcast,
    /// and the GameObject is not deactivated here.
    /// </summary>
    public void closeMenu(int _layer)
    {
        if (currentMenu.Count > _layer && currentMenu[_layer] != null)
        {
            //keep layers closeMenu, but remove reference.
            menu cMenu = currentMenu[_layer];
            currentMenu[_layer] = null;
            cMenu.isOpen = false;
            cMenu.BroadcastMessage("onClose", SendMessageOptions.DontRequireReceiver);

            //unblend covered menu if only this menu has opened a cover
            bool blendingMenuStillOpen = false;
            bool hasFoundAnyMenu = false;
            // Scans from the top layer down. The first open blending menu above layer 0 gets the
            // cover moved to the sibling index just before it. If a menu on layer 0 is reached
            // first, the cover is hidden.
            for (int i = currentMenu.Count - 1; i >= 0; i--){
                if (currentMenu[i] != null)
                {
                    hasFoundAnyMenu = true;
                    if (blendingMenuStillOpen == false && coverScreen != null)
                    {
                        if (i > 0)
                        {
                            if (currentMenu[i].noBlend == false)
                            {
                                if (currentMenu[i].isOpen == true && currentMenu[i].blendException == false)
                                {//show cover
                                    coverScreen.transform.SetSiblingIndex(currentMenu[i].transform.GetSiblingIndex() - 1);
                                    blendingMenuStillOpen = true;
                                }
                                else if (currentMenu[i].isOpen == true && currentMenu[i].blendException == true && i - 1 > 0)
                                {//show cover
                                    // For a `blendException` menu the cover goes before the menu
                                    // one layer below; if that slot is empty, it goes before this
                                    // menu.
                                    coverScreen.transform.SetSiblingIndex(((currentMenu[i - 1] != null) ? currentMenu[i - 1] : currentMenu[i]).transform.GetSiblingIndex() - 1);
                                    blendingMenuStillOpen = true;
                                }
                            }
                        }
                        else
                        {//hide cover
                            coverScreen.SetBool("blend", false);
                            coverScreenCanvas.interactable = false;
                            coverScreenCanvas.blocksRaycasts = false;
                        }
                    }
                }
            }

            // Ownership is cleared before `closeTopbar`, since that call only hides the bar when
            // no owner is set.
            if (topBar != null && menuOpenedTopBar == cMenu && topBarIsOpen == true)
            {
                menuOpenedTopBar = null;
                closeTopbar(0f);
            }
            
            // With no menus left on any layer, the cover is always hidden.
            if (hasFoundAnyMenu == false && coverScreen != null)
            {
                coverScreen.SetBool("blend", false);
                coverScreenCanvas.interactable = false;
                coverScreenCanvas.blocksRaycasts = false;
            }

            // A closed menu is moved to the end of the sibling list; the notification object is
            // skipped.
            if (cMenu.transform.name != "notification")//it is done automatically when opening other menu
            {
                cMenu.transform.SetAsLastSibling();
            }
        }
    }
    /// <summary>
    /// Does nothing unless the menu is registered and open on some layer.
    /// </summary>
    public void closeMenu(menu _menu)
    {
        int layer = getMenuLayer(_menu);
        if (layer > -1)
        {
            closeMenu(layer);
        }
    }
    public void closeCover()
    {
        coverScreen.SetBool("blend", false);
        coverScreenCanvas.interactable = false;
        coverScreenCanvas.blocksRaycasts = false;
    }
    public menu getMenu(int _layer)
    {
        if(currentMenu.Count > _layer)
        {
            return currentMenu[_layer];
        }
        return null;
    }

    public void loadScene(string _sceneName)
    {
        loadingScreen.load(_sceneName);
    }

    /// <summary>
    /// Returns the lowest layer holding `_menu` while it is open, or -1 for null or when it is not
    /// found.
    /// </summary>
    public int getMenuLayer(menu _menu)
    {
        if(_menu == null)
        {
            return -1;
        }

        for(int i = 0; i < currentMenu.Count; i++)
        {
            if(currentMenu[i] == _menu && currentMenu[i].isOpen == true)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Returns -1 when no layer holds an open menu.
    /// </summary>
    public int getHighestLayer()
    {
        for(int i = currentMenu.Count - 1; i >= 0; i--)
        {
            if (currentMenu[i] != null && currentMenu[i].isOpen == true)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Closes only if the layer still holds `_menu`, so a late callback cannot close a newer menu
    /// opened on that layer.
    /// </summary>
    public void closeMenuCallback(int _layer, menu _menu)
    {
        if (currentMenu.Count > _layer && currentMenu[_layer] == _menu)
        {
            closeMenu(_layer);
        }
    }
    /// <summary>
    /// Decides by the menu's own `isOpen` flag, not by what the given layer currently holds.
    /// </summary>
    public void toggleMenu(int _layer, menu _menu)
    {
        if (_menu.isOpen == true)
        {
            closeMenu(_layer);
        }
        else{
            openMenu(_layer, _menu);
        }
    }

    public void openTopbar()
    {
        if(topBar != null && topBarIsOpen == false)
        {
            topBarIsOpen = true;
            topBar.showTopbar(true);
        }
    }
    /// <summary>
    /// Hides only when no menu owns the bar; `_closeDelay` is passed through to `hideTopbar`.
    /// </summary>
    public void closeTopbar(float _closeDelay)
    {
        if (topBar != null && menuOpenedTopBar == null && topBarIsOpen == true)
        {
            topBarIsOpen = false;
            topBar.hideTopbar(_closeDelay);
        }
    }

    /// <summary>
    /// Acts on `setCountDown`, starting the countdown on the component of `specialObject` with
    /// `specialParameter`.
    /// </summary>
    void callSpecialFunction(specFunc _speckFunk)
    {
        if(_speckFunk.specialFunction == specialFunctions.setCountDown)
        {//start countdown
            countDown cd = _speckFunk.specialObject.GetComponent<countDown>();
            cd.startCountdown(_speckFunk.specialParameter);
        }
    }
}
