/*
 * Runs the hub scene: logging in, moving the camera between a close view of the globe and a wide
 * view of the hub, and talking to the server about duels. zoomIn picks the camera target and
 * zoomDone keeps Update easing toward it, while snapZoom jumps there at once; the fading and
 * glowing renderers follow the same direction. The static doLogin flag outlives scene reloads and
 * makes Start choose between the login view and the hub. After a session exists,
 * pollChallengesCallback reads server replies to drive matchmaking, incoming challenges and friend
 * requests through waitForMatchmaking and activeChallenge. Every path that starts a match sets or
 * clears the "normalMatch" PlayerPrefs key before loading the ingame scene, and OnDestroy stops
 * both polls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class hubDummy : MonoBehaviour
{
	/// <summary>
	/// Static, so it survives scene reloads. True means the login view, zoomed in on the globe.
	/// zoomOut and snapZoomOut clear it, logout sets it again, and quitCallback only quits while it
	/// is true.
	/// </summary>
	public static bool doLogin = true;
	public Transform zoomedInPos;
	public Transform zoomedOutPos;
	/// <summary>
	/// Used as a Lerp factor times deltaTime, so the camera closes a fixed share of the remaining
	/// distance each frame. At 30 fps and 3 that is 0.033 * 3 = 10% per frame, and the fades move
	/// at 20% because they use double the factor.
	/// </summary>
	public float zoomSpeed = 3;

	public shopManager[] shop;

	/// <summary>
	/// Seconds handed to matchmakingCounter once the server accepts a matchmaking request.
	/// </summary>
	public int timerMatchMaking=15;
	/// <summary>
	/// Two counters filled by checkUnlockableItemsInShop, indexed by shop tab. If either is above
	/// zero, the shop notification animator is switched on.
	/// </summary>
	public int[] unlocks = new int[2];
	[System.NonSerialized]
	public bool zoomIn = true;
	/// <summary>
	/// While false, Update keeps easing the camera, fades and glows. It becomes true when the
	/// camera gets close enough, or at once in snapZoom.
	/// </summary>
	bool zoomDone = true;

	[Header("References")]
	public menuManager manager;
	public menu duelMenu;
	public menu hubMenu;
	public menu splashMenu;
	public menu wait_matchmaking;
	public messageChallenge msg_incoming_challenge;
	public countDown matchmakingCounter;
	public countDown challengeFriendCounter;
	public avatar matchmakingAvatar;
	public spriteParticleRandomizer sparkleRandomizer;
	public Renderer[] fadeStuff;
	public Renderer[] glowStuff;
	public Animator shopNotification;
	public Animator gardenNotification;
	public Animator questNotification;
	public usernameDisplay userDisp;

	[Header("References Tutorials")]
	public GameObject endTutorialButton;
	public explanationManager tut_login;
	public explanationManager tut_hub;
	public explanationManager tut_duel;
	public explanationManager tut_shop;
	public explanationManager tut_upgrade;
	public explanationManager tut_quests;
	public explanationManager tut_statistics;
	public explanationManager tut_avatar;
	public explanationManager tut_options;

	[Header("References Login")]
	public playerStats statsBar;
	public usernameDisplay hubDisplay;
	public Button btn_login_login;
	public InputField input_email;
	public InputField input_password;

	[Header("References Account")]
	public InputField input_username_account;
	public InputField input_email_account;
	public InputField input_password_account;

	[System.NonSerialized]
	public string username = string.Empty;
	public string[] enemyNames;
	/// <summary>
	/// Copy of the first entry of the server's challenge list. A challengeID of 0 means no
	/// challenge is held, so a fresh instance serves as the reset.
	/// </summary>
	public class challenge
	{
		public int challengeID;
		public bool denied;
		public float timeout;
		public dummyValues.friendStats challenger = new dummyValues.friendStats();
		public dummyValues.friendStats otherUser = new dummyValues.friendStats();
	}
	public challenge activeChallenge = new challenge();
	/// <summary>
	/// Glow value read from the first glow renderer in Start, so glowStuff must not be empty.
	/// Zooming out eases every glow material back to this value.
	/// </summary>
	float startGlow;
	/// <summary>
	/// Set only after the server accepts startMatchmaking. The next poll reply carrying "list" or
	/// "activeMatch" uses it up.
	/// </summary>
	bool waitForMatchmaking = false;
	/// <summary>
	/// Seconds left before a matched game loads. Update counts it down, and 0 or less means nothing
	/// is pending.
	/// </summary>
	float ingameCountdown;
	/// <summary>
	/// Handle for the delayed switch from the main theme, cleared once it has run. loginCallback
	/// reads non-null as "the switch has not happened yet".
	/// </summary>
	Coroutine startMusicCo;

	[System.NonSerialized]
	public bool loggingIn = false;

	/// <summary>
	/// For beginners only, true when the last location reading is exactly 0,0, which counts as
	/// having no fix.
	/// </summary>
	public bool gpsFailed = false;
	/// <summary>
	/// Limits the GPS check in Update to once per second while zoomed in.
	/// </summary>
	float nextGPSCheck;

	void Awake()
	{
		facebookManager.fbInit();

		// runInBackground keeps Update and coroutines running while the app has no focus.
		Application.targetFrameRate = 30;
		Application.runInBackground = true;

		// A stored name lets login(false) sign in without email. With no stored name, the country
		// map is cleared instead.
		if (PlayerPrefs.HasKey("username"))
			username = PlayerPrefs.GetString("username");
		else
			mapData.clearCountryMap();
		

		purchaseManager.init();
	}

	// Use this for initialization
	void Start()
	{
		// Login view: start location services if the user allows them and they are neither running
		// nor starting, put the camera on the globe, hide the hub renderers, and start the title
		// music.
		if (doLogin)
		{
			//start gps
			if (Input.location.isEnabledByUser && Input.location.status != LocationServiceStatus.Running && Input.location.status != LocationServiceStatus.Initializing)
				Input.location.Start();

			transform.position = zoomedInPos.position;
			transform.rotation = zoomedInPos.rotation;

			// Alpha is set to 0 and the objects disabled, so the first zoom out fades them in from
			// fully transparent.
			for (int i = 0; i < fadeStuff.Length; ++i)
			{
				for (int j = 0; j < fadeStuff[i].materials.Length; ++j)
				{
					Color _col = fadeStuff[i].materials[j].color;
					_col.a = 0;
					fadeStuff[i].materials[j].color = _col;
					fadeStuff[i].gameObject.SetActive(false);
				}
			}
			soundManager.play("mx_main_theme");
			soundManager.fadeIn("sfx_ambience_matchmakingscreen",1f);
			// The coroutine switches to the regular music later, unless loginCallback or logout
			// replaces it first.
			startMusicCo = StartCoroutine(startMusic());
		}
		else
		{
			//debug zoom in on hubglobe
			if (PlayerPrefs.HasKey("skipToHubGlobe")) {
				PlayerPrefs.DeleteKey("skipToHubGlobe");
				zoomIn = true;
				manager.openMenu((int)menuOrder.mainMenu, duelMenu);
				soundManager.fadeIn("sfx_ambience_matchmakingscreen",1f);
				
				for (int i = 0; i < fadeStuff.Length; ++i)
				{
					for (int j = 0; j < fadeStuff[i].materials.Length; ++j)
					{
						Color _col = fadeStuff[i].materials[j].color;
						_col.a = 0;
						fadeStuff[i].materials[j].color = _col;
						fadeStuff[i].gameObject.SetActive(false);
					}
				}
			}

			else
			{
				zoomIn = false;
				manager.openMenu((int)menuOrder.mainMenu, hubMenu);
				soundManager.play("sfx_hub_fly-in");
			}

			// Snaps to the chosen end point instead of animating; zoomDone stays true, so Update
			// does not ease.
			transform.position = (zoomIn?zoomedInPos:zoomedOutPos).position;
			transform.rotation = (zoomIn?zoomedInPos:zoomedOutPos).rotation;

			statsBar.setPlayerStats();
			// The challenge poll needs a real player id, because 0 means no logged-in player. It
			// runs every second, notifications every ten.
			if (dummyValues.playerStats != null && dummyValues.playerStats.id != 0)
				APIWrapper.poll("challenges", 1f, true, pollChallengesCallback);
			APIWrapper.get("gardenInventory", (long _code, JSONObject _json) => { if (_code == 200 && _json != null) { dummyValues.setInventory(_json); } });
			APIWrapper.poll("notifications", 10f, true, getNotificationsCallback);

			unlocks = checkUnlockableItemsInShop();
			shopNotification.SetBool("activate", unlocks[0]>0 || unlocks[1]>0);

			soundManager.playMusic();
		}

		// Read in both branches, before any zoom can change the glow value.
		startGlow = glowStuff[0].material.GetFloat("_Progress2");
		//dummy End Tutorial
		if (dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.endTutorial] > -1 && dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.endTutorial] < 2)
		{
			dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.endTutorial] = 2;
			APIWrapper.get("user/tutorial/" + (int)dummyValues.tutorialOrder.endTutorial, dummyValues.setTutorialCallback);
		}


	}

	// Update is called once per frame
	void Update()
	{
		// Runs only while zoomed in, at most once per second.
		if (zoomIn && nextGPSCheck < Time.time)
		{
			//checks if gps data is experiving
			if (dummyValues.playerStats.beginner) { gpsFailed = (Input.location.lastData.latitude == 0 && Input.location.lastData.longitude == 0); }
			else { gpsFailed = false; }
			nextGPSCheck = Time.time + 1;
		}

		// The two checks only write interactable when the state changes, so the login button is
		// enabled exactly when both fields have text.
		if (input_email.text.Length <= 0 || input_password.text.Length <= 0)
		{
			if (btn_login_login.interactable)
				btn_login_login.interactable = false;
		}
		if (input_email.text.Length > 0 && input_password.text.Length > 0
			&& !btn_login_login.interactable)
			btn_login_login.interactable = true;

		if (sparkleRandomizer != null)
			sparkleRandomizer.isOn = hubMenu.isOpen;
		// A 1.5 s countdown from the activeMatch reply loads the match about 45 frames later at 30
		// fps, so the found opponent is shown first.
		if (ingameCountdown > 0)
		{
			ingameCountdown -= Time.deltaTime;
			if (ingameCountdown <= 0)
			{
				PlayerPrefs.SetInt("normalMatch", 1);
				manager.loadScene("ingameClickdummy");
			}
		}

		if (!zoomDone)
		{
			// Position and rotation each move a share of the remaining gap every frame, so
			// movement slows near the target.
			transform.position = Vector3.Lerp(transform.position, (zoomIn?zoomedInPos:zoomedOutPos).position, Time.deltaTime * zoomSpeed);
			transform.rotation = Quaternion.Lerp(transform.rotation, (zoomIn?zoomedInPos:zoomedOutPos).rotation, Time.deltaTime * zoomSpeed);
			for (int i = 0; i < fadeStuff.Length; ++i)
			{
				for (int j = 0; j < fadeStuff[i].materials.Length; ++j)
				{
					Color _col = fadeStuff[i].materials[j].color;
					// Alpha eases toward 0 when zooming in and 1 when zooming out. Objects are
					// enabled at once on the way out, but disabled on the way in only after alpha
					// drops to 0.001 or below.
					_col.a = Mathf.Lerp(_col.a, zoomIn?0:1, Time.deltaTime * zoomSpeed * 2);
					fadeStuff[i].materials[j].color = _col;
					if (!zoomIn)
						fadeStuff[i].gameObject.SetActive(true);
					else
					{
						if (_col.a <= 0.001f)
							fadeStuff[i].gameObject.SetActive(false);
					}
				}
			}
			for (int i = 0; i < glowStuff.Length; ++i)
			{
				for (int j = 0; j < glowStuff[i].materials.Length; ++j)
				{
					float _glow = glowStuff[i].materials[j].GetFloat("_Progress2");
					// Glow eases toward 0 on the globe and back to startGlow in the hub, with the
					// same enable and disable rule as the fades.
					_glow = Mathf.Lerp(_glow, zoomIn ? 0 : startGlow, Time.deltaTime * zoomSpeed * 2);
					glowStuff[i].materials[j].SetFloat("_Progress2", _glow);
					if (!zoomIn)
						glowStuff[i].gameObject.SetActive(true);
					else
					{
						if (_glow <= 0.001f)
							glowStuff[i].gameObject.SetActive(false);
					}
				}
			}
			// The end test checks only position, within 0.001 squared, which is about 0.03 units.
			// Whatever rotation, alpha and glow values are left at that point stay as they are.
			if ((transform.position - (zoomIn ? zoomedInPos : zoomedOutPos).position).sqrMagnitude < 0.001f)
			{
				zoomDone = true;
				// Outside login, arriving at the globe opens the duel menu.
				if (zoomIn && !doLogin)
					manager.openMenu((int)menuOrder.mainMenu, duelMenu);
			}
		}
	}

	void OnDestroy()
	{
		// Stops both polls, so their callbacks are not invoked for this destroyed object.
		APIWrapper.stopPoll("challenges");
		APIWrapper.stopPoll("notifications");
	}

	IEnumerator startMusic()
	{
		// After 36.5 s of the title theme, the regular music starts and the handle is cleared.
		yield return new WaitForSeconds(36.5f);
		soundManager.playMusic();
		startMusicCo = null;
	}

	void pollChallengesCallback(long _code, JSONObject _message)
	{
		// Replies that are not 200 are ignored entirely, so a failed poll changes no state.
		if (_code == 200)
		{
			if (_message != null)
			{
				if (_message.ContainsKey("list"))
				{
					// A "list" reply while waiting for matchmaking means no opponent was found.
					// Beta builds go straight to a match with normalMatch removed; other builds
					// ask the player through aiChallengeCallback.
					if (waitForMatchmaking)
					{
						waitForMatchmaking = false;
						if(menuManager.isBetaBuild)
						{
							PlayerPrefs.DeleteKey("normalMatch");
							manager.loadScene("ingameClickdummy");
						}
						else
							manager.openMessage((int)messageOrder.noMatchFound, aiChallengeCallback);
					}

					JSONArray challengeRequests = _message.GetArray("list");

					if (challengeRequests.Length > 0)
					{
						// Because createAccept depends on no challenge having been held, the
						// accept dialog opens once per challenge. Later polls only refresh the
						// fields.
						bool createAccept = false;
						if (activeChallenge.challengeID == 0)
							createAccept = true;
						// Only the first entry of the list is read, and its fields are cast
						// straight from the JSON.
						activeChallenge.challengeID = (int)(challengeRequests[0].Obj["id"]);
						activeChallenge.denied = (bool)(challengeRequests[0].Obj["denied"]);
						activeChallenge.timeout = (float)(challengeRequests[0].Obj["timeRemaining"]);
						activeChallenge.challenger.id = (int)(challengeRequests[0].Obj.GetObject("user1")["id"]);
						activeChallenge.challenger.name = (string)(challengeRequests[0].Obj.GetObject("user1")["name"]);
						activeChallenge.otherUser.id = (int)(challengeRequests[0].Obj.GetObject("user2")["id"]);
						activeChallenge.otherUser.name = (string)(challengeRequests[0].Obj.GetObject("user2")["name"]);

						// The dialog is shown only to the challenged user (user2) when the
						// challenge is not denied. Enemy stats come from user1, and the server's
						// timeRemaining drives the visible countdown.
						if (createAccept && !activeChallenge.denied && activeChallenge.otherUser.id == dummyValues.playerStats.id)
						{
							dummyValues.enemyStats = new dummyValues.friendStats();
							dummyValues.enemyStats.name = activeChallenge.challenger.name;
							dummyValues.enemyStats.itemIDsAvatar = dummyValues.stringToAvatar((string)challengeRequests[0].Obj.GetObject("user1")["avatar"]);
							dummyValues.enemyStats.defeatedCountries = (int)(challengeRequests[0].Obj.GetObject("user1")["defeatedCountries"]);
							dummyValues.enemyStats.rank = (int)(challengeRequests[0].Obj.GetObject("user1")["elo"]);
							dummyValues.enemyStats.level = dummyValues.getLevel((int)(challengeRequests[0].Obj.GetObject("user1")["xp"]));
							msg_incoming_challenge.setChallenger("msg_question_incoming_challenge_head", "msg_question_incoming_challenge_text", dummyValues.enemyStats,
							_confirm =>
							{
								if (_confirm)
									acceptChallenge(true);
								else
									denychallenge();
							});
							manager.openMenu((int)menuOrder.blockingMessage, msg_incoming_challenge.GetComponent<menu>());
							challengeFriendCounter.setCountdown(activeChallenge.timeout, true);
						}

						// The challenger learns of a denial, and the waiting menu is closed.
						if (activeChallenge.denied && activeChallenge.challenger.id == dummyValues.playerStats.id)
						{
							manager.openMessage((int)messageOrder.challengeDenied);
							manager.closeMenu((int)menuOrder.waitMatchmaking);
						}
					}
					else
					{
						// An empty list clears the held challenge and closes any open blocking
						// dialog.
						activeChallenge = new challenge();
						manager.closeMenu((int)menuOrder.blockingMessage);
					}
				}
				else if (_message.ContainsKey("activeMatch"))
				{
					activeChallenge = new challenge();
					// During matchmaking, the opponent's avatar and medal are shown and the match
					// loads when ingameCountdown runs out.
					if (waitForMatchmaking)
					{
						dummyValues.enemyStats = new dummyValues.friendStats();
						dummyValues.enemyStats.id = (int)_message.GetObject("enemy").GetNumber("id");
						dummyValues.enemyStats.name = _message.GetObject("enemy").GetString("name");
						dummyValues.enemyStats.itemIDsAvatar = dummyValues.stringToAvatar(_message.GetObject("enemy").GetString("avatar"));
						dummyValues.enemyStats.defeatedCountries = (int)_message.GetObject("enemy").GetNumber("defeatedCountries");
						dummyValues.enemyStats.rank = (int)(_message.GetObject("enemy"))["elo"];
						dummyValues.enemyStats.level = dummyValues.getLevel((int)(_message.GetObject("enemy"))["xp"]);
						matchmakingAvatar.setSilhouette(false);
						matchmakingAvatar.updateAvatar(false);
						matchmakingAvatar.setMedal(dummyValues.returnCountryMedal(dummyValues.enemyStats.defeatedCountries));

						PlayerPrefs.SetInt("normalMatch", 1);
						ingameCountdown = 1.5f;
						matchmakingCounter.stopCountdown();
					}
					else
					{
						// Outside matchmaking, the scene loads at once; enemy stats are filled
						// only if the reply includes an enemy.
						if (_message.GetObject("enemy") != null) {
							dummyValues.enemyStats = new dummyValues.friendStats();
							dummyValues.enemyStats.id = (int)_message.GetObject("enemy").GetNumber("id");
							dummyValues.enemyStats.name = _message.GetObject("enemy").GetString("name");
							dummyValues.enemyStats.itemIDsAvatar = dummyValues.stringToAvatar(_message.GetObject("enemy").GetString("avatar"));
							dummyValues.enemyStats.defeatedCountries = (int)_message.GetObject("enemy").GetNumber("defeatedCountries");
							dummyValues.enemyStats.rank = (int)(_message.GetObject("enemy"))["elo"];
							dummyValues.enemyStats.level = dummyValues.getLevel((int)(_message.GetObject("enemy"))["xp"]);
						}

						PlayerPrefs.SetInt("normalMatch", 1);
						manager.loadScene("ingameClickdummy");
					}

					// The challenge poll stops here, so later replies cannot start the same match
					// twice.
					APIWrapper.stopPoll("challenges");
					soundManager.play("sfx_matchmaking_found");
				}
				else if (_message.ContainsKey("matchmaking"))
				{
					// The value is passed to the matchmaking countdown as a number of seconds.
					matchmakingCounter.setCountdown((float)_message["matchmaking"], false);
				}

				// Checked apart from the branches above, so one reply can hold both challenge data
				// and a friend request. Only the first request is shown.
				if (_message.ContainsKey("friend"))
				{
					JSONArray _friend = _message.GetArray("friend");
					if (_friend.Length > 0)
					{
						dummyValues.friendStats _stats = new dummyValues.friendStats();
						_stats.name = (string)_friend[0].Obj.GetObject("user")["name"];
						_stats.itemIDsAvatar = dummyValues.stringToAvatar((string)_friend[0].Obj.GetObject("user")["avatar"]);
						_stats.defeatedCountries = (int)_friend[0].Obj.GetObject("user")["defeatedCountries"];
						_stats.rank = (int)_friend[0].Obj.GetObject("user")["elo"];
						_stats.level = dummyValues.getLevel((int)_friend[0].Obj.GetObject("user")["xp"]);
						msg_incoming_challenge.setChallenger("msg_question_incoming_friend_head", "msg_question_incoming_friend_text", _stats,
						_confirm =>
						{
							// The answer is sent to the confirm or deny endpoint with the
							// requester's id, and the reply is not handled.
							if (_confirm)
								APIWrapper.get("friends/confirm/" + _friend[0].Obj.GetObject("user").GetNumber("id"), null);
							else
								APIWrapper.get("friends/deny/" + _friend[0].Obj.GetObject("user").GetNumber("id"), null);
						});
						manager.openMenu((int)menuOrder.blockingMessage, msg_incoming_challenge.GetComponent<menu>());
					}
				}
			}
			else
			{
				// A 200 reply with no body counts as no challenge.
				activeChallenge = new challenge();
				manager.closeMenu((int)menuOrder.blockingMessage);
			}
		}
	}

	public static void quitCallback(int _btnIndex) {
		// Button 0 quits the app, but only from the login view.
		if (_btnIndex == 0 && doLogin) {
			Application.Quit();
		}
	}

	void aiChallengeCallback(int _btnIndex)
	{
		// Button 0 starts a match with normalMatch removed; any other button returns to the duel
		// menu.
		if (_btnIndex == 0)
		{
			PlayerPrefs.DeleteKey("normalMatch");
			manager.loadScene("ingameClickdummy");
		}
		else
		{
			manager.openMenu((int)menuOrder.mainMenu, duelMenu);
			manager.closeMenu((int)menuOrder.waitMatchmaking);
		}
	}

	public void acceptChallenge(bool _confirm)
	{
		if (_confirm)
		{
			// Closes the dialog right away; the match loads only once acceptChallengeCallback gets
			// a 200.
			APIWrapper.get("challenge/accept/" + activeChallenge.challengeID, acceptChallengeCallback);
			manager.closeMenu((int)menuOrder.blockingMessage);
		}
		else
		{
			denychallenge();
		}
	}

	void acceptChallengeCallback(long _code, JSONObject _message)
	{
		if (_code != 200)
		{
			errorMessageManager.showError(manager, errorMessageManager.errorType.acceptChallenge, APIWrapper.getError(_message, _code));
		}
		else
		{
			activeChallenge = new challenge();
			PlayerPrefs.SetInt("normalMatch", 1);
			manager.loadScene("ingameClickdummy");
		}
	}

	public void denychallenge()
	{
		// The held challenge is cleared without waiting for the server to answer.
		APIWrapper.get("challenge/deny/" + activeChallenge.challengeID);
		activeChallenge = new challenge();
	}

	public void withdrawChallenge()
	{
		manager.openMessage((int)messageOrder.withdrawChallenge, withdrawChallengeCallback);
	}

	void withdrawChallengeCallback(int _btnIndex)
	{
		if (_btnIndex == 0)
		{
			// Button 0 aborts on the server and closes both the waiting menu and the message.
			APIWrapper.get("challenges/abort");
			manager.closeMenu((int)menuOrder.waitMatchmaking);
			manager.closeMenu((int)menuOrder.uImessage);
		}
	}

	public void globeClicked()
	{
		// Works only while the hub is the main menu, no higher menu layer is open, and the camera
		// rests zoomed out.
		if (manager.getMenu((int)menuOrder.mainMenu) == hubMenu && 
			manager.getHighestLayer() <= 0)
		{
			if(!zoomIn && zoomDone) {
				zoomIn = true;
				zoomDone = false;

				// GPS state is set at once, so the globe view does not have to wait for the next
				// check in Update.
				if(dummyValues.playerStats.beginner) { gpsFailed = (Input.location.lastData.latitude == 0 && Input.location.lastData.longitude == 0); }
				else { gpsFailed = false; }
				nextGPSCheck = Time.time + 1;

				manager.closeMenu((int)menuOrder.mainMenu);

				soundManager.play("sfx_transition_hub-globe");
				soundManager.fadeIn("sfx_ambience_matchmakingscreen",1f);
			}
		}
	}

	public void startMatchmaking()
	{
		Dictionary<string, string> _data = new Dictionary<string, string>();
		_data.Add("id", dummyValues.playerStats.id.ToString());
		// Beginners also send their last known location, which is 0,0 when there is no fix.
		if (dummyValues.playerStats.beginner)
		{
			_data.Add("lon", Input.location.lastData.longitude.ToString());
			_data.Add("lat", Input.location.lastData.latitude.ToString());
		}
		APIWrapper.post("challenge", _data, (long _code, JSONObject _json) =>
			{
				if (_code == 200)
				{
					// The waiting menu and countdown start only after the server accepts with 200.
					manager.openMenu((int)menuOrder.waitMatchmaking, wait_matchmaking);
					matchmakingCounter.startCountdown(timerMatchMaking);
					waitForMatchmaking = true;
				}
			});
	}

	public void stopMatchmaking()
	{
		// Aborts on the server, then resets the local waiting state and the opponent avatar
		// silhouette.
		APIWrapper.get("challenges/abort");
		manager.closeMenu((int)menuOrder.waitMatchmaking);
		matchmakingCounter.stopCountdown();
		matchmakingAvatar.setSilhouette(true);
		waitForMatchmaking = false;
	}

	public void skipMatchmaking()
	{
	}

	public void zoomOut()
	{
		// Animated zoom to the hub. Clearing doLogin marks the session as past the login view.
		zoomIn = false;
		zoomDone = false;
		doLogin = false;
		soundManager.play("sfx_hub_fly-in");
		soundManager.fadeOut("sfx_ambience_matchmakingscreen",1f);
	}

	public void snapZoomOut()
	{
		// Instant zoom to the hub, with no easing.
		zoomIn = false;
		doLogin = false;
		snapZoom();
		soundManager.stop("sfx_ambience_matchmakingscreen");
	}

	void snapZoom()
	{
		

		// Moves the camera and fade renderers straight to their end values; glow materials are not
		// touched here.
		zoomDone = true;
		if(zoomIn)
			soundManager.fadeIn("sfx_ambience_matchmakingscreen",1f);
		else
			soundManager.stop("sfx_ambience_matchmakingscreen");

		if (zoomIn)
		{
			if(dummyValues.playerStats.beginner) { gpsFailed = (Input.location.lastData.latitude == 0 && Input.location.lastData.longitude == 0); }
			else { gpsFailed = false; }
			nextGPSCheck = Time.time + 1;
		}

		transform.position = (zoomIn?zoomedInPos:zoomedOutPos).position;
		transform.rotation = (zoomIn?zoomedInPos:zoomedOutPos).rotation;
		for (int i = 0; i < fadeStuff.Length; ++i)
		{
			for (int j = 0; j < fadeStuff[i].materials.Length; ++j)
			{
				Color _col = fadeStuff[i].materials[j].color;
				_col.a = zoomIn?0:1;
				fadeStuff[i].materials[j].color = _col;
				if (!zoomIn)
					fadeStuff[i].gameObject.SetActive(true);
				else
				{
					if (_col.a <= 0.001f)
						fadeStuff[i].gameObject.SetActive(false);
				}
			}
		}
	}

	public void startTutorial()
	{
		// State 2 (finished) becomes 1 and anything else becomes 0 before the ingame scene loads.
		if (dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.endTutorial] == 2)
		{
			dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.endTutorial] = 1;
		}
		else
		{
			dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.endTutorial] = 0;
		}
		manager.loadScene("ingameClickdummy");
	}

	public void login(bool _email)
	{
		if (!loggingIn)
		{
			// false signs in by the stored username; true uses the email and password fields and
			// clears the country map first.
			if (!_email)
			{
				if (username.Length > 0)
				{
					APIWrapper.login(username, loginCallback);
					loggingIn = true;
				}
			}
			else
			{
				if (input_password.text.Length > 0 && input_email.text.Length > 0)
				{
					mapData.clearCountryMap();
					APIWrapper.login(input_email.text, input_password.text, loginCallback);
					loggingIn = true;
				}
			}
		}
	}

	void loginCallback(long _code, JSONObject _message)
	{
		loggingIn = false;

		if (_code != 200 || _message == null)
		{
			// Code 0 means no connection; any other failure shows the server's error.
			if (_code == 0) { errorMessageManager.noConnectionError(); }
			else { errorMessageManager.showError(manager, errorMessageManager.errorType.login, APIWrapper.getError(_message, _code)); }
		}
		else
		{
			username = _message.GetString("name");
			PlayerPrefs.SetString("username", username);
			dummyValues.updateUserStats(_message);
			dummyValues.setInventory(_message.GetObject("inventory"));
			dummyValues.playerStats.showNews = true;
			
			// The eleven tutorial states are reset, with index 3 at -1. Each index the server
			// lists as done becomes 2, so a list of [0,2] marks indices 0 and 2 as finished.
			dummyValues.playerStats.tutorials = new int[] { 0,0,0,-1,0,0,0,0,0,0,0 };
			JSONArray _tutorialProgress = _message.GetArray("tutorial");
			for (int i = 0; i < _tutorialProgress.Length; ++i)
			{
				dummyValues.playerStats.tutorials[(int)(_tutorialProgress[i])] = 2;
			}

			//start tutorial
			if (dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.tutorialLogin] != 2)
			{
				APIWrapper.get("user/tutorial/" + (int)dummyValues.tutorialOrder.tutorialLogin, dummyValues.setTutorialCallback);
				dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.tutorialLogin] = 2;
				statsBar.setPlayerStats(0,0,0,0);
			}
			else
				statsBar.setPlayerStats();
			refreshMenuWithUserInfo();
			dummyValues.init();

			manager.openMenu((int)menuOrder.mainMenu, hubMenu);
			soundManager.play("sfx_hub_fly-in");
			// The menu opens before the snap, so the hub appears already zoomed out.
			snapZoomOut();

			if (dummyValues.playerStats != null && dummyValues.playerStats.id != 0)
				APIWrapper.poll("challenges", 1f, true, pollChallengesCallback);
			APIWrapper.poll("notifications", 10f, true, getNotificationsCallback);

			unlocks = checkUnlockableItemsInShop();
			shopNotification.SetBool("activate", unlocks[0]>0 || unlocks[1]>0);
			hubDisplay.showUsername();

			//admanager init
			adManager.init(_message.GetNumber("id").ToString());

			soundManager.stop("mx_main_theme");
			// A live handle means the delayed music has not started yet, so it starts now and the
			// coroutine is cancelled.
			if (startMusicCo != null) {
				soundManager.playMusic();
				StopCoroutine(startMusicCo);
			}

			//dummy tutorial
			if (dummyValues.playerStats.email.Length == 0 && dummyValues.getLevel(dummyValues.playerStats.currentXP) >= 5 && dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.tutorialOptions] == 0 &&
			    dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.tutorialLogin] == 2 && dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.tutorialHub] == 2 && dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.tutorialDuel] == 2)
			{
				dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.tutorialOptions] = 1;
				tut_options.enabled = true;
				manager.currentTutorial = tut_options;
				endTutorialButton.SetActive(true);
				zoomOut();
				manager.openMenu((int)menuOrder.mainMenu, hubMenu);
			}
		}
	}

	void getNotificationsCallback(long _code, JSONObject _json)
	{
		if (_code == 200 && _json != null)
		{
			gardenNotification.SetBool("activate", _json.GetBoolean("garden"));
			// Beta builds do not update the quest notification.
			if(!menuManager.isBetaBuild)
				questNotification.SetBool("activate", _json.GetBoolean("quest"));
		}
	}

	void msg_loginCallback(bool _input)
	{
		manager.closeMenu((int)menuOrder.waitMatchmaking);
	}

	public void saveMusicPos()
	{
	}

	public void logout()
	{
		zoomIn = true;
		doLogin = true;
		snapZoom();
		APIWrapper.stopPoll("challenges");
		APIWrapper.stopPoll("notifications");
		APIWrapper.get("logout");
		soundManager.stopMusic();
		soundManager.play("mx_main_theme");
		startMusicCo = StartCoroutine(startMusic());
	}

	public void logoutAndGoBackToSplash()
	{
		logout();
		manager.openMenu((int)menuOrder.mainMenu, splashMenu);
	}

	public void setUserInfo()
	{
		// The rename and the email change are separate requests, and both can be sent from one
		// call.
		if (input_username_account.text.Length > 0 && input_username_account.text != dummyValues.playerStats.name)
		{
			APIWrapper.rename(input_username_account.text, changeUsernameCallback);
		}
		// An email change is sent only when the email differs from the stored one, and the
		// password field goes with it.
		if (input_email_account.text.Length > 0
			&& input_email_account.text != dummyValues.playerStats.email)
		{
			{
				Dictionary<string, string> _data = new Dictionary<string, string>();
				_data.Add("email", input_email_account.text);
				_data.Add("password", input_password_account.text);
				APIWrapper.post("user/setLoginInfo", _data, setUserInfoCallback);
			}
		}
	}

	public void startTraining()
	{
		PlayerPrefs.SetInt("Training", 1);
		manager.loadScene("ingameClickdummy");
	}

	void setUserInfoCallback(long _code, JSONObject _message)
	{
		if (_code != 200)
		{
			errorMessageManager.showError(manager, errorMessageManager.errorType.loginInfo, APIWrapper.getError(_message, _code));
			// Puts the stored name and email back into the fields, dropping the rejected edit.
			refreshMenuWithUserInfo();
		}
		else
		{
			errorMessageManager.showConfirm(manager, errorMessageManager.confirmType.setMailPW);
			dummyValues.playerStats.email = _message.GetString("email");
			if (userDisp != null)
				userDisp.showUsername(true);
		}
	}

	void changeUsernameCallback(long _code, JSONObject _message)
	{
		if (_code != 200 || _message == null)
		{
			errorMessageManager.showError(manager, errorMessageManager.errorType.login, APIWrapper.getError(_message, _code));
			refreshMenuWithUserInfo();
		}
		else
		{
			errorMessageManager.showConfirm(manager, errorMessageManager.confirmType.rename);
			PlayerPrefs.SetString("username", _message.GetString("name"));
			dummyValues.updateUserStats(_message);
			refreshMenuWithUserInfo();
			hubDisplay.showUsername();
			userDisp.showUsername(true);
		}
	}

	void msg_setUserInfoCallback(bool _input)
	{
	}

	/// <summary>
	/// Copies the stored name and email into the account fields. It is called on load, after
	/// failures and after a rename.
	/// </summary>
	void refreshMenuWithUserInfo()
	{
		input_username_account.text = dummyValues.playerStats.name;
		input_email_account.text = dummyValues.playerStats.email;
	}

	public void hideShopNotification()
	{
		shopNotification.SetBool("activate", false);
	}

	/// <summary>
	/// For upgrade tabs, items in each category are scanned in order. The first item not owned
	/// (amount not 1) with a nonzero unlock level decides the category: already unlocked stops the
	/// scan; otherwise the category counts once toward result[tab] when the player level reaches
	/// the requirement. For example, at level 5 with item requirements 3 (owned), 5 and 7, the item
	/// at 5 counts the category.
	/// </summary>
	int[] checkUnlockableItemsInShop()
	{
		int _levelReq = 0;
		int _playerLevel = dummyValues.getPlayerLevel();
		int []result = new int[2];
		for (int i = 0; i < shop.Length; ++i)
		{
			for (int j = 0; j < shop[i].tabs.Length; ++j)
			{
				//only check upgrade Items
				for (int k = 0; k < shop[i].tabs[j].categories.Length; ++k)
				{
					categoryNames _categoryName = shop[i].tabs[j].categories[k].category;
					if (shop[i].tabs[j].isUpgrade)
					{
						//all items per category
						for (int l = 0; l < dummyValues.getValue(_categoryName, dummyValues.categoryData.numberItems); ++l)
						{
							_levelReq = dummyValues.getValue(_categoryName, l, dummyValues.itemData.unlockLevel);

							//is item not bought and has unlock level
							if (dummyValues.getValue(_categoryName, l, dummyValues.itemData.amount) != 1 && _levelReq != 0)
							{
								//if item is bought
								if (dummyValues.isUnlocked(_categoryName, l))
								{
									break;
								}
								else
								{
									if (_playerLevel >= _levelReq)
									{
										++result[j];
										break;
									}
								}
							}
						}
					}
					else
					{
						for (int l = 0; l < dummyValues.getValue(_categoryName, dummyValues.categoryData.numberItems); ++l)
						{
							_levelReq = dummyValues.getValue(_categoryName, l, dummyValues.itemData.unlockLevel);

							//all current items higher level unlocked
							if ((dummyValues.getValue(_categoryName, l, dummyValues.itemData.amount) == 1)
								|| _levelReq == 0
								|| dummyValues.isUnlocked(_categoryName, l))
							{
							}
							else
							{
								if (_playerLevel >= _levelReq)
								{
								}
							}
						}
					}

				}
			}
		}
		return result;
	}
	public void endTutorial()
	{
		// Only the first tutorial in state 1 is ended, checked in this fixed order.
		if (dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.tutorialLogin] == 1)
		{
			tut_login.endTutorial();
		}
		else if (dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.tutorialHub] == 1)
		{
			tut_hub.endTutorial();
		}
		else if (dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.tutorialDuel] == 1)
		{
			tut_duel.endTutorial();
		}
		else if (dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.tutorialShop] == 1)
		{
			tut_shop.endTutorial();
		}
		else if (dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.tutorialUpgrade] == 1)
		{
			tut_upgrade.endTutorial();
		}
		else if (dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.tutorialQuests] == 1)
		{
			tut_quests.endTutorial();
		}
		else if (dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.tutorialStatistics] == 1)
		{
			tut_statistics.endTutorial();
		}
		else if (dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.tutorialAvatar] == 1)
		{
			tut_avatar.endTutorial();
		}
		else if (dummyValues.playerStats.tutorials[(int)dummyValues.tutorialOrder.tutorialOptions] == 1)
		{
			tut_options.endTutorial();
		}
	}
	public void shareFacebook()
	{
		// Both Facebook actions are handed directly to facebookManager.
		facebookManager.share();
	}
	public void inviteFacebook()
	{
		facebookManager.invite();
	}
}
