/*
 * Login screen: Resume is enabled only if a username is stored in PlayerPrefs. Starting a new game
 * opens the name-entry menu on layer 1 unless hubDummy is logging in.
 */
using UnityEngine;
using UnityEngine.UI;

public class loginManager : MonoBehaviour {
	public Button btnResume;
	public Text txtNameEntry;
	[System.NonSerialized] public hubDummy dummy;

	public menuManager mManager;
	public menu nameEntry;

	void Awake () {
		btnResume.interactable = PlayerPrefs.HasKey ("username");
		dummy = FindObjectOfType<hubDummy> ();
	}

	public void onOpen () {
		// Resets the tutorial timer of the explanationManager on this GameObject.
		GetComponent<explanationManager> ().startTutTimer = 0;
	}

	public void startNewGame () {
		if (!dummy.loggingIn) {
			mManager.openMenu (1, nameEntry);
		}
	}
}
