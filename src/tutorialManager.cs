using UnityEngine;

// the in-game intro tutorial: only its ammo may be used; ending it goes back to the hub, which marks it done
public class tutorialManager : MonoBehaviour {
	[Header("Settings")]
	public int tutorialItemID;		// the ammo the tutorial asks for
	public int cancelMessageID = 23;

	[Header("References")]
	public menuManager mManager;

	public bool getUsePermissionTutorial (int _itemID) {
		return _itemID == tutorialItemID;
	}

	/// <summary>
	/// Asks first, then leaves the tutorial
	/// </summary>
	public void endTutorial () {
		mManager.openMessage(cancelMessageID, endTutorialCallback);
	}

	void endTutorialCallback (int _btnIndex) {
		if (_btnIndex == 0)
			mManager.loadScene("hub");
		else
			mManager.closeCover();
	}
}
