using UnityEngine;
using System;

public class ingameDummy : MonoBehaviour {
	[Header("References")]
	public menuManager mManager;
	public tutorialManager tutManager;
	public hubGlobe globe;
	public items ammoButton; // the selected ammunition
	public resultScreenTr results;

	[Header("Round")]
	public float roundTime = 30f; // seconds a round lasts

	[Header("Shots")]
	public Vector2 gpsPlayer, gpsEnemy;
	public GameObject projectilePrefab, impactPrefab, impactDecalPrefab;
	public damageNumber damageNumberPrefab;
	public damageCounter damageCounterPrefab;
	public Transform hud; // holds the damage counters
	public fakeParticles trail;
	public ammoStats.ammoStat[] ammo; // by itemAmmo id

	[Header("Ads")]
	public int notificationAdWatched; // menuManager.notification after a watched video
	public int notificationAdFailed; // ... when no video could be shown

	[NonSerialized] public bool matchOver;
	[NonSerialized] public float currentRoundTime;

	void Start () {
		currentRoundTime = roundTime;
		mManager.topBar.setPlayerStats ();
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

	// fires the selected ammunition: repair and shield land on the player, the others on the enemy
	public void shoot()
	{
		int id = ammoButton.itemID;
		bool self = id == (int)ammoStats.ammoIDs.REPAIR || id == (int)ammoStats.ammoIDs.SHIELD;
		projectile.fireProjectile (gpsPlayer, self ? gpsPlayer : gpsEnemy, globe.turnY, projectilePrefab, impactPrefab, null, impactDecalPrefab, 1f, trail, ammo [id], onImpact);
	}

	// the shot's damage (the ammo's effect) on the globe and on the HUD; repair heals
	void onImpact(GameObject _decal, Vector2 _gps)
	{
		int damage = dummyValues.getValue (categoryNames.itemAmmo, ammoButton.itemID, dummyValues.itemData.effect);
		if (_gps != gpsPlayer)
			Instantiate (damageNumberPrefab, globe.turnY).init (_gps, damage);
		else // a self shot (repair, shield): the self-hit notification instead
			hud.BroadcastMessage ("aeSetTrigger", SendMessageOptions.DontRequireReceiver);
		Instantiate (damageCounterPrefab, hud).setDamage (damage, ammoButton.itemID == (int)ammoStats.ammoIDs.REPAIR);
	}

	// the match is over: the result screen shows the experience it brought
	public void showResults(int _experience)
	{
		matchOver = true;
		dummyValues.playerStats.currentXP += _experience;
		results.valueExperience = _experience;
		results.testAnimation ();
		mManager.openMenu (1, results.GetComponent<menu> ());
	}

	// the result screen's video button
	public void playVideo()
	{
		adManager.playVideo (this);
	}

	// the rewarded video ended (adManager)
	public void showAdFeedback(bool _adWasShown)
	{
		mManager.openNotification (_adWasShown ? notificationAdWatched : notificationAdFailed);
	}
}
