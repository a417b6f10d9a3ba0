using UnityEngine;
using System;

public class gardenSeeds : MonoBehaviour {
	[Header("References")]
	public GameObject[] seedTypes; // the seed bag of each seed type
	public Animator anim;

	[Header("Settings")]
	public float sowTime = 1.2f; // length of the sowing animation

	[NonSerialized] public gardenPot pot;
	[NonSerialized] public gardenPlant plant;

	float restTime;

	void Start () {
		restTime = sowTime;
	}

	void Update () {
		if (restTime > 0f)
		{
			restTime -= Time.deltaTime;
			if (restTime <= 0f && plant != null)
				plant.startPlant (true);
		}
	}

	public void setType(int _type)
	{
		// the seed bag stays on the pot as its sign
		pot.sign = gameObject;
		for (int i = 0; i < seedTypes.Length; i++)
		{
			seedTypes [i].SetActive (i == _type);
		}
	}

	// loaded plants get the bag without sowing
	public void skipAnim()
	{
		anim.SetTrigger ("skip");
		sowTime = 0f;
	}
}
