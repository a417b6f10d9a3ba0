using UnityEngine;
using System;

public class gardenPlant : MonoBehaviour {
	[Header("References")]
	public GameObject[] plantTypes; // one model per seed type, the ripe one flies to the basket
	public Animator anim;

	[NonSerialized] public int type;
	[NonSerialized] public int level; // 0..2 growing, 3 ripe, 4 rotten
	[NonSerialized] public float fullGrowTime; // seconds from seed to ripe
	[NonSerialized] public float restTimeFull; // > 0: seconds until ripe, < 0: minus the seconds until rotten, 0: rotten
	[NonSerialized] public float upgradeTime; // seconds of the current level
	[NonSerialized] public float restTime; // seconds until the next level

	void Update () {
		restTime -= Time.deltaTime;

		// growing counts down to ripe, ripe counts up to rotten
		if (level < 3)
			restTimeFull -= Time.deltaTime;
		else if (level == 3)
			restTimeFull += Time.deltaTime;
	}

	// show the model of this seed type
	public void setPlantType(int _type)
	{
		type = _type;
		for (int i = 0; i < plantTypes.Length; i++)
		{
			plantTypes [i].SetActive (i == type);
		}
	}

	// a new plant stays hidden until its seeds are sown
	public void startPlant(bool _show)
	{
		plantTypes [type].SetActive (_show);
	}

	// watering feedback
	public void setGiessen()
	{
		anim.SetTrigger ("giessen");
	}
}
