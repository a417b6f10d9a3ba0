using UnityEngine;
using System.Collections.Generic;

// The panel of a quest in the quest list; the reward screen keeps the one whose reward it shows.
public class questPanel : MonoBehaviour {
	[Header("Reward")]
	public int questType;
	public List<int> rewards = new List<int> (); // experience, hard currency, item category, item id

	[Header("References")]
	public rewardScreen screen;
	public questManager qManager;

	// the quest is done: its reward screen opens
	public void claimReward()
	{
		screen.questPanel = this;
		qManager.mManager.openMenu (2, screen.GetComponent<menu> ());
		screen.refreshRewards (rewards, questType, qManager);
	}
}
