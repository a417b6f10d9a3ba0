using UnityEngine;
using System;

public class fuel : MonoBehaviour {
	[Header("References")]
	public Transform liquid; // scaled in y by the fill level

	[Header("Settings")]
	public float fillSpeed = 0.5f;

	[NonSerialized] public float level; // 0..1, the harvester's actions left of its maximum
	float shownLevel;

	void Update () {
		// the liquid rises or sinks to the level
		if (shownLevel != level)
		{
			shownLevel = shownLevel < level ? Mathf.Min (shownLevel + Time.deltaTime * fillSpeed, level) : Mathf.Max (shownLevel - Time.deltaTime * fillSpeed, level);
			liquid.localScale = new Vector3 (liquid.localScale.x, shownLevel, liquid.localScale.z);
		}
	}

	public void setFuel(float _level)
	{
		level = Mathf.Clamp01 (_level);
	}

	// rotten juice flew into the tank
	public void addFuel(float _amount)
	{
		setFuel (level + _amount);
		soundManager.play ("sfx_ammofarm_fuel");
	}
}
