// The hub scene (start and news, login, account, globe, matchmaking, challenges, badges, tutorials, menus, countries, Facebook, sound,
// languages, scene loading), then the rules they rest on: menu layers and messages, tutorial phases,
// localization, GPS math, the countdown clock and APIWrapper's errors and retries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts the hub with play.hub and drives it with play.type commands; show lists each
/// open screen as [name] followed by its texts, which the asserts match along with components,
/// PlayerPrefs and dummyValues.
/// </summary>
public class hubTests
{


	static string show() { return play.type("show"); }

	// a new player through the name entry; the hub tutorial skipped unless _tutorial
	static string enter(bool _tutorial = false)
	{
		play.hub();
		// A new random name keeps every player fresh, so the first-login rewards and the tutorials
		// apply.
		string name = "hub" + Guid.NewGuid().ToString("N").Substring(0, 8);
		play.type("scr_splash startNewGame", "type input_name " + name, "scr_name_entry clickOnOkay", "scr_name_entry clickCloseButton", "wait 0.5");
		if (!_tutorial) skipTutorial();
		return name;
	}

	/// <summary>
	/// Ending the tutorial opens question_cancel_tutorial, and answer 0 confirms it.
	/// </summary>
	static void skipTutorial() { play.type("hub endTutorial", "question_cancel_tutorial buttonClick 0"); }

	static string account(string _name, string _email, string _password)
	{
		// setUserInfo sends all three fields from the account menu on layer 1 at once; the screen
		// dump goes back to the caller's asserts.
		return play.type("hub openMenu1 scr_account", "type input_account_name " + _name, "type input_account_email " + _email, "type input_account_password " + _password, "hub setUserInfo", "show");
	}

	[Fact]
	public void newsFillTheScrollThatOpensOncePerNewsID()
	{
		// Ticks divided by ten million are whole seconds, which are then taken modulo a billion,
		// so each run posts a news ID the client has not seen and the scroll opens.
		int id = (int)(DateTime.UtcNow.Ticks / 10000000 % 1000000000);
		play.debug("news?id=" + id + "&news=Pumpkins\\nahead");
		play.hub(true);
		string s = show();
		Assert.StartsWith("[scr_splash] headline=Login", s);
		// The posted text holds an escaped line break, and show writes line breaks as backslash-n,
		// so the expected text is built from Environment.NewLine to match on any platform.
		Assert.Contains("[scr_news] txt_title=News txt_news=Pumpkins" + Environment.NewLine.Replace("\n", "\\n") + "ahead", s);
		play.type("wait 2", "press scr_news");
		Assert.DoesNotContain("[scr_news]", show());
		// Starting the hub again with the same news ID opens no scroll.
		play.hub(true);
		Assert.DoesNotContain("[scr_news]", show());
	}

	[Fact]
	public void aNewPlayerNamesHimselfAndEntersTheHub()
	{
		play.hub();
		// A two-letter name is refused, and the name entry stays open.
		Assert.Contains("[scr_name_entry]", play.type("press btn_new_game", "type input_name ab", "press btn_okay", "wait 0.5", "show"));
		string name = "new" + Guid.NewGuid().ToString("N").Substring(0, 8);
		string s = play.type("type input_name " + name, "press btn_okay", "wait 0.5", "show");
		Assert.Contains("[scr_hub] headline=Steampumpkins txt_username=" + name, s);
		// Until the tutorial is skipped the topbar shows rank 0 and no soft currency; skipping it
		// brings rank 1,000, 500 soft and 20 hard.
		Assert.Contains("[topbar] txt_level=1 txt_rank=0 txt_soft=0", s);
		skipTutorial();
		Assert.Contains("[topbar] txt_level=1 txt_rank=1,000 txt_soft=500 txt_hard=20", show());
		// The name is kept in PlayerPrefs, where the resume button reads it.
		Assert.Equal(name, PlayerPrefs.GetString("username"));
	}

