// The garden and an incoming challenge there, then the rules of the plant levels and grow times.
// Pot R_C is tapped at screen point (960 + (C - 3) * 250, 790 - R * 250); the first row is free, the others are locked.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test plays in the ammofarm scene as a fresh player, drives the screen with play.type
/// commands and reads the result back from gardenDummy and dummyValues.
/// </summary>
public class gardenTests
{
	// a new player logged in as hubDummy.loginCallback does, then the garden loaded afresh
	static string enter()
	{
		// Six hex characters from a new GUID give a name that no earlier run used, so every test
		// starts with an empty garden.
		string name = "gardener" + Guid.NewGuid().ToString("N").Substring(0, 6);
		// The garden scene is loaded before the login only while host.server is null.
		if (host.server == null) play.scene("ammofarm");
		APIWrapper.login(name, (long _code, JSONObject _user) => { dummyValues.updateUserStats(_user); dummyValues.setInventory(_user.GetObject("inventory")); });
		// The wait lets the login answer fill dummyValues before the scene is loaded again.
		play.type("wait 0.3");
		reload();
		return name;
	}

	static void reload()
	{
		play.scene("ammofarm");
		play.type("wait 0.5");
	}


	/// <summary>
	/// Pots sit 250 pixels apart around pot 3, and each row is 250 pixels higher; row 1, pot 0 is
	/// tapped at (210, 540) and row 0, pot 5 at (1460, 790).
	/// </summary>
	static void tap(int _row, int _pot) { play.type("mouse " + (960 + (_pot - 3) * 250) + " " + (790 - _row * 250), "click"); }

	static void plantAt(int _row, int _pot) { play.type("btn_seeds autoSelect"); tap(_row, _pot); }

	/// <summary>
	/// The array is indexed by row, then pot; an empty pot holds null.
	/// </summary>
	static gardenPlant plant(int _row, int _pot) { return gardenDummy.instance.plantedPlants[_row][_pot]; }

	static gardenPot pot(int _row, int _pot) { return gardenDummy.instance.getPot(_row, _pot); }

	[Fact]
	public void theGardenComesFromTheServer()
	{
		string name = enter();
		play.debug("give?to=" + name + "&cat=upgradeAmmofarmRow&id=0&amount=1");
		plantAt(0, 0);
		play.type("btn_fertilizer autoSelect");
		tap(0, 1);
		// Reloading drops the local state, so each assert below reads what the server kept.
		reload();
		Assert.Equal(0, plant(0, 0).level);
		Assert.Equal(1, pot(0, 1).fertilizeType);
		Assert.True(pot(1, 0).transparent && !pot(0, 6).transparent);
		Assert.Equal(new[] { true, false, false }, gardenDummy.instance.harvester.laneIsOn);
		Assert.Contains("txt_water=3 txt_seeds=3 txt_fertilizer=2", play.type("show"));
	}

	[Fact]
	public void plantWaterFertilizeWeedAndHarvestAPot()
	{
		enter();
		plantAt(0, 3);
		Assert.Equal(0, plant(0, 3).level);
		play.type("btn_fertilizer autoSelect");
		tap(0, 3);
		Assert.Equal(1, pot(0, 3).fertilizeType);
		play.type("btn_water autoSelect");
		tap(0, 3);
		Assert.Equal(1, plant(0, 3).level);
		Assert.Contains("txt_water=2 txt_seeds=3 txt_fertilizer=2", play.type("show"));
		play.type("press btn_weeding", "btn_harvest autoSelect");
		tap(0, 3);
		play.type("wait 1");
		Assert.Null(plant(0, 3));

		plantAt(0, 4);
		// The 130 server seconds pass the 120-second grow time, so the plant is ripe and its
		// harvest adds one of ammo item 0.
		play.debug("advance?seconds=130");
		reload();
		play.type("btn_harvest autoSelect");
		tap(0, 4);
		play.type("wait 1");
		Assert.Null(plant(0, 4));
		Assert.Equal(1, dummyValues.getValue(categoryNames.itemAmmo, 0, dummyValues.itemData.amount));
	}

	[Fact]
	public void plantsGrowAndRotOverTime()
	{
		enter();
		plantAt(0, 2);
		// With a 120-second grow time each third lasts 40 seconds, so 41 seconds reach level 1; a
		// further 120 + 172800 seconds carry the plant past ripe to level 4.
		play.type("wait 41");
		Assert.Equal(1, plant(0, 2).level);
		play.debug("advance?seconds=" + (120 + 172800));
		reload();
		Assert.Equal(4, plant(0, 2).level);
	}

