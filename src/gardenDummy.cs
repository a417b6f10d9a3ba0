/*
 * Runs the garden screen: three rows of pots, where each pot can hold a plant that grows through
 * levels 0 to 2, can be harvested at level 3 and uses the rotten prefabs at level 4. Start, and
 * every resume from pause, loads the server's garden into plantedPlants and rebuilds the plant
 * objects. Player taps enter through clickPot, which picks an action from whichever toggle button
 * is on and sends a request. Each request's callback then updates the grid, the local inventory
 * counts and the effects. Between syncs, Update advances levels locally and highlights the pots
 * the current tool can act on, while a separate poll shows incoming challenge and friend invites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Pots are addressed locally by row (0 to 2) and column, and on the server by a flat id. Requests
/// build that id as row * potsRow1.Length + column, while every callback splits the returned id
/// with a fixed width of 7.
/// </summary>
public class gardenDummy : MonoBehaviour {
	[Header("Pots")]
	public gardenPot[] potsRow1;
	public gardenPot[] potsRow2;
	public gardenPot[] potsRow3;
	/// <summary>
	/// Grid of live plant components indexed [row][column], where null means the pot is empty. The
	/// inner arrays are allocated in Start, so nothing may read this before Start has run.
	/// </summary>
	[NonSerialized] public gardenPlant[][] plantedPlants = new gardenPlant[3][];

	[Header("References")]
	public GameObject[] plantStates;
	public toggleButton harvestBtn;
	public toggleButton waterBtn;
	public toggleButton seedBtn;
	public toggleButton soilBtn;
	/// <summary>
	/// Its itemID selects the harvest tool's mode: 1 harvests ripe plants and any other value weeds
	/// growing ones. changeHarvestButtonIcon flips it between 1 and 2.
	/// </summary>
	public items harvestBtnState;
	public itemAmount waterBtnState;
	public itemAmount seedBtnState;
	public itemAmount soilBtnState;
	public spriteParticleSystem harvestBtnEffect;
	public menuManager mManager;
	public menu potInfo;
	public fuel fuelTank;
	public RectTransform basketButton;
	public harvesterManager harvester;
	public playerStats statsBar;
	public shopMain shop;
	public messageChallenge msg_incoming_challenge;

	[Header("Prefabs")]
	public GameObject erdsackPrefab;
	public GameObject gieskannePrefab;
	public GameObject sichelPrefab;
	public GameObject duengerPrefab;
	public GameObject unkrautstecherPrefab;
	public GameObject seedsPrefab;
	public GameObject harvestEffectGoodPrefab;
	public GameObject harvestEffectRottenPrefab;
	public GameObject harvestRottenJuicePrefab;
	public GameObject growEffectPrefab;
	public GameObject growEffectRottenPrefab;
	public GameObject rottenEffectPrefab;
	public GameObject wateringEffectPrefab;
	public GameObject collectTrail;
	public GameObject[] dungEffects;

	/// <summary>
	/// Pot chosen in clickPot while the buy dialog is open, read again by buyPot and
	/// buyPotCallback. It is cleared on cancel or on a failed purchase.
	/// </summary>
	gardenPot potToBuy;
	/// <summary>
	/// Index into mManager.message of the dialog opened last. notEnoughMoneyCallback reads its tab
	/// and shop settings back from here.
	/// </summary>
	int messageID;
	/// <summary>
	/// Seconds a plant stays ripe: upgradePlant stores this negated in upgradeTime and restTimeFull
	/// when a plant reaches level 3.
	/// </summary>
	int rotTime = 172800; // 2 Tage (==172800Sekunden)
	/// <summary>
	/// Countdown that throttles watering taps. Update subtracts frame time, clickPot only waters
	/// when it has reached zero and then resets it to 0.35 s, so repeated taps are at least 0.35 s
	/// apart.
	/// </summary>
	float waterDelay = 0.35f;

	/// <summary>
	/// Set in Start so other objects can reach the active garden. It holds whichever garden started
	/// last.
	/// </summary>
	public static gardenDummy instance;
	/// <summary>
	/// Invite currently being shown or answered. challengeID 0 means none, which the poll callback
	/// uses to open the invite dialog only once per new challenge.
	/// </summary>
	public hubDummy.challenge activeChallenge = new hubDummy.challenge();

	// Use this for initialization
	void Start () {
		// Start wires up shared references, builds the grid and then requests the garden.
		// Callbacks index plantedPlants, so the grid must exist before any response can arrive.
		instance = this;

		harvester.gardenParent = this;

		//position the garden a bit lower on ultra wide-screen displays
		float pos_adjust_factor = Mathf.Clamp01((Camera.main.aspect-1f)/0.5f);
		transform.position = new Vector3(transform.position.x, 4.2f-1.14f*pos_adjust_factor, -9.5f+1.16f*pos_adjust_factor);

		// Every row gets potsRow1.Length slots, matching the column count used when the flat pot
		// ids are built.
		for(int i = 0; i < plantedPlants.Length; ++i)
		{
			plantedPlants[i] = new gardenPlant[potsRow1.Length];
		}

		for(int i = 0; i < potsRow1.Length; ++i)
		{
			// Each pot learns its own row, column and this garden so it can report taps back
			// through clickPot.
			potsRow1[i].init(0, i, this);
			potsRow2[i].init(1, i, this);
			potsRow3[i].init(2, i, this);
		}

		APIWrapper.get("garden", getGardenCallback);

		statsBar.refreshPlayerStats ();

		// Invites are polled only for a logged-in player with a non-zero id; OnDestroy stops this
		// poll.
		if (dummyValues.playerStats != null && dummyValues.playerStats.id != 0)
			APIWrapper.poll ("challenges", 1f, true, pollChallengesCallback);

		soundManager.fadeIn ("sfx_ambience_ammofarm", 1f);
	}
	
	// Update is called once per frame
	void Update () {

		// Timer for watering
		waterDelay -= Time.deltaTime;

		// update Plant states (grow)
		for(int i = 0; i < plantedPlants.Length; ++i)
		{
			for(int j = 0; j < plantedPlants[i].Length; ++j)
			{
				// Level 4 is final, so rotten plants are skipped here and only change through a
				// server response.
				if(plantedPlants[i][j] != null && plantedPlants[i][j].level < 4)
				{
					// Growing plants advance when their stage countdown restTime has reached zero.
					// A ripe plant holds a negative restTimeFull (see upgradePlant) and advances
					// to level 4 once that value is no longer negative.
					if(plantedPlants[i][j].level < 3 && plantedPlants[i][j].restTime <= 0f || 
						plantedPlants[i][j].level == 3 && plantedPlants[i][j].restTimeFull >= 0f)
					{
						upgradePlant(i, j);
					}
				}
			}
			// This check runs inside the row loop, so the harvest button's particle emission is
			// switched off on every frame it is found on.
			if(harvestBtnEffect.emissionEnabled)
				harvestBtnEffect.emissionEnabled = false;
		}

		// highlights
		for(int i = 0; i < potsRow1.Length; ++i)
		{
			// Only the first toggle that is on in this order counts: harvest, water, seed, soil.
			// When none is on, every highlight is cleared, and pots being harvested are never
			// highlighted.
			if(harvestBtn.isOn)
			{
				if(harvestBtnState.itemID == 1)
				{//harvest complete plant
					potsRow1[i].setHighlight(plantedPlants[0][i] != null && plantedPlants[0][i].level >= 3 && !potsRow1[i].gettingHarvested);
					potsRow2[i].setHighlight(plantedPlants[1][i] != null && plantedPlants[1][i].level >= 3 && !potsRow2[i].gettingHarvested);
					potsRow3[i].setHighlight(plantedPlants[2][i] != null && plantedPlants[2][i].level >= 3 && !potsRow3[i].gettingHarvested);
				}
				else
				{//weed plant
					potsRow1[i].setHighlight(plantedPlants[0][i] != null && plantedPlants[0][i].level < 3 && !potsRow1[i].gettingHarvested);
					potsRow2[i].setHighlight(plantedPlants[1][i] != null && plantedPlants[1][i].level < 3 && !potsRow2[i].gettingHarvested);
					potsRow3[i].setHighlight(plantedPlants[2][i] != null && plantedPlants[2][i].level < 3 && !potsRow3[i].gettingHarvested);
				}
			}
			else if(waterBtn.isOn)
			{
				potsRow1[i].setHighlight(plantedPlants[0][i] != null && plantedPlants[0][i].level < 3 && getWaterAmount() > 0 && !potsRow1[i].gettingHarvested);
				potsRow2[i].setHighlight(plantedPlants[1][i] != null && plantedPlants[1][i].level < 3 && getWaterAmount() > 0 && !potsRow2[i].gettingHarvested);
				potsRow3[i].setHighlight(plantedPlants[2][i] != null && plantedPlants[2][i].level < 3 && getWaterAmount() > 0 && !potsRow3[i].gettingHarvested);
			}
			else if(seedBtn.isOn)
			{
				// Seeding needs an unlocked, empty pot and at least one seed of the selected type
				// in the local inventory.
				potsRow1[i].setHighlight(!potsRow1[i].transparent && plantedPlants[0][i] == null && getSeedAmount() > 0 && !potsRow1[i].gettingHarvested);
				potsRow2[i].setHighlight(!potsRow2[i].transparent && plantedPlants[1][i] == null && getSeedAmount() > 0 && !potsRow2[i].gettingHarvested);
				potsRow3[i].setHighlight(!potsRow3[i].transparent && plantedPlants[2][i] == null && getSeedAmount() > 0 && !potsRow3[i].gettingHarvested);
			}
			else if (soilBtn.isOn)
			{
				// A pot is offered fertilizer only when the selected fertilizer id is higher than
				// the one already applied, matching the rule doFertilizeCallback enforces.
				potsRow1[i].setHighlight(!potsRow1[i].transparent && getFertilizerAmount() > 0 && potsRow1[i].fertilizeType < soilBtnState.itemID && !potsRow1[i].gettingHarvested);
				potsRow2[i].setHighlight(!potsRow2[i].transparent && getFertilizerAmount() > 0 && potsRow2[i].fertilizeType < soilBtnState.itemID && !potsRow2[i].gettingHarvested);
				potsRow3[i].setHighlight(!potsRow3[i].transparent && getFertilizerAmount() > 0 && potsRow3[i].fertilizeType < soilBtnState.itemID && !potsRow3[i].gettingHarvested);
			}else{
				potsRow1[i].setHighlight(false);
				potsRow2[i].setHighlight(false);
				potsRow3[i].setHighlight(false);
			}

		}
	}

	/// <summary>
	/// Coming back from pause reloads the whole garden, because plant timers on the server kept
	/// running while the app was paused.
	/// </summary>
	void OnApplicationPause(bool _pause)
	{
		if(! _pause)
		{
			APIWrapper.get("garden", getGardenCallback);
		}
	}

	//REQUEST CALLBACKS ########################################################

	void getGardenCallback(long _code, JSONObject _garden)
	{
		if(_code == 200 && _garden != null)
		{
			// Parse pots
			JSONArray pots = _garden.GetArray("pots");
			for(int i = 0; i < pots.Length; i++)
			{
				// State holds the plant type when it is 0 or higher; -1 marks an empty pot, as the
				// harvest and weed callbacks show.
				int state = (int)pots[i].Obj.GetNumber("state");

				// only process pots wich are unlocked
				if(state > -2)
				{
					// Flat index to grid position. Example: i = 10 gives row 1, column 3.
					int potRow = i / 7;
					int potCol = i - potRow * 7;

					if(potRow == 0)
					{
						// is pot unlocked?
						potsRow1[potCol].setTransparent(state < -1, true);
						potsRow1[potCol].lockAnimator.gameObject.SetActive(state < -1);
					}
					else if(potRow == 1)
					{
						potsRow2[potCol].setTransparent(state < -1, true);
						potsRow2[potCol].lockAnimator.gameObject.SetActive(state < -1);
					}
					else if(potRow == 2)
					{
						potsRow3[potCol].setTransparent(state < -1, true);
						potsRow3[potCol].lockAnimator.gameObject.SetActive(state < -1);
					}


					// fertilize

					gardenPot potObj = getPot(potRow, potCol);

					// A fertilizer type of -1 or lower means the pot is unfertilized;
					// calculateFullGrowTime and showPotInfo only apply or show fertilizer when the
					// type is 0 or more.
					potObj.fertilizeType = (int)pots[i].Obj.GetObject("dung").GetNumber("type");
					potObj.fertilizeTime = (float)pots[i].Obj.GetObject("dung").GetNumber("time");


					// state
					removePlant(potRow, potCol);
					if(state >= 0)
					{
						//Create a new plant
						float fullGrowTime = calculateFullGrowTime(potRow, potCol, state);
						float restTimeFull = (float)pots[i].Obj.GetNumber("time");
						int level = getPlantLevel(potRow, potCol, state, fullGrowTime, restTimeFull);

						setPlant(potRow, potCol, state, level, fullGrowTime, restTimeFull);
					}
				}
			}

			// Harvester lanes map one to one onto the three pot rows; buildHarvester runs only
			// after the lane flags and action count are set.
			harvester.laneIsOn[0] = (bool)_garden.GetObject("harvester").GetArray("rowsEnabled")[0];
			harvester.laneIsOn[1] = (bool)_garden.GetObject("harvester").GetArray("rowsEnabled")[1];
			harvester.laneIsOn[2] = (bool)_garden.GetObject("harvester").GetArray("rowsEnabled")[2];
			harvester.numActions = (int)_garden.GetObject("harvester")["actions"];
			harvester.buildHarvester();

			// Inventory is fetched only after a successful garden load; the three tool buttons are
			// refreshed so their counts match the new inventory.
			APIWrapper.get("inventory", (long codeInv, JSONObject jsonInv) => {
				if(codeInv == 200 && jsonInv != null){
					dummyValues.setInventory(jsonInv);

					waterBtnState.refresh();
					seedBtnState.refresh();
					soilBtnState.refresh();
				}
			});
		}

		else
		{
			errorMessageManager.showError(mManager, errorMessageManager.errorType.buyPot, APIWrapper.getError(_garden, _code));
		}
	}

	/// <summary>
	/// Destroys the plant object and its pot's sign and empties the slot. Empty slots are left as
	/// they are.
	/// </summary>
	void removePlant(int _row, int _pot)
	{
		if(plantedPlants[_row][_pot] != null)
		{
			if (getPot (_row, _pot).sign != null)
				Destroy (getPot (_row, _pot).sign);
			
			Destroy(plantedPlants[_row][_pot].gameObject);
			plantedPlants[_row][_pot] = null;
		}
	}

	// calculates the full growtime of a plant with applied fertilizer
	public float calculateFullGrowTime(int _row, int _pot, int _type)
	{
		float fullGrowTime = getSeedGrowtime(_type);

		gardenPot plot = getPot(_row, _pot);

		//apply dung effect
		if(plot.fertilizeType >=0)
			fullGrowTime -=  (fullGrowTime * getFertilizerEffect(plot.fertilizeType));

		return fullGrowTime;
	}

	/// <summary>
	/// The level comes from the share of fullGrowTime already elapsed, which is fullGrowTime -
	/// restTimeFull. A positive restTimeFull gives 0, 1 or 2 by thirds; a negative one gives 3 and
	/// exactly zero gives 4. Example: full 600, rest 300 means 300 elapsed; that is not below 200
	/// but is below 400, so the level is 1.
	/// </summary>
	int getPlantLevel(int _row, int _pot, int _type, float _fullGrowTime, float _restTimeFull){

		int level = 0;

		if(_restTimeFull > 0f)
		{
			// If restTimeFull exceeds fullGrowTime, for instance after the fertilizer shortened
			// the grow time, elapsed is negative and the plant stays at level 0.
			if(_fullGrowTime - _restTimeFull < _fullGrowTime * 0.33333334f)
				level = 0;
			else if(_fullGrowTime - _restTimeFull < _fullGrowTime * 0.6666667f)
				level = 1;
			else if(_fullGrowTime - _restTimeFull < _fullGrowTime)
				level = 2;
		}
		else if(_restTimeFull < 0f)
		{
			level = 3;
		}else
		{
			level = 4;
		}
		return level;
	}

	///set all privateMembers of a plant
	public void setPlant(int _row, int _pot, int _type, int _level, float _fullGrowTime, float _restTimeFull)
	{
		if(plantedPlants[_row][_pot] == null)
		{
			gardenPot plot = getPot(_row, _pot);

			if(! plot.transparent) // only plant if Pot is unlocked
			{
				GameObject plantClone = Instantiate(
					plantStates[_level], 
					plot.transform.position,
					Quaternion.Euler(0f, UnityEngine.Random.value * 360f, 0f),
					plot.transform);
				plantedPlants[_row][_pot] = plantClone.GetComponent<gardenPlant> ();

				//calculate rest time to reach next level
				plantedPlants[_row][_pot].setPlantType (_type);
				plantedPlants[_row][_pot].level = _level;
				plantedPlants[_row][_pot].restTimeFull = _restTimeFull;
				plantedPlants[_row][_pot].fullGrowTime = _fullGrowTime;

				if(_level < 3){
					// Time left until the next third boundary. Example: full 600, rest 500, level
					// 0 means the boundary is at 200 with 100 elapsed, so 100 s remain.
					plantedPlants[_row][_pot].upgradeTime = _fullGrowTime * ( (_level+1f) / 3f) - (_fullGrowTime - _restTimeFull);

					//Instantiate visible seeds
					GameObject seedClone = Instantiate(seedsPrefab, plot.transform.position, seedsPrefab.transform.rotation);
					gardenSeeds tempSeed = seedClone.GetComponent<gardenSeeds>();
					tempSeed.pot = plot;
					tempSeed.setType(_type);
					tempSeed.skipAnim ();

				}else if(_level == 3){
					// restTimeFull is negative while ripe, so this stores the positive time still
					// left on it.
					plantedPlants[_row][_pot].upgradeTime = -_restTimeFull;
				}

				plantedPlants[_row][_pot].restTime = plantedPlants[_row][_pot].upgradeTime;
			}
		}
	}

	//Fertilize
	void doFertilize(int _row, int _pot)
	{
		// Nothing is sent when the selected fertilizer count is zero or below; the local count is
		// checked again when the response arrives.
		if (getFertilizerAmount () > 0) {
			Dictionary<string,string> postDict = new Dictionary<string, string>();
			postDict.Add ("pot", (_row * potsRow1.Length + _pot).ToString ());
			postDict.Add ("dungType", soilBtnState.itemID.ToString ());
			APIWrapper.post ("garden/dung", postDict, doFertilizeCallback);
		}
	}

	/// <summary>
	/// Applies a fertilizer result only when its type is higher than the pot's current one. Grow
	/// time is then recomputed from the server's remaining time, one unit is taken from the local
	/// inventory, and the feedback is spawned.
	/// </summary>
	void doFertilizeCallback(long _code, JSONObject _plant){
		if(_code == 200 && _plant != null)
		{
			if(getFertilizerAmount() > 0)
			{
				int row = (int)_plant.GetNumber("id") / 7;
				int pot = (int)_plant.GetNumber("id") - (row * 7);

				// Only overwrite pots with better Fert ids!!
				gardenPot potObj = getPot(row, pot);
				if((int)_plant.GetObject("dung").GetNumber("type") > potObj.fertilizeType){

					//remove old fert particle effect
					if(potObj.fertilizerEffect != null)
						Destroy(potObj.fertilizerEffect);
					
					potObj.fertilizeTime = (float)_plant.GetObject("dung").GetNumber("time");
					potObj.fertilizeType = (int)_plant.GetObject("dung").GetNumber("type");
				

					if(plantedPlants[row][pot] != null)
					{
						// The level before refreshing is passed on, so refreshPlant swaps the
						// model only if the shorter grow time moves the plant across a stage.
						int oldLevel = plantedPlants[row][pot].level;

						// recalculate growTime
						int type = (int)_plant.GetNumber("state");
						float fullGrowTime = calculateFullGrowTime(row, pot, type);
						float restTimeFull = (float)_plant.GetNumber("time");
						refreshPlant(row, pot, type, fullGrowTime, restTimeFull, oldLevel);
					}

					// Local inventory is reduced by one unit of the selected fertilizer to mirror
					// the server without refetching.
					dummyValues.setValue (soilBtnState.category, soilBtnState.itemID, dummyValues.itemData.amount, -1);

					soilBtnState.refresh ();


					//Instantiate Duenger
					GameObject fert = Instantiate(duengerPrefab, 
						potObj.transform.position, 
						duengerPrefab.transform.rotation);
					fert.GetComponent<dungFeedback>().type = (int)_plant.GetObject("dung").GetNumber("type");

					soundManager.play("sfx_ammofarm_fertilizer-spray");

				}
			}
		}
		else
		{
			errorMessageManager.showError(mManager, errorMessageManager.errorType.dungPlant, _code + " " + APIWrapper.getError(_plant, _code));
		}
	}

	/// <summary>
	/// Sends the flat pot id and seed type; the plant appears only once plantPlantCallback receives
	/// the server's answer.
	/// </summary>
	void plantPlant(int _row, int _pot, int _type)
	{
		Dictionary<string,string> postDict = new Dictionary<string, string>();
		postDict.Add ("pot", (_row * potsRow1.Length + _pot).ToString ());
		postDict.Add ("plant", _type.ToString ());
		APIWrapper.post ("garden/plant", postDict, plantPlantCallback);
	}

	void plantPlantCallback(long _code, JSONObject _plant)
	{
		if(_code == 200 && _plant != null)
		{
			int row = (int)_plant.GetNumber("id") / 7;
			int pot = (int)_plant.GetNumber("id") - (row * 7);

			gardenPot plot = getPot(row, pot);

			// seed plant
			GameObject plantClone = Instantiate(plantStates[0], 
				plot.transform.position,
				Quaternion.Euler(0f, UnityEngine.Random.value * 360f, 0f),
				plot.transform);
			// New plants start at level 0 with the first stage lasting a third of the full grow
			// time. Example: full 450 gives 150 s until level 1.
			plantedPlants[row][pot] = plantClone.GetComponent<gardenPlant> ();
			plantedPlants[row][pot].setPlantType((int)_plant.GetNumber("state"));
			plantedPlants[row][pot].level = 0; // Level 0 due to no visible growth currently
			plantedPlants[row][pot].fullGrowTime = calculateFullGrowTime(row, pot, (int)_plant.GetNumber("state"));
			plantedPlants[row][pot].restTimeFull = (float)_plant.GetNumber("time");
			plantedPlants[row][pot].upgradeTime = plantedPlants[row][pot].fullGrowTime * 0.33333334f;
			plantedPlants[row][pot].restTime = plantedPlants[row][pot].upgradeTime;
			plantedPlants[row][pot].startPlant(false);

			//update local inventory view
			if (seedBtnState.itemID > 0)
			{
				dummyValues.setValue (seedBtnState.category, seedBtnState.itemID, dummyValues.itemData.amount, -1);
				seedBtnState.refresh ();
			}


			//visible Seeds are freezed on this level
			GameObject seedClone = Instantiate(seedsPrefab, 
				plot.transform.position, 
				seedsPrefab.transform.rotation);
			gardenSeeds seedObj = seedClone.GetComponent<gardenSeeds> ();
			seedObj.pot = plot;
			seedObj.plant = plantedPlants[row][pot];
			seedObj.setType((int)_plant.GetNumber("state"));

			soundManager.play("sfx_ammofarm_plant_seed", 0.0f, 0.7f);
		}
		else
		{
			errorMessageManager.showError(mManager, errorMessageManager.errorType.plantPlant, APIWrapper.getError(_plant, _code));
		}
	}
		
	// Water a Plant on Pot
	void waterPlant(int _row, int _pot)
	{
		// Only planted pots with water left send a request. clickPot additionally throttles this
		// through waterDelay.
		if(plantedPlants[_row][_pot] != null && getWaterAmount() > 0)
		{
			int tempID = _row * potsRow1.Length + _pot;
			Dictionary<string,string> postDict = new Dictionary<string, string>();
			postDict.Add ("pot", tempID.ToString ());
			postDict.Add ("waterType", waterBtnState.itemID.ToString ());
			APIWrapper.post ("garden/water", postDict, waterPlantCallback);
		}
	}

	void waterPlantCallback(long _code, JSONObject _plant)
	{
		if(_code == 200 && _plant != null)
		{
			int row = (int)_plant.GetNumber("id") / 7;
			int pot = (int)_plant.GetNumber("id") - (row * 7);

			// The local water count is checked again here, so the effects and the decrement are
			// skipped once it has run out.
			if (plantedPlants [row] [pot] != null && getWaterAmount () > 0) {

				int oldLevel = plantedPlants [row] [pot].level;

				// recalculate growTime
				int type = (int)_plant.GetNumber ("state");
				float fullGrowTime = calculateFullGrowTime (row, pot, type);
				float restTimeFull = (float)_plant.GetNumber ("time");
				refreshPlant (row, pot, type, fullGrowTime, restTimeFull, oldLevel);

				if (plantedPlants [row] [pot].level >= 3 && getPot (row, pot).sign != null)
					Destroy (getPot (row, pot).sign);

				// Watering feedback and the local decrement apply only to plants that were still
				// growing before the refresh.
				if (oldLevel < 3) {
					// Do Giessen-Feedback on sprout
					plantedPlants [row] [pot].setGiessen ();

					//update local inventory view
					dummyValues.setValue (waterBtnState.category, waterBtnState.itemID, dummyValues.itemData.amount, -1);
					waterBtnState.refresh ();


					// instantiate Gieskanne
					Instantiate (gieskannePrefab, 
						plantedPlants [row] [pot].transform.position, 
						gieskannePrefab.transform.rotation);

					Instantiate (wateringEffectPrefab, 
						plantedPlants [row] [pot].transform.position + Vector3.up * 0.15f, 
						wateringEffectPrefab.transform.rotation);

					soundManager.play ("sfx_ammofarm_watering_can");
				}
			}
		}
		else
		{
			errorMessageManager.showError(mManager, errorMessageManager.errorType.waterPlant, APIWrapper.getError(_plant, _code));
		}
	}

	//Refresh field plant, only visible state will be updated, all other values will refreshed based on incoming values
	void refreshPlant(int _row, int _pot, int _type, float _fullGrowTime, float _restTimeFull, int _actualLevel)
	{
		int level = 0;
		if(_type >= 0)
		{
			level = getPlantLevel(_row, _pot, _type, _fullGrowTime, _restTimeFull);

			//update private valuesof the pot
			plantedPlants[_row][_pot].level = level;
			plantedPlants[_row][_pot].restTimeFull = _restTimeFull;
			plantedPlants[_row][_pot].fullGrowTime = _fullGrowTime;

			//update selfgrowing state
			if(level < 3){
				plantedPlants[_row][_pot].upgradeTime = _fullGrowTime * ((level+1f) / 3f) - (_fullGrowTime - _restTimeFull);
			}else if(level == 3)
			{
				// Reaching ripeness tells the harvester to recheck this row.
				harvester.checkUpdate(_row);
				plantedPlants[_row][_pot].upgradeTime = -_restTimeFull;
			}
			plantedPlants[_row][_pot].restTime = plantedPlants[_row][_pot].upgradeTime;
		}


		// The new model copies every field from the old one before the old object is destroyed, so
		// the replacement keeps the plant's type and timers.
		if(_actualLevel != level)
		{
			//update model
			GameObject plantClone = Instantiate(
				plantStates[level], 
				plantedPlants[_row][_pot].transform.position,
				plantedPlants[_row][_pot].transform.rotation,
				plantedPlants[_row][_pot].transform.parent);
			
			gardenPlant newModel = plantClone.GetComponent<gardenPlant> ();

			newModel.setPlantType(plantedPlants[_row][_pot].type);
			newModel.level = plantedPlants[_row][_pot].level;
			newModel.type = plantedPlants[_row][_pot].type;
			newModel.restTimeFull = plantedPlants[_row][_pot].restTimeFull;
			newModel.fullGrowTime = plantedPlants[_row][_pot].fullGrowTime;
			newModel.upgradeTime = plantedPlants[_row][_pot].upgradeTime;
			newModel.restTime = plantedPlants[_row][_pot].upgradeTime;

			Destroy(plantedPlants[_row][_pot].gameObject);

			plantedPlants[_row][_pot] = newModel;

			// Set weed-sign
			if(level >= 3 && getPot(_row, _pot).sign != null)
			{
				Destroy(getPot(_row, _pot).sign);
			}
				
			GameObject growEffect;
			if(level == 4)
			{
				//play sound
				soundManager.play("sfx_ammofarm_molder");

				//play vfx
				Instantiate(rottenEffectPrefab, newModel.transform.position, rottenEffectPrefab.transform.rotation, newModel.transform);

				growEffect = Instantiate(growEffectRottenPrefab, 
					plantedPlants[_row][_pot].transform.position + Vector3.up * 0.2f, 
					growEffectRottenPrefab.transform.rotation);
			}else
			{
				//play sound
				soundManager.play("sfx_ammofarm_growth-level-up");

				//play vfx for growth
				growEffect = Instantiate(growEffectPrefab, 
					plantedPlants[_row][_pot].transform.position + Vector3.up * 0.2f, 
					growEffectPrefab.transform.rotation);

				if(level < 4)
				{
					// Grow effect scale per new level: 1 for level 1, 1.3 for level 2, and 1.9
					// otherwise, which means level 3 here.
					float scale = 1.9f;
					if(level==1)
						scale = 1f;
					if(level==2)
						scale = 1.3f;
					
					growEffect.transform.localScale = Vector3.one * scale;
				}
			}

			// An open pot info menu is repointed to the new model because the old component is
			// destroyed.
			if(potInfo.isOpen)
			{
				potInfo.GetComponent<potInfo>().plant = plantedPlants[_row][_pot];
			}
		}
	}

	// Upgrade specific Plant
	void upgradePlant(int _row, int _pot)
	{
		if(plantedPlants[_row][_pot] != null)
		{
			plantedPlants [_row] [_pot].level++;
			int level = plantedPlants [_row] [_pot].level;

			if (level <= 4) {
				GameObject plantClone = Instantiate (plantStates [level], 
					plantedPlants [_row] [_pot].transform.position, 
					plantedPlants [_row] [_pot].transform.rotation,
					plantedPlants [_row] [_pot].transform.parent);
				gardenPlant plant = plantClone.GetComponent<gardenPlant> ();

				plant.setPlantType (plantedPlants [_row] [_pot].type);

				plant.level = level;
				plant.restTimeFull = plantedPlants [_row] [_pot].restTimeFull;
				plant.fullGrowTime = plantedPlants [_row] [_pot].fullGrowTime;

				if (level < 3) {
					// Each growing stage lasts one third of fullGrowTime. Example: full 900 gives
					// 300 s per stage.
					plant.upgradeTime = plant.fullGrowTime * ((level + 1) / 3f) - plant.fullGrowTime * (level / 3f);
				} else if (level < 4) {
					if (getPot (_row, _pot).sign != null)
						Destroy (getPot (_row, _pot).sign);

					// At ripeness both timers are set to -rotTime; Update then waits for
					// restTimeFull to stop being negative before promoting the plant to level 4.
					plant.upgradeTime = -rotTime;
					plant.restTimeFull = -rotTime;
					harvester.checkUpdate (_row);
				}

				plant.restTime = plant.upgradeTime;

				Destroy (plantedPlants [_row] [_pot].gameObject);

				plantedPlants [_row] [_pot] = plant;

				GameObject growEffect;
				if (level == 4) {
					//play sound
					soundManager.play ("sfx_ammofarm_molder");

					//play vfx
					Instantiate (rottenEffectPrefab, plant.transform.position, rottenEffectPrefab.transform.rotation, plant.transform);

					growEffect = Instantiate (growEffectRottenPrefab, 
						plantedPlants [_row] [_pot].transform.position + Vector3.up * 0.2f, 
						growEffectRottenPrefab.transform.rotation);
				} else {
					//play sound
					soundManager.play ("sfx_ammofarm_growth-level-up");

					//play vfx for growth
					growEffect = Instantiate (growEffectPrefab, 
						plantedPlants [_row] [_pot].transform.position + Vector3.up * 0.2f, 
						growEffectPrefab.transform.rotation);

					if (level < 4) {
						float scale = 1.9f;
						if (level == 1)
							scale = 1f;
						if (level == 2)
							scale = 1.3f;

						growEffect.transform.localScale = Vector3.one * scale;
					}
				}

				if (potInfo.isOpen)
					potInfo.GetComponent<potInfo> ().plant = plantedPlants [_row] [_pot];
			}
		}
	}

	/// <summary>
	/// Harvesting uses a GET with the flat pot id in the path; harvestPlantCallback handles the
	/// answer.
	/// </summary>
	void harvestPlant(int _row, int _pot)
	{
		int tempID = _row * potsRow1.Length + _pot;
		APIWrapper.get ("garden/harvest/" + tempID, harvestPlantCallback);
	}

	void harvestPlantCallback(long _code, JSONObject _plant)
	{
		if(_code == 200 && _plant != null)
		{
			int row = (int)_plant.GetNumber("id") / 7;
			int pot = (int)_plant.GetNumber("id") - (row * 7);

			// A state of -1 means the server emptied the pot. Any other state is treated as a
			// plant that is still there, and it is resynced through refreshPlant.
			if(_plant.GetNumber("state") == -1)
			{
				gardenPlant plantObj = plantedPlants[row][pot];

				// The plant is cleared only when it is ripe or rotten, meaning restTimeFull is not
				// positive.
				if(plantObj != null && plantObj.restTimeFull <= 0)
				{
					// Update gameVariables
					plantedPlants [row][pot] = null;

					// Only ripe plants add one item of their type to the local ammo inventory;
					// rotten ones add nothing.
					if (plantObj.level == 3) {
						dummyValues.setValue (categoryNames.itemAmmo, plantObj.type, dummyValues.itemData.amount, 1);
					}

					if (getPot (row, pot).sign != null)
						Destroy (getPot (row, pot).sign);


					Instantiate(sichelPrefab, plantObj.transform.position, 
						sichelPrefab.transform.rotation);

					StartCoroutine(harvestPlantFeedback(plantObj));

					if (plantObj.level == 4) {
						//play mold removal
						soundManager.play ("sfx_ammofarm_mold_removal");
					} else {
						//play sickle seed grinding
						soundManager.play ("sfx_ammofarm_sickle");
					}
				}
			}else
			{
				// recalculate growTime
				int oldLevel = plantedPlants [row] [pot].level;
				int type = (int)_plant.GetNumber("state");
				float fullGrowTime = calculateFullGrowTime(row, pot, type);
				float restTimeFull = (float)_plant.GetNumber("time");
				refreshPlant(row, pot, type, fullGrowTime, restTimeFull, oldLevel);
			}
		}
		else
		{
			errorMessageManager.showError(mManager, errorMessageManager.errorType.harvestPlant, APIWrapper.getError(_plant, _code));
		}
	}


	IEnumerator harvestPlantFeedback(gardenPlant _plant)
	{
		// Waits 0.75 s so the tool animation plays before the plant disappears.
		yield return new WaitForSeconds(0.75f);

		showHarvestFeedback (_plant);
	}

	/// <summary>
	/// Ripe plants send their matching plantTypes object flying to the basket button. Rotten ones
	/// may send juice to the fuel tank if the vessel upgrade is owned. The plant object is
	/// destroyed afterwards in both cases.
	/// </summary>
	public void showHarvestFeedback(gardenPlant _plant)
	{
		if(_plant != null)
		{
			if (_plant.level == 3) 
			{
				Instantiate (harvestEffectGoodPrefab, 
					_plant.transform.position + Vector3.up * 0.2f, 
					harvestEffectGoodPrefab.transform.rotation);

				GameObject ball = _plant.plantTypes [_plant.type];
				// The object is detached from the plant first so it survives the Destroy at the
				// end of this method.
				ball.transform.parent = null;
				ball.transform.rotation = Quaternion.Euler (-90f, UnityEngine.Random.Range (-60f, 60f), 0f);
				flyToUI ball_script = ball.AddComponent<flyToUI> ();
				ball_script.screenTarget = basketButton.position;
				ball_script.goLeft = false;
				ball_script.trail = Instantiate (collectTrail, 
					ball.transform.position, 
					Quaternion.identity,
					ball.transform);
				ball_script.doneSpriteParticles = harvestBtnEffect;
			} 
			else 
			{
				Instantiate (harvestEffectRottenPrefab, 
					_plant.transform.position + Vector3.up * 0.2f, 
					harvestEffectRottenPrefab.transform.rotation);

				if (dummyValues.getValue (categoryNames.upgradeAmmofarmVessel, 0, dummyValues.itemData.amount) > 0) {
					GameObject juice = Instantiate (harvestRottenJuicePrefab, _plant.transform.position + Vector3.up * 0.2f, 
						Quaternion.Euler (-90f, UnityEngine.Random.Range(-30f, 30f), 0f));
					flyToUI juice_script = juice.AddComponent<flyToUI> ();
					juice_script.goLeft = true;
					juice_script.fuelTank = fuelTank;
					// Share of the tank added, capped at 2 actions. Example: maxActions 10 with
					// numActions 9 gives min(2, 1) / 10 = 0.1.
					juice_script.addFuel = (float)Mathf.Min(2, harvester.maxActions - harvester.numActions) / (float)harvester.maxActions;
				}
			}

			Destroy(_plant.gameObject);
		}
	}

	//Unkraut jäten
	void weedPlant(int _row, int _pot)
	{
		int tempID = _row * potsRow1.Length + _pot;
		APIWrapper.get ("garden/weed/" + tempID, weedPlantCallback);
	}

	void weedPlantCallback(long _code, JSONObject _plant)
	{
		if(_code == 200 && _plant != null)
		{
			int row = (int)_plant.GetNumber("id") / 7;
			int pot = (int)_plant.GetNumber("id") - (row * 7);

			if(_plant.GetNumber("state") == -1)
			{
				gardenPlant plantObj = plantedPlants[row][pot];
				// A response for an already empty slot is ignored.
				if (plantObj == null)
					return;
				plantedPlants[row][pot] = null;

				Instantiate(unkrautstecherPrefab, plantObj.transform.position, unkrautstecherPrefab.transform.rotation);
				// The pot's sign and the plant are destroyed 0.9 s later by the coroutine.
				StartCoroutine(weedPlantFeedback(getPot(row, pot), plantObj));

				soundManager.play ("sfx_ammofarm_weeder");
			}else
			{
				// recalculate growTime
				int oldLevel = plantedPlants [row] [pot].level;
				int type = (int)_plant.GetNumber("state");
				float fullGrowTime = calculateFullGrowTime(row, pot, type);
				float restTimeFull = (float)_plant.GetNumber("time");
				refreshPlant(row, pot, type, fullGrowTime, restTimeFull, oldLevel);
			}
		}
		else
		{
			errorMessageManager.showError(mManager, errorMessageManager.errorType.harvestPlant, APIWrapper.getError(_plant, _code));
		}
	}

	IEnumerator weedPlantFeedback(gardenPot _pot, gardenPlant _plant)
	{
		yield return new WaitForSeconds(0.9f);
		Destroy(_pot.sign);
		Destroy(_plant.gameObject);
	}


	//END: REQUEST CALLBACKS ###################################################

	// TOOLS ###################################################################

	//return pot by row and pot
	public gardenPot getPot(int _row, int _pot)
	{
		if(_row == 0)
			return potsRow1[_pot];
		if(_row == 1)
			return potsRow2[_pot];
		if(_row == 2)
			return potsRow3[_pot];

		return null;
	}

	float getSeedGrowtime(int _type)
	{
		// The seed item's effect value is multiplied by 60 to get the full grow time used by every
		// timer.
		return dummyValues.getValue (categoryNames.itemSeeds, _type, dummyValues.itemData.effect) * 60f;
	}

	int getFertilizerAmount()
	{
		return dummyValues.getValue (soilBtnState.category, soilBtnState.itemID, dummyValues.itemData.amount);
	}

	int getSeedAmount()
	{
		return dummyValues.getValue (seedBtnState.category, seedBtnState.itemID, dummyValues.itemData.amount);
	}

	int getWaterAmount()
	{
		return dummyValues.getValue (waterBtnState.category, waterBtnState.itemID, dummyValues.itemData.amount);
	}

	float getFertilizerEffect(int _type)
	{
		// The fertilizer's effect value is read as a percentage. Example: 25 becomes 0.25.
		return dummyValues.getValue (categoryNames.itemFertilizer, _type, dummyValues.itemData.effect) / 100f;
	}

	// END TOOLS ###################################################################

	//Events START ############################################################
	public void clickPot(int _row, int _pot)
	{
		// if any overlaymenu is open, don't do anything!
		if(mManager.getHighestLayer() > 0)
			return;

		gardenPot tapedPot = getPot(_row, _pot);

		if(tapedPot == null || tapedPot.transparent)
		{
			// buy pot popup
			potToBuy = tapedPot;
			// The price comes from the pot upgrade, while the currency is looked up under the fuel
			// item category.
			int potPrice = dummyValues.getValue (categoryNames.upgradeAmmofarmPot, 0, dummyValues.itemData.price);
			currencies buyCurrency = dummyValues.getCurrency (categoryNames.itemFuel, 0);
			int playerCredit = dummyValues.getPlayerCredit (buyCurrency);
			symbols symbol = symbols.none;
			if (buyCurrency == currencies.hard) {
				symbol = symbols.credit_hard;
			} else if (buyCurrency == currencies.soft) {
				symbol = symbols.credit;
			}

			mManager.openTopbar ();
			if (playerCredit >= potPrice) 
			{
				// open buy-confirmation default
				messageID = 6;
				mManager.message [messageID].symbol = symbol;
				mManager.message [messageID].keyDescription = dummyValues.getStringValue (potPrice);
				mManager.openMessage (messageID, buyPot);
			} else {
				// open not-enough-money
				messageID = 3;
				mManager.message [messageID].symbol = symbol;
				mManager.message [messageID].keyDescription = dummyValues.getStringValue (potPrice);
				mManager.message [messageID].tabIndex = 0;
				mManager.openMessage (messageID, notEnoughMoneyCallback);
			}
		}else if(tapedPot != null && ! tapedPot.gettingHarvested)
		{
			if(seedBtn.isOn)
			{
				plantPlant(_row, _pot, seedBtnState.itemID);
			}else if(harvestBtn.isOn)
			{
				if (harvestBtnState.itemID == 1) 
				{
					harvestPlant(_row, _pot);
				}
				else
				{
					weedPlant(_row, _pot);
				}
			}else if(soilBtn.isOn)
			{
				doFertilize(_row, _pot);
			}
			else if(waterBtn.isOn && waterDelay <= 0f)
			{
				waterPlant(_row, _pot);
				waterDelay = 0.35f;
			}
		}
	}

	/// <summary>
	/// Button 2 opens the shop at the tab and shop name stored on the dialog; any other button just
	/// closes the top bar.
	/// </summary>
	void notEnoughMoneyCallback(int _btnIndex)
	{
		// not enough money
		if (_btnIndex == 2) {
			shop.indexTab = mManager.message [messageID].tabIndex;
			shop.indexShop = (int)mManager.message [messageID].shopName;
			if (mManager != null) mManager.openMenu (1, shop.GetComponent<menu>());
		} else {
			mManager.closeTopbar (0f);
		}
	}



	public void changeHarvestButtonIcon()
	{
		if (harvestBtnState != null) 
		{
			//toggle between plant harvest and weeding after viewing the harvest tutorial
			harvestBtnState.itemID = 3 - harvestBtnState.itemID;
			buttonConfig tempConfigs = harvestBtn.GetComponent<buttonConfig> ();
			if (tempConfigs != null) 
			{
				tempConfigs.icon.sprite = spriteManager.returnSprite (spriteTypes.iconItemTools, harvestBtnState.itemID);
			}
			harvestBtnState.refreshStatus();
		}
	}
		
	/// <summary>
	/// Button 0 confirms the purchase; any other button cancels it and clears potToBuy.
	/// </summary>
	public void buyPot(int _btnIndex)
	{
		if(_btnIndex == 0){
			int tempID = potToBuy.row * potsRow1.Length + potToBuy.pot;
			APIWrapper.get ("garden/buyPot/" + tempID.ToString (), buyPotCallback);
		}
		else
		{
			mManager.closeTopbar (0f);
			potToBuy = null;
		}
	}

	/// <summary>
	/// On success the pot is unlocked and the player's currency is updated from the server's user
	/// data. Either way the top bar closes after a 1 s delay.
	/// </summary>
	void buyPotCallback(long _code, JSONObject _user)
	{
		if(_code == 200 && _user != null)
		{
			potToBuy.unlock(erdsackPrefab);
			dummyValues.updateUserStats(_user); 	// updateCoins with accurate value
			mManager.topBar.refreshPlayerStats(); 	// refresh UI Values

			soundManager.play("sfx_ammofarm_new_pot", 1.9f, 0f);
			soundManager.play("sfx_shop_buy_02");
		}
		else
		{
			errorMessageManager.showError(mManager, errorMessageManager.errorType.buyPot, APIWrapper.getError(_user, _code));

			potToBuy = null;
		}
		mManager.closeTopbar (1f);
	}

	//open pot info dialog
	public void showPotInfo(int _row, int _pot)
	{
		// Pot info opens only when no menu occupies layer 1. The fertilizer time is shown only for
		// fertilized pots and is 0 otherwise.
		if(mManager.getMenu(1) == null)
		{
			gardenPot potObj = getPot(_row, _pot);
			float restTime = 0f;
			if(potObj.fertilizeType > -1)
				restTime = potObj.fertilizeTime;

			potInfo.GetComponent<potInfo>().setStats(plantedPlants[_row][_pot], restTime, potObj.fertilizeType);
			mManager.openMenu(1, potInfo);
		}
	}

	// poll new incoming challenges and friend requests
	private void pollChallengesCallback(long _code, JSONObject _message)
	{
		if (_code == 200) {
			if (_message != null) {
				if (_message.ContainsKey ("list")) {
					JSONArray challengeRequests = _message.GetArray ("list");

					if (challengeRequests.Length > 0) {
						//I have got a new challenge invite

						bool createAccept = false;
						if (activeChallenge.challengeID == 0) 
						{
							createAccept = true;
						}

						activeChallenge.challengeID = (int)challengeRequests [0].Obj ["id"];
						activeChallenge.denied = (bool)challengeRequests [0].Obj ["denied"];
						activeChallenge.timeout = (float)challengeRequests [0].Obj ["timeRemaining"];
						activeChallenge.challenger.id = (int)challengeRequests [0].Obj.GetObject ("user1") ["id"];
						activeChallenge.challenger.name = (string)challengeRequests [0].Obj.GetObject ("user1") ["name"];
						activeChallenge.otherUser.id = (int)challengeRequests [0].Obj.GetObject ("user2") ["id"];
						activeChallenge.otherUser.name = (string)challengeRequests [0].Obj.GetObject ("user2") ["name"];

						// validvate if player is challenged and challenge is not cancelled
						if (createAccept && !activeChallenge.denied && activeChallenge.otherUser.id == dummyValues.playerStats.id) {
							dummyValues.enemyStats = new dummyValues.friendStats ();
							dummyValues.enemyStats.name = activeChallenge.challenger.name;
							dummyValues.enemyStats.itemIDsAvatar = dummyValues.stringToAvatar ((string)challengeRequests [0].Obj.GetObject ("user1") ["avatar"]);
							dummyValues.enemyStats.defeatedCountries = (int)challengeRequests [0].Obj.GetObject ("user1") ["defeatedCountries"];
							dummyValues.enemyStats.rank = (int)challengeRequests [0].Obj.GetObject ("user1") ["elo"];
							dummyValues.enemyStats.level = dummyValues.getLevel ((int)challengeRequests [0].Obj.GetObject ("user1") ["xp"]);

							msg_incoming_challenge.setChallenger (
								"msg_question_incoming_challenge_head",
								"msg_question_incoming_challenge_text",
								dummyValues.enemyStats,
								(bool _confirm) => {
									if (_confirm){
										acceptChallenge (true);
									} 
									else {
										denychallenge ();
									}
								}
							);
							mManager.openMenu ((int)menuOrder.blockingMessage, msg_incoming_challenge.GetComponent<menu> ());
						}

					} else {
						activeChallenge = new hubDummy.challenge();
						mManager.closeMenu ((int)menuOrder.blockingMessage);
					}
				}
				// Each poll with a non-empty friend list opens the dialog for its first request.
				// Confirm or deny is sent with no callback.
				if (_message.ContainsKey ("friend")) 
				{
					JSONArray friendResult = _message.GetArray ("friend");

					if (friendResult.Length > 0) 
					{
						dummyValues.friendStats newFriendStats = new dummyValues.friendStats ();
						newFriendStats.name = (string)friendResult [0].Obj.GetObject ("user") ["name"];
						newFriendStats.itemIDsAvatar = dummyValues.stringToAvatar ((string)friendResult [0].Obj.GetObject ("user") ["avatar"]);
						newFriendStats.defeatedCountries = (int)friendResult [0].Obj.GetObject ("user") ["defeatedCountries"];
						newFriendStats.rank = (int)friendResult [0].Obj.GetObject ("user") ["elo"];
						newFriendStats.level = dummyValues.getLevel ((int)friendResult [0].Obj.GetObject ("user") ["xp"]);

						msg_incoming_challenge.setChallenger (
							"msg_question_incoming_friend_head",
							"msg_question_incoming_friend_text",
							newFriendStats,
							(bool _confirm) => {
								if (_confirm){
									APIWrapper.get ("friends/confirm/" + friendResult [0].Obj.GetObject ("user").GetNumber ("id"), null);
								} 
								else {
									APIWrapper.get ("friends/deny/" + friendResult [0].Obj.GetObject ("user").GetNumber ("id"), null);
								}
							}
						);
						mManager.openMenu ((int)menuOrder.blockingMessage, msg_incoming_challenge.GetComponent<menu> ());
					}						
				}
			} 
			else 
			{
				activeChallenge = new hubDummy.challenge();
				mManager.closeMenu ((int)menuOrder.blockingMessage);
			}
		}
	}

	/// <summary>
	/// Passing false denies the challenge, the same as calling denychallenge directly.
	/// </summary>
	public void acceptChallenge(bool _confirm)
	{
		if(_confirm)
		{
			APIWrapper.get ("challenge/accept/" + activeChallenge.challengeID, acceptChallengeCallback);
		}
		else{
			denychallenge ();
		}
	}

	/// <summary>
	/// After a successful accept, the challenge is reset and a PlayerPrefs flag is stored before
	/// the match scene loads.
	/// </summary>
	private void acceptChallengeCallback(long _code, JSONObject _message){
		if (_code == 200) {
			activeChallenge = new hubDummy.challenge();
			PlayerPrefs.SetInt ("normalMatch", 1);
			mManager.loadScene ("ingameClickdummy");
		} 
		else 
		{
			errorMessageManager.showError (mManager, errorMessageManager.errorType.acceptChallenge, APIWrapper.getError (_message, _code));
		}
	}

	/// <summary>
	/// Sends the deny request without waiting for an answer and clears the local challenge right
	/// away.
	/// </summary>
	public void denychallenge()
	{
		APIWrapper.get ("challenge/deny/" + activeChallenge.challengeID, null);
		activeChallenge = new hubDummy.challenge();
	}

	/// <summary>
	/// Ends the invite poll started in Start.
	/// </summary>
	void OnDestroy()
	{
		APIWrapper.stopPoll ("challenges");
	}
}