	[Fact]
	public void aReturningPlayerResumesByNameOrLogsInWithEmailAndPassword()
	{
		// With no name stored, resume stays on the splash.
		PlayerPrefs.DeleteKey("username");
		play.hub();
		Assert.Contains("[scr_splash]", play.type("press btn_resume", "wait 0.5", "show"));
		string name = enter(), email = name + "@example.org";
		account(name, email, "secret");
		play.hub();
		Assert.Contains("txt_username=" + name, play.type("press btn_resume", "wait 0.5", "show"));
		play.type("hub logoutAndGoBackToSplash", "press btn_email_login", "type input_email " + email);
		// With only the email typed, no login error shows; a wrong password then brings a 401
		// whose message starts with the server's error code, in the form APIWrapper.getError
		// builds.
		Assert.DoesNotContain("[error_login]", play.type("press btn_login", "wait 0.5", "show"));
		Assert.Contains("[error_login]", play.type("type input_password wrong", "press btn_login", "show"));
		Assert.Contains("401 login04", play.find<Text>("txt_message").text);
		// btn_yes closes the error, and the email stays filled, so only the password is typed
		// again.
		string s = play.type("press btn_yes", "press btn_email_login", "type input_password secret", "press btn_login", "show");
		Assert.Contains("[scr_hub]", s);
		Assert.DoesNotContain("[scr_login]", s);
	}

	[Fact]
	public void theAccountRenamesAndSavesEmailOrShowsTheError()
	{
		string name = enter();
		play.type("hub openMenu1 scr_account");
		// A new player has no email, so the account text holds only the name and a line break.
		Assert.Equal(name + Environment.NewLine, play.find<Text>("txt_account").text);
		string s = account(name + "x", name + "@example.org", "pw");
		Assert.Contains("[confirm_setMailPW]", s);
		Assert.Contains("txt_username=" + name + "x", s);
		Assert.Equal(name + "x" + Environment.NewLine + name + "@example.org", play.find<Text>("txt_account").text);
		Assert.Equal(name + "x", play.find<InputField>("input_account_name").text);
		// Saving a two-letter name brings login02, and the field goes back to the name the server
		// kept.
		s = play.type("confirm_setMailPW buttonClick 0", "type input_account_name ab", "hub setUserInfo", "show");
		Assert.Contains("[error_login]", s);
		Assert.Contains("login02 name too short", s);
		Assert.Equal(name + "x", play.find<InputField>("input_account_name").text);
	}

	[Fact]
	public void logoutGoesBackToTheSplashAndStopsThePolls()
	{
		string name = enter();
		string s = play.type("hub logoutAndGoBackToSplash", "show");
		Assert.Contains("[scr_splash]", s);
		Assert.DoesNotContain("[scr_hub]", s);
		// A challenge sent after logout never shows because the polls have stopped; doLogin is set
		// so the next hub load logs in.
		play.debug("challenge?to=" + name);
		Assert.DoesNotContain("question_incoming_challenge", play.type("wait 2", "show"));
		Assert.True(hubDummy.doLogin);
	}

	[Fact]
	public void theGlobeZoomsInToTheDuelMenuAndBackOut()
	{
		enter();
		hubDummy hub = play.find<hubDummy>("hub");
		// The three-second wait covers the zoom, after which the hub object sits within about 0.03
		// units of zoomedInPos.
		string s = play.type("hub globeClicked", "wait 3", "show");
		Assert.Contains("[scr_duel]", s);
		Assert.DoesNotContain("[scr_hub]", s);
		Assert.True((hub.transform.position - hub.zoomedInPos.position).sqrMagnitude < 0.001f);
		// The first duel menu starts the duel tutorial, which must end before zooming out.
		skipTutorial();
		s = play.type("hub zoomOut", "hub openMenu0 scr_hub", "wait 3", "show");
		Assert.Contains("[scr_hub]", s);
		Assert.True((hub.transform.position - hub.zoomedOutPos.position).sqrMagnitude < 0.001f);
		// snapZoomOut jumps straight back, so the position matches exactly and the clouds are
		// active.
		play.type("hub globeClicked", "wait 3", "hub snapZoomOut");
		Assert.Equal(hub.zoomedOutPos.position, hub.transform.position);
		Assert.True(host.find("clouds").activeSelf);
	}

