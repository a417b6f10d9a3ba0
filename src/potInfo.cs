/*
 * Shows a garden pot's details: the plant's picture, name, growth state and time left, and the
 * fertilizer's picture, name and time left. setStats stores the pot's values and sets the
 * fertilizer picture and name once. Update then counts the fertilizer time down each frame and
 * redraws everything else through refresh, reading the plant's remaining time live from
 * plant.restTimeFull.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class potInfo : MonoBehaviour {
	[Header("References")]
	public Image imgPlant;
	public Text txtPlant;
	public Text txtState;
	public Text txtTime;
	public Image imgFertilizer;
	public Text txtFertilizer;
	public Text txtFertilizerTime;

	[NonSerialized] public gardenPlant plant;

	float fertilizeTime;
	int fertilizeType;

	// _plant may be null (empty pot), _fertilizeType -1 (no fertilizer)
	public void setStats(gardenPlant _plant, float _fertilizeTime, int _fertilizeType)
	{
		plant = _plant;
		fertilizeTime = _fertilizeTime;
		fertilizeType = _fertilizeType;

		// A fertilizeType of -1 (or any negative) means no fertilizer: its image is hidden and its
		// time stays empty.
		if (fertilizeType > -1)
		{
			imgFertilizer.sprite = spriteManager.returnSprite (dummyValues.getSpriteType (categoryNames.itemFertilizer, 0),
				dummyValues.getValue (categoryNames.itemFertilizer, fertilizeType, dummyValues.itemData.spriteValue));
			string key = dummyValues.getLocaKey (categoryNames.itemFertilizer, fertilizeType);
			txtFertilizer.text = localization.getLocalizedString (key, key);
		}
		else
		{
			txtFertilizer.text = localization.getLocalizedString ("garden_info_no_fertilizer", "no fertilizer");
		}
		imgFertilizer.enabled = fertilizeType > -1;

		refresh ();
	}

	void Update () {
		// Clamped at 0, so an expired fertilizer shows 00:00:00 rather than a negative time.
		fertilizeTime = Mathf.Max (0f, fertilizeTime - Time.deltaTime);
		refresh ();
	}

	// the plant's state and the times left
	void refresh()
	{
		if (plant != null)
		{
			imgPlant.sprite = spriteManager.returnSprite (dummyValues.getSpriteType (categoryNames.itemSeeds, 0),
				dummyValues.getValue (categoryNames.itemSeeds, plant.type, dummyValues.itemData.spriteValue));
			string key = dummyValues.getLocaKey (categoryNames.itemSeeds, plant.type);
			txtPlant.text = localization.getLocalizedString (key, key);

			// plant.level indexes this array, so it must be 0 to 4; it also picks the localization
			// key, with the state name as fallback.
			string[] states = { "seed", "sprout", "growing", "ripe", "rotten" };
			txtState.text = localization.getLocalizedString ("garden_info_state_" + plant.level, states [plant.level]);

			// Below level 3 restTimeFull is shown as the time until ripe. At level 3 it is
			// negated, so only a negative restTimeFull gives a time, and a positive one shows
			// 00:00:00.
			if (plant.level < 3)
				txtTime.text = localization.getLocalizedString ("garden_info_ripe_in", "ripe in") + " " + timeString (plant.restTimeFull);
			else if (plant.level == 3)
				txtTime.text = localization.getLocalizedString ("garden_info_rotten_in", "rotten in") + " " + timeString (-plant.restTimeFull);
			else
				txtTime.text = string.Empty;
		}
		else
		{
			txtPlant.text = localization.getLocalizedString ("garden_info_empty", "empty pot");
			txtState.text = string.Empty;
			txtTime.text = string.Empty;
		}
		imgPlant.enabled = plant != null;

		txtFertilizerTime.text = fertilizeType > -1 ? timeString (fertilizeTime) : string.Empty;
	}

	// hh:mm:ss
	static string timeString(float _seconds)
	{
		// Seconds are rounded up and hours are not wrapped: 3725.2 gives 3726, shown as 01:02:06,
		// and 100 hours shows as 100.
		int s = Mathf.Max (0, Mathf.CeilToInt (_seconds));
		return (s / 3600).ToString ("00") + ":" + (s / 60 % 60).ToString ("00") + ":" + (s % 60).ToString ("00");
	}
}
