/*
 * Runs the automatic harvester that cuts ripe plants lane by lane while fuel is left.
 * buildHarvester shows the bought parts, sets the lane lights and the tank, then tries every lane
 * through checkUpdate, which is also the entry point when a plant ripens. Each lane runs as one
 * coroutine that spends one of numActions per ripe pot and sends a harvest request, whose answer
 * updates the plants, ammo amounts and feedback. laneRunning keeps one run per lane and the pot's
 * gettingHarvested flag keeps a pot from being requested twice while its answer is pending.
 */
using UnityEngine;
using System.Collections;
using System;

public class harvesterManager : MonoBehaviour {
	public enum states
	{
		disabled,
		off,
		on
	}

	[Header("References")]
	public GameObject harvesterModel;
	public GameObject vesselModel; // catches the juice of rotten plants
	public lightBulb[] lightBulbs; // one a lane

	[Header("Settings")]
	public int maxActions = 10;
	public float harvestStep = 0.4f; // seconds the harvester needs a pot

	[NonSerialized] public gardenDummy gardenParent;
	[NonSerialized] public bool[] laneIsOn = new bool[3];
	[NonSerialized] public int numActions; // harvests left in the tank

	bool[] laneRunning = new bool[3];

	bool isBuilt()
	{
		// The harvester counts as built once item 0 of upgradeAmmofarmRow is owned.
		return dummyValues.getValue (categoryNames.upgradeAmmofarmRow, 0, dummyValues.itemData.amount) > 0;
	}

	// show the bought parts, the lanes' lights and the fuel, then harvest what is ripe
	public void buildHarvester()
	{
		harvesterModel.SetActive (isBuilt ());
		vesselModel.SetActive (dummyValues.getValue (categoryNames.upgradeAmmofarmVessel, 0, dummyValues.itemData.amount) > 0);
		refresh ();

		for (int i = 0; i < laneIsOn.Length; i++)
		{
			checkUpdate (i);
		}
	}

	void refresh()
	{
		for (int i = 0; i < lightBulbs.Length; i++)
		{
			if (!isBuilt ())
				lightBulbs [i].setStatus (states.disabled);
			else if (laneIsOn [i] && numActions > 0)
				lightBulbs [i].setStatus (states.on);
			else
				lightBulbs [i].setStatus (states.off);
		}
		// The tank shows the actions left of the maximum, for example 4 of 10 gives 0.4.
		gardenParent.fuelTank.setFuel ((float)numActions / maxActions);
	}

	// a plant of this lane got ripe
	public void checkUpdate(int _row)
	{
		if (isBuilt () && laneIsOn [_row] && numActions > 0 && !laneRunning [_row])
			StartCoroutine (harvestLane (_row));
	}

	IEnumerator harvestLane(int _row)
	{
		// Set before the first wait so a checkUpdate during the drive cannot start a second run of
		// this lane.
		laneRunning [_row] = true;

		// drive to the lane
		yield return new WaitForSeconds (harvestStep);

		for (int i = 0; i < gardenParent.plantedPlants [_row].Length && numActions > 0; i++)
		{
			gardenPlant plant = gardenParent.plantedPlants [_row] [i];
			gardenPot potObj = gardenParent.getPot (_row, i);
			if (plant != null && plant.level == 3 && !potObj.gettingHarvested)
			{
				potObj.gettingHarvested = true;
				// The action is spent when the request is sent, whatever the answer.
				numActions--;
				harvest (_row, i);
				yield return new WaitForSeconds (harvestStep);
			}
		}

		laneRunning [_row] = false;
		// Refreshing after the run turns the lights off once numActions has reached 0.
		refresh ();
	}

	void harvest(int _row, int _pot)
	{
		// The pot number counts across rows: with 5 pots per row, row 1 pot 2 is pot 7.
		APIWrapper.get ("garden/harvest/" + (_row * gardenParent.potsRow1.Length + _pot), (long _code, JSONObject _plant) => {
			gardenPot potObj = gardenParent.getPot (_row, _pot);
			// Cleared on every answer so the pot can be harvested again.
			potObj.gettingHarvested = false;

			if (_code == 200 && _plant != null)
			{
				gardenPlant plant = gardenParent.plantedPlants [_row] [_pot];
				// State -1 means the plant is gone; ammo of its seed type is added only if it was
				// still ripe here, not rotten.
				if (_plant.GetNumber ("state") == -1 && plant != null)
				{
					gardenParent.plantedPlants [_row] [_pot] = null;
					if (plant.level == 3)
						dummyValues.setValue (categoryNames.itemAmmo, plant.type, dummyValues.itemData.amount, 1);

					if (potObj.sign != null)
						Destroy (potObj.sign);

					gardenParent.showHarvestFeedback (plant);
					soundManager.play ("sfx_ammofarm_sickle");
				}
			}
			else
			{
				errorMessageManager.showError (gardenParent.mManager, errorMessageManager.errorType.harvestPlant, APIWrapper.getError (_plant, _code));
			}
		});
	}
}