	[Fact]
	public void matchmakingWaitsThenOffersTheComputerOrLoadsTheMatch()
	{
		string name = enter();
		string s = play.type("hub globeClicked", "wait 3", "hub startMatchmaking", "wait 2", "show");
		Assert.Contains("[scr_wait_matchmaking]", s);
		// Two seconds into matchmaking the clock shows between 10 and 15 seconds; once it runs out
		// noMatchFound appears, and answer 1 returns to the duel menu.
		float left = play.find<countDown>("clock_matchmaking").getTime();
		Assert.InRange(left, 10f, 15f);
		Assert.Contains("[noMatchFound]", play.type("wait 15", "show"));
		s = play.type("noMatchFound buttonClick 1", "show");
		Assert.Contains("[scr_duel]", s);
		Assert.DoesNotContain("[scr_wait_matchmaking]", s);
		// Stopping right after starting closes the waiting screen.
		Assert.DoesNotContain("[scr_wait_matchmaking]", play.type("hub startMatchmaking", "hub stopMatchmaking", "show"));
		play.type("hub startMatchmaking", "wait 1");
		// A match found by the server loads the duel scene within four seconds and stores
		// normalMatch as 1.
		play.debug("match?to=" + name);
		play.type("wait 4");
		Assert.Equal("ingameClickdummy", SceneManager.GetActiveScene().name);
		Assert.Equal(1, PlayerPrefs.GetInt("normalMatch"));
	}

