using UnityEngine;

public class questManager : MonoBehaviour {
	[Header("References")]
	public menuManager mManager;

	// the reward screen closed: show the new stats and hide the top bar again
	public void extRewardsReceived()
	{
		mManager.topBar.refreshPlayerStats ();
		mManager.closeTopbar (1f);
	}
}