	[Fact]
	public void buyingALockedPotAsksFirstThenSaysNotEnoughMoney()
	{
		enter();
		// Tapping a locked pot first asks whether to buy it, and answer 0 buys it and unlocks it.
		tap(1, 0);
		Assert.Contains("[question_buy_pot] txt_title=Buy a pot?", play.type("show"));
		play.type("question_buy_pot buttonClick 0", "wait 1");
		Assert.False(pot(1, 0).transparent);
		tap(1, 1);
		play.type("question_buy_pot buttonClick 0", "wait 1");
		// Two pots use up all of the new player's coins, so the third tap opens the
		// not-enough-money dialog and that pot stays locked.
		Assert.Equal(0, dummyValues.getPlayerCredit(currencies.soft));
		tap(1, 2);
		Assert.Contains("[notEnoughMoney] txt_title=Not enough money", play.type("show"));
		Assert.True(pot(1, 2).transparent);
		// its shop button leads to the bank's coins and gems tabs, and back to the garden
		string s = play.type("press btn_shop", "scr_shop aeToggleMenu", "show");
		Assert.Contains("[scr_shop_currency] headline=Bank", s);
		Assert.Contains("txt_category=Coins", s);
		Assert.Contains("txt_category=Gems", play.type("press tab_gems", "show"));
		Assert.DoesNotContain("[scr_shop", play.type("press btn_back", "scr_shop aeToggleMenu", "scr_shop clickCloseShop", "show"));
	}

	[Fact]
	public void potInfoShowsThePlantsState()
	{
		enter();
		plantAt(0, 5);
		// Pot 5 of row 0 is tapped with click 1; the time starts with 00:01:5 because a few of its
		// 120 seconds have already passed.
		Assert.Contains("[scr_pot_info] plant=Pumpkin seeds state=Seed time=Ripe in 00:01:5", play.type("mouse 1460 790", "click 1", "show"));
	}

	[Fact]
	public void anIncomingChallengeInTheGardenIsDeniedOrAccepted()
	{
		string name = enter();
		// The challenge arrives through the game's polling, hence the 1.5-second waits; answer 1
		// denies it, and answer 0 accepts it and loads the duel scene.
		play.debug("challenge?from=Rival&to=" + name);
		Assert.Contains("[question_incoming_challenge] txtTitle=Challenge! txtMessage=Somebody challenges you to a duel. Do you accept? txtName=Rival", play.type("wait 1.5", "show"));
		play.type("question_incoming_challenge buttonClick 1", "wait 1.5");
		Assert.DoesNotContain("question_incoming_challenge", play.type("show"));
		play.debug("challenge?from=Rival&to=" + name);
		play.type("wait 1.5", "question_incoming_challenge buttonClick 0", "wait 3");
		Assert.Equal("ingameClickdummy", SceneManager.GetActiveScene().name);
	}

	// rules: a loaded plant's level is its age in thirds of the grow time (seed minutes less the fertilizer's percent), then ripe until it rots
	[Fact]
	public void aLoadedPlantsLevelFollowsItsAge()
	{
		enter();
		// Pots 3 to 0 are planted in turn with 40, 40, 40 and 10 seconds between them, so their
		// ages come to 130, 90, 50 and 10 seconds and their levels to 3, 2, 1 and 0.
		for (int i = 3; i >= 0; i--)
		{
			plantAt(0, i);
			play.debug("advance?seconds=" + (i > 0 ? 40 : 10));
		}
		reload();
		for (int i = 0; i < 4; i++) Assert.Equal(i, plant(0, i).level);
		// Pot 0 is 10 seconds into its 40-second first level, which leaves 30 seconds less the
		// time the reload takes.
		Assert.InRange(plant(0, 0).restTime, 25f, 30f);
		Assert.InRange(plant(0, 3).restTimeFull, -172790f, -172780f);
	}

	[Fact]
	public void fertilizerShortensTheGrowTimeByItsPercentAndKeepsTheProgress()
	{
		enter();
		plantAt(0, 6);
		play.type("wait 45");
		Assert.Equal(1, plant(0, 6).level);
		play.type("btn_fertilizer autoSelect");
		tap(0, 6);
		Assert.Equal(1, plant(0, 6).level);
		// Fertilizer type 1 cuts a quarter, so 120 seconds become 90; the 45 seconds already grown
		// are kept as a share of 37.5 %, so about 62.5 % of 90 seconds, or 56.25 seconds, are
		// left, less the time the taps take.
		Assert.Equal(90f, plant(0, 6).fullGrowTime);
		Assert.InRange(plant(0, 6).restTimeFull, 52f, 56.5f);
		Assert.Equal(2700f, gardenDummy.instance.calculateFullGrowTime(0, 6, 5));
	}
}