	[Fact]
	public void challengesAndFriendRequestsAskAndAnswerTheServer()
	{
		string name = enter();
		// Answer 1 denies an incoming challenge and btn_yes accepts a friend request; a denial of
		// the player's own challenge shows challengeDenied, and withdrawChallenge asks before it
		// takes the challenge back.
		play.debug("challenge?from=Rival&to=" + name);
		string s = play.type("wait 1.5", "show");
		Assert.Contains("[question_incoming_challenge] txtTitle=Challenge!", s);
		Assert.Contains("txtName=Rival txtLevel=1 txtRank=1,000", s);
		Assert.DoesNotContain("question_incoming_challenge", play.type("question_incoming_challenge buttonClick 1", "wait 1.5", "show"));
		play.debug("friendRequest?from=Friend&to=" + name);
		Assert.Contains("txtTitle=Friend request", play.type("wait 1.5", "show"));
		Assert.DoesNotContain("question_incoming_challenge", play.type("press btn_yes", "wait 1.5", "show"));
		play.debug("challenge?from=" + name + "&to=Rival&denied=1");
		Assert.Contains("[challengeDenied]", play.type("wait 1.5", "show"));
		s = play.type("challengeDenied buttonClick 0", "hub withdrawChallenge", "show");
		Assert.Contains("[withdrawChallenge]", s);
		Assert.DoesNotContain("withdrawChallenge", play.type("withdrawChallenge buttonClick 0", "show"));
		play.debug("challenge?from=Rival&to=" + name);
		// Answer 0 accepts the challenge and loads the duel scene.
		play.type("wait 1.5", "question_incoming_challenge buttonClick 0", "wait 3");
		Assert.Equal("ingameClickdummy", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void theBadgesFollowTheServersNotificationsAndTheUnlocks()
	{
		enter();
		Assert.DoesNotContain("badges:", show());
		// A plant set straight through the API ripens within 200 server seconds, and once the
		// notification poll has run, the garden button carries a badge.
		APIWrapper.post("garden/plant", new Dictionary<string, string> { { "pot", "0" }, { "plant", "0" } }, null);
		play.debug("advance?seconds=200");
		Assert.Contains("badges: btn_garden" + Environment.NewLine, play.type("wait 10.5", "show"));
	}

	[Fact]
	public void theHubTutorialAdvancesByClicksAndTellsTheServer()
	{
		enter(true);
		Assert.Contains("[scr_tutorial] txt_bubble=Tap the globe to start a duel.", show());
		Assert.True(host.find("btn_end_tutorial").activeSelf);
		// Pressing the bubble hides the tutorial screen and shows the arrow.
		string s = play.type("press bubble", "show");
		Assert.DoesNotContain("[scr_tutorial]", s);
		Assert.True(host.find("arrow").activeSelf);
		// the globe tap ends the hub tutorial; the player waits for the duel menu, which starts the duel tutorial
		play.type("wait 0.6", "press btn_globe");
		Assert.Equal(2, dummyValues.playerStats.tutorials[(int)tutorialNames.hub]);
		s = play.type("wait 3", "show");
		Assert.Contains("[scr_duel]", s);
		Assert.Equal(tutorialNames.duel, play.find<tutorialScreen>("scr_tutorial").expManager.tutType);
		Assert.Contains("[scr_tutorial] txt_bubble=Aim your catapult and fire!", s);
		// the duel tutorial asks before it ends
		s = play.type("key Escape", "show");
		Assert.Contains("[question_cancel_tutorial]", s);
		// Answer 1 keeps the tutorial running, and no blended cover is left over it.
		Assert.Contains("[scr_tutorial]", play.type("question_cancel_tutorial buttonClick 1", "show"));
		Assert.False(play.find<menuManager>("hub").coverScreen.GetBool("blend"));
		// the server kept the hub tutorial: logging in again does not start it
		hubDummy.doLogin = true;
		play.scene("hub");
		Assert.DoesNotContain("[scr_tutorial]", play.type("hub login False", "wait 1", "show"));
		Assert.Equal(2, dummyValues.playerStats.tutorials[(int)tutorialNames.hub]);
	}

	[Fact]
	public void menusOpenOnLayersMessagesCallBackAndEscapeGoesBack()
	{
		play.hub();
		menuManager m = play.find<menuManager>("hub");
		// Escape on the splash asks whether to quit.
		Assert.Contains("[question_quit]", play.type("wait 0.5", "key Escape", "show"));
		// the cover takes the clicks meant for what it covers
		Assert.DoesNotContain("[scr_name_entry]", play.type("press btn_new_game", "show"));
		Assert.DoesNotContain("[question_quit]", play.type("press btn_no", "show"));
		play.type("wait 0.5", "hub openMenu1 scr_login");
		// A menu on layer 1 blends the cover in; Escape closes the top layer, and the cover goes
		// with it.
		Assert.True(m.coverScreen.GetBool("blend"));
		Assert.Equal(1, m.getHighestLayer());
		play.type("wait 0.5", "key Escape");
		Assert.Equal(0, m.getHighestLayer());
		Assert.False(m.coverScreen.GetBool("blend"));
		// the same layer holds one menu; a message's default callback runs its closeLayer and openMenu lists
		menu login = play.find<menu>("scr_login"), names = play.find<menu>("scr_name_entry");
		m.openMenu(1, login);
		m.openMenu(1, names);
		Assert.False(login.isOpen);
		// Message 5 is reused: its closeLayer entries, indexed by layer, close layer 1 where the
		// name entry sits, and its openMenu entries put the login menu on layer 2 when button 0 is
		// clicked.
		m.message[5].name = "gps";
		m.message[5].closeLayer = new[] { false, true };
		m.message[5].openMenu = new[] { null, null, login };
		m.openMessage(5);
		play.type("gps buttonClick 0");
		Assert.False(names.isOpen);
		Assert.Equal(login, m.getMenu(2));
		// notifications close themselves
		Assert.Contains("[notification] txt_notification=Saved", play.type("hub openNotification 0", "show"));
		Assert.DoesNotContain("[notification]", play.type("wait 1.5", "show"));
		// logged in, the back key on the hub menu logs out; on the duel menu it zooms out to the hub
		enter();
		// Once logged in the topbar is open; on the duel menu Escape zooms back to the hub, and on
		// the hub it logs out to the splash.
		Assert.True(play.find<playerStats>("topbar").isOpen);
		Assert.Contains("[scr_hub]", play.type("hub globeClicked", "wait 3", "hub endTutorial", "question_cancel_tutorial buttonClick 0", "wait 0.5", "key Escape", "show"));
		Assert.Contains("[scr_splash]", play.type("wait 0.5", "key Escape", "show"));
	}

	[Fact]
	public void countryPanelsShowDefeatedCountriesAndTurnTheGlobe()
	{
		enter();
		// Defeated countries are stored under a per-player key that returnPrefsKey builds.
		PlayerPrefs.SetString(dummyValues.returnPrefsKey("defeatedCountries"), "country_france");
		play.type("hub openMenu1 scr_countries", "wait 0.2");
		countryPanel[] panels = host.find("list").GetComponentsInChildren<countryPanel>();
		// The list holds one panel for each country in mapData.
		Assert.Equal(mapData.getCountryCount(), panels.Length);
		countryPanel france = Array.Find(panels, p => p.txtName.text == "France");
		Assert.True(france.defeated);
		// A defeated country's flag is fully opaque, and the others are at half alpha.
		Assert.Equal(1f, france.rawFlag.image.color.a);
		Assert.Equal(0.5f, Array.Find(panels, p => p.txtName.text == "Germany").rawFlag.image.color.a);
		// Clicking a panel with no event data highlights the country and turns the globe; turnX is
		// checked against France's latitude as forward vectors within 0.02, so only the direction
		// counts.
		france.OnPointerClick(null);
		play.type("wait 3");
		Assert.Equal(mapData.getCountry("country_france").highlightColor, play.find<hubGlobe>("globe").globe.material.GetColor("_HighlightColor"));
		Assert.True((Quaternion.Euler(-mapData.getCountryGPS("country_france").x, 0, 0) * Vector3.forward - host.find("turnX").transform.localRotation * Vector3.forward).magnitude < 0.02f);
		// The city closest to 52.5, 13.3 is Berlin, and a random city comes from the loaded list.
		Assert.Equal("Berlin", mapData.getClosestCity(new Vector2(52.5f, 13.3f)).name);
		Assert.Contains(mapData.getRandomCity(), mapData.instance.cities);
	}

	[Fact]
	public void facebookShareAndInviteRunWithNobodyLoggedIn()
	{
		enter();
		// EngineLoop.exceptions must not change while share and invite run with nobody logged in.
		int before = EngineLoop.exceptions;
		play.type("hub shareFacebook", "hub inviteFacebook");
		Assert.Equal(before, EngineLoop.exceptions);
	}

	[Fact]
	public void soundsPlayAndFadeAndTheVolumeIsKept()
	{
		play.hub();
		soundManager sound = UnityEngine.Object.FindObjectOfType<soundManager>();
		// The main theme plays on the splash; after login it stops, and the hub music plays as an
		// intro and a loop.
		Assert.True(sound.sounds["mx_main_theme"].source.isPlaying);
		enter();
		sound = UnityEngine.Object.FindObjectOfType<soundManager>();
		Assert.False(sound.sounds["mx_main_theme"].source.isPlaying);
		Assert.True(sound.musicIntro.isPlaying && sound.musicLoop.isPlaying);
		play.type("hub openMenu1 scr_options");
		Slider volume = play.find<Slider>("sld_volume");
		Assert.Equal(1f, volume.value);
		// Moving the slider sets the music volume at once, and closing the options with Escape
		// saves it under the volume key.
		volume.value = 0.5f;
		Assert.Equal(0.5f, sound.musicLoop.volume);
		play.type("wait 0.5", "key Escape");
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("volume"));
		play.type("wait 0.5");
		play.type("hub globeClicked");
		AudioSource ambience = sound.sounds["sfx_ambience_matchmakingscreen"].source;
		// On the globe tap the transition sound plays and the ambience fades in: between 0.1 and
		// 0.3 at first, then at the stored 0.5 a second later.
		Assert.True(sound.sounds["sfx_transition_hub-globe"].source.isPlaying);
		Assert.InRange(ambience.volume, 0.1f, 0.3f);
		play.type("wait 1");
		Assert.Equal(0.5f, ambience.volume);
		// a fade out while the fade in runs stops the sound
		soundManager.stop("sfx_ambience_matchmakingscreen");
		soundManager.fadeIn("sfx_ambience_matchmakingscreen", 1);
		play.type("wait 0.2");
		soundManager.fadeOut("sfx_ambience_matchmakingscreen", 1);
		play.type("wait 1.5");
		Assert.False(ambience.isPlaying);
		// a second voice of a playing sound keeps its source's settings
		AudioSource globe = sound.sounds["sfx_transition_hub-globe"].source;
		globe.loop = true;
		globe.pitch = 0.8f;
		soundManager.play("sfx_transition_hub-globe");
		Assert.NotSame(globe, sound.sounds["sfx_transition_hub-globe"].source);
		Assert.True(sound.sounds["sfx_transition_hub-globe"].source.loop);
		Assert.Equal(0.8f, sound.sounds["sfx_transition_hub-globe"].source.pitch);
		// The volume goes back to 1 so later tests start from the default.
		volume.value = 1;
		PlayerPrefs.SetFloat("volume", 1);
	}

	[Fact]
	public void languageFilesAreParsedAndMissingKeysShowTheirDefault()
	{
		play.hub();
		Assert.Contains("[scr_splash] headline=Login txt=Resume", show());
		// A missing key returns the default that was passed in.
		Assert.Equal("dflt", localization.getLocalizedString("no_such_key", "dflt"));
		string data = Application.dataPath, dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "StreamingAssets", "lang"));
		// The file holds a comment line, a line for key a with an escaped semicolon and line
		// break, a second line for a, and a line b with no separator.
		File.WriteAllText(Path.Combine(dir, "StreamingAssets", "lang", "Klingon.lang"), "# comment;x\n a ; one \\\\; two\\nthree \na;second\nb\n");
		try
		{
			// With Application.dataPath pointing at the temporary folder, loadLanguage reads
			// StreamingAssets/lang/Klingon.lang from it.
			Application.dataPath = dir;
			localization.loadLanguage("Klingon");
			// Keys and values are trimmed, backslash-semicolon becomes a semicolon and backslash-n
			// a line break; the first a wins over the later one, and neither the comment nor b
			// becomes a key.
			Assert.Equal("one ; two" + Environment.NewLine + "three", localization.getLocalizedString("a", ""));
			Assert.False(localization.containsKey("# comment") || localization.containsKey("b"));
			// Loading a language that has no file keeps none of the earlier keys.
			localization.loadLanguage("Vulcan");
			Assert.False(localization.containsKey("a"));
		}
		finally
		{
			// The data path and the default language are put back so later tests see the normal
			// texts.
			Application.dataPath = data;
			localization.loadLanguage("default");
		}
		Assert.Equal("Login", localization.getLocalizedString("head_login", ""));
	}

	[Fact]
	public void loadSceneFadesThroughTheLoadingScreen()
	{
		play.hub();
		// Half a second in, the loading screen shows and the hub is still active; a second later
		// ammofarm is.
		Assert.Contains("Loading", play.type("hub loadScene ammofarm", "wait 0.5", "show"));
		Assert.Equal("hub", SceneManager.GetActiveScene().name);
		play.type("wait 1");
		Assert.Equal("ammofarm", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void tutorialPhasesEndAfterTheirBubblesOncePerClick()
	{
		enter();
		explanationManager shop = host.find("tut_shop").GetComponent<explanationManager>();
		// The shop tutorial has a single bubble, so one click ends it: its stats entry becomes 2,
		// the current tutorial is cleared and the end button is hidden.
		shop.startTutorial();
		Assert.Contains("[scr_tutorial] txt_bubble=Buy new items in the shop.", play.type("wait 0.5", "show"));
		Assert.Equal(shop, play.find<menuManager>("hub").currentTutorial);
		play.type("scr_tutorial click");
		Assert.Equal(2, dummyValues.playerStats.tutorials[(int)tutorialNames.shop]);
		Assert.Null(play.find<menuManager>("hub").currentTutorial);
		Assert.False(host.find("btn_end_tutorial").activeSelf);
		// a second click within half a second is ignored
		explanationManager hub = host.find("tut_hub").GetComponent<explanationManager>();
		// Phase 0's two 0.1-second action timers have both passed after 0.5 seconds, yet of two
		// checkPhase calls in a row only the first moves the phase on.
		hub.phases[0].userActionTime = new[] { 0.1f, 0.1f };
		hub.phases[1].userActionTime = new[] { 5f };
		hub.startTutorial();
		play.type("wait 0.5");
		hub.checkPhase();
		hub.checkPhase();
		Assert.Equal(1, hub.actualPhase);
		// the next phase's fewer action timers count from its first; a click past the last phase does nothing
		int errors = EngineLoop.exceptions;
		// Each checkPhase comes 0.6 seconds after the one before; after the second the phase stays
		// 2, and no exception is thrown.
		play.type("wait 0.6");
		hub.checkPhase();
		play.type("wait 0.6");
		hub.checkPhase();
		Assert.Equal(2, hub.actualPhase);
		Assert.Equal(errors, EngineLoop.exceptions);
	}

	[Fact]
	public void gpsDistanceAndBearing()
	{
		Vector2 berlin = new Vector2(52.52f, 13.4f), paris = new Vector2(48.86f, 2.35f);
		// Distances are in kilometres on a sphere: Berlin to Paris is about 878, and half the
		// equator about 20015.
		Assert.InRange(GPSObject.distance(berlin, paris), 870f, 885f);
		Assert.Equal(0f, GPSObject.distance(paris, paris));
		Assert.InRange(GPSObject.distance(new Vector2(0, 0), new Vector2(0, 180)), 20010f, 20020f);
		// x is latitude and y is longitude; the bearing is in degrees, with due north 0, due east
		// 90 and due west -90.
		Assert.Equal(0f, GPSObject.getAngleTowardsGPS(new Vector2(0, 10), new Vector2(10, 10)), 3);
		Assert.Equal(90f, GPSObject.getAngleTowardsGPS(new Vector2(0, 0), new Vector2(0, 10)), 3);
		Assert.Equal(-90f, GPSObject.getAngleTowardsGPS(new Vector2(0, 10), new Vector2(0, 0)), 3);
	}

	/// <summary>
	/// Counts the countdownDone messages the clock sends to its targets.
	/// </summary>
	class doneTarget : MonoBehaviour
	{
		public int done;
		void countdownDone() { done++; }
	}

	[Fact]
	public void theCountdownClockShowsMinutesAndSecondsAndCallsItsTargets()
	{
		play.hub();
		countDown c = new GameObject("clock").AddComponent<countDown>();
		c.digitSprites = new RawImage[4];
		for (int i = 0; i < 4; i++) c.digitSprites[i] = new GameObject("d" + i).AddComponent<RawImage>();
		doneTarget target = c.gameObject.AddComponent<doneTarget>();
		c.messageTargets = new MonoBehaviour[] { target };
		// Digit d sits at uvRect.y = 0.9 - d / 10, so y 0.8 reads back as 1; the rounding removes
		// float noise.
		float[] digits() { return Array.ConvertAll(c.digitSprites, d => (float)Math.Round((0.9f - d.uvRect.y) * 10, 2)); }
		play.type("wait 0.1");
		// A new clock shows 01:30, and 59.5 seconds show as 01:00.
		Assert.Equal(new float[] { 0, 1, 3, 0 }, digits());
		c.setCountdown(59.5f, true);
		Assert.Equal(new float[] { 0, 1, 0, 0 }, digits());
		// With 0.2 seconds set, the target is called once when the time runs out, and getTime
		// stops at 0.
		c.setCountdown(0.2f, false);
		play.type("wait 0.5");
		Assert.Equal(1, target.done);
		Assert.Equal(0f, c.getTime());
	}

	[Fact]
	public void apiErrorsReadTheServerMessageAndLostConnectionsRetryThenGiveUp()
	{
		play.hub();
		// getError joins the status code with the server's error message; with no answer it uses
		// No connection for code 0 and No error for any other code.
		Assert.Equal("401 login04 wrong", APIWrapper.getError(JSONObject.Parse("{\"error\":{\"message\":\"login04 wrong\"}}"), 401));
		Assert.Equal("0 No connection", APIWrapper.getError(null, 0));
		Assert.Equal("500 No error", APIWrapper.getError(null, 500));
		string api = UnityWebRequest.apiBase;
		List<long> codes = new List<long>();
		try
		{
			// The request to port 9 on the local host gets no answer, so it is retried; once
			// apiBase is restored within 2.5 seconds, a retry gets through and the callback sees a
			// single 200.
			UnityWebRequest.apiBase = "http://127.0.0.1:9/";
			APIWrapper.get("news", (c, j) => codes.Add(c));
			play.type("wait 2.5");
			UnityWebRequest.apiBase = api;
			play.type("wait 1");
			Assert.Equal(new long[] { 200 }, codes);
			// Left unreachable, the callback still has not run after 14 seconds; three seconds
			// later the no-connection dialog is open and the callback has received 0.
			UnityWebRequest.apiBase = "http://127.0.0.1:9/";
			APIWrapper.get("news", (c, j) => codes.Add(c));
			play.type("wait 14");
			Assert.Single(codes);
			Assert.Contains("[error_noConnection]", play.type("wait 3", "show"));
			Assert.Equal(new long[] { 200, 0 }, codes);
			// a poll that is not forever ends with its answer, and the same poll may start again
			UnityWebRequest.apiBase = api;
			// A poll that is not forever calls back once after its one-second interval, and
			// started again it answers again.
			APIWrapper.poll("news", 1f, false, (c, j) => codes.Add(c));
			play.type("wait 2");
			APIWrapper.poll("news", 1f, false, (c, j) => codes.Add(c));
			play.type("wait 0.5");
			Assert.Equal(new long[] { 200, 0, 200, 200 }, codes);
			// a failed login whose answer holds no error object still reaches its callback
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			string other = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
			free.Stop();
			HttpListener proxy = new HttpListener();
			proxy.Prefixes.Add(other);
			proxy.Start();
			// The listener answers its one request with 502 and an empty JSON object.
			proxy.GetContextAsync().ContinueWith(_t => { _t.Result.Response.StatusCode = 502; _t.Result.Response.Close(System.Text.Encoding.ASCII.GetBytes("{}"), false); });
			UnityWebRequest.apiBase = other;
			APIWrapper.login("Nobody", (c, j) => codes.Add(c));
			play.type("wait 0.5");
			proxy.Stop();
			// The login callback gets the 502 even though the answer has no error object.
			Assert.Equal(new long[] { 200, 0, 200, 200, 502 }, codes);
		}
		finally { UnityWebRequest.apiBase = api; }
	}
}
