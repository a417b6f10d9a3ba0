// The in-game scene, results and rewards, the globe click-dummy and the effects, and the rules they rest on: bezier, the distance meter, damage counting.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test plays scenes through play.type command lines and reads back what "show" prints, and
/// each scene test starts by loading its scene afresh through play.scene.
/// </summary>
public class ingameTests
{

	[Fact]
	public void duelCountdownShotSelfhitAdAndConcede()
	{
		play.scene("ingameClickdummy");
		ingameDummy duel = play.find<ingameDummy>("ingame");
		Animator timer = play.find<Animator>("countdownTimer");
		// After 21 seconds the countdown animator has reached "hurry" but not yet "last", and the
		// distance meter already shows a kilometre text.
		play.type("wait 21");
		Assert.True(timer.GetBool("hurry"));
		Assert.False(timer.GetBool("last"));
		Assert.EndsWith(" km", play.find<TextMesh>("distanceMeter").text);

		Assert.Contains("damageCounter(Clone)=-10", play.type("ingame shoot", "wait 2.4", "show"));
		impactDecal decal = play.find<impactDecal>("impactDecal(Clone)");
		// The decal hangs under the globe's turnY transform, so it turns along with the globe.
		Assert.Equal(duel.globe.turnY, decal.transform.parent);
		Assert.Equal("-10", play.find<damageNumber>("damageNumber(Clone)").text.text);

		// the ammunition menu: an owned repair kit is chosen, then fired; Escape closes the menu
		dummyValues.setValue(categoryNames.itemAmmo, (int)ammoStats.ammoIDs.REPAIR, dummyValues.itemData.amount, 1);
		Assert.Contains("txt_title=Repair kit", play.type("press btn_ammo", "press amount3", "show"));
		play.type("press btn_use");
		Assert.Equal((int)ammoStats.ammoIDs.REPAIR, duel.ammoButton.itemID);
		Assert.DoesNotContain("[scr_ingame_munition]", play.type("press btn_ammo", "wait 0.5", "key Escape", "show"));
		// The repair shot reads +30 and sets Healed on the selfhit animator instead of leaving a
		// floating damageNumber like the -10 hit did.
		Assert.Contains("=+30", play.type("wait 1.2", "ingame shoot", "wait 2.2", "show"));
		Assert.True(play.find<Animator>("selfhit").GetBool("Healed"));
		Assert.Empty(Object.FindObjectsOfType<damageNumber>());

		// With no video to play, a notification answers instead.
		Assert.Contains("[notification] txt_notification=No video available right now", play.type("ingame playVideo", "show"));
		// Escape on the plain game screen asks to concede; button 0 of that question ends the
		// match, and three seconds later the hub is the active scene.
		Assert.Contains("[question_concede] txt_title=Concede?", play.type("wait 2", "key Escape", "show"));
		play.type("question_concede buttonClick 0", "wait 3");
		Assert.True(duel.matchOver);
		Assert.Equal("hub", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void resultScreenQuestRewardsAndScrolls()
	{
		play.scene("ingameClickdummy");
		// XP is read first so the reward can be checked as a difference: with 120 shown, currentXP
		// grows by exactly 120, and the level text follows getLevel of the new sum.
		int xp = dummyValues.playerStats.currentXP;
		Assert.Contains("[scr_results] headline=Results value=120", play.type("ingame showResults 120", "show"));
		// The result animation's events are called by hand in order: the top bar opens first, then
		// the experience effect books the XP.
		play.type("scr_results aeOpenTopBar", "wait 0.6");
		playerStats bar = play.find<playerStats>("topbar");
		Assert.True(bar.isOpen);
		play.type("scr_results aeTriggerRewardFX experience", "wait 1.7");
		Assert.Equal(xp + 120, dummyValues.playerStats.currentXP);
		Assert.Equal(dummyValues.getLevel(xp + 120).ToString(), play.find<Text>("txt_level").text);
		play.type("wait 1.5");
		Assert.Equal("hub", SceneManager.GetActiveScene().name);

		play.scene("ingameClickdummy");
		play.type("quest claimReward", "wait 1");
		// Chest sequence: the icon sits at animationState 2, the poof opens a level-1 chest in
		// state 1, the first click shows the amounts and fast-forwards, and the second click
		// returns the chest to 0 while the icon moves on to 3.
		Animator icon = play.find<rewardScreen>("scr_rewards").icon.GetComponent<Animator>(), chest = play.find<Animator>("chest");
		Assert.Equal(2, icon.GetInteger("animationState"));
		play.type("scr_rewards animationFinisherPoof");
		Assert.True(chest.GetBool("Level1"));
		Assert.Equal(1, chest.GetInteger("chestState"));
		string shown = play.type("click", "show");
		Assert.Contains("amount=50", shown);
		Assert.Contains("amount=5", shown);
		Assert.True(chest.GetBool("FastForward"));
		play.type("click", "wait 1.5");
		Assert.Equal(0, chest.GetInteger("chestState"));
		Assert.Equal(3, icon.GetInteger("animationState"));
		Assert.DoesNotContain("[scr_rewards]", play.type("scr_rewards finishReward", "show"));

		Assert.Contains("[scr_scroll] title=Rewards", play.type("canvas openMenu1 scr_scroll", "wait 0.6", "show"));
		Assert.True(play.find<Animator>("scr_scroll").GetBool("triggerOpen"));
		Assert.DoesNotContain("[scr_scroll]", play.type("wait 1.5", "press scr_scroll", "show"));
		rewardScroll medal = play.find<rewardScroll>("scr_medal");
		// OnPointerClick is called directly with a null event; the first click reveals the medal,
		// which after 5.2 seconds shows miscAchievementsMedals_3, and the second click closes the
		// scroll.
		play.type("scr_medal open 2");
		medal.OnPointerClick(null);
		play.type("wait 5.2");
		Assert.Equal("miscAchievementsMedals_3", medal.imgRewardIcon.sprite.name);
		medal.OnPointerClick(null);
		Assert.DoesNotContain("[scr_medal]", play.type("show"));
	}

	[Fact]
	public void globeDragTargetAndFire()
	{
		play.scene("globeClickdummy");
		globeClickdummy g = play.find<globeClickdummy>("globe");
		Quaternion before = g.turnY.rotation;
		// Dragging from the screen centre 960,540 to 700,540 must turn turnY away from the
		// rotation saved before.
		play.type("mouse 960 540", "drag 700 540", "wait 0.5");
		Assert.NotEqual(before, g.turnY.rotation);

		// Saved before the target is set, so a changed rotation of the pin's parent shows that the
		// pin moved.
		Vector3 pin = g.pinTo.transform.parent.localEulerAngles;
		play.type("gui Ziel setzen");
		Assert.NotEqual(pin, g.pinTo.transform.parent.localEulerAngles);
		Assert.True(g.pinTo.anim.isPlaying);
		play.type("gui Feuer", "gui Feuer");
		Assert.True(g.catapult.isPlaying);
		Assert.NotNull(host.find("projectile(Clone)"));
		// After 4.5 seconds the impact decal animates; only active projectiles are checked, so a
		// projectile kept but deactivated still passes.
		play.type("wait 4.5");
		Assert.True(play.find<impactDecal>("impactDecal(Clone)").anim.isPlaying);
		Assert.DoesNotContain(Object.FindObjectsOfType<projectile>(), p => p.gameObject.activeInHierarchy);
	}

	[Fact]
	public void effectsRunThroughFrames()
	{
		play.scene("ingameClickdummy");
		Camera cam = Camera.main;
		string shots = Path.Combine(Application.dataPath, "../screenshots");
		// Files are counted before the key press so exactly one new screenshot can be proven; the
		// test then deletes that file, and deletes the folder too when it held no files before.
		int files = Directory.Exists(shots) ? Directory.GetFiles(shots).Length : 0;
		play.type("key SysReq", "wait 0.5");
		// Only names three characters long count as screenshots; sorted by name, the last is the
		// one deleted.
		string[] taken = Directory.GetFiles(shots).Where(f => Path.GetFileNameWithoutExtension(f).Length == 3).OrderBy(f => f).ToArray();
		Assert.Equal(files + 1, Directory.GetFiles(shots).Length);
		File.Delete(taken.Last());
		if (files == 0) Directory.Delete(shots);
		Assert.Contains("30.00", GUI.labels);

		screenshake.doScreenshake(0.5f, 0.3f);
		play.type("wait 0.1");
		// After 0.1 seconds the camera is off its rest position (0,0,-8); once both shakes have
		// run out it is back exactly at rest, so overlapping shakes leave no offset.
		Assert.NotEqual(new Vector3(0, 0, -8), cam.transform.localPosition);
		screenshake.doScreenshake(0.5f, 0.2f);
		play.type("wait 0.3");
		Assert.Equal(new Vector3(0, 0, -8), cam.transform.localPosition);
		slowmo.slow(0.5f, 0.5f, 0.2f);
		play.type("wait 0.3");
		// After 0.3 seconds time runs at half speed, and 0.6 seconds later it is back to 1.
		Assert.Equal(0.5f, Time.timeScale);
		play.type("wait 0.6");
		Assert.Equal(1f, Time.timeScale);

		countDown clock = play.find<countDown>("clock");
		Assert.Equal(0.8f, clock.digitSprites[1].uvRect.y, 2);
		Assert.Equal(0.7f, clock.digitSprites[2].uvRect.y, 1);
		roundButton btn = play.find<roundButton>("btn_shoot");
		Assert.Equal(btn.sprReleased[0], btn.imgReleased.sprite);
		Assert.Equal("miscIcons_3", btn.imgIcon.sprite.name);
		Assert.False(btn.imgShadow.enabled);
		Assert.Equal(dummyValues.getPlayerLevel().ToString(), play.find<Text>("txt_level").text);
		// UnscaledTime makes the cover animation ignore Time.timeScale, so a slowdown does not
		// slow it.
		Assert.Equal(AnimatorUpdateMode.UnscaledTime, play.find<Animator>("cover").updateMode);
		Assert.True(host.find("clouds").GetComponent<Renderer>().material.GetFloat("_TimeStep") > 1);
		play.find<spriteMaterialAnimation>("glow").progress1 = 0.7f;
		play.type("wait 0.1");
		// _Progress1 is read only after a 0.1-second wait, giving the component frames to pass the
		// value on to the material.
		Assert.Equal(0.7f, play.find<Image>("glow").material.GetFloat("_Progress1"));
		// Resources.FindObjectsOfTypeAll also returns inactive objects, so the arrow is found even
		// while it is hidden.
		tutorialArrow arrow = Resources.FindObjectsOfTypeAll<tutorialArrow>()[0];
		// bottom turns the arrow 180 degrees about z; right and left place it beside the button at
		// the same height, on that side.
		arrow.startBouncing(host.find("btn_shoot"), tutorialArrow.arrowPosition.bottom, Vector2.zero);
		Assert.True(arrow.gameObject.activeInHierarchy);
		Assert.Equal(180, arrow.transform.localEulerAngles.z, 1);
		Vector3 target = host.find("btn_shoot").transform.position;
		arrow.startBouncing(host.find("btn_shoot"), tutorialArrow.arrowPosition.right, Vector2.zero);
		Assert.True(arrow.transform.position.x > target.x && arrow.transform.position.y == target.y);
		arrow.startBouncing(host.find("btn_shoot"), tutorialArrow.arrowPosition.left, Vector2.zero);
		Assert.True(arrow.transform.position.x < target.x && arrow.transform.position.y == target.y);

		play.type("ingame shoot");
		Assert.Equal("Effects", host.find("projectile(Clone)").GetComponentInChildren<Renderer>().sortingLayerName);
		play.type("wait 2");
		ParticleSystem sparks = host.find("sparks").GetComponent<ParticleSystem>();
		Assert.True(sparks.emission.enabled);
		Transform number = host.find("damageNumber(Clone)").transform.GetChild(0);
		// A dot product of 1 between the number's forward and the direction to the camera means
		// the number faces the camera.
		Assert.Equal(1, Vector3.Dot(number.forward, (cam.transform.position - number.position).normalized), 3);
		play.type("wait 1");
		Assert.Equal(Vector3.one, sparks.transform.localScale);
		Assert.Equal(1, host.find("decal").GetComponent<Renderer>().material.GetFloat("_Fade"));
		play.type("wait 1");
		// Two seconds after the sparks start, no destroyAfter component remains, so the shot's
		// temporary objects have been removed.
		Assert.Empty(Object.FindObjectsOfType<destroyAfter>());

		play.type("ingame showResults 0", "wait 1");
		spriteParticle[] ps = host.find("sparkle").GetComponentsInChildren<spriteParticle>();
		// None of the sparkle particles stands still, and at least one has faded and moved from
		// its start.
		Assert.DoesNotContain(ps, p => p.velocity == Vector3.zero);
		Assert.Contains(ps, p => p.sprite.color.a < 1 && p.transform.position != p.startPos);
		resultScreenTr rs = play.find<resultScreenTr>("scr_results");
		rs.GetComponent<animationClickTrigger>().alowClick();
		play.type("click");
		Assert.True(rs.anim.GetBool("next"));
		// a scene loaded during a slowdown runs at full speed
		slowmo.slow(0.5f, 5f, 0);
		play.scene("ingameClickdummy");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void bezierPointsAndLength()
	{
		// Both control points lie on the segment from 0 to 3, so the curve is that segment: at t =
		// 0.5 the weights 1/8, 3/8, 3/8, 1/8 give 0.375·1 + 0.375·2 + 0.125·3 = 1.5, and its
		// length is 3.
		bezier line = new bezier(Vector3.zero, new Vector3(3, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0));
		Assert.Equal(Vector3.zero, line.getBezierPoint(0));
		Assert.Equal(new Vector3(3, 0, 0), line.getBezierPoint(1));
		Assert.Equal(new Vector3(1.5f, 0, 0), line.getBezierPoint(0.5f));
		line.calculateLength();
		Assert.Equal(3, line.length, 3);
		bezier arc = new bezier(Vector3.zero, new Vector3(2, 0, 0), new Vector3(0, 2, 0), new Vector3(2, 2, 0));
		// Same weights: x = 0.375·2 + 0.125·2 = 1 and y = 0.375·2 + 0.375·2 = 1.5; the static
		// overload takes start, end and both tangents in that order.
		Assert.Equal(new Vector3(1, 1.5f, 0), arc.getBezierPoint(0.5f));
		Assert.Equal(arc.getBezierPoint(0.3f), bezier.getBezierPoint(0.3f, arc.start, arc.end, arc.startTangent, arc.endTangent));
		arc.calculateLength();
		// The length must be near 4, between the chord of 2 and the control polygon of 2+2+2 = 6.
		Assert.InRange(arc.length, 3.95f, 4.05f);
	}

	[Fact]
	public void distanceMeterAndDamageCounting()
	{
		play.scene("ingameClickdummy");
		distanceMeter meter = play.find<distanceMeter>("distanceMeter");
		// The three pairs lie on one line, 342.5 km per unit of camera z, e.g. from z -4 to -8 the
		// text goes from 260 to 1630; each 0.1-second wait lets the meter update.
		foreach (var (z, km) in new[] { (-12f, 3000), (-4f, 260), (-8f, 1630) })
		{
			Camera.main.transform.position = new Vector3(0, 0, z);
			play.type("wait 0.1");
			Assert.Equal(dummyValues.getStringValue(km) + " km", meter.txt_distance.text);
		}
		damageCounter counter = Object.Instantiate(play.find<ingameDummy>("ingame").damageCounterPrefab);
		// A counter cloned from the game's prefab: with the flag set, -25 reads "+25" with full
		// green.
		counter.setDamage(-25, true);
		Assert.Equal("+25", counter.text.text);
		Assert.Equal(1, counter.text.color.g, 2);
	}
}
