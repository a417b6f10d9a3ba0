using UnityEngine;
using System;

public class ingameDummy : MonoBehaviour {
	[Header("References")]
	public menuManager mManager;
	public tutorialManager tutManager;
	public hubGlobe globe;
	public items ammoButton; // the selected ammunition

	[Header("Round")]
	public float roundTime = 30f; // seconds a round lasts

	[Header("Ads")]
	public int notificationAdWatched; // menuManager.notification after a watched video
	public int notificationAdFailed; // ... when no video could be shown

	[NonSerialized] public bool matchOver;
	[NonSerialized] public float currentRoundTime;

	void Start () {
		currentRoundTime = roundTime;
	}

	void Update () {
		// the round's clock
		if (!matchOver && currentRoundTime > 0f)
			currentRoundTime = Mathf.Max (0f, currentRoundTime - Time.deltaTime);
	}

	// answer of the concede question: yes gives up the match and goes back to the hub
	public void concedeCallback(int _btnIndex)
	{
		if (_btnIndex == 0)
		{
			matchOver = true;
			APIWrapper.get ("challenges/abort");
			mManager.loadScene ("hub");
		}
	}

	// the rewarded video ended (adManager)
	public void showAdFeedback(bool _adWasShown)
	{
		mManager.openNotification (_adWasShown ? notificationAdWatched : notificationAdFailed);
	}
}
