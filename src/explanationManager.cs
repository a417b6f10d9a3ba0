/*
 * Runs a step-by-step tutorial over a menu. Each phase holds speech bubbles, and each bubble or
 * phase end shows or hides objects and points arrows at targets. onOpen or startTutorial marks the
 * tutorial as started and resets it. Update then opens the tutorial menu after a short delay and
 * shows the first bubble, and the screen's button calls checkPhase to advance. Finishing a phase
 * runs endPhase, which may close the menu until startNewPhase reopens it. Progress is kept in
 * dummyValues.playerStats.tutorials, indexed by tutType: 0 means not yet run, 1 started, 2
 * finished and reported to the server.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class explanationManager : MonoBehaviour {
	public string TutorialName = string.Empty;
	public bool tutorialActive;
	public tutorialNames tutType;
	public tutorialScreen tutorialScr;
	public menu tutorialMenu;
	public GameObject btn_end_tutorial;
	public menuManager manager;
	public Button tutButton;
	public tutorialArrow[] arrows;
	public GameObject[] disableOnStart;
	public phase[] phases;
	/// <summary>
	/// Message opened by endTutorial to confirm cancelling; the chosen button arrives in
	/// endTutorialCallback.
	/// </summary>
	public int cancelMessageID = 23;

	[Header("References for options menu")]
	public menu optionsMenu;
	public menu accountMenu;

	[Header("Debug Values. Only for Display")]
	public int actualPhase;
	[SerializeField]
	private int actualBubble;
	private bool stopTutorial;
	/// <summary>
	/// Countdown in seconds before the tutorial menu opens; resetTutorial sets it to 0.1, and
	/// Update counts it only while it is positive and the tutorial is active.
	/// </summary>
	public float startTutTimer = 1;
	[SerializeField]
	private float[] userActionTimer;
	private int actualTimer;
	/// <summary>
	/// Debounce for checkPhase: set to 0.5 s after each accepted click, and further clicks are
	/// ignored until it reaches zero.
	/// </summary>
	private float clickTimer;
	/// <summary>
	/// Set by startNewPhase so the options watcher in Update starts each phase once; endPhase
	/// clears it.
	/// </summary>
	private bool userDone;

	#region tutorial activation
	/// <summary>
	/// This tutorial gets activated when menu manager opens this menu
	/// </summary>
	public void onOpen() {
		// Starts only when the saved state is 0, and the login type never auto-starts here.
		tutorialActive = dummyValues.playerStats.tutorials[(int)tutType] == 0 && tutType != tutorialNames.login;

		if (tutorialActive) {
			if (btn_end_tutorial != null && tutType != tutorialNames.login)
				btn_end_tutorial.SetActive(true);

			dummyValues.playerStats.tutorials[(int)tutType] = 1;
			// resetTutorial clears manager.currentTutorial, so it must run before this object
			// registers itself below.
			resetTutorial();
			manager.currentTutorial = this;

			for (int i = 0; i < disableOnStart.Length; i++)
				disableOnStart[i].SetActive(false);
		}
		// The manual start button is visible only while no tutorial is running.
		if (tutButton != null)
			tutButton.gameObject.SetActive(!tutorialActive);
	}

	[Button]
	public void startTutorial() {
		// Manual start ignores the saved state and, unlike onOpen, leaves the disableOnStart
		// objects as they are.
		if (!tutorialActive) {
			dummyValues.playerStats.tutorials[(int)tutType] = 1;

			if (btn_end_tutorial != null && tutType != tutorialNames.login)
				btn_end_tutorial.SetActive(true);

			resetTutorial();
			tutorialActive = true;
			manager.currentTutorial = this;
		}
	}
	#endregion

	void Update() {
		if (startTutTimer > 0 && tutorialActive) {
			startTutTimer -= Time.deltaTime;
			// Fires once, when the countdown crosses zero; the menu opens on layer 3 and the end
			// button becomes the last sibling so it draws above it.
			if (startTutTimer <= 0 && tutorialMenu != null) {
				tutorialMenu.manager = manager;
				tutorialScr.expManager = this;
				manager.openMenu(3, tutorialMenu);

				if (btn_end_tutorial != null)
					btn_end_tutorial.transform.SetAsLastSibling();

				showNextBubble();
			}
		}

		if (clickTimer > 0)
			clickTimer -= Time.deltaTime;

		// Steps through the entries one after another and stops at the last; with [2, 1], index 1
		// is reached after 2 s, then it runs down to zero and stays there.
		if (userActionTimer != null && userActionTimer.Length > 0 && userActionTimer[actualTimer] > 0) {
			userActionTimer[actualTimer] -= Time.deltaTime;

			if (userActionTimer[actualTimer] <= 0)
				if (actualTimer < userActionTimer.Length - 1)
					actualTimer++;
		}

		// The options tutorial waits for the user: phase 1 continues once the options menu is
		// open, phase 2 once the account menu is open.
		if (TutorialName == "tutorial_options") {
			if (actualPhase == 1 && !userDone) {
				if (optionsMenu.isOpen) {
					startNewPhase();
				}
			} else if (actualPhase == 2 && !userDone) {
				if (accountMenu.isOpen) {
					startNewPhase();
				}
			}
		}
	}

	void showGPSMessage() {
		// Shows message 31 at most once per prefs key, only for the duel type, when no tutorial is
		// running and GPS has failed.
		if (tutType == tutorialNames.duel && !tutorialActive && manager.hDummy != null) {
			string prefKey = dummyValues.returnPrefsKey("GPS_message");

			if (manager.hDummy.gpsFailed && !PlayerPrefs.HasKey(prefKey)) {
				PlayerPrefs.SetInt(prefKey, 1);
				manager.openMessage(31, null);
			}
		}
	}
	#region Phase switching

	/// <summary>
	/// Check if the player can click to the next step or the next phase. Gets called by the button on the tutorial screen.
	/// </summary>
	public void checkPhase() {
		// Ignored after cancellation, during the debounce, or once every phase is done.
		if (!stopTutorial && clickTimer <= 0 && actualPhase < phases.Length) {
			actualBubble++;
			// With bubble counts [3, 2], the third accepted click makes actualBubble 3, so
			// actualPhase becomes 1 and endPhase works on phases[0].
			if (actualBubble < phases[actualPhase].bubbles.Length) {
				showNextBubble();
			} else {
				if (actualPhase < phases.Length) {
					actualPhase++;
					// These types finish after their first phase.
					if (tutType == tutorialNames.shop ||
						tutType == tutorialNames.upgrades ||
						tutType == tutorialNames.statistics ||
						tutType == tutorialNames.quests ||
						tutType == tutorialNames.avatar) {
						tutorialFinished();
					}
				} else {
					tutorialFinished();
				}

				// The next phase starts at its first bubble, which startNewPhase shows.
				actualBubble = 0;
				endPhase();
			}
			clickTimer = 0.5f;
		}
	}

	/// <summary>
	/// This function sets some settings for a new bubble
	/// </summary>
	void showNextBubble() {
		// Callers must keep actualPhase and actualBubble in range.
		tutorialScr.refreshBubble(phases[actualPhase].bubbles[actualBubble].locaKey, phases[actualPhase].bubbles[actualBubble].top, phases[actualPhase].bubbles[actualBubble].right);

		for (int i = 0; i < phases[actualPhase].bubbles[actualBubble].fadeOut.Length; i++) {
			// With onlyDisable, objects holding a Button stay visible but stop taking input, and
			// other objects are hidden.
			if (phases[actualPhase].bubbles[actualBubble].onlyDisable) {
				if (phases[actualPhase].bubbles[actualBubble].fadeOut[i].GetComponent<Button>() != null) {
					phases[actualPhase].bubbles[actualBubble].fadeOut[i].GetComponent<Button>().interactable = false;
				} else {
					phases[actualPhase].bubbles[actualBubble].fadeOut[i].SetActive(false);
				}
			} else {
				phases[actualPhase].bubbles[actualBubble].fadeOut[i].SetActive(false);
			}
		}

		for (int i = 0; i < phases[actualPhase].bubbles[actualBubble].fadeIn.Length; i++) {
			// Reactivates objects and restores interactability that an earlier onlyDisable took
			// away.
			if (phases[actualPhase].bubbles[actualBubble].fadeIn[i].GetComponent<Button>() != null) {
				phases[actualPhase].bubbles[actualBubble].fadeIn[i].SetActive(true);
				phases[actualPhase].bubbles[actualBubble].fadeIn[i].GetComponent<Button>().interactable = true;
			} else {
				phases[actualPhase].bubbles[actualBubble].fadeIn[i].SetActive(true);
			}
		}

		disableAllArrows();

		// Targets map to arrows by index, so arrows needs at least as many entries as
		// arrowTargets.
		for (int i = 0; i < phases[actualPhase].bubbles[actualBubble].arrowTargets.Length; i++) {
			arrowSetup a = phases[actualPhase].bubbles[actualBubble].arrowTargets[i];
			arrows[i].startBouncing(a.arrowTarget, a.direction, a.arrowOffset);
		}
	}

	/// <summary>
	/// This function sets some settings for a new Phase
	/// </summary>
	void endPhase() {
		// Works on phases[actualPhase - 1], the phase checkPhase has just left. Without
		// instantTransition the tutorial menu stays closed until startNewPhase reopens it.
		if (!phases[actualPhase - 1].instantTransition) {
			manager.closeMenu(tutorialMenu);

			if (btn_end_tutorial != null)
				btn_end_tutorial.transform.SetAsLastSibling();
		}

		if (phases[actualPhase - 1].userActionTime.Length > 0) {
			// Cloned so the countdown in Update leaves the phase's stored times unchanged.
			userActionTimer = (phases[actualPhase - 1].userActionTime.Clone() as float[]);
			actualTimer = 0;
		}

		for (int i = 0; i < phases[actualPhase - 1].phaseEndFadeOut.Length; i++) {
			if (phases[actualPhase - 1].onlyDisable) {
				if (phases[actualPhase - 1].phaseEndFadeOut[i].GetComponent<Button>() != null) {
					phases[actualPhase - 1].phaseEndFadeOut[i].GetComponent<Button>().interactable = false;
				} else {
					phases[actualPhase - 1].phaseEndFadeOut[i].SetActive(false);
				}
			} else {
				phases[actualPhase - 1].phaseEndFadeOut[i].SetActive(false);
			}
		}

		for (int i = 0; i < phases[actualPhase - 1].phaseEndFadeIn.Length; i++) {
			// Null entries are skipped here, unlike in the other object lists.
			if (phases[actualPhase - 1].phaseEndFadeIn[i] != null && phases[actualPhase - 1].phaseEndFadeIn[i].GetComponent<Button>() != null) {
				phases[actualPhase - 1].phaseEndFadeIn[i].SetActive(true);
				phases[actualPhase - 1].phaseEndFadeIn[i].GetComponent<Button>().interactable = true;
			} else if (phases[actualPhase - 1].phaseEndFadeIn[i] != null) {
				phases[actualPhase - 1].phaseEndFadeIn[i].SetActive(true);
			}
		}

		disableAllArrows();

		for (int i = 0; i < phases[actualPhase - 1].arrowTargets.Length; i++) {
			arrowSetup a = phases[actualPhase - 1].arrowTargets[i];
			arrows[i].startBouncing(a.arrowTarget, a.direction, a.arrowOffset);
		}

		// actualPhase now counts completed phases, so phase1 runs after the first phase, phase2
		// after the second and phase3 after the third.
		if (actualPhase == 1) {
			phase1();
		} else if (actualPhase == 2) {
			phase2();
		} else if (actualPhase == 3) {
			phase3();
		}

		// Arms the options watcher in Update for the new phase.
		userDone = false;
	}

	public void startNewPhase() {
		// Reopens the menu only in the case where endPhase closed it.
		if (!phases[actualPhase - 1].instantTransition) {
			manager.openMenu(3, tutorialMenu);
			if (btn_end_tutorial != null)
				btn_end_tutorial.transform.SetAsLastSibling();
		}
		showNextBubble();
		userDone = true;
	}

	/// <summary>
	/// This functions disables all arrows on the current tutorial screen
	/// </summary>
	void disableAllArrows() {
		for (int i = 0; i < arrows.Length; i++) {
			arrows[i].endBouncing();
		}
	}
	#endregion

	#region End Phases
	void phase1() {
		// Login opens the menu configured for its first phase instead of finishing, and hub, duel
		// and options continue to later phases.
		if (tutType == tutorialNames.login) {
			manager.openMenu(phases[actualPhase - 1].showMenu.menuLayer, phases[actualPhase - 1].showMenu.menuToShow);
			if (btn_end_tutorial != null)
				btn_end_tutorial.transform.SetAsLastSibling();
		} else if (tutType != tutorialNames.hub && tutType != tutorialNames.duel && tutType != tutorialNames.options && tutType != tutorialNames.login) {
			// Every other type ends here: state 2 is saved and reported to the server.
			tutorialActive = false;
			dummyValues.playerStats.tutorials[(int)tutType] = 2;
			APIWrapper.get("user/tutorial/" + (int)tutType, dummyValues.setTutorialCallback);
		}
	}

	void phase2() {
		// Hub and duel end after their second phase.
		if (tutType == tutorialNames.hub || tutType == tutorialNames.duel) {
			tutorialActive = false;
			dummyValues.playerStats.tutorials[(int)tutType] = 2;
			APIWrapper.get("user/tutorial/" + (int)tutType, dummyValues.setTutorialCallback);
		}
	}

	void phase3() {
		if (tutType == tutorialNames.options) {
			tutorialFinished();
		}
	}
	#endregion

	/// <summary>
	/// Opens the exit tutorial message
	/// </summary>
	public void endTutorial() {
		manager.openMessage(cancelMessageID, endTutorialCallback);
	}

	/// <summary>
	/// Ends the tutorial with cancel button
	/// </summary>
	/// <param name="_btnIndex">0 = yes exit tutorial, other no</param>
	public void endTutorialCallback(int _btnIndex) {
		// Jumps to the last bubble of the last phase so that checkPhase runs endPhase for it, as a
		// final click would; checkPhase does nothing while the debounce runs.
		if (_btnIndex == 0) {
			actualPhase = phases.Length - 1;
			actualBubble = (phases[actualPhase].bubbles.Length - 1);

			checkPhase();
			disableAllArrows();

			manager.closeMenu(tutorialMenu);

			if (btn_end_tutorial != null)
				btn_end_tutorial.transform.SetAsLastSibling();

			tutorialFinished();

			// Blocks further checkPhase calls until resetTutorial.
			stopTutorial = true;

			if (tutType == tutorialNames.hub) {
				manager.topBar.setPlayerStats();
			}

			if (tutType == tutorialNames.duel) {
				manager.topBar.refreshPlayerStats();
			}
		} else {
			// Any other button keeps the tutorial running and only calls manager.closeCover.
			manager.closeCover();
		}
	}

	/// <summary>
	/// Gets called when the tutorial is finished or canceled
	/// </summary>
	public void tutorialFinished() {
		// Shared ending: saves state 2, reports it, unregisters from the manager and shows the
		// manual start button again.
		dummyValues.playerStats.tutorials[(int)tutType] = 2;
		APIWrapper.get("user/tutorial/" + (int)tutType, dummyValues.setTutorialCallback);

		tutorialActive = false;
		manager.currentTutorial = null;

		if (tutButton != null)
			tutButton.gameObject.SetActive(!tutorialActive);

		if (btn_end_tutorial != null)
			btn_end_tutorial.SetActive(false);
	}

	public void nameEntryFinished() {
		tutorialActive = false;
		resetTutorial();

		// Requires a hubDummy component on the manager's object.
		manager.GetComponent<hubDummy>().login(false);
	}

	public void eventPhase1_Hub() {

	}

	void resetTutorial() {
		disableAllArrows();
		// Update opens the menu about 0.1 s after this.
		startTutTimer = 0.1f;
		actualPhase = 0;
		actualBubble = 0;
		stopTutorial = false;
		manager.currentTutorial = null;
	}

	void OnDestroy() {
		// A tutorial left at state 1 is finished and reported when this object is destroyed.
		if (dummyValues.playerStats.tutorials[(int)tutType] == 1) {
			tutorialFinished();
		}
	}

	/// <summary>
	/// A group of bubbles that is clicked through, after which its end settings are applied in
	/// endPhase.
	/// </summary>
	[Serializable]
	public class phase {
		public string name;
		public bool instantTransition;
		public bubble[] bubbles;
		public float[] userActionTime;
		public bool onlyDisable;
		public GameObject[] phaseEndFadeOut;
		public GameObject[] phaseEndFadeIn;
		public arrowSetup[] arrowTargets;
		public menus showMenu;
	}

	/// <summary>
	/// locaKey, top and right are passed to tutorialScreen.refreshBubble, and the object lists are
	/// applied by showNextBubble.
	/// </summary>
	[Serializable]
	public class bubble {
		public string locaKey = string.Empty;
		public int top = -1;
		public bool right;
		public bool onlyDisable;
		public GameObject[] fadeOut;
		public GameObject[] fadeIn;
		public arrowSetup[] arrowTargets;
	}

	/// <summary>
	/// Menu and layer that phase1 opens for the login type.
	/// </summary>
	[Serializable]
	public class menus {
		public menu menuToShow;
		public int menuLayer;
	}

	/// <summary>
	/// Arrow placement passed to tutorialArrow.startBouncing.
	/// </summary>
	[Serializable]
	public class arrowSetup {
		public GameObject arrowTarget;
		public tutorialArrow.arrowPosition direction;
		public Vector2 arrowOffset;
	}
}
