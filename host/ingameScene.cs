// Scene 1 "ingameClickdummy": the duel's HUD, the concede question and the notifications, the globe with the shots, the result and reward screens.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class host
{
	/// <summary>
	/// Builds the "ingameClickdummy" scene that host.start registers. The globe, the shot prefabs,
	/// the HUD, the messages and the reward screens are made first and then wired into the
	/// ingameDummy added at the end.
	/// </summary>
	static void ingameScene()
	{
		// camera with the effects the scene keeps on it
		Camera cam = add<Camera>("Main Camera");
		// The camera keeps its default rotation, so it looks along +Z.
		cam.transform.position = new Vector3(0, 0, -8);
		add<fps>("fps");
		add<screenshots>("screenshots");
		Transform prefabs = obj("prefabs").transform;
		// As in the garden, parenting to this inactive holder keeps the prefabs out of reach of
		// host.press.
		prefabs.gameObject.SetActive(false);

		// globe: turnX > turnY > the shots
		hubGlobe globe = add<hubGlobe>("globe");
		// turnY is a child of turnX, so a turn of turnX carries turnY and everything under it.
		globe.turnX = obj("turnX", globe.transform).transform;
		globe.turnY = obj("turnY", globe.turnX).transform;
		globe.globe = obj("sphere", globe.turnY).AddComponent<MeshRenderer>();
		shaderTimestep clouds = obj("clouds", globe.turnY).AddComponent<shaderTimestep>();
		clouds.gameObject.AddComponent<MeshRenderer>();
		// The trail sits under turnY, so it turns together with the sphere and the clouds.
		fakeParticles trail = add<fakeParticles>("trail", globe.turnY);
		trail.piecePrefab = obj("trailPiece", prefabs);
		// The meter is a child of the camera and moves with it.
		distanceMeter meter = add<distanceMeter>("distanceMeter", cam.transform);
		meter.txt_distance = meter.gameObject.AddComponent<TextMesh>();

		// prefabs of a shot
		projectile shot = add<projectile>("projectile", prefabs);
		shot.trail = add<ParticleSystem>("trail", shot.transform);
		// The MeshRenderer is added to the trail's own object, and setSortingLayer there is given
		// the "Effects" layer.
		shot.trail.gameObject.AddComponent<MeshRenderer>().gameObject.AddComponent<setSortingLayer>().sortingLayer = "Effects";
		shot.ammoModel = obj("pumpkin", shot.transform).transform;
		GameObject impact = obj("impact", prefabs);
		// The impact's timeout of 1.9 is longer than the 0.2 and 0.5 of the sequence below put
		// together, which is 0.7.
		impact.AddComponent<destroyAfter>().timeout = 1.9f;
		particleRandomizer sparks = impact.AddComponent<particleRandomizer>();
		sparks.systems = new[] { add<ParticleSystem>("sparks", impact.transform) };
		// startOnEnable starts the sequence whenever an instance is enabled. First the sparks
		// play, and 0.2 later the same system scales up from zero over 0.5.
		animationSequence burst = impact.AddComponent<animationSequence>();
		burst.startOnEnable = true;
		burst.steps = new[] {
			new animationSequence.animationStep { type = animationSequence.animationStep.animationType.particles, particleTarget = sparks.systems[0], playNextIn = 0.2f },
			new animationSequence.animationStep { type = animationSequence.animationStep.animationType.transform, transformTarget = sparks.systems[0].transform, transformScaleFrom = Vector3.zero, transformDuration = 0.5f } };
		impactDecal decal = add<impactDecal>("impactDecal", prefabs);
		decal.impact = obj("decal", decal.transform).transform;
		decal.anim = decal.gameObject.AddComponent<Animation>();
		// The decal's renderer gets one float curve, which drives the shader's _Fade value.
		decal.impact.gameObject.AddComponent<MeshRenderer>().gameObject.AddComponent<materialFloatAnimator>().floatCurves = new[] { new materialFloatAnimator.shaderParam { shaderVariable = "_Fade" } };
		damageNumber number = add<damageNumber>("damageNumber", prefabs);
		number.text = add<TextMesh>("text", number.transform);
		number.text.gameObject.AddComponent<lookAt>().target = cam.transform;

		// UI: menus, cover, top bar, HUD
		Transform canvas = ui("canvas", null).transform;
		canvas.gameObject.AddComponent<Canvas>();
		// Unlike the garden, the menuManager sits on the canvas object itself. The top bar below
		// is a direct child of the canvas, so host.show lists it on its own line while it is open.
		menuManager mm = canvas.gameObject.AddComponent<menuManager>();
		mm.coverScreen = ui<Animator>("cover", canvas);
		mm.coverScreen.gameObject.AddComponent<CanvasGroup>();
		mm.coverScreen.gameObject.AddComponent<animatorUnscaledTime>();
		mm.topBar = topBar(canvas);

		menu hud = newMenu("scr_ingame", canvas);
		hud.disableOnStart = false;
		// The HUD is the only start menu.
		mm.startMenu = new[] { hud };
		// the ammunition menu (layer 1) that the ammo button opens; its choice is the ammo `shoot` fires
		itemAmount ammoButton = ammoPanel("scr_ingame_munition", canvas, itemPool(canvas), hud.transform, mm).connectedButton;
		// The lambdas below capture this variable and not its current null value, so they call the
		// ingameDummy assigned at the end of the method.
		ingameDummy duel = null;	// added last, as the scene holds it; the buttons call it
		roundButton fire = button("btn_shoot", hud.transform, null, () => duel.shoot()).gameObject.AddComponent<roundButton>();
		fire.imgReleased = ui<Image>("released", fire.transform);
		fire.imgPressed = ui<Image>("pressed", fire.transform);
		fire.imgIcon = ui<Image>("icon", fire.transform);
		fire.imgShadow = ui<Image>("shadow", fire.transform);
		// Both sprite fields share one array holding the first three miscButtons sprites, so the
		// pressed and released looks use the same sprites.
		fire.sprReleased = fire.sprPressed = new[] { spriteManager.returnSprite(spriteTypes.miscButtons, 0), spriteManager.returnSprite(spriteTypes.miscButtons, 1), spriteManager.returnSprite(spriteTypes.miscButtons, 2) };
		countDown clock = ui<countDown>("clock", hud.transform);
		// An empty list of message targets, and four digit images, digit0 to digit3.
		clock.messageTargets = new MonoBehaviour[0];
		clock.digitSprites = new RawImage[4];
		for (int i = 0; i < 4; i++) clock.digitSprites[i] = ui<RawImage>("digit" + i, clock.transform);
		animationCountdownTimer timer = ui<Animator>("countdownTimer", hud.transform).gameObject.AddComponent<animationCountdownTimer>();
		// Two animator parameters tied to times: hurry at 10 and last at 3.
		timer.parameter = new[] { new animationCountdownTimer.aniParameter { name = "hurry", time = 10 }, new animationCountdownTimer.aniParameter { name = "last", time = 3 } };
		selfhitNotification selfhit = ui<selfhitNotification>("selfhit", hud.transform);
		selfhit.animator = selfhit.gameObject.AddComponent<Animator>();
		// The arrow is made under an "arrows" holder and starts inactive.
		ui<tutorialArrow>("arrow", ui("arrows", hud.transform).transform).gameObject.SetActive(false);
		// The damage counter is a UI object kept under the inactive prefabs holder; it is handed
		// to the duel as damageCounterPrefab.
		damageCounter counter = ui<damageCounter>("damageCounter", prefabs);
		counter.text = counter.gameObject.AddComponent<Text>();
		spriteMaterialAnimation glow = ui<Image>("glow", hud.transform).gameObject.AddComponent<spriteMaterialAnimation>();
		glow.tintColor = new Color(1, 1, 1, 1);

		// concede question (message 3) and the ad notifications
		messageScreens(mm, canvas, 4);
		// Slot 3 holds the concede question, with yes and no buttons, on the uImessage layer of
		// menuOrder.
		mm.message[3] = entry("question_concede", message.buttonType.yesNo, (int)menuOrder.uImessage);
		// Two notifications on layer 3 that each close after 1.5. The notificationAdFailed value
		// of 1 set below matches the index of noVideo here.
		mm.notification = new[] { new menuManager.notifications { name = "videoWatched", notificationLayer = 3, closeAfter = 1.5f }, new menuManager.notifications { name = "noVideo", notificationLayer = 3, closeAfter = 1.5f } };

		// result screen
		menu results = newMenu("scr_results", canvas, "head_results");
		resultScreenTr rs = results.gameObject.AddComponent<resultScreenTr>();
		rs.mManager = mm;
		rs.statsBar = mm.topBar;
		rs.anim = results.GetComponent<Animator>();
		// A click on the result screen fires the "next" trigger on its own animator.
		animationClickTrigger clicks = results.gameObject.AddComponent<animationClickTrigger>();
		clicks.animators = new[] { rs.anim };
		clicks.parameter = new[] { new animationClickTrigger.aniParameter { name = "next", type = animationClickTrigger.types.Trigger } };
		rs.panel = ui<rewardPanel>("panel", results.transform);
		rs.panel.image = ui<Image>("icon", rs.panel.transform);
		rs.panel.textInfo = text("value", rs.panel.transform);
		rs.effect = ui<rewardEffect>("effect", results.transform);
		rs.effect.resultScreen = rs;
		// The reward effect's target is the level display of the top bar.
		rs.effect.target = mm.topBar.level.transform;
		GameObject sparkles = ui("sparkles", results.transform);
		spriteParticleSystem sparkle = ui<spriteParticleSystem>("sparkle", sparkles.transform);
		// The sparkle draws on the scene canvas with the first miscIcons sprite. The randomizer on
		// its holder has it as its single system, with randomOn 1.
		sparkle.canvas = canvas.GetComponent<Canvas>();
		sparkle.sprite = spriteManager.returnSprite(spriteTypes.miscIcons, 0);
		sparkle.gameObject.AddComponent<spriteParticleModule>();
		spriteParticleRandomizer flicker = sparkles.AddComponent<spriteParticleRandomizer>();
		flicker.systems = new[] { sparkle };
		flicker.randomOn = 1;
		button("btn_video", results.transform, null, () => duel.playVideo());

		// quest reward screen with its pool of reward items and the chest
		menu rewards = newMenu("scr_rewards", canvas, "head_rewards");
		rewardScreen rws = rewards.gameObject.AddComponent<rewardScreen>();
		rws.icon = ui("icon", rewards.transform);
		rws.icon.AddComponent<Animator>();
		rws.icon.AddComponent<animatorParameter>();
		rws.icon.AddComponent<flyFromUItoUI>();
		rws.animChest = ui<Animator>("chest", rewards.transform);
		rws.objManager = add<objectManager>("rewardItems", canvas);
		// Seven prefab slots indexed by objectNames; only rewardItems is filled.
		rws.objManager.prefabs = new GameObject[7];
		rewardItem item = ui<rewardItem>("rewardItem", prefabs);
		item.itemIcon = ui<Image>("icon", item.transform);
		item.itemBackground = ui<Image>("background", item.transform);
		item.itemAmount = text("amount", item.transform);
		item.animItem = item.gameObject.AddComponent<Animator>();
		rws.objManager.prefabs[(int)objectManager.objectNames.rewardItems] = item.gameObject;
		questManager quests = add<questManager>("quests", canvas);
		quests.mManager = mm;
		questPanel quest = add<questPanel>("quest", quests.transform);
		quest.screen = rws;
		quest.qManager = quests;
		// A weekly quest whose reward list holds four values, set as they stand: 50, 5, the
		// itemAmount category number of itemAmmo, and 1.
		quest.questType = (int)questTypes.weekly;
		quest.rewards = new List<int> { 50, 5, (int)categoryNames.itemAmmo, 1 };

		// level-up scroll and medal scroll
		scroll sc = newMenu("scr_scroll", canvas).gameObject.AddComponent<scroll>();
		sc.mManager = mm;
		sc.txtTitle = text("title", sc.transform);
		sc.txtNotification = text("text", sc.transform);
		sc.imgIcon = ui<Image>("icon", sc.transform);
		sc.animScroll = sc.GetComponent<Animator>();
		sc.autoOpenScroll = true;
		sc.scrollSprite = scroll.scrollSprites.level10;
		sc.title = "head_rewards";
		onPointerClick(sc.gameObject, sc.clickOnScroll);
		rewardScroll medal = newMenu("scr_medal", canvas).gameObject.AddComponent<rewardScroll>();
		medal.manager = mm;
		medal.txtTitle = text("title", medal.transform);
		medal.txtNotification = text("text", medal.transform);
		medal.imgRewardIcon = ui<Image>("medal", medal.transform);
		medal.animScroll = medal.GetComponent<Animator>();

		// the duel
		duel = add<ingameDummy>("ingame");
		duel.mManager = mm;
		// The tutorial manager lives on the duel's object and shares the scene's menuManager.
		duel.tutManager = duel.gameObject.AddComponent<tutorialManager>();
		duel.tutManager.mManager = mm;
		duel.globe = globe;
		duel.ammoButton = ammoButton;
		duel.results = rs;
		// Both positions are latitude then longitude, as GPSObject reads them; by
		// GPSObject.distance they lie about 504 km apart.
		duel.gpsPlayer = new Vector2(48.137f, 11.584f);
		duel.gpsEnemy = new Vector2(52.52f, 13.405f);
		duel.projectilePrefab = shot.gameObject;
		duel.impactPrefab = impact;
		duel.impactDecalPrefab = decal.gameObject;
		duel.damageNumberPrefab = number;
		duel.damageCounterPrefab = counter;
		duel.hud = hud.transform;
		duel.trail = trail;
		duel.ammo = new ammoStats.ammoStat[6];
		// Six entries, with ranges of 500, 750, 1000, 1250, 1500 and 1750 (500 + 250 * i) and a
		// reveal range of 1000 each.
		for (int i = 0; i < 6; i++) duel.ammo[i] = new ammoStats.ammoStat { range = 500 + 250 * i, revealRange = 1000 };
		duel.notificationAdFailed = 1;
		// The chained assignment runs right to left and gives the countdown timer, the self-hit
		// notice and the distance meter the same duel.
		timer.m_ingame = selfhit.dummy = meter.m_ingameDummy = duel;
	}
}
